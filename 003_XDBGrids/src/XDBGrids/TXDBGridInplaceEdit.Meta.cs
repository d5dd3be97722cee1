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
    internal partial class TXDBGridInplaceEdit : XDBGrids.TXInplaceEditList
    {
        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        protected internal partial class MetaTXDBGridInplaceEdit : XDBGrids.TXInplaceEditList.MetaTXInplaceEditList
        {
            public static new MetaTXDBGridInplaceEdit Instance;
            /// <summary>
            /// Stores the shared instance in Instance. TXDBGridInplaceEdit's static initialisation runs
            /// before the instance is used.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXDBGridInplaceEdit() { Instance = new MetaTXDBGridInplaceEdit(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXDBGridInplaceEdit).TypeHandle); }
            /// <summary>
            /// Reading MetaTXInplaceEditList.Instance runs TXInplaceEditList's entry setup first, so the parent link here is
            /// always filled.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXDBGridInplaceEdit() { FInstanceTypeHandle = typeof(XDBGrids.TXDBGridInplaceEdit).TypeHandle; FClassParent = XDBGrids.TXInplaceEditList.MetaTXInplaceEditList.Instance; }
            /// <summary>
            /// Builds a TXDBGridInplaceEdit owned by Owner.
            /// </summary>
            public override object Create(System.ComponentModel.Component Owner) => new TXDBGridInplaceEdit(Owner);
        }
    }
}
