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
            public static aj dk;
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

        internal TXCustomDBGrid FGrid;
        internal DateTime FDate = DateTime.Today;
        /// <summary>
        /// The bold days of the month shown (index 0 is the 1st), as the grid's OnCalcBoldDays
        /// marks them.
        /// </summary>
        internal bool[] FBoldDays = new bool[31];

        public TXPopupCalendar(System.ComponentModel.Component AOwner) : base(AOwner)
        {
            Width = 191;
            Height = 154;
            UpdateBoldDays();
        }

        public TXCustomDBGrid Grid
        {
            get { return FGrid; }
            set { FGrid = value; UpdateBoldDays(); }
        }

        /// <summary>
        /// The editor creates the window itself before the first drop-down.
        /// </summary>
        internal new void CreateWnd() => base.CreateWnd();

        public DateTime Date
        {
            get { return FDate; }
            set
            {
                bool NewMonth = value.Year != FDate.Year || value.Month != FDate.Month;
                FDate = value;
                if (NewMonth)
                    UpdateBoldDays();
            }
        }

        /// <summary>
        /// The chosen date as text, written as the date field writes its own (time only when
        /// there is one); text that is no date shows today.
        /// </summary>
        public string Result
        {
            get { return FDate.ToString(FDate.TimeOfDay == TimeSpan.Zero ? "d" : "G", System.Globalization.CultureInfo.CurrentCulture); }
            set
            {
                DateTime D;
                Date = DateTime.TryParse(value, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out D) ? D : DateTime.Today;
            }
        }

        internal void UpdateBoldDays()
        {
            TCalcBoldDaysEvent OnCalcBoldDays = FGrid != null ? FGrid.get_OnCalcBoldDays() : null;
            DateTime First = new DateTime(FDate.Year, FDate.Month, 1);
            for (int I = 0; I < FBoldDays.Length; I++)
            {
                bool Bold = false;
                if (OnCalcBoldDays != null && I < DateTime.DaysInMonth(FDate.Year, FDate.Month))
                    OnCalcBoldDays(FGrid, Borland.Delphi.System.TDateTime.FromDateTime(First.AddDays(I)), ref Bold);
                FBoldDays[I] = Bold;
            }
        }

        /// <summary>
        /// Arrows move by a day or a week, PgUp/PgDn by a month (with Ctrl a year), Home/End to
        /// the month's first or last day.
        /// </summary>
        protected internal override void KeyDown(ref ushort Key, Borland.Vcl.Classes.TShiftState Shift)
        {
            bool Ctrl = (Shift & Borland.Vcl.Classes.TShiftState.ssCtrl) != 0;
            switch (Key)
            {
                case 33: Date = FDate.AddMonths(Ctrl ? -12 : -1); break;
                case 34: Date = FDate.AddMonths(Ctrl ? 12 : 1); break;
                case 35: Date = FDate.AddDays(DateTime.DaysInMonth(FDate.Year, FDate.Month) - FDate.Day); break;
                case 36: Date = FDate.AddDays(1 - FDate.Day); break;
                case 37: Date = FDate.AddDays(-1); break;
                case 38: Date = FDate.AddDays(-7); break;
                case 39: Date = FDate.AddDays(1); break;
                case 40: Date = FDate.AddDays(7); break;
                default: base.KeyDown(ref Key, Shift); return;
            }
            Key = 0;
            Invalidate();
        }

        /// <summary>
        /// A click on a day picks it and closes the popup. The client area holds a title row, a
        /// row of weekday names and six weeks, seven days wide (eight with week numbers).
        /// </summary>
        protected internal override void MouseUp(Borland.Vcl.Controls.TMouseButton Button, Borland.Vcl.Classes.TShiftState Shift, int X, int Y)
        {
            int Cols = WeekNumbers ? 8 : 7;
            int Col = X * Cols / Math.Max(1, ClientWidth) - (Cols - 7), Row = Y * 8 / Math.Max(1, ClientHeight) - 2;
            if (Button == Borland.Vcl.Controls.TMouseButton.mbLeft && Col >= 0 && Col < 7 && Row >= 0 && Row < 6)
            {
                DateTime First = new DateTime(FDate.Year, FDate.Month, 1);
                int Offset = ((int)First.DayOfWeek - (int)System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7;
                Date = First.AddDays(Row * 7 + Col - Offset).Add(FDate.TimeOfDay);
                if (Owner is TXInplaceEditList)
                    (Owner as TXInplaceEditList).CloseUp(true);
            }
            base.MouseUp(Button, Shift, X, Y);
        }
    }
}
