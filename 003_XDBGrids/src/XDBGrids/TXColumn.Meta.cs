/*
 * Supplies TXColumn's class reference: one MetaTXColumn, built in its static constructor, records
 * TXColumn's type handle, links up to TCollectionItem's entry as its parent, and turns a given
 * collection into a new TXColumn through Create.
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
    public partial class TXColumn : Borland.Vcl.Classes.TCollectionItem
    {
        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public partial class MetaTXColumn : Borland.Vcl.Classes.TCollectionItem.MetaTCollectionItem
        {
            /// <summary>
            /// Declared new so that MetaTXColumn.Instance yields this typed entry instead of the
            /// base entry's Instance.
            /// </summary>
            public static new MetaTXColumn Instance;
            /// <summary>
            /// Creates the shared instance in Instance and makes sure TXColumn's static initialisation
            /// has already run when it is used.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXColumn() { Instance = new MetaTXColumn(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXColumn).TypeHandle); }
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXColumn() { FInstanceTypeHandle = typeof(XDBGrids.TXColumn).TypeHandle; FClassParent = Borland.Vcl.Classes.TCollectionItem.MetaTCollectionItem.Instance; }
            /// <summary>
            /// Overrides the collection-item factory, so code holding only this entry builds
            /// TXColumn objects for the collection it is given.
            /// </summary>
            public override object Create(Borland.Vcl.Classes.TCollection Collection) => new TXColumn(Collection);
        }
    }
}
