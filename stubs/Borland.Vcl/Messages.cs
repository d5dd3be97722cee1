// Stand-in for the VCL.NET unit Borland.Vcl.Messages: messages as classes (TMessage and the TWM* wrappers) and WM_* ids.
using Borland.Vcl.Types;

namespace Borland.Vcl.Messages
{
    /// <summary>A window message. A wrapper made from a message (new TWMKey(M)) writes its changes through to it.</summary>
    public class TMessage
    {
        public int Msg, WParam, LParam, Result;
        public TMessage OriginalMessage;
        public TMessage() { }
        public TMessage(int AMsg, int AWParam, int ALParam) { Msg = AMsg; WParam = AWParam; LParam = ALParam; }
        public TMessage(TMessage M)
        {
            if (M == null) return;
            Msg = M.Msg; WParam = M.WParam; LParam = M.LParam; Result = M.Result;
            OriginalMessage = M.OriginalMessage ?? M;
        }
        protected void SetWParam(int V) { WParam = V; if (OriginalMessage != null) OriginalMessage.WParam = V; }
        protected void SetLParam(int V) { LParam = V; if (OriginalMessage != null) OriginalMessage.LParam = V; }
        protected static short Lo(int V) => (short)(V & 0xFFFF);
        protected static short Hi(int V) => (short)((V >> 16) & 0xFFFF);
        protected static int Make(int L, int H) => (L & 0xFFFF) | (H << 16);
    }

    public class TWMNoParams : TMessage { public TWMNoParams() { } public TWMNoParams(TMessage M) : base(M) { } }

    public class TWMKey : TMessage
    {
        public TWMKey() { }
        public TWMKey(TMessage M) : base(M) { }
        public ushort CharCode { get => (ushort)WParam; set => SetWParam(value); }
        public int KeyData { get => LParam; set => SetLParam(value); }
    }

    public class TWMPosition : TMessage
    {
        public TWMPosition() { }
        public TWMPosition(TMessage M) : base(M) { }
        public short XPos { get => Lo(LParam); set => SetLParam(Make(value, YPos)); }
        public short YPos { get => Hi(LParam); set => SetLParam(Make(XPos, value)); }
        public TSmallPoint Pos
        {
            get { TSmallPoint P = default; P.x = XPos; P.y = YPos; return P; }
            set => SetLParam(Make(value.x, value.y));
        }
    }

    public class TWMMouse : TWMPosition
    {
        public TWMMouse() { }
        public TWMMouse(TMessage M) : base(M) { }
        public int Keys { get => WParam; set => SetWParam(value); }
    }

    /// <summary>WM_MOUSEWHEEL: WParam = keys (low) and wheel delta (high), LParam = screen position.</summary>
    public class TWMMouseWheel : TWMPosition
    {
        public TWMMouseWheel() { }
        public TWMMouseWheel(TMessage M) : base(M) { }
        public short Keys { get => Lo(WParam); set => SetWParam(Make(value, WheelDelta)); }
        public short WheelDelta { get => Hi(WParam); set => SetWParam(Make(Keys, value)); }
    }

    public class TWMSetFocus : TMessage
    {
        public TWMSetFocus() { }
        public TWMSetFocus(TMessage M) : base(M) { }
        public uint FocusedWnd { get => (uint)WParam; set => SetWParam((int)value); }
    }

    public class TWMKillFocus : TMessage
    {
        public TWMKillFocus() { }
        public TWMKillFocus(TMessage M) : base(M) { }
        public uint FocusedWnd { get => (uint)WParam; set => SetWParam((int)value); }
    }

    public class TWMPaint : TMessage
    {
        public TWMPaint() { }
        public TWMPaint(TMessage M) : base(M) { }
        public uint DC { get => (uint)WParam; set => SetWParam((int)value); }
    }

    public class TWMScroll : TMessage
    {
        public TWMScroll() { }
        public TWMScroll(TMessage M) : base(M) { }
        public short ScrollCode { get => Lo(WParam); set => SetWParam(Make(value, Pos)); }
        public short Pos { get => Hi(WParam); set => SetWParam(Make(ScrollCode, value)); }
    }

    public class TWMSetCursor : TMessage
    {
        public TWMSetCursor() { }
        public TWMSetCursor(TMessage M) : base(M) { }
        public short HitTest { get => Lo(LParam); set => SetLParam(Make(value, MouseMsg)); }
        public short MouseMsg { get => Hi(LParam); set => SetLParam(Make(HitTest, value)); }
    }

    public class TWMSize : TMessage
    {
        public TWMSize() { }
        public TWMSize(TMessage M) : base(M) { }
        public short Width { get => Lo(LParam); set => SetLParam(Make(value, Height)); }
        public short Height { get => Hi(LParam); set => SetLParam(Make(Width, value)); }
    }

    /// <summary>WM_SETTEXT / WM_GETTEXT carry a string here (no pointers).</summary>
    public class TWMSetText : TMessage
    {
        public string Text;
        public TWMSetText() { }
        public TWMSetText(TMessage M) : base(M) { if (M is TWMSetText T) Text = T.Text; }
    }

    public static class Unit
    {
        public const int WM_SIZE = 5, WM_SETFOCUS = 7, WM_KILLFOCUS = 8, WM_SETTEXT = 0x0C, WM_GETTEXT = 0x0D, WM_PAINT = 0x0F, WM_QUIT = 18,
            WM_CANCELMODE = 0x1F, WM_SETCURSOR = 0x20,
            WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_CHAR = 0x102, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105,
            WM_IME_STARTCOMPOSITION = 269, WM_HSCROLL = 0x114, WM_VSCROLL = 277,
            WM_MOUSEMOVE = 0x200, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202, WM_LBUTTONDBLCLK = 0x203, WM_RBUTTONDOWN = 0x204,
            WM_RBUTTONUP = 517, WM_RBUTTONDBLCLK = 0x206, WM_MBUTTONDOWN = 0x207, WM_MBUTTONUP = 0x208, WM_MBUTTONDBLCLK = 0x209,
            WM_MOUSEWHEEL = 0x20A, WM_USER = 1024;

        /// <summary>The TMessage a DefaultHandler(ref object) receives.</summary>
        public static TMessage UnwrapMessage(object Message) => Message as TMessage ?? new TMessage();
    }
}
