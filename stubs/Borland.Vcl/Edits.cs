// Stand-in for the edit controls of the VCL.NET units Borland.Vcl.StdCtrls (TCustomEdit, TEdit) and Borland.Vcl.Mask
// (TCustomMaskEdit): a one-line text with a caret and selection that keys type into.
using System;
using System.ComponentModel;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;

namespace Borland.Vcl.StdCtrls
{
    public class TCustomEdit : TWinControl
    {
        const int VK_END = 35, VK_HOME = 36, VK_LEFT = 37, VK_RIGHT = 39, VK_DELETE = 46;
        int FSelStart, FSelLength, FMaxLength;
        bool FModified, FReadOnly;
        string FResetText = "";

        public TCustomEdit(Component AOwner) : base(AOwner) { }

        public bool Modified { get => FModified; set => FModified = value; }
        public bool ReadOnly { get => FReadOnly; set => FReadOnly = value; }
        public int MaxLength { get => FMaxLength; set => FMaxLength = Math.Max(0, value); }
        public TNotifyEvent OnChange { get; set; }

        string Txt => Text ?? "";
        public int SelStart
        {
            get => Math.Min(FSelStart, Txt.Length);
            set { FSelStart = Math.Min(Math.Max(0, value), Txt.Length); FSelLength = 0; }
        }
        public int SelLength
        {
            get => Math.Min(FSelLength, Txt.Length - SelStart);
            set => FSelLength = Math.Min(Math.Max(0, value), Txt.Length - SelStart);
        }
        public string SelText
        {
            get => Txt.Substring(SelStart, SelLength);
            set => Replace(value ?? "");
        }
        public void SelectAll() { FSelStart = 0; FSelLength = Txt.Length; }

        /// <summary>The text before the user's first change since it was last unmodified (what Reset goes back to).</summary>
        protected internal string ResetText => FResetText;
        protected internal virtual void Change() { OnChange?.Invoke(this); }

        /// <summary>Replaces the selection by S as typing does (respecting ReadOnly and MaxLength) and puts the caret after it.</summary>
        void Replace(string S)
        {
            if (FReadOnly) return;
            string T = Txt;
            int Start = SelStart, Len = SelLength;
            if (FMaxLength > 0 && T.Length - Len + S.Length > FMaxLength) S = S.Substring(0, Math.Max(0, FMaxLength - (T.Length - Len)));
            if (S.Length == 0 && Len == 0) return;
            if (!FModified) FResetText = T;
            Text = T.Substring(0, Start) + S + T.Substring(Start + Len);
            FSelStart = Start + S.Length; FSelLength = 0;
            FModified = true;
            Change();
        }
        /// <summary>Whether a key may change the text (the mask edit asks EditCanModify).</summary>
        protected internal virtual bool CanChangeText() => !FReadOnly;

        protected internal override void KeyDown(ref ushort Key, TShiftState Shift)
        {
            base.KeyDown(ref Key, Shift);
            int Len = Txt.Length;
            switch (Key)
            {
                case VK_LEFT: SelStart = SelLength > 0 ? SelStart : SelStart - 1; break;
                case VK_RIGHT: SelStart = SelLength > 0 ? SelStart + SelLength : SelStart + 1; break;
                case VK_HOME: SelStart = 0; break;
                case VK_END: SelStart = Len; break;
                case VK_DELETE:
                    if (!CanChangeText()) { Key = 0; break; }
                    if (SelLength == 0 && SelStart < Len) FSelLength = 1;
                    Replace("");
                    break;
            }
        }

        protected internal override void KeyPress(ref char Key)
        {
            base.KeyPress(ref Key);
            if (Key == '\b' || Key >= ' ')
            {
                if (!CanChangeText()) { Key = '\0'; return; }
                if (Key == '\b')
                {
                    if (SelLength == 0 && SelStart > 0) { int S = SelStart - 1; FSelStart = S; FSelLength = 1; }
                    Replace("");
                }
                else Replace(Key.ToString());
            }
        }
    }

    public class TEdit : TCustomEdit { public TEdit(Component AOwner) : base(AOwner) { } }
}

namespace Borland.Vcl.Mask
{
    public class TCustomMaskEdit : Borland.Vcl.StdCtrls.TCustomEdit
    {
        public TCustomMaskEdit(Component AOwner) : base(AOwner) { }

        /// <summary>Kept as given; the mask is not enforced here.</summary>
        public string EditMask { get; set; } = "";
        protected virtual bool EditCanModify() => true;
        protected internal override bool CanChangeText() => !ReadOnly && EditCanModify();
        /// <summary>Gives back the text the user changed and clears Modified.</summary>
        public virtual void Reset()
        {
            if (!Modified) return;
            Text = ResetText;
            Modified = false;
            SelectAll();
            Change();
        }
    }
}
