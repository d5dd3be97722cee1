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
        protected internal partial class ah : Borland.Vcl.Grids.TInplaceEdit.__nf6db7105cf440f884c25396b
        {
            public static ah di;
            /// <summary>
            /// Keeps the shared instance in di. The derived entry ag reads di as its parent, so
            /// this must finish first.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static ah() { di = new ah(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXInplaceEditList).TypeHandle); }
            /// <summary>
            /// Records the TXInplaceEditList type, with the TInplaceEdit entry as its parent.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public ah() { FInstanceTypeHandle = typeof(XDBGrids.TXInplaceEditList).TypeHandle; FClassParent = Borland.Vcl.Grids.TInplaceEdit.__nf6db7105cf440f884c25396b.__nb235c1e93c71e7796b98d39c; }
            /// <summary>
            /// Builds a TXInplaceEditList owned by Owner.
            /// </summary>
            public override object __n44d8890f883820620ec58307(System.ComponentModel.Component Owner) => new TXInplaceEditList(Owner);
        }
    }
}
