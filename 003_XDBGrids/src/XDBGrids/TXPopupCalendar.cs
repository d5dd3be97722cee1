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
        protected internal partial class MetaTXPopupCalendar : Borland.Vcl.ComCtrls.TMonthCalendar.MetaTMonthCalendar
        {
            public static new MetaTXPopupCalendar Instance;
            /// <summary>
            /// Keeps the shared instance in Instance and runs TXPopupCalendar's static constructor, so
            /// its static state is ready.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXPopupCalendar() { Instance = new MetaTXPopupCalendar(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXPopupCalendar).TypeHandle); }
            /// <summary>
            /// Ties this instance to TXPopupCalendar and chains it to the TMonthCalendar entry.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXPopupCalendar() { FInstanceTypeHandle = typeof(XDBGrids.TXPopupCalendar).TypeHandle; FClassParent = Borland.Vcl.ComCtrls.TMonthCalendar.MetaTMonthCalendar.Instance; }
            /// <summary>
            /// Builds a TXPopupCalendar owned by AOwner.
            /// </summary>
            public override object Create(System.ComponentModel.Component AOwner) => new TXPopupCalendar(AOwner);
        }

        internal TXCustomDBGrid FGrid;
        public TXPopupCalendar(System.ComponentModel.Component AOwner) : base(AOwner)
        {
            OnGetMonthInfo = GetMonthInfo;
        }

        public TXCustomDBGrid Grid
        {
            get { return FGrid; }
            set { FGrid = value; }
        }

        /// <summary>
        /// The editor creates the window itself before the first drop-down.
        /// </summary>
        internal new void CreateWnd() => base.CreateWnd();

        /// <summary>
        /// A popup window with a border, placed in screen coordinates below the editor.
        /// </summary>
        protected override void CreateParams(ref Borland.Vcl.Controls.TCreateParams Params)
        {
            base.CreateParams(ref Params);
            Params.Style = Borland.Vcl.Windows.Unit.WS_POPUP | Borland.Vcl.Windows.Unit.WS_BORDER;
        }

        /// <summary>
        /// The calendar's date as text, written as the date field writes its own; text that is no
        /// date shows today.
        /// </summary>
        public string Result
        {
            get { return Date.ToDateTime().ToString("d", System.Globalization.CultureInfo.CurrentCulture); }
            set
            {
                DateTime D;
                Date = Borland.Delphi.System.TDateTime.FromDateTime(DateTime.TryParse(value, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out D) ? D : DateTime.Today);
            }
        }

        /// <summary>
        /// Tells the calendar the bold days of the month it shows, one bit a day, as the grid's
        /// OnCalcBoldDays marks them.
        /// </summary>
        internal void GetMonthInfo(object Sender, uint Month, ref uint MonthBoldInfo)
        {
            TCalcBoldDaysEvent OnCalcBoldDays = FGrid != null ? FGrid.get_OnCalcBoldDays() : null;
            DateTime First = new DateTime(Date.ToDateTime().Year, (int)Month, 1);
            if (OnCalcBoldDays != null)
                for (int I = 0; I < DateTime.DaysInMonth(First.Year, First.Month); I++)
                {
                    bool Bold = false;
                    OnCalcBoldDays(FGrid, Borland.Delphi.System.TDateTime.FromDateTime(First.AddDays(I)), ref Bold);
                    if (Bold)
                        MonthBoldInfo |= 1u << I;
                }
        }

        protected internal override void PaintWindow(uint DC)
        {
            base.PaintWindow(DC);
            if (FGrid != null)
                FGrid.ListBorderFrame(this);
        }

        /// <summary>
        /// A click on a day, which the press has picked, closes the popup with it.
        /// </summary>
        protected internal override void MouseUp(Borland.Vcl.Controls.TMouseButton Button, Borland.Vcl.Classes.TShiftState Shift, int X, int Y)
        {
            if (Button == Borland.Vcl.Controls.TMouseButton.mbLeft && DateAtPos(X, Y) != null && Owner is TXInplaceEditList)
                (Owner as TXInplaceEditList).CloseUp(true);
            base.MouseUp(Button, Shift, X, Y);
        }
    }
}
