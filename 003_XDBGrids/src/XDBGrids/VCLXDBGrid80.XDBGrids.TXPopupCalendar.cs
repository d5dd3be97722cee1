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
    internal partial class TXPopupCalendar : Borland.Vcl.ComCtrls.TMonthCalendar
    {
        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        protected internal partial class aj : Borland.Vcl.ComCtrls.TMonthCalendar.__na4fefdfc58dc13ba6d139133
        {
            /// <summary>
            /// Keeps the shared instance in dk and runs TXPopupCalendar's static constructor, so
            /// its static state is ready.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static aj() { dk = new aj(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXPopupCalendar).TypeHandle); }
            /// <summary>
            /// Ties this instance to TXPopupCalendar and chains it to the TMonthCalendar entry.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public aj() { FInstanceTypeHandle = typeof(XDBGrids.TXPopupCalendar).TypeHandle; FClassParent = Borland.Vcl.ComCtrls.TMonthCalendar.__na4fefdfc58dc13ba6d139133.__nb235c1e93c71e7796b98d39c; }
            /// <summary>
            /// Builds a TXPopupCalendar owned by AOwner.
            /// </summary>
            public override object __n44d8890f883820620ec58307(System.ComponentModel.Component AOwner) => new TXPopupCalendar(AOwner);
        }
    }
}
