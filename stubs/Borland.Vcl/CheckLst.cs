// Stand-in for the VCL.NET unit Borland.Vcl.CheckLst: a list box with a check box per item.
using System.ComponentModel;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.StdCtrls;
using Borland.Vcl.Types;

namespace Borland.Vcl.CheckLst
{
    public class TCheckListBox : TCustomListBox
    {
        const int CheckWidth = 16;
        public TCheckListBox(Component AOwner) : base(AOwner) { }
        TListBoxStrings.Entry Item(int Index) => ((TListBoxStrings)Items).FList[Index];

        public bool AllowGrayed { get; set; }
        public bool Flat { get; set; } = true;
        public TNotifyEvent OnClickCheck { get; set; }
        public bool get_Checked(int Index) => Item(Index).State == TCheckBoxState.cbChecked;
        public void set_Checked(int Index, bool Value) { Item(Index).State = Value ? TCheckBoxState.cbChecked : TCheckBoxState.cbUnchecked; Invalidate(); }
        public TCheckBoxState get_State(int Index) => Item(Index).State;
        public void set_State(int Index, TCheckBoxState Value) { Item(Index).State = Value; Invalidate(); }
        public bool get_ItemEnabled(int Index) => !Item(Index).Disabled;
        public void set_ItemEnabled(int Index, bool Value) { Item(Index).Disabled = !Value; Invalidate(); }

        protected virtual void ClickCheck() => OnClickCheck?.Invoke(this);
        /// <summary>The user toggles an enabled item: unchecked, checked, then grayed when allowed.</summary>
        void Toggle(int Index)
        {
            if (Index < 0 || Index >= Items.Count || !get_ItemEnabled(Index)) return;
            TCheckBoxState s = get_State(Index);
            // With AllowGrayed the cycle here is unchecked, checked, grayed; the VCL check list
            // box goes unchecked, grayed, checked.
            set_State(Index, s == TCheckBoxState.cbUnchecked ? TCheckBoxState.cbChecked
                : s == TCheckBoxState.cbChecked && AllowGrayed ? TCheckBoxState.cbGrayed : TCheckBoxState.cbUnchecked);
            ClickCheck();
        }
        /// <summary>A click on the check box part of an item toggles it.</summary>
        protected internal override void MouseDown(TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            base.MouseDown(Button, Shift, X, Y);
            if (Button == TMouseButton.mbLeft && X < CheckWidth) Toggle(ItemAtPos(new TPoint(X, Y), true));
        }
        protected internal override void KeyPress(ref char Key)
        {
            base.KeyPress(ref Key);
            if (Key == ' ') { Toggle(ItemIndex); Key = '\0'; }
        }
        protected override void DrawItem(int Index, TRect Rect, TOwnerDrawState State)
        {
            TRect box = new TRect(Rect.Left, Rect.Top, Rect.Left + CheckWidth, Rect.Bottom);
            Canvas.FrameRect(box);
            if (get_State(Index) != TCheckBoxState.cbUnchecked) Canvas.TextRect(box, box.Left + 2, box.Top, get_Checked(Index) ? "X" : "-");
            if (!get_ItemEnabled(Index)) Canvas.Font.Color = Borland.Vcl.Graphics.TColor.clGrayText;
            Rect.Left += CheckWidth;
            base.DrawItem(Index, Rect, State);
        }
    }

    public static class Unit
    {
        static Unit() { }
    }
}
