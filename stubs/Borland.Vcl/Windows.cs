// Stand-in for the VCL.NET unit Borland.Vcl.Windows: the Win32 calls the project makes. No window system here: messages go to
// the stand-in controls by handle number through a real posted-message queue; text, edges, focus frames and frame controls drawn
// on a canvas's DC are recorded on that canvas; other GDI drawing, clipping and cursors do nothing; FindWindow finds no window.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Borland.Delphi.System;
using Borland.Vcl.Controls;
using Borland.Vcl.Graphics;
using Borland.Vcl.Messages;
using Borland.Vcl.Types;

namespace Borland.Vcl.Windows
{
    /// <summary>Tags a uint parameter as a window handle.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class HWND : Attribute { }

    [StructLayout(LayoutKind.Sequential)]
    public struct tagSCROLLINFO
    {
        public uint cbSize, fMask;
        public int nMin, nMax;
        public uint nPage;
        public int nPos, nTrackPos;
    }

    public struct tagMSG
    {
        public uint hwnd, message;
        public int wParam, lParam;
        public uint time;
        public TPoint pt;
    }

    public struct tagTEXTMETRIC
    {
        public int tmHeight, tmAscent, tmDescent, tmAveCharWidth, tmMaxCharWidth, tmWeight, tmOverhang;
    }

    public struct _SYSTEMTIME
    {
        public ushort wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
    }

    public static class Unit
    {
        static Unit() { }

        public const int DT_LEFT = 0, DT_CENTER = 1, DT_RIGHT = 2, DT_CALCRECT = 0x400, DT_NOPREFIX = 2048, DT_RTLREADING = 131072;
        public const int LANG_KOREAN = 18, PM_REMOVE = 1, SIF_ALL = 23;
        public const int SM_CXSCREEN = 0, SM_CYSCREEN = 1, SM_CXVSCROLL = 2, SM_CYHSCROLL = 3, SM_CXBORDER = 5, SM_CYBORDER = 6,
            SM_CYVTHUMB = 9, SM_CXHTHUMB = 10, SM_CYVSCROLL = 20, SM_CXHSCROLL = 21, SM_CXEDGE = 45, SM_CYEDGE = 46;
        public const int VK_SHIFT = 0x10, VK_CONTROL = 0x11, VK_MENU = 0x12;
        public const int GWL_STYLE = -16;
        public const int WS_POPUP = unchecked((int)0x80000000), WS_BORDER = 0x800000;

        // ---- the message queue ----
        static readonly LinkedList<tagMSG> Queue = new LinkedList<tagMSG>();
        static uint FFocus, FCapture;
        static readonly HashSet<int> KeysDown = new HashSet<int>();

        static TWinControl Window(uint hWnd) => TWinControl.FindControl(hWnd);

        /// <summary>Sends a message to the control owning the handle at once; 0 when no control owns it.</summary>
        public static int SendMessage([HWND] uint hWnd, uint Msg, int wParam, int lParam)
        {
            TWinControl c = Window(hWnd);
            return c == null ? 0 : c.Perform((int)Msg, wParam, lParam);
        }

        /// <summary>Queues a message; Application.ProcessMessages delivers it, PeekMessage may take it.</summary>
        public static bool PostMessage([HWND] uint hWnd, uint Msg, int wParam, int lParam)
        {
            lock (Queue) Queue.AddLast(new tagMSG { hwnd = hWnd, message = Msg, wParam = wParam, lParam = lParam, time = (uint)Environment.TickCount });
            return true;
        }

        public static void PostQuitMessage(int nExitCode) => PostMessage(0, (uint)Borland.Vcl.Messages.Unit.WM_QUIT, nExitCode, 0);

        /// <summary>Looks for the first queued message for hWnd (0: any) within the range (0, 0: all); PM_REMOVE takes it.</summary>
        public static LongBool PeekMessage(out tagMSG lpMsg, [HWND] uint hWnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg)
        {
            lock (Queue)
            {
                for (LinkedListNode<tagMSG> n = Queue.First; n != null; n = n.Next)
                {
                    tagMSG m = n.Value;
                    if (hWnd != 0 && m.hwnd != hWnd) continue;
                    if ((wMsgFilterMin != 0 || wMsgFilterMax != 0) && (m.message < wMsgFilterMin || m.message > wMsgFilterMax)) continue;
                    if ((wRemoveMsg & PM_REMOVE) != 0) Queue.Remove(n);
                    lpMsg = m;
                    return true;
                }
            }
            lpMsg = default;
            return false;
        }

        /// <summary>Takes the first queued message (used by Application.ProcessMessages); false when the queue is empty.</summary>
        internal static bool TakeMessage(out tagMSG Msg)
        {
            lock (Queue)
            {
                if (Queue.Count == 0) { Msg = default; return false; }
                Msg = Queue.First.Value; Queue.RemoveFirst(); return true;
            }
        }

        internal static int DispatchMessage(tagMSG Msg) => SendMessage(Msg.hwnd, Msg.message, Msg.wParam, Msg.lParam);

        // ---- keyboard, focus and capture ----
        /// <summary>Tracks Shift/Ctrl/Alt from the key messages the controls receive.</summary>
        internal static void TrackKey(int Msg, int Key)
        {
            lock (KeysDown)
            {
                if (Msg == Borland.Vcl.Messages.Unit.WM_KEYDOWN || Msg == Borland.Vcl.Messages.Unit.WM_SYSKEYDOWN) KeysDown.Add(Key);
                else if (Msg == Borland.Vcl.Messages.Unit.WM_KEYUP || Msg == Borland.Vcl.Messages.Unit.WM_SYSKEYUP) KeysDown.Remove(Key);
            }
        }
        /// <summary>Negative while the key is down (as Windows reports it).</summary>
        public static short GetKeyState(int nVirtKey) { lock (KeysDown) return (short)(KeysDown.Contains(nVirtKey) ? -128 : 0); }

        public static uint GetFocus() => FFocus;
        /// <summary>Moves the focus: WM_KILLFOCUS to the old window, WM_SETFOCUS to the new; returns the old handle.</summary>
        public static uint SetFocus([HWND] uint hWnd)
        {
            uint old = FFocus;
            if (old == hWnd) return old;
            FFocus = hWnd;
            if (old != 0) SendMessage(old, Borland.Vcl.Messages.Unit.WM_KILLFOCUS, (int)hWnd, 0);
            if (hWnd != 0) SendMessage(hWnd, Borland.Vcl.Messages.Unit.WM_SETFOCUS, (int)old, 0);
            return old;
        }
        internal static void ForgetWindow(uint hWnd) { if (FFocus == hWnd) FFocus = 0; if (FCapture == hWnd) FCapture = 0; }

        public static uint GetCapture() => FCapture;
        public static uint SetCapture([HWND] uint hWnd) { uint old = FCapture; FCapture = hWnd; return old; }
        public static bool ReleaseCapture() { FCapture = 0; return true; }

        public static bool GetCursorPos(out TPoint lpPoint) { lpPoint = Borland.Vcl.Controls.Unit.Mouse.CursorPos; return true; }
        public static uint LoadCursor(uint hInstance, int lpCursorName) => (uint)lpCursorName;
        public static uint SetCursor(uint hCursor) => 0;
        public static uint ActivateKeyboardLayout(uint hkl, uint Flags) => hkl;

        // ---- windows ----
        /// <summary>Finds no window: there is no other program here.</summary>
        public static uint FindWindow(string lpClassName, string lpWindowName) => 0;
        public static int GetWindowLong([HWND] uint hWnd, int nIndex) => nIndex == GWL_STYLE ? Window(hWnd)?.WindowStyle ?? 0 : 0;
        /// <summary>Keeps the visibility it is told (SWP_SHOWWINDOW 0x40, SWP_HIDEWINDOW 0x80); moves and sizes unless SWP_NOMOVE (2) / SWP_NOSIZE (1).</summary>
        public static bool SetWindowPos([HWND] uint hWnd, uint hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags)
        {
            TWinControl c = Window(hWnd);
            if (c == null) return false;
            bool move = (uFlags & 2) == 0, size = (uFlags & 1) == 0;
            c.SetBounds(move ? X : c.Left, move ? Y : c.Top, size ? cx : c.Width, size ? cy : c.Height);
            if ((uFlags & 0x40) != 0) c.Visible = true;
            if ((uFlags & 0x80) != 0) c.Visible = false;
            return true;
        }
        public static bool InvalidateRect([HWND] uint hWnd, ref TRect lpRect, LongBool bErase) { Window(hWnd)?.Invalidate(); return true; }
        public static bool ValidateRect([HWND] uint hWnd, ref TRect lpRect) => true;
        public static bool ValidateRect([HWND] uint hWnd, IntPtr lpRect) => true;
        public static int ScrollWindowEx([HWND] uint hWnd, int dx, int dy, ref TRect prcScroll, ref TRect prcClip, uint hrgnUpdate, IntPtr prcUpdate, uint flags)
        {
            Window(hWnd)?.Invalidate();
            return 1;
        }

        public static int GetSystemMetrics(int nIndex)
        {
            switch (nIndex)
            {
                case SM_CXSCREEN: return 1024;
                case SM_CYSCREEN: return 768;
                case SM_CXVSCROLL: case SM_CYHSCROLL: case SM_CYVTHUMB: case SM_CXHTHUMB: case SM_CYVSCROLL: case SM_CXHSCROLL: return 17;
                case SM_CXBORDER: case SM_CYBORDER: return 1;
                case SM_CXEDGE: case SM_CYEDGE: return 2;
                default: return 0;
            }
        }
        /// <summary>Fills a large work area (SPI_GETWORKAREA); other settings are left as they are.</summary>
        public static bool SystemParametersInfo(uint uiAction, uint uiParam, ref TRect pvParam, uint fWinIni)
        {
            pvParam = new TRect(0, 0, 1024, 740);
            return true;
        }

        // ---- device contexts and drawing ----
        /// <summary>The DC of a window that paints on a canvas (custom controls, list boxes, calendars): its canvas's handle.</summary>
        public static uint GetDC([HWND] uint hWnd) => (hWnd != 0 ? Window(hWnd) : null) switch
        {
            TCustomControl c => c.Canvas.Handle,
            Borland.Vcl.StdCtrls.TCustomListBox l => l.Canvas.Handle,
            Borland.Vcl.ComCtrls.TCommonCalendar m => m.Canvas.Handle,
            _ => 0
        };
        public static uint GetWindowDC([HWND] uint hWnd) => GetDC(hWnd);
        public static int ReleaseDC([HWND] uint hWnd, uint hDC) => 1;

        /// <summary>Records the text on the canvas owning the DC; returns the text height.</summary>
        public static int DrawText(uint hDC, string lpString, int nCount, ref TRect lpRect, uint uFormat)
        {
            string s = lpString ?? "";
            if (nCount >= 0 && nCount < s.Length) s = s.Substring(0, nCount);
            if ((uFormat & DT_CALCRECT) != 0) { lpRect.Right = lpRect.Left + s.Length * TCanvas.CharWidth; lpRect.Bottom = lpRect.Top + TCanvas.CharHeight; }
            else TCanvas.FromHandle(hDC)?.RecordText(lpRect, s);
            return TCanvas.CharHeight;
        }
        public static bool GetTextMetrics(uint hdc, out tagTEXTMETRIC lptm)
        {
            lptm = new tagTEXTMETRIC { tmHeight = TCanvas.CharHeight, tmAscent = 10, tmDescent = 3, tmAveCharWidth = TCanvas.CharWidth, tmMaxCharWidth = TCanvas.CharWidth, tmWeight = 400 };
            return true;
        }
        public static uint GetNearestColor(uint hdc, uint crColor) => crColor;
        public static uint GetSysColorBrush(int nIndex) => (uint)(0x2000 + nIndex);
        public static int SetBkMode(uint hdc, int iBkMode) => 2;

        /// <summary>Records the edge on the canvas owning the DC: its rectangle, and the edge and border flags as "edge/flags".</summary>
        public static bool DrawEdge(uint hdc, ref TRect qrc, uint edge, uint grfFlags)
        {
            TCanvas.FromHandle(hdc)?.Record("Edge", qrc, edge + "/" + grfFlags, TColor.clBtnFace);
            return true;
        }
        /// <summary>Records the dotted focus frame on the canvas owning the DC.</summary>
        public static bool DrawFocusRect(uint hDC, ref TRect lprc)
        {
            TCanvas.FromHandle(hDC)?.Record("Focus", lprc, null, TColor.clNone);
            return true;
        }
        /// <summary>Records the control frame (its DFC_ type and DFCS_ state as text) on the canvas owning the DC.</summary>
        public static bool DrawFrameControl(uint hdc, ref TRect lprc, uint uType, uint uState)
        {
            TCanvas.FromHandle(hdc)?.Record("FrameControl", lprc, uType + "/0x" + uState.ToString("X"), TColor.clBtnFace);
            return true;
        }
        public static int FillRect(uint hDC, ref TRect lprc, uint hbr) => 1;
        public static bool PatBlt(uint hdc, int x, int y, int w, int h, uint rop) => true;
        public static int ExcludeClipRect(uint hdc, int left, int top, int right, int bottom) => 2;
        public static int IntersectClipRect(uint hdc, int left, int top, int right, int bottom) => 2;
        public static int SelectClipRgn(uint hdc, uint hrgn) => 2;

        // ---- rectangles and points ----
        public static bool InflateRect(ref TRect lprc, int dx, int dy)
        {
            lprc.Left -= dx; lprc.Top -= dy; lprc.Right += dx; lprc.Bottom += dy;
            return true;
        }
        public static LongBool OffsetRect(ref TRect lprc, int dx, int dy)
        {
            lprc.Left += dx; lprc.Right += dx; lprc.Top += dy; lprc.Bottom += dy;
            return true;
        }
        public static bool SetRect(out TRect lprc, int xLeft, int yTop, int xRight, int yBottom)
        {
            lprc = new TRect(xLeft, yTop, xRight, yBottom);
            return true;
        }
        public static TPoint SmallPointToPoint(TSmallPoint P) => new TPoint(P.x, P.y);
    }
}
