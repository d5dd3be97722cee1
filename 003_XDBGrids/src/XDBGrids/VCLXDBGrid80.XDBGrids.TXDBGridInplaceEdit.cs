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
        protected internal partial class ag : XDBGrids.TXInplaceEditList.ah
        {
            public static ag dh;
            /// <summary>
            /// Stores the shared instance in dh. TXDBGridInplaceEdit's static initialisation runs
            /// before the instance is used.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static ag() { dh = new ag(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXDBGridInplaceEdit).TypeHandle); }
            /// <summary>
            /// Reading ah.di runs TXInplaceEditList's entry setup first, so the parent link here is
            /// always filled.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public ag() { FInstanceTypeHandle = typeof(XDBGrids.TXDBGridInplaceEdit).TypeHandle; FClassParent = XDBGrids.TXInplaceEditList.ah.di; }
            /// <summary>
            /// Builds a TXDBGridInplaceEdit owned by Owner.
            /// </summary>
            public override object __n44d8890f883820620ec58307(System.ComponentModel.Component Owner) => new TXDBGridInplaceEdit(Owner);
        }
    }
}
