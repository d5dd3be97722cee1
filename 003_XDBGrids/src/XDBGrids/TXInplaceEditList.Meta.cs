/*
 * Supplies the class reference for TXInplaceEditList, an editor derived from TInplaceEdit: one
 * MetaTXInplaceEditList records its type handle, links up to TInplaceEdit's entry and creates
 * editors for an owner component. MetaTXDBGridInplaceEdit derives from this entry.
 */
namespace XDBGrids
{
    using System;

    using Borland.Delphi;
    using Borland.Delphi.Arrays;
    using Borland.Delphi.Classes;
    using Borland.Delphi.Consts;
    using Borland.Delphi.Dbconsts;
    using Borland.Delphi.Imports;
    using Borland.Delphi.Strings;
    using Borland.Delphi.Sysconst;
    using Borland.Delphi.System;

    using Borland.Vcl;
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    internal partial class TXInplaceEditList : Borland.Vcl.Grids.TInplaceEdit
    {
        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        protected internal partial class MetaTXInplaceEditList : Borland.Vcl.Grids.TInplaceEdit.MetaTInplaceEdit
        {
            public static new MetaTXInplaceEditList Instance;
            /// <summary>
            /// Keeps the shared instance in Instance. The derived entry MetaTXDBGridInplaceEdit reads Instance as its parent, so
            /// this must finish first.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXInplaceEditList() { Instance = new MetaTXInplaceEditList(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXInplaceEditList).TypeHandle); }
            /// <summary>
            /// The parent link goes to TInplaceEdit's entry, one level up the class chain.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXInplaceEditList() { FInstanceTypeHandle = typeof(XDBGrids.TXInplaceEditList).TypeHandle; FClassParent = Borland.Vcl.Grids.TInplaceEdit.MetaTInplaceEdit.Instance; }
            /// <summary>
            /// Overrides the base factory; the owner is named Owner here rather than AOwner as in
            /// the other entries, and is passed on unchanged.
            /// </summary>
            public override object Create(System.ComponentModel.Component Owner) => new TXInplaceEditList(Owner);
        }
    }
}
