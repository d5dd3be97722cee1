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
    internal partial class TXPopupCalculator : Borland.Vcl.ExtCtrls.TPanel
    {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        protected internal partial class ak : Borland.Vcl.ExtCtrls.TPanel.__n861fcff202ffccfb11eab08b
        {
            /// <summary>
            /// Stores the shared instance in dl and runs TXPopupCalculator's static initialisation
            /// before the instance is handed out.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static ak() { dl = new ak(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXPopupCalculator).TypeHandle); }
            /// <summary>
            /// Records the TXPopupCalculator type, with the TPanel entry as its parent.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public ak() { FInstanceTypeHandle = typeof(XDBGrids.TXPopupCalculator).TypeHandle; FClassParent = Borland.Vcl.ExtCtrls.TPanel.__n861fcff202ffccfb11eab08b.__nb235c1e93c71e7796b98d39c; }
            /// <summary>
            /// Builds a TXPopupCalculator owned by AOwner.
            /// </summary>
            public override object __n44d8890f883820620ec58307(System.ComponentModel.Component AOwner) => new TXPopupCalculator(AOwner);
        }
    }
}
