// Stand-in for the VCL.NET unit Borland.Vcl.FlatSB: flat scroll bars, kept as a plain SCROLLINFO per window and bar.
using System.Collections.Generic;
using Borland.Vcl.Windows;

namespace Borland.Vcl.FlatSB
{
    public static class Unit
    {
        const uint SIF_RANGE = 1, SIF_PAGE = 2, SIF_POS = 4, SIF_TRACKPOS = 0x10;
        internal static readonly Dictionary<(uint, int), tagSCROLLINFO> Bars = new Dictionary<(uint, int), tagSCROLLINFO>();
        internal static readonly Dictionary<(uint, int), int> Props = new Dictionary<(uint, int), int>();

        static tagSCROLLINFO Get(uint Wnd, int Bar) { lock (Bars) return Bars.TryGetValue((Wnd, Bar), out var i) ? i : default; }

        public static bool FlatSB_GetScrollInfo(uint Wnd, int BarFlag, ref tagSCROLLINFO ScrollInfo)
        {
            tagSCROLLINFO i = Get(Wnd, BarFlag);
            uint m = ScrollInfo.fMask;
            if ((m & SIF_RANGE) != 0) { ScrollInfo.nMin = i.nMin; ScrollInfo.nMax = i.nMax; }
            if ((m & SIF_PAGE) != 0) ScrollInfo.nPage = i.nPage;
            if ((m & SIF_POS) != 0) ScrollInfo.nPos = i.nPos;
            if ((m & SIF_TRACKPOS) != 0) ScrollInfo.nTrackPos = i.nTrackPos;
            return true;
        }

        /// <summary>
        /// The position is stored without clamping and Redraw is ignored; the Windows flat scroll
        /// bar, like SetScrollInfo, keeps the position within the range.
        /// </summary>
        public static int FlatSB_SetScrollInfo(uint Wnd, int BarFlag, tagSCROLLINFO ScrollInfo, bool Redraw)
        {
            tagSCROLLINFO i = Get(Wnd, BarFlag);
            uint m = ScrollInfo.fMask;
            if ((m & SIF_RANGE) != 0) { i.nMin = ScrollInfo.nMin; i.nMax = ScrollInfo.nMax; }
            if ((m & SIF_PAGE) != 0) i.nPage = ScrollInfo.nPage;
            if ((m & SIF_POS) != 0) i.nPos = ScrollInfo.nPos;
            if ((m & SIF_TRACKPOS) != 0) i.nTrackPos = ScrollInfo.nTrackPos;
            i.cbSize = ScrollInfo.cbSize;
            lock (Bars) Bars[(Wnd, BarFlag)] = i;
            return i.nPos;
        }

        public static bool FlatSB_GetScrollRange(uint Wnd, int BarFlag, out int MinPos, out int MaxPos)
        {
            tagSCROLLINFO i = Get(Wnd, BarFlag);
            MinPos = i.nMin; MaxPos = i.nMax;
            return true;
        }

        public static bool FlatSB_SetScrollProp(uint Wnd, int Index, int NewValue, bool Redraw)
        {
            lock (Props) Props[(Wnd, Index)] = NewValue;
            return true;
        }

        static Unit() { }
    }
}
