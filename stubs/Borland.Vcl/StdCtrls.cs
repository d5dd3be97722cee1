// Stand-in for the VCL.NET unit Borland.Vcl.StdCtrls: list boxes, buttons, labels, group boxes and memos
// (TCustomEdit/TEdit are in Edits.cs). They keep their state, paint onto their canvas and fire their events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.Graphics;
using Borland.Vcl.Types;

namespace Borland.Vcl.StdCtrls
{
    public enum TScrollStyle { ssNone, ssHorizontal, ssVertical, ssBoth }
    public enum TListBoxStyle { lbStandard, lbOwnerDrawFixed, lbOwnerDrawVariable, lbVirtual, lbVirtualOwnerDraw }
    public enum TCheckBoxState { cbUnchecked, cbChecked, cbGrayed }
    public enum TTextLayout { tlTop, tlCenter, tlBottom }
    public enum TOwnerDrawState { }
    public delegate void TDrawItemEvent(TWinControl Control, int Index, TRect Rect, TOwnerDrawState State);

    /// <summary>The items of a list box; each keeps its object, selection and check state, which move with it.</summary>
    public class TListBoxStrings : TStrings
    {
        internal class Entry { public string S; public object O; public bool Selected, Disabled; public TCheckBoxState State; }
        internal readonly List<Entry> FList = new List<Entry>();
        internal readonly TCustomListBox FListBox;
        internal TListBoxStrings(TCustomListBox ListBox) { FListBox = ListBox; }

        protected override string Get(int Index) => FList[Index].S;
        protected override int GetCount() => FList.Count;
        protected override object GetObject(int Index) => FList[Index].O;
        protected override void Put(int Index, string S) { FList[Index].S = S; FListBox.Invalidate(); }
        protected override void PutObject(int Index, object AObject) => FList[Index].O = AObject;
        public override void Clear() { FList.Clear(); FListBox.ItemsChanged(); }
        public override void Delete(int Index) { FList.RemoveAt(Index); FListBox.ItemsChanged(); }
        public override void Insert(int Index, string S)
        {
            FList.Insert(Index, new Entry { S = S });
            FListBox.ItemsChanged();
        }
        public override int Add(string S) { Insert(FList.Count, S); return FList.Count - 1; }
        public override int AddObject(string S, object AObject) { int i = Add(S); FList[i].O = AObject; return i; }
        public override void Move(int CurIndex, int NewIndex)
        {
            if (CurIndex == NewIndex) return;
            Entry e = FList[CurIndex];
            FList.RemoveAt(CurIndex);
            FList.Insert(NewIndex, e);
            if (FListBox.FItemIndex == CurIndex) FListBox.FItemIndex = NewIndex;
            FListBox.Invalidate();
        }
    }

    public class TCustomListBox : TWinControl
    {
        const ushort VK_PRIOR = 33, VK_NEXT = 34, VK_END = 35, VK_HOME = 36, VK_UP = 38, VK_DOWN = 40;
        private readonly TListBoxStrings FItems;
        private readonly TCanvas FCanvas = new TCanvas();
        internal int FItemIndex = -1;
        private int FTopIndex, FItemHeight = 16;

        public TCustomListBox(Component AOwner) : base(AOwner)
        {
            FItems = new TListBoxStrings(this);
            SetBounds(0, 0, 121, 97);
            TabStop = true;
            Color = TColor.clWindow;
        }

        public TStrings Items { get => FItems; set => FItems.Assign(value); }
        public TCanvas Canvas => FCanvas;
        public int Count => FItems.Count;
        public bool IntegralHeight { get; set; }
        public bool MultiSelect { get; set; }
        public TListBoxStyle Style { get; set; }
        public int Columns { get; set; }
        public TDrawItemEvent OnDrawItem { get; set; }
        public int ItemHeight { get => FItemHeight; set { if (value > 0) { FItemHeight = value; Invalidate(); } } }

        /// <summary>The current item (-1 for none); without MultiSelect it is also the only selected item.</summary>
        public int ItemIndex
        {
            get => MultiSelect ? (FItemIndex < FItems.Count ? FItemIndex : -1) : FItems.FList.FindIndex(e => e.Selected);
            set
            {
                if (value < -1 || value >= FItems.Count) value = -1;
                if (!MultiSelect) for (int i = 0; i < FItems.Count; i++) FItems.FList[i].Selected = i == value;
                FItemIndex = value;
                MakeVisible(value);
                Invalidate();
            }
        }
        public int SelCount
        {
            get
            {
                if (!MultiSelect) return -1;
                int n = 0;
                foreach (var e in FItems.FList) if (e.Selected) n++;
                return n;
            }
        }
        public bool get_Selected(int Index) => FItems.FList[Index].Selected;
        public void set_Selected(int Index, bool Value)
        {
            if (!MultiSelect) { if (Value) ItemIndex = Index; else if (ItemIndex == Index) ItemIndex = -1; return; }
            FItems.FList[Index].Selected = Value;
            Invalidate();
        }
        public virtual void Clear() => FItems.Clear();
        public void SelectAll() { if (MultiSelect) foreach (var e in FItems.FList) e.Selected = true; Invalidate(); }
        public void ClearSelection() { foreach (var e in FItems.FList) e.Selected = false; if (!MultiSelect) FItemIndex = -1; Invalidate(); }

        int VisibleCount => Math.Max(1, ClientHeight / FItemHeight);
        void MakeVisible(int Index)
        {
            if (Index < 0) return;
            if (Index < FTopIndex) FTopIndex = Index;
            else if (Index >= FTopIndex + VisibleCount) FTopIndex = Index - VisibleCount + 1;
        }
        internal void ItemsChanged()
        {
            if (FItemIndex >= FItems.Count) FItemIndex = -1;
            if (FTopIndex >= FItems.Count) FTopIndex = Math.Max(0, FItems.Count - 1);
            Invalidate();
        }

        /// <summary>
        /// Items always sit in one column: Columns is stored, but ItemRect and painting ignore it.
        /// VCL lays the items out in that many columns.
        /// </summary>
        public TRect ItemRect(int Index)
        {
            int top = (Index - FTopIndex) * FItemHeight;
            return new TRect(0, top, ClientWidth, top + FItemHeight);
        }
        /// <summary>The item at a client point; past the last item: -1 when Existing, else Count.</summary>
        public int ItemAtPos(TPoint Pos, bool Existing)
        {
            if (Pos.X < 0 || Pos.X >= ClientWidth || Pos.Y < 0 || Pos.Y >= ClientHeight) return Existing ? -1 : FItems.Count;
            int i = FTopIndex + Pos.Y / FItemHeight;
            return i < FItems.Count ? i : Existing ? -1 : FItems.Count;
        }

        protected internal override void MouseDown(TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            if (Button == TMouseButton.mbLeft)
            {
                int i = ItemAtPos(new TPoint(X, Y), true);
                if (i >= 0)
                {
                    // Only Ctrl toggles an item. A Shift-click selects just the clicked item here,
                    // where VCL's list box (ExtendedSelect, on by default) extends the selection
                    // to it.
                    if (MultiSelect && (Shift & TShiftState.ssCtrl) != 0) { FItems.FList[i].Selected = !FItems.FList[i].Selected; FItemIndex = i; Invalidate(); }
                    else { if (MultiSelect) ClearSelection(); if (MultiSelect) FItems.FList[i].Selected = true; ItemIndex = i; }
                }
            }
            base.MouseDown(Button, Shift, X, Y);
        }
        /// <summary>Arrows, Home/End and PgUp/PgDn move the current item (then Click, as a selection change does).</summary>
        protected internal override void KeyDown(ref ushort Key, TShiftState Shift)
        {
            base.KeyDown(ref Key, Shift);
            if (FItems.Count == 0) return;
            int old = ItemIndex, i = old;
            switch (Key)
            {
                case VK_UP: i = Math.Max(0, i - 1); break;
                case VK_DOWN: i = Math.Min(FItems.Count - 1, i + 1); break;
                case VK_HOME: i = 0; break;
                case VK_END: i = FItems.Count - 1; break;
                case VK_PRIOR: i = Math.Max(0, i - VisibleCount + 1); break;
                case VK_NEXT: i = Math.Min(FItems.Count - 1, Math.Max(0, i) + VisibleCount - 1); break;
                default: return;
            }
            if (i != old) { if (MultiSelect) ClearSelection(); ItemIndex = i; if (MultiSelect) FItems.FList[i].Selected = true; Click(); }
        }

        protected virtual void DrawItem(int Index, TRect Rect, TOwnerDrawState State)
        {
            if (Style != TListBoxStyle.lbStandard && OnDrawItem != null) { OnDrawItem(this, Index, Rect, State); return; }
            FCanvas.FillRect(Rect);
            FCanvas.TextRect(Rect, Rect.Left + 2, Rect.Top, FItems[Index]);
        }
        /// <summary>Paints the visible items: selected ones in the highlight colours.</summary>
        protected internal override void PaintWindow(uint DC)
        {
            uint own = FCanvas.Handle;
            if (DC != 0 && DC != own) FCanvas.Handle = DC;
            try
            {
                FCanvas.Font = Font;
                FCanvas.Brush.Color = Color;
                FCanvas.FillRect(ClientRect);
                for (int i = FTopIndex; i < FItems.Count && (i - FTopIndex) * FItemHeight < ClientHeight; i++)
                {
                    bool sel = FItems.FList[i].Selected;
                    FCanvas.Font = Font;
                    FCanvas.Brush.Color = sel ? TColor.clHighlight : Color;
                    if (sel) FCanvas.Font.Color = TColor.clHighlightText;
                    DrawItem(i, ItemRect(i), default);
                }
            }
            finally { if (FCanvas.Handle != own) FCanvas.Handle = own; }
        }

        public class MetaTCustomListBox : TComponentClass
        {
            public static new MetaTCustomListBox Instance = new MetaTCustomListBox();
            public MetaTCustomListBox()
            {
                FInstanceTypeHandle = typeof(TCustomListBox).TypeHandle;
                FClassParent = TComponentClass.Instance;
            }
        }
    }

    public class TButtonControl : TWinControl
    {
        public TButtonControl(Component AOwner) : base(AOwner) { TabStop = true; }
    }

    public class TButton : TButtonControl
    {
        public TButton(Component AOwner) : base(AOwner) { SetBounds(0, 0, 75, 25); }
        public bool Cancel { get; set; }
        public bool Default { get; set; }
        public Borland.Vcl.Forms.TModalResult ModalResult { get; set; }
        /// <summary>Fires OnClick, then hands ModalResult to the parent form.</summary>
        protected internal override void Click()
        {
            Borland.Vcl.Forms.TCustomForm Form = Borland.Vcl.Forms.Unit.GetParentForm(this);
            // Delphi's TButton.Click sets the form's ModalResult even when the button's is mrNone
            // (0), which clears it. Here a zero leaves the form's ModalResult as it was.
            if (Form != null && ModalResult != 0) Form.ModalResult = ModalResult;
            base.Click();
        }
        /// <summary>Clicks the button as the user would (only when it is enabled).</summary>
        public void PerformClick() { if (Enabled) Click(); }
    }

    public class TCustomLabel : TGraphicControl
    {
        public TCustomLabel(Component AOwner) : base(AOwner) { SetBounds(0, 0, 65, 17); }
        public TAlignment Alignment { get; set; }
        public TTextLayout Layout { get; set; }
        public bool AutoSize { get; set; } = true;
        public bool WordWrap { get; set; }
        public bool Transparent { get; set; }
        public TWinControl FocusControl { get; set; }
        /// <summary>
        /// Layout, WordWrap and AutoSize have no effect here: the caption is one line at the top
        /// and the label keeps its size. VCL's label honours all three.
        /// </summary>
        protected internal override void Paint()
        {
            Canvas.Font = Font;
            Canvas.Brush.Color = Color;
            if (Transparent) Canvas.Brush.Style = TBrushStyle.bsClear;
            TRect R = ClientRect;
            int x = Alignment == TAlignment.taLeftJustify ? R.Left : Alignment == TAlignment.taRightJustify
                ? R.Right - Canvas.TextWidth(Caption) : R.Left + (Width - Canvas.TextWidth(Caption)) / 2;
            Canvas.TextRect(R, x, R.Top, Caption);
        }
    }

    public class TLabel : TCustomLabel
    {
        public TLabel(Component AOwner) : base(AOwner) { }
    }

    public class TCustomGroupBox : TCustomControl
    {
        public TCustomGroupBox(Component AOwner) : base(AOwner) { SetBounds(0, 0, 185, 105); }
        protected internal override void Paint()
        {
            Canvas.Font = Font;
            Canvas.Brush.Color = Color;
            Canvas.FrameRect(new TRect(0, Canvas.TextHeight("0") / 2, Width, Height));
            Canvas.TextOut(8, 0, Caption);
        }
    }

    public class TGroupBox : TCustomGroupBox
    {
        public TGroupBox(Component AOwner) : base(AOwner) { }
    }

    /// <summary>The lines of a memo: a view of the control's Text.</summary>
    public class TMemoStrings : TStrings
    {
        private readonly TControl FMemo;
        internal TMemoStrings(TControl Memo) { FMemo = Memo; }
        List<string> Lines()
        {
            string t = FMemo.Text;
            var l = new List<string>(t.Split(new[] { "\r\n" }, StringSplitOptions.None));
            if (t.Length == 0 || t.EndsWith("\r\n")) l.RemoveAt(l.Count - 1);
            return l;
        }
        void SetLines(List<string> L) => FMemo.Text = L.Count == 0 ? "" : string.Join("\r\n", L) + "\r\n";
        protected override string Get(int Index) => Lines()[Index];
        protected override int GetCount() => Lines().Count;
        protected override void Put(int Index, string S) { var l = Lines(); l[Index] = S; SetLines(l); }
        public override void Clear() => FMemo.Text = "";
        public override void Delete(int Index) { var l = Lines(); l.RemoveAt(Index); SetLines(l); }
        public override void Insert(int Index, string S) { var l = Lines(); l.Insert(Index, S); SetLines(l); }
        public override string Text { get => FMemo.Text; set => FMemo.Text = value; }
    }

    public class TCustomMemo : TCustomEdit
    {
        private readonly TMemoStrings FLines;
        public TCustomMemo(Component AOwner) : base(AOwner) { FLines = new TMemoStrings(this); SetBounds(0, 0, 185, 89); }
        public TStrings Lines { get => FLines; set => FLines.Assign(value); }
        public TScrollStyle ScrollBars { get; set; }
        public bool WordWrap { get; set; } = true;
        public bool WantReturns { get; set; } = true;
    }

    public class TMemo : TCustomMemo
    {
        public TMemo(Component AOwner) : base(AOwner) { }
    }

    public static partial class Unit
    {
        static Unit() { }
    }
}
