// Stand-in for the VCL.NET unit Borland.Vcl.ComCtrls: the month calendar, the list view with its items and columns,
// and the tool bar with its buttons. They keep their state, paint onto their canvas and fire their events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Delphi.System;
using Borland.Vcl.ActnList;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.Graphics;
using Borland.Vcl.Types;

namespace Borland.Vcl.ComCtrls
{
    /// <summary>A list column width: pixels, or ColumnTextWidth (-1) / ColumnHeaderWidth (-2).</summary>
    public enum TWidth { }
    [Flags] public enum TItemStates { isNone = 1, isCut = 2, isDropHilited = 4, isFocused = 8, isSelected = 16, isActivating = 32 }
    public enum TSearchDirection { sdLeft, sdRight, sdAbove, sdBelow, sdAll }
    public enum TViewStyle { vsIcon, vsSmallIcon, vsList, vsReport }
    public enum TCalDayOfWeek { dowMonday, dowTuesday, dowWednesday, dowThursday, dowFriday, dowSaturday, dowSunday, dowLocaleDefault }
    public enum TToolButtonStyle { tbsButton, tbsCheck, tbsDropDown, tbsSeparator, tbsDivider }
    public delegate void TLVSelectItemEvent(object Sender, TListItem Item, bool Selected);
    /// <summary>Asks for the bold days of a month shown: bit 0 of MonthBoldInfo is the 1st.</summary>
    public delegate void TOnGetMonthInfoEvent(object Sender, uint Month, ref uint MonthBoldInfo);

    // ---- month calendar ----

    public class TMonthCalColors : TPersistent
    {
        public TColor BackColor { get; set; } = TColor.clWindow;
        public TColor TextColor { get; set; } = TColor.clWindowText;
        public TColor TitleBackColor { get; set; } = TColor.clActiveCaption;
        public TColor TitleTextColor { get; set; } = TColor.clWhite;
        public TColor MonthBackColor { get; set; } = TColor.clWhite;
        public TColor TrailingTextColor { get; set; } = TColor.clInactiveCaptionText;
        public override void Assign(MarshalByRefObject Source)
        {
            if (!(Source is TMonthCalColors c)) { base.Assign(Source); return; }
            BackColor = c.BackColor; TextColor = c.TextColor; TitleBackColor = c.TitleBackColor;
            TitleTextColor = c.TitleTextColor; MonthBackColor = c.MonthBackColor; TrailingTextColor = c.TrailingTextColor;
        }
    }

    /// <summary>A one-month calendar: a title row, a day-name row, then 6 weeks of 7 days; a click or a key picks the date.</summary>
    public class TCommonCalendar : TWinControl
    {
        const ushort VK_PRIOR = 33, VK_NEXT = 34, VK_LEFT = 37, VK_UP = 38, VK_RIGHT = 39, VK_DOWN = 40;
        public const int CellWidth = 24, CellHeight = 16;
        const int MinWidth = 7 * CellWidth + 2, MinHeight = 8 * CellHeight + 2;
        private readonly TMonthCalColors FCalColors = new TMonthCalColors();
        private readonly TCanvas FCanvas = new TCanvas();
        private DateTime FDate = DateTime.Today;
        public TCommonCalendar(Component AOwner) : base(AOwner) { SetBounds(0, 0, MinWidth, MinHeight); TabStop = true; }

        /// <summary>Once its window exists, the calendar is never smaller than its month needs (as the control's minimum
        /// rectangle).</summary>
        public override void SetBounds(int ALeft, int ATop, int AWidth, int AHeight) =>
            base.SetBounds(ALeft, ATop, HandleAllocated() ? Math.Max(AWidth, MinWidth) : AWidth, HandleAllocated() ? Math.Max(AHeight, MinHeight) : AHeight);

        public TCanvas Canvas => FCanvas;
        public TMonthCalColors CalColors { get => FCalColors; set => FCalColors.Assign(value); }
        public bool ShowToday { get; set; } = true;
        public bool ShowTodayCircle { get; set; } = true;
        public bool WeekNumbers { get; set; }
        public bool MultiSelect { get; set; }
        public TCalDayOfWeek FirstDayOfWeek { get; set; } = TCalDayOfWeek.dowLocaleDefault;
        public TDateTime MinDate { get; set; }
        public TDateTime MaxDate { get; set; }
        public TNotifyEvent OnChange { get; set; }
        /// <summary>Asked, when the calendar paints, which days of the month shown are drawn bold.</summary>
        public TOnGetMonthInfoEvent OnGetMonthInfo { get; set; }
        public TDateTime Date
        {
            get => TDateTime.FromDateTime(FDate);
            set => SetDate(value.ToDateTime().Date);
        }
        void SetDate(DateTime Value)
        {
            if ((double)MinDate != 0 && Value < MinDate.ToDateTime().Date) Value = MinDate.ToDateTime().Date;
            if ((double)MaxDate != 0 && Value > MaxDate.ToDateTime().Date) Value = MaxDate.ToDateTime().Date;
            if (Value == FDate) return;
            FDate = Value;
            Invalidate();
            OnChange?.Invoke(this);
        }

        int FirstDay => FirstDayOfWeek == TCalDayOfWeek.dowLocaleDefault ? (int)System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek
            : ((int)FirstDayOfWeek + 1) % 7;
        /// <summary>The date shown in the first cell of the month grid.</summary>
        DateTime GridStart()
        {
            DateTime first = new DateTime(FDate.Year, FDate.Month, 1);
            return first.AddDays(-(((int)first.DayOfWeek - FirstDay + 7) % 7));
        }
        /// <summary>The date under a client point, or null outside the day cells.</summary>
        public DateTime? DateAtPos(int X, int Y)
        {
            int col = (X - 1) / CellWidth, row = (Y - 1) / CellHeight - 2;
            if (X < 1 || col > 6 || row < 0 || row > 5) return null;
            return GridStart().AddDays(row * 7 + col);
        }
        protected internal override void MouseDown(TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            if (Button == TMouseButton.mbLeft)
            {
                if ((Y - 1) / CellHeight == 0 && X < CellWidth) SetDate(FDate.AddMonths(-1));
                else if ((Y - 1) / CellHeight == 0 && X >= 6 * CellWidth) SetDate(FDate.AddMonths(1));
                else if (DateAtPos(X, Y) is DateTime d) SetDate(d);
            }
            base.MouseDown(Button, Shift, X, Y);
        }
        protected internal override void KeyDown(ref ushort Key, TShiftState Shift)
        {
            base.KeyDown(ref Key, Shift);
            switch (Key)
            {
                case VK_LEFT: SetDate(FDate.AddDays(-1)); break;
                case VK_RIGHT: SetDate(FDate.AddDays(1)); break;
                case VK_UP: SetDate(FDate.AddDays(-7)); break;
                case VK_DOWN: SetDate(FDate.AddDays(7)); break;
                case VK_PRIOR: SetDate(FDate.AddMonths(-1)); break;
                case VK_NEXT: SetDate(FDate.AddMonths(1)); break;
            }
        }
        protected internal override void PaintWindow(uint DC)
        {
            uint own = FCanvas.Handle;
            if (DC != 0 && DC != own) FCanvas.Handle = DC;
            try
            {
                var dtf = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
                FCanvas.Font = Font;
                FCanvas.Brush.Color = FCalColors.TitleBackColor;
                FCanvas.Font.Color = FCalColors.TitleTextColor;
                FCanvas.TextRect(new TRect(1, 1, 1 + 7 * CellWidth, 1 + CellHeight), 1 + CellWidth, 1, FDate.ToString("MMMM yyyy"));
                FCanvas.Brush.Color = FCalColors.MonthBackColor;
                FCanvas.Font.Color = FCalColors.TextColor;
                uint bold = 0;
                OnGetMonthInfo?.Invoke(this, (uint)FDate.Month, ref bold);
                DateTime d = GridStart();
                for (int c = 0; c < 7; c++)
                    FCanvas.TextRect(Cell(-1, c), Cell(-1, c).Left + 2, Cell(-1, c).Top, dtf.AbbreviatedDayNames[((int)d.DayOfWeek + c) % 7]);
                for (int i = 0; i < 42; i++, d = d.AddDays(1))
                {
                    TRect R = Cell(i / 7, i % 7);
                    bool sel = d == FDate;
                    FCanvas.Brush.Color = sel ? TColor.clHighlight : FCalColors.MonthBackColor;
                    FCanvas.Font.Color = sel ? TColor.clHighlightText : d.Month == FDate.Month ? FCalColors.TextColor : FCalColors.TrailingTextColor;
                    FCanvas.Font.Style = d.Month == FDate.Month && (bold >> (d.Day - 1) & 1) != 0 ? TFontStyles.fsBold : 0;
                    FCanvas.TextRect(R, R.Left + 2, R.Top, d.Day.ToString());
                    if (ShowTodayCircle && d == DateTime.Today) FCanvas.FrameRect(R);
                }
            }
            finally { if (FCanvas.Handle != own) FCanvas.Handle = own; }
        }
        static TRect Cell(int Row, int Col) => new TRect(1 + Col * CellWidth, 1 + (Row + 2) * CellHeight, 1 + (Col + 1) * CellWidth, 1 + (Row + 3) * CellHeight);
    }

    public class TMonthCalendar : TCommonCalendar
    {
        public TMonthCalendar(Component AOwner) : base(AOwner) { }
        public class MetaTMonthCalendar : TComponentClass
        {
            public static new MetaTMonthCalendar Instance = new MetaTMonthCalendar();
            public MetaTMonthCalendar()
            {
                FInstanceTypeHandle = typeof(TMonthCalendar).TypeHandle;
                FClassParent = TComponentClass.Instance;
            }
        }
    }

    // ---- list view ----

    public class TListColumn : TCollectionItem
    {
        private TWidth FWidth = (TWidth)50;
        private string FCaption = "";
        public TListColumn(TCollection Collection) : base(Collection) { }
        public string Caption { get => FCaption; set { FCaption = value ?? ""; Changed(false); } }
        public TAlignment Alignment { get; set; }
        public bool AutoSize { get; set; }
        public int ImageIndex { get; set; } = -1;
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        /// <summary>The width as set: pixels, or -1 (fit the text) / -2 (fit the header).</summary>
        public TWidth WidthType => FWidth;
        /// <summary>The width in pixels (-1 and -2 are worked out from the texts).</summary>
        public TWidth Width
        {
            get
            {
                if ((int)FWidth >= 0) return FWidth;
                TCustomListView lv = (Collection as TListColumns)?.Owner as TCustomListView;
                int w = lv == null ? 0 : lv.Canvas.TextWidth(FCaption);
                if ((int)FWidth == -1 && lv != null)
                {
                    w = 0;
                    for (int i = 0; i < lv.Items.Count; i++) w = Math.Max(w, lv.Canvas.TextWidth(Index == 0 ? lv.Items[i].Caption : ""));
                }
                return (TWidth)(w + 12);
            }
            set { FWidth = value; Changed(false); }
        }
        protected internal override string GetDisplayName() => FCaption.Length > 0 ? FCaption : base.GetDisplayName();
        public override void Assign(MarshalByRefObject Source)
        {
            if (!(Source is TListColumn c)) { base.Assign(Source); return; }
            FCaption = c.FCaption; FWidth = c.FWidth; Alignment = c.Alignment; AutoSize = c.AutoSize; ImageIndex = c.ImageIndex;
        }
        public class TListColumnClass : TCollectionItem.MetaTCollectionItem
        {
            public static new TListColumnClass Instance = new TListColumnClass();
            public TListColumnClass()
            {
                FInstanceTypeHandle = typeof(TListColumn).TypeHandle;
                FClassParent = TCollectionItem.MetaTCollectionItem.Instance;
            }
            public override object Create(TCollection Collection) => new TListColumn(Collection);
        }
    }

    public class TListColumns : TCollection
    {
        private readonly TCustomListView FOwner;
        public TListColumns(TCustomListView AOwner) : base(TListColumn.TListColumnClass.Instance) { FOwner = AOwner; }
        public new TListColumn Add() => (TListColumn)base.Add();
        public new TListColumn get_Items(int Index) => (TListColumn)base.get_Items(Index);
        public new TListColumn this[int Index] => (TListColumn)base.get_Items(Index);
        protected override MarshalByRefObject GetOwner() => FOwner;
        protected override void Update(TCollectionItem Item) => FOwner?.Invalidate();
    }

    public class TListItem : TPersistent
    {
        private readonly TListItems FOwner;
        private bool FSelected;
        public TListItem(TListItems AOwner) { FOwner = AOwner; }
        public TListItems Owner => FOwner;
        public TCustomListView ListView => FOwner.FListView;
        public string Caption { get; set; } = "";
        public object Data { get; set; }
        public int ImageIndex { get; set; } = -1;
        public int StateIndex { get; set; } = -1;
        public bool Checked { get; set; }
        public int Index => FOwner.IndexOf(this);
        /// <summary>Selecting fires the list view's OnSelectItem (without MultiSelect it unselects the others first).</summary>
        public bool Selected
        {
            get => FSelected;
            set
            {
                if (FSelected == value) return;
                TCustomListView lv = ListView;
                if (value && lv != null && !lv.MultiSelect)
                    foreach (TListItem i in FOwner.FItems.ToArray()) if (i != this) i.Selected = false;
                FSelected = value;
                lv?.ItemSelected(this, value);
            }
        }
        public bool Focused
        {
            get => ListView?.ItemFocused == this;
            set { if (ListView != null) { if (value) ListView.ItemFocused = this; else if (ListView.ItemFocused == this) ListView.ItemFocused = null; } }
        }
        public void Delete() => FOwner.Delete(Index);
        public bool MakeVisible(bool PartialOK) { ListView?.MakeVisible(Index); return true; }
        /// <summary>
        /// Code is ignored in this stub, which always gives the whole row. The VCL gives the icon,
        /// label or bounds rectangle according to the code.
        /// </summary>
        public TRect DisplayRect(int Code) => ListView?.ItemRect(Index) ?? default;
        public override void Assign(MarshalByRefObject Source)
        {
            if (!(Source is TListItem i)) { base.Assign(Source); return; }
            Caption = i.Caption; Data = i.Data; ImageIndex = i.ImageIndex; StateIndex = i.StateIndex; Checked = i.Checked;
        }
    }

    public class TListItems : TPersistent
    {
        internal readonly List<TListItem> FItems = new List<TListItem>();
        internal readonly TCustomListView FListView;
        private int FUpdateCount;
        public TListItems(TCustomListView AOwner) { FListView = AOwner; }
        public TCustomListView Owner => FListView;
        public int Count => FItems.Count;
        public TListItem this[int Index] { get => FItems[Index]; set => FItems[Index].Assign(value); }
        public TListItem Add() => Insert(FItems.Count);
        public TListItem Insert(int Index)
        {
            var item = new TListItem(this);
            FItems.Insert(Index, item);
            Changed();
            return item;
        }
        public void Delete(int Index)
        {
            TListItem item = FItems[Index];
            if (item.Selected) item.Selected = false;
            if (FListView != null && FListView.ItemFocused == item) FListView.ItemFocused = null;
            FItems.RemoveAt(Index);
            FListView?.ItemDeleted(item);
            Changed();
        }
        public void Clear() { while (FItems.Count > 0) Delete(FItems.Count - 1); }
        public int IndexOf(TListItem Value) => FItems.IndexOf(Value);
        public void BeginUpdate() => FUpdateCount++;
        public void EndUpdate() { if (--FUpdateCount == 0) Changed(); }
        void Changed() { if (FUpdateCount == 0) FListView?.Invalidate(); }
        public override void Assign(MarshalByRefObject Source)
        {
            if (!(Source is TListItems s)) { base.Assign(Source); return; }
            BeginUpdate();
            try { Clear(); foreach (TListItem i in s.FItems) Add().Assign(i); } finally { EndUpdate(); }
        }
    }

    /// <summary>A list view: report rows under a header row; clicks and arrow keys select, OnSelectItem tells of each change.</summary>
    public class TCustomListView : TWinControl
    {
        const ushort VK_END = 35, VK_HOME = 36, VK_UP = 38, VK_DOWN = 40;
        private readonly TListColumns FColumns;
        private readonly TListItems FItems;
        private readonly TCanvas FCanvas = new TCanvas();
        private TListItem FItemFocused, FPressed;
        private int FTopIndex;
        public TCustomListView(Component AOwner) : base(AOwner)
        {
            FColumns = new TListColumns(this);
            FItems = new TListItems(this);
            SetBounds(0, 0, 250, 150);
            TabStop = true;
            Color = TColor.clWindow;
        }
        public TCanvas Canvas => FCanvas;
        public TListColumns Columns { get => FColumns; set => FColumns.Assign(value); }
        public TListItems Items { get => FItems; set => FItems.Assign(value); }
        public bool MultiSelect { get; set; }
        public bool ReadOnly { get; set; }
        public bool RowSelect { get; set; }
        public bool HideSelection { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
        public TViewStyle ViewStyle { get; set; }
        public TLVSelectItemEvent OnSelectItem { get; set; }

        public TListItem ItemFocused { get => FItemFocused; set => FItemFocused = value; }
        /// <summary>The first selected item; setting it unselects the others, then selects and focuses it.</summary>
        public TListItem Selected
        {
            get { foreach (TListItem i in FItems.FItems) if (i.Selected) return i; return null; }
            set
            {
                ClearSelection();
                if (value == null) return;
                value.Selected = true;
                FItemFocused = value;
                MakeVisible(value.Index);
            }
        }
        public int SelCount { get { int n = 0; foreach (TListItem i in FItems.FItems) if (i.Selected) n++; return n; } }
        public void ClearSelection() { foreach (TListItem i in FItems.FItems.ToArray()) i.Selected = false; }
        public void SelectAll() { if (MultiSelect) foreach (TListItem i in FItems.FItems.ToArray()) i.Selected = true; }
        internal virtual void ItemSelected(TListItem Item, bool Value) { OnSelectItem?.Invoke(this, Item, Value); Invalidate(); }
        internal void ItemDeleted(TListItem Item) { if (FTopIndex >= FItems.Count) FTopIndex = Math.Max(0, FItems.Count - 1); }

        int HeaderHeight => ViewStyle == TViewStyle.vsReport && ShowColumnHeaders ? RowHeight : 0;
        int RowHeight => FCanvas.TextHeight("Wg") + 4;
        public int VisibleRowCount => Math.Max(1, (ClientHeight - HeaderHeight) / RowHeight);
        internal void MakeVisible(int Index)
        {
            if (Index < FTopIndex) FTopIndex = Index;
            else if (Index >= FTopIndex + VisibleRowCount) FTopIndex = Index - VisibleRowCount + 1;
        }
        internal TRect ItemRect(int Index)
        {
            int top = HeaderHeight + (Index - FTopIndex) * RowHeight;
            return new TRect(0, top, ClientWidth, top + RowHeight);
        }
        public TListItem GetItemAt(int X, int Y)
        {
            if (X < 0 || X >= ClientWidth || Y < HeaderHeight) return null;
            int i = FTopIndex + (Y - HeaderHeight) / RowHeight;
            return i < FItems.Count ? FItems[i] : null;
        }
        /// <summary>The next item after StartItem (or the first, when it is null) having all of States (sdAll searches forwards).</summary>
        public TListItem GetNextItem(TListItem StartItem, TSearchDirection Direction, TItemStates States)
        {
            int start = StartItem == null ? -1 : StartItem.Index;
            // Here the directions follow item order only: left and above go back, while right,
            // below and all go forwards. The Windows list view searches sdLeft, sdRight, sdAbove
            // and sdBelow by where the items sit on screen.
            bool back = Direction == TSearchDirection.sdAbove || Direction == TSearchDirection.sdLeft;
            for (int i = back ? start - 1 : start + 1; i >= 0 && i < FItems.Count; i += back ? -1 : 1)
            {
                TListItem it = FItems[i];
                // Only isSelected and isFocused are tested in this stub. The other states, such as
                // isCut and isDropHilited, match every item here, unlike the VCL, which tests them
                // against each item.
                if ((States & TItemStates.isSelected) != 0 && !it.Selected) continue;
                if ((States & TItemStates.isFocused) != 0 && it != FItemFocused) continue;
                return it;
            }
            return null;
        }
        /// <summary>A click selects the item under the mouse (Ctrl toggles it, Shift extends from the focused one); a plain
        /// click on an item of a multi-selection selects it alone on release, unless a drag started.</summary>
        protected internal override void MouseDown(TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            TListItem it = GetItemAt(X, Y);
            FPressed = null;
            if (Button == TMouseButton.mbLeft || it != null && !it.Selected)
            {
                if (it == null) { if (!MultiSelect || (Shift & (TShiftState.ssCtrl | TShiftState.ssShift)) == 0) ClearSelection(); }
                else if (MultiSelect && (Shift & TShiftState.ssCtrl) != 0) { it.Selected = !it.Selected; FItemFocused = it; }
                else if (MultiSelect && (Shift & TShiftState.ssShift) != 0 && FItemFocused != null)
                {
                    int a = Math.Min(FItemFocused.Index, it.Index), b = Math.Max(FItemFocused.Index, it.Index);
                    for (int i = 0; i < FItems.Count; i++) FItems[i].Selected = i >= a && i <= b;
                }
                else if (!(Button == TMouseButton.mbLeft && MultiSelect && it.Selected && SelCount > 1)) Selected = it;
                else FPressed = it;
            }
            base.MouseDown(Button, Shift, X, Y);
        }
        protected internal override void MouseMove(TShiftState Shift, int X, int Y)
        {
            if (Dragging()) FPressed = null;
            base.MouseMove(Shift, X, Y);
        }
        protected internal override void MouseUp(TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            if (FPressed != null && !Dragging()) Selected = FPressed;
            FPressed = null;
            base.MouseUp(Button, Shift, X, Y);
        }
        protected internal override void KeyDown(ref ushort Key, TShiftState Shift)
        {
            base.KeyDown(ref Key, Shift);
            if (FItems.Count == 0) return;
            int i = FItemFocused?.Index ?? -1;
            switch (Key)
            {
                case VK_UP: i = Math.Max(0, i - 1); break;
                case VK_DOWN: i = Math.Min(FItems.Count - 1, i + 1); break;
                case VK_HOME: i = 0; break;
                case VK_END: i = FItems.Count - 1; break;
                default: return;
            }
            Selected = FItems[i];
        }
        protected internal override void PaintWindow(uint DC)
        {
            uint own = FCanvas.Handle;
            if (DC != 0 && DC != own) FCanvas.Handle = DC;
            try
            {
                FCanvas.Font = Font;
                FCanvas.Brush.Color = Color;
                FCanvas.FillRect(ClientRect);
                int x = 0;
                if (HeaderHeight > 0)
                    for (int c = 0; c < FColumns.Count; c++)
                    {
                        int w = (int)FColumns[c].Width;
                        FCanvas.Brush.Color = TColor.clBtnFace;
                        FCanvas.TextRect(new TRect(x, 0, x + w, HeaderHeight), x + 2, 2, FColumns[c].Caption);
                        x += w;
                    }
                for (int i = FTopIndex; i < FItems.Count && ItemRect(i).Top < ClientHeight; i++)
                {
                    TListItem it = FItems[i];
                    TRect R = ItemRect(i);
                    FCanvas.Font = Font;
                    FCanvas.Brush.Color = it.Selected ? TColor.clHighlight : Color;
                    if (it.Selected) FCanvas.Font.Color = TColor.clHighlightText;
                    int cols = ViewStyle == TViewStyle.vsReport ? Math.Max(1, FColumns.Count) : 1;
                    x = 0;
                    for (int c = 0; c < cols; c++)
                    {
                        int w = c < FColumns.Count && ViewStyle == TViewStyle.vsReport ? (int)FColumns[c].Width : ClientWidth;
                        FCanvas.TextRect(new TRect(x, R.Top, x + w, R.Bottom), x + 2, R.Top + 2, c == 0 ? it.Caption : "");
                        x += w;
                    }
                }
            }
            finally { if (FCanvas.Handle != own) FCanvas.Handle = own; }
        }
    }

    public class TListView : TCustomListView
    {
        public TListView(Component AOwner) : base(AOwner) { }
    }

    // ---- tool bar ----

    public class TToolBar : Borland.Vcl.ToolWin.TToolWindow
    {
        private int FButtonWidth = 23, FButtonHeight = 22;
        private bool FShowCaptions;
        public TToolBar(Component AOwner) : base(AOwner) { Align = TAlign.alTop; SetBounds(0, 0, 150, 29); }
        public int ButtonWidth { get => FButtonWidth; set { FButtonWidth = value; ArrangeButtons(); } }
        public int ButtonHeight { get => FButtonHeight; set { FButtonHeight = value; ArrangeButtons(); } }
        public bool ShowCaptions { get => FShowCaptions; set { FShowCaptions = value; ArrangeButtons(); } }
        public bool Flat { get; set; }
        public bool List { get; set; }
        public bool AutoSize { get; set; }
        public TImageList Images { get; set; }
        public int ButtonCount { get { int n = 0; for (int i = 0; i < ControlCount; i++) if (get_Controls(i) is TToolButton) n++; return n; } }
        public TToolButton get_Buttons(int Index)
        {
            for (int i = 0; i < ControlCount; i++) if (get_Controls(i) is TToolButton b && Index-- == 0) return b;
            return null;
        }
        /// <summary>Lays the buttons out left to right at the button size (separators keep their own width).</summary>
        internal void ArrangeButtons()
        {
            int x = 0;
            for (int i = 0; i < ControlCount; i++)
                if (get_Controls(i) is TToolButton b && b.Visible)
                {
                    bool sep = b.Style == TToolButtonStyle.tbsSeparator || b.Style == TToolButtonStyle.tbsDivider;
                    b.SetBounds(x, 0, sep ? b.Width : FButtonWidth, FButtonHeight);
                    x += b.Width;
                }
            if (AutoSize) Height = FButtonHeight + 2;
        }
        protected internal override void Paint()
        {
            Canvas.Brush.Color = Color;
            Canvas.FillRect(ClientRect);
        }
    }

    public class TToolButton : TGraphicControl
    {
        private int FImageIndex = -1, FActionImage = -1;
        private bool FDown;
        public TToolButton(Component AOwner) : base(AOwner) { SetBounds(0, 0, 23, 22); }
        public TBasicAction Action { get; set; }
        TCustomAction Act => Action as TCustomAction;
        public TToolButtonStyle Style { get; set; }
        /// <summary>The button's own image; a later change of its action's image shows instead (as the action link would copy it).</summary>
        public int ImageIndex { get => Act != null && Act.ImageIndex != FActionImage ? Act.ImageIndex : FImageIndex; set { FImageIndex = value; FActionImage = Act?.ImageIndex ?? -1; Invalidate(); } }
        public bool Down { get => Act != null && Style == TToolButtonStyle.tbsCheck ? Act.Checked : FDown; set { FDown = value; Invalidate(); } }
        protected internal override void SetParent(TWinControl AParent) { base.SetParent(AParent); (AParent as TToolBar)?.ArrangeButtons(); }
        public int Index { get { TToolBar tb = Parent as TToolBar; if (tb == null) return -1; for (int i = 0; i < tb.ButtonCount; i++) if (tb.get_Buttons(i) == this) return i; return -1; } }
        /// <summary>Clicking runs the action if there is one, else OnClick; a check button flips Down.</summary>
        protected internal override void Click()
        {
            if (Act != null && !Act.Enabled) return;
            if (Style == TToolButtonStyle.tbsCheck && Act == null) FDown = !FDown;
            if (Action != null) Action.Execute(); else base.Click();
        }
        protected internal override void Paint()
        {
            TToolBar tb = Parent as TToolBar;
            Canvas.Brush.Color = Down ? TColor.clBtnHighlight : TColor.clBtnFace;
            Canvas.FillRect(ClientRect);
            if (Style == TToolButtonStyle.tbsSeparator || Style == TToolButtonStyle.tbsDivider) return;
            tb?.Images?.Draw(Canvas, 2, 2, ImageIndex, Act?.Enabled ?? Enabled);
            if (tb != null && tb.ShowCaptions) Canvas.TextRect(ClientRect, 2, Height - Canvas.TextHeight(Caption) - 2, Act?.Caption ?? Caption);
        }
    }

    public static class Unit
    {
        /// <summary>The common controls version (6.0).</summary>
        public static int GetComCtlVersion() => 0x00060000;
        static Unit() { }
    }
}
