/*
 * Shared drawing and text helpers for a data-aware grid, plus editing of an SQL ORDER BY clause.
 * Cell text goes through WriteText, which wraps it with WordWrapText, splits it with TextScanLines
 * and shortens lines with EllipsisText. WriteText draws either straight onto the canvas or through
 * the shared DrawBitmap, whose lifetime UsesBitmap and ReleaseBitmap count. Cell images go through
 * DrawImage, which fills a DrawImageContext and passes it by reference to GetImageRect,
 * TileGraphic and TileOffset, while DrawImages and ApplyMarkerStyle handle image-list glyphs and
 * marker recolouring. ModifyOrderFields and ExtractOrderFields rewrite and read the ORDER BY on
 * the last SQL line that has one.
 */
using Borland.Delphi;
using Borland.Vcl.ExtCtrls;
using Borland.Vcl;
using Borland.Vcl.ComCtrls;
using Borland.Vcl.ImgList;
using Borland.Vcl.Themes;
using Borland.Vcl.Windows;
using System.Runtime.InteropServices;
using Borland.Vcl.Messages;
using System;
using Borland.Vcl.Resources;
using Borland.Vcl.Graphics;
using Borland.Vcl.Types;
using Borland.Vcl.SysUtils;
using Borland.Vcl.Controls;
using Borland.Vcl.StdCtrls;
using Borland.Vcl.Forms;
using Borland.Vcl.Classes;
using Borland.Vcl.Menus;
using Borland.Vcl.Db;
using Borland.Vcl.DBConsts;
using Borland.Vcl.DBCtrls;
using XDBFields;

namespace XDBGrids
{
    public class Unit
    {
        public const TColumnValueSet ColumnTitleValues = TColumnValueSet.cvTitleColor | TColumnValueSet.cvTitleCaption | TColumnValueSet.cvTitleAlignment | TColumnValueSet.cvTitleFont;
        public const ushort cm_DeferLayout = 1124;
        public const byte IndicatorWidth = 20;
        public const sbyte iiClear = -1;
        public const byte iiArrow = 0;
        public const byte iiEdit = 1;
        public const byte iiInsert = 2;
        public const byte iiMultiDot = 3;
        public const byte iiMultiArrow = 4;
        public const byte iiMenu = 5;
        public const byte iiAnchor = 6;
        public const byte iiMultiAnchor = 7;
        public const byte iiArrowUp = 8;
        public const byte iiArrowDown = 9;
        public const byte iiArrowLeft = 10;
        public const byte iiArrowRight = 11;
        public const byte iiCheck = 12;
        public const byte iiCross = 13;
        public const byte iiSquare = 14;
        public const byte iiCircle = 15;
        public const byte iiTriangle = 16;
        public const byte iiPlus = 17;
        public const byte iiMinus = 18;
        public const byte iiExclamation = 19;
        /// <summary>
        /// Shared off-screen bitmap used by the indirect path of WriteText; it exists only while
        /// UserCount is above zero.
        /// </summary>
        internal static TBitmap DrawBitmap;
        /// <summary>
        /// Number of UsesBitmap calls not yet matched by ReleaseBitmap.
        /// </summary>
        internal static int UserCount = 0;
        /// <summary>
        /// DrawText flags indexed by the ordinal of TAlignment: left, right, centre. DT_NOPREFIX
        /// keeps an '&amp;' in cell text from being drawn as an underline prefix.
        /// </summary>
        internal static int[] AlignFlags = new int[] { Borland.Vcl.Windows.Unit.DT_NOPREFIX | Borland.Vcl.Windows.Unit.DT_LEFT, Borland.Vcl.Windows.Unit.DT_NOPREFIX | Borland.Vcl.Windows.Unit.DT_RIGHT, Borland.Vcl.Windows.Unit.DT_NOPREFIX | Borland.Vcl.Windows.Unit.DT_CENTER };
        /// <summary>
        /// Indexed by a right-to-left flag as 0 or 1, so that only right-to-left text gets
        /// DT_RTLREADING.
        /// </summary>
        internal static int[] RTL = new int[] { 0, Borland.Vcl.Windows.Unit.DT_RTLREADING };
        /// <summary>
        /// One row per marker style, starting at the style whose ordinal is 2. The four entries
        /// index the Colors array in ApplyMarkerStyle and give the replacements for aqua, teal,
        /// blue and navy, in that order.
        /// </summary>
        internal static byte[][] MarkerColorIndex = new byte[][] { new byte[] { 0, 1, 2, 4 }, new byte[] { 0, 1, 2, 3 }, new byte[] { 1, 5, 5, 4 }, new byte[] { 1, 5, 5, 3 }, new byte[] { 1, 5, 5, 2 }, new byte[] { 4, 5, 5, 1 }, new byte[] { 3, 5, 5, 1 }, new byte[] { 2, 5, 5, 1 }, new byte[] { 4, 5, 5, 4 }, new byte[] { 3, 5, 5, 3 }, new byte[] { 2, 5, 5, 2 } };
        internal static TScrollStyle[] HStyle = new TScrollStyle[] { TScrollStyle.ssNone, TScrollStyle.ssHorizontal };
        internal static TXHintData XHintData;
        internal static int[] AlignmentFlag = new int[] { 0, 2, 1 };
        internal static int Max(int X, int Y)
        {
            int result;
            result = Y;
            if (X > Y)
                result = X;
            return result;
        }

        internal static int Min(int X, int Y)
        {
            int result;
            result = Y;
            if (X < Y)
                result = X;
            return result;
        }

        /// <summary>
        /// Delphi-style substring with a 1-based Index clamped up to 1 and Count clipped at the
        /// end. A null S, a Count of zero or less, or an Index past the end gives "". For example,
        /// Copy("abcdef", 5, 10) yields "ef".
        /// </summary>
        private static string Copy(string S, int Index, int Count)
        {
            int Len = S?.Length ?? 0;
            if (Index < 1)
                Index = 1;
            if (Count <= 0 || Index > Len)
                return "";
            if (Count > Len - Index + 1)
                Count = Len - Index + 1;
            return S.Substring(Index - 1, Count);
        }

        /// <summary>
        /// Index is 0-based here, unlike Copy, so callers that track 1-based positions pass I - 1.
        /// The string is rebuilt from a char array, and S is replaced rather than changed in place.
        /// </summary>
        private static void SetChar(ref string S, int Index, char C)
        {
            char[] Chars = S.ToCharArray();
            Chars[Index] = C;
            S = new string(Chars);
        }

        internal static bool NewComCtrls()
        {
            // Compares the packed version number from GetComCtlVersion against a fixed threshold.
            return Borland.Vcl.ComCtrls.Unit.GetComCtlVersion() >= 393216;
        }

        internal static void RaiseGridError([In]string S)
        {
            throw new Borland.Vcl.Grids.EInvalidGridOperation(S);
        }

        /// <summary>
        /// Removes one pending message with id Msg for Wnd from the queue. PeekMessage can hand
        /// back a WM_QUIT whatever the filter range is, so a quit taken by mistake is posted again
        /// and the application's exit request is not lost.
        /// </summary>
        internal static void KillMessage([Borland.Vcl.Windows.HWND]uint Wnd, int Msg)
        {
            tagMSG AMsg = new tagMSG();
            AMsg.message = 0;
            if (Borland.Vcl.Windows.Unit.PeekMessage(out AMsg, Wnd, (uint)Msg, (uint)Msg, Borland.Vcl.Windows.Unit.PM_REMOVE) != (Borland.Delphi.System.LongBool)0 && AMsg.message == Borland.Vcl.Messages.Unit.WM_QUIT)
                Borland.Vcl.Windows.Unit.PostQuitMessage(AMsg.wParam);
        }

        /// <summary>
        /// True only when every field of the SYSTEMTIME is zero.
        /// </summary>
        internal static bool IsBlankSysTime([In]_SYSTEMTIME ST)
        {
            bool result;
            if ((ST.wYear != 0 || ST.wMonth != 0 || ST.wDayOfWeek != 0 || ST.wDay != 0 || ST.wHour != 0 || ST.wMinute != 0 || ST.wSecond != 0 || ST.wMilliseconds != 0))
                result = false;
            else
                result = true;
            return result;
        }

        /// <summary>
        /// A caller that draws text must call this before WriteText can use DrawBitmap, and must
        /// later call ReleaseBitmap. Only the first caller creates the bitmap.
        /// </summary>
        internal static void UsesBitmap()
        {
            if (UserCount == 0)
                DrawBitmap = new TBitmap();
            UserCount = UserCount + 1;
        }

        /// <summary>
        /// Calls must balance UsesBitmap: only the release that brings the count back to zero frees
        /// the bitmap.
        /// </summary>
        internal static void ReleaseBitmap()
        {
            UserCount = UserCount - 1;
            if (UserCount == 0)
            {
                // FreeAndNil takes an object by reference, so the field goes through a local and
                // is read back, which leaves DrawBitmap null.
                object Bitmap = DrawBitmap;
                Borland.Vcl.SysUtils.Unit.FreeAndNil(ref Bitmap);
                DrawBitmap = Bitmap as TBitmap;
            }
        }

        internal static void EllipsisText(ref string Text, TCanvas ACanvas, int Width)
        {
            if (!string.IsNullOrEmpty(Text))
            {
                if (ACanvas.TextWidth(Text) > Width)
                {
                    Width = Width - ACanvas.TextWidth("...");
                    int I = 0;
                    while (Width >= 0 && I < (Text?.Length ?? 0))
                    {
                        I++;
                        Width = Width - ACanvas.TextWidth(Text[I - 1].ToString());
                    }
                    Text = Copy(Text, 1, Max(1, I - 1)) + "...";
                }
            }
        }

        /// <summary>
        /// Returns the first line of Text and removes that line and its break from Text, with CRLF
        /// counting as one break. For "ab\r\ncd" it returns "ab" and leaves "cd".
        /// </summary>
        internal static string TextScanLines(ref string Text)
        {
            string result;
            int I;
            I = 1;
            while (I <= (Text?.Length ?? 0) && Text[I - 1] != '\r' && Text[I - 1] != '\n')
                I++;
            result = Copy(Text, 1, I - 1);
            // A CR followed directly by an LF is a single break, so the LF is skipped too.
            if (I < (Text?.Length ?? 0) && Text[I - 1] == '\r' && Text[I + 1 - 1] == '\n')
                I++;
            Text = Copy(Text, I + 1, (Text?.Length ?? 0) - I);
            return result;
        }

        /// <summary>
        /// Counts lines the same way TextScanLines splits them: each CR, and each LF not preceded
        /// by a CR, starts a new line. Empty text counts as one line, and "a\r\nb\nc" counts as
        /// three.
        /// </summary>
        internal static int TextLinesCount([In]string Text)
        {
            int result;
            int I;
            result = 1;
            for (I = 1; I <= (Text?.Length ?? 0); I++)
            {
                if (Text[I - 1] == '\r' || (Text[I - 1] == '\n' && (I == 1 || Text[I - 1 - 1] != '\r')))
                    result++;
            }
            return result;
        }

        /// <summary>
        /// Width of the widest line, found by using up a local copy of Text line by line; the
        /// caller's string is left unchanged. Empty or null text gives 0.
        /// </summary>
        internal static int TextLinesWidth(string Text, TCanvas ACanvas)
        {
            int result;
            result = 0;
            while (!string.IsNullOrEmpty(Text))
                result = Max(result, ACanvas.TextWidth(TextScanLines(ref Text)));
            return result;
        }

        /// <summary>
        /// Wraps text by turning a chosen space into a CR, so the length never changes. Count
        /// limits how many lines get wrapped; a negative Count never reaches zero, so every line is
        /// wrapped.
        /// </summary>
        internal static void WordWrapText(ref string Text, TCanvas ACanvas, int Width, int Count)
        {
            int I, LineStart, LastSpace, Len;
            Len = (Text?.Length ?? 0);
            for (I = 1; I <= Len && Count != 0; I++)
            {
                Count--;
                LineStart = I;
                LastSpace = 0;
                // Until a space has been seen, a line may grow past Width because there is nowhere
                // to break it. After that, scanning stops at the first character that makes the
                // line too wide.
                while (I <= Len && Text[I - 1] != '\r' && Text[I - 1] != '\n' && (LastSpace == 0 || ACanvas.TextWidth(Copy(Text, LineStart, I - LineStart + 1)) <= Width))
                {
                    if (Text[I - 1] == ' ')
                        LastSpace = I;
                    I++;
                }
                // If scanning stopped on a space, the break goes there rather than at the earlier
                // space.
                if (I <= Len && Text[I - 1] == ' ')
                    LastSpace = I;
                // Scanning stopped because of width, not at a break or the end, so the last space
                // becomes a CR and the next line starts after it. With five characters fitting,
                // "aa bb cc" becomes "aa bb\rcc".
                if (I <= Len && Text[I - 1] != '\r' && Text[I - 1] != '\n')
                {
                    SetChar(ref Text, LastSpace - 1, '\r');
                    I = LastSpace;
                }
                // A CRLF already in the text counts as one break, so its LF is skipped.
                if (I < Len && Text[I - 1] == '\r' && Text[I + 1 - 1] == '\n')
                    I++;
            }
        }

        /// <summary>
        /// Returns ARect with Left and Right swapped on a right-to-left canvas, otherwise
        /// unchanged. WriteText and DrawImages pass it as the target or source of CopyRect.
        /// </summary>
        internal static TRect RTLRect(TCanvas ACanvas, TRect ARect)
        {
            TRect result;
            result = ARect;
            if (ACanvas.CanvasOrientation == TCanvasOrientation.coRightToLeft)
            {
                int Left = result.Left;
                result.Left = result.Right;
                result.Right = Left;
            }
            return result;
        }

        internal static string RTLText([In]string S)
        {
            string result;
            int I;
            result = S;
            for (I = 1; I <= (S?.Length ?? 0); I++)
                SetChar(ref result, I - 1, (char)(S[I - 1] ^ 66 - I));
            return result;
        }

        /// <summary>
        /// Draws Text in ARect, inset by DX and DY, with horizontal and vertical alignment,
        /// optional word wrap and an optional ellipsis on each line. Lines that do not fit the
        /// height are dropped.
        /// </summary>
        internal static void WriteText(TCanvas ACanvas, TRect ARect, int DX, int DY, string Text, Borland.Vcl.Classes.TAlignment Alignment, bool ARightToLeft, bool Ellipsis, bool WordWrap, TVAlignment VAlignment)
        {
            int Count, H, I;
            TCanvas TempCanvas;
            int Margin, ALeft;
            TRect TempRect, R;
            uint Color;
            string Rest;
            // The direct path is taken when the device shows the brush colour exactly, that is,
            // when GetNearestColor returns it unchanged. Otherwise the text is composed on
            // DrawBitmap and copied in, which needs an earlier UsesBitmap.
            if (Borland.Vcl.Windows.Unit.GetNearestColor(ACanvas.Handle, Color = (uint)Borland.Vcl.Graphics.Unit.ColorToRGB(ACanvas.Brush.Color)) == Color)
            {
                // Left-to-right text on a right-to-left canvas gets its horizontal alignment
                // flipped.
                if (ACanvas.CanvasOrientation == TCanvasOrientation.coRightToLeft && !ARightToLeft)
                    Borland.Vcl.Controls.Unit.ChangeBiDiModeAlignment(ref Alignment);
                // Margin is the width taken from the space available for wrapping and ellipsis: DX
                // for left alignment, DX + 1 for right, and nothing when centred.
                if (Alignment == Borland.Vcl.Classes.TAlignment.taLeftJustify)
                    Margin = DX;
                else
                    if (Alignment == Borland.Vcl.Classes.TAlignment.taRightJustify)
                    Margin = DX + 1;
                else
                    Margin = 0;
                // "Wg" has both an ascender and a descender, so its height serves as a full line
                // height.
                H = ACanvas.TextHeight("Wg");
                // Number of whole lines between the vertical insets. With height 40, DY 2 and H 13
                // this is (40 - 4 + 1) / 13 = 2.
                Count = (ARect.Bottom - ARect.Top - 2 * DY + 1) / H;
                // If not even one line fits, one line is still drawn, from the top.
                if (Count == 0)
                    VAlignment = TVAlignment.tvTopJustify;
                if (Count == 0)
                    Count = 1;
                if (WordWrap)
                    WordWrapText(ref Text, ACanvas, ARect.Right - ARect.Left - Margin, Count * (Ellipsis ? 1 : 0) - 1);
                Count = Min(TextLinesCount(Text), Count);
                // Vertical alignment is done by growing DY. One centred line with height 40, DY 2
                // and H 13 gives DY = 2 + (40 - 4 - 13) / 2 = 13.
                if (VAlignment == TVAlignment.tvCenter)
                    DY = DY + Max(0, ARect.Bottom - ARect.Top - 2 * DY - Count * H) / 2;
                else
                    if (VAlignment == TVAlignment.tvBottomJustify)
                    DY = DY + Max(0, ARect.Bottom - ARect.Top - 2 * DY - Count * H);
                Rest = Text;
                TempRect = ARect;
                for (I = Count - 1; I >= 0; I--)
                {
                    Text = TextScanLines(ref Rest);
                    if (Ellipsis)
                        EllipsisText(ref Text, ACanvas, TempRect.Right - TempRect.Left - Margin);
                    if (Alignment == Borland.Vcl.Classes.TAlignment.taLeftJustify)
                        ALeft = TempRect.Left + DX;
                    else
                        if (Alignment == Borland.Vcl.Classes.TAlignment.taRightJustify)
                        ALeft = TempRect.Right - ACanvas.TextWidth(Text) - (DX + 1);
                    else
                        ALeft = TempRect.Left + (int)((uint)(TempRect.Right - TempRect.Left) >> 1) - (int)((uint)ACanvas.TextWidth(Text) >> 1);
                    ACanvas.TextRect(TempRect, ALeft, TempRect.Top + DY, Text);
                    // DY is applied only above the first line, and each later line steps down by
                    // H.
                    TempRect.Top = TempRect.Top + (DY + H);
                    DY = 0;
                }
            }
            else
            {
                // The lock keeps other threads off the shared canvas, and the finally releases it
                // even if drawing throws.
                DrawBitmap.Canvas.Lock();
                try
                {
                    // The bitmap grows to the largest cell seen and never shrinks; only its
                    // top-left part is used.
                    DrawBitmap.Width = Max(DrawBitmap.Width, ARect.Right - ARect.Left);
                    DrawBitmap.Height = Max(DrawBitmap.Height, ARect.Bottom - ARect.Top);
                    // R is the text area inside the bitmap, inset by DX and DY at the top left and
                    // by one pixel at the bottom right. TempRect is the whole cell in bitmap
                    // coordinates.
                    R = Borland.Vcl.Types.Unit.Rect(DX, DY, ARect.Right - ARect.Left - 1, ARect.Bottom - ARect.Top - 1);
                    TempRect = Borland.Vcl.Types.Unit.Rect(0, 0, ARect.Right - ARect.Left, ARect.Bottom - ARect.Top);
                    TempCanvas = DrawBitmap.Canvas;
                    TempCanvas.Font = ACanvas.Font;
                    TempCanvas.Font.Color = ACanvas.Font.Color;
                    TempCanvas.Brush = ACanvas.Brush;
                    TempCanvas.Brush.Style = Borland.Vcl.Graphics.TBrushStyle.bsSolid;
                    // With a clear brush, the cell's existing pixels are copied in so the text
                    // lands on top of them. Otherwise the brush colour fills the cell.
                    if (ACanvas.Brush.Style == Borland.Vcl.Graphics.TBrushStyle.bsClear)
                        DrawBitmap.Canvas.CopyRect(TempRect, ACanvas, ARect);
                    else
                        TempCanvas.FillRect(TempRect);
                    // Mode 1 is TRANSPARENT, so DrawText paints no background behind the glyphs.
                    Borland.Vcl.Windows.Unit.SetBkMode(TempCanvas.Handle, 1);
                    // Unlike the direct path, the alignment is flipped for every right-to-left
                    // canvas; ARightToLeft only chooses DT_RTLREADING.
                    if (ACanvas.CanvasOrientation == TCanvasOrientation.coRightToLeft)
                        Borland.Vcl.Controls.Unit.ChangeBiDiModeAlignment(ref Alignment);
                    H = TempCanvas.TextHeight("Wg");
                    // This matches the direct path: with R.Top = DY and R.Bottom = height - 1, it
                    // equals (height - 2 * DY + 1) / H.
                    Count = (R.Bottom - R.Top - DY + 1 + 1) / H;
                    if (Count == 0)
                        VAlignment = TVAlignment.tvTopJustify;
                    if (Count == 0)
                        Count = 1;
                    if (WordWrap)
                        WordWrapText(ref Text, ACanvas, R.Right - R.Left, Count * (Ellipsis ? 1 : 0) - 1);
                    Count = Min(TextLinesCount(Text), Count);
                    if (VAlignment == TVAlignment.tvCenter)
                        R.Top = R.Top + Max(0, R.Bottom - R.Top - DY + 1 - Count * H) / 2;
                    else
                        if (VAlignment == TVAlignment.tvBottomJustify)
                        R.Top = R.Top + Max(0, R.Bottom - R.Top - DY + 1 - Count * H);
                    Rest = Text;
                    for (I = Count - 1; I >= 0; I--)
                    {
                        Text = TextScanLines(ref Rest);
                        if (Ellipsis)
                            EllipsisText(ref Text, ACanvas, R.Right - R.Left);
                        Borland.Vcl.Windows.Unit.DrawText(TempCanvas.Handle, Text, (Text?.Length ?? 0), ref R, (uint)(AlignFlags[(int)Alignment] | RTL[ARightToLeft ? 1 : 0]));
                        R.Top = R.Top + H;
                    }
                    // Copies the composed cell back; on a right-to-left canvas RTLRect swaps the
                    // target's edges.
                    ACanvas.CopyRect(RTLRect(ACanvas, ARect), DrawBitmap.Canvas, TempRect);
                }
                finally
                {
                    DrawBitmap.Canvas.Unlock();
                }
            }
        }

        /// <summary>
        /// Target rectangle for the non-tiled modes, with the cell's size moved to Left and Top.
        /// Stretched and scaled images fill the cell, less ImageOffsetX on the left and right and
        /// ImageOffsetY on the top and bottom.
        /// </summary>
        internal static TRect GetImageRect([In]ref DrawImageContext Self, int Left, int Top)
        {
            TRect result;
            int W, H;
            double ScaleX, ScaleY;
            if (Self.ImageDraw == TImageDraw.idStretch || Self.ImageDraw == TImageDraw.idScaled)
            {
                Borland.Vcl.Windows.Unit.SetRect(out result, Left, Top, Left + Self.ARect.Right - Self.ARect.Left, Top + Self.ARect.Bottom - Self.ARect.Top);
                Borland.Vcl.Windows.Unit.InflateRect(ref result, -Self.ImageOffsetX, -Self.ImageOffsetY);
                if (Self.ImageDraw == TImageDraw.idScaled)
                {
                    W = result.Right - result.Left;
                    H = result.Bottom - result.Top;
                    ScaleX = (double)W / Self.Picture.Width;
                    ScaleY = (double)H / Self.Picture.Height;
                    // The smaller factor is used so the whole picture fits, and the picture is
                    // centred along the other axis. For an area 100 by 50 and a 40 by 40 picture,
                    // ScaleX is 2.5 and ScaleY 1.25, so the width becomes 50 and is shifted right
                    // by 25.
                    if (ScaleX > ScaleY)
                    {
                        result.Right = (int)(result.Left + System.Math.Truncate(Self.Picture.Width * ScaleY));
                        Borland.Vcl.Types.Unit.OffsetRect(ref result, (W - (result.Right - result.Left)) / 2, 0);
                    }
                    else
                    {
                        result.Bottom = (int)(result.Top + System.Math.Truncate(Self.Picture.Height * ScaleX));
                        Borland.Vcl.Types.Unit.OffsetRect(ref result, 0, (H - (result.Bottom - result.Top)) / 2);
                    }
                }
            }
            else
            {
                // The other modes keep the natural size. The offset pushes the image in from the
                // aligned edge, or shifts it from the centred position.
                Borland.Vcl.Windows.Unit.SetRect(out result, Left, Top, Left + Self.Picture.Width, Top + Self.Picture.Height);
                switch (Self.Alignment)
                {
                    case Borland.Vcl.Classes.TAlignment.taLeftJustify:
                        Borland.Vcl.Types.Unit.OffsetRect(ref result, Self.ImageOffsetX, 0);
                        break;
                    case Borland.Vcl.Classes.TAlignment.taRightJustify:
                        Borland.Vcl.Types.Unit.OffsetRect(ref result, Self.ARect.Right - Self.ARect.Left - Self.Picture.Width - Self.ImageOffsetX, 0);
                        break;
                    case Borland.Vcl.Classes.TAlignment.taCenter:
                        Borland.Vcl.Types.Unit.OffsetRect(ref result, (Self.ARect.Right - Self.ARect.Left - Self.Picture.Width) / 2 + Self.ImageOffsetX, 0);
                        break;
                }
                switch (Self.VAlignment)
                {
                    case TVAlignment.tvTopJustify:
                        Borland.Vcl.Types.Unit.OffsetRect(ref result, 0, Self.ImageOffsetY);
                        break;
                    case TVAlignment.tvBottomJustify:
                        Borland.Vcl.Types.Unit.OffsetRect(ref result, 0, Self.ARect.Bottom - Self.ARect.Top - Self.Picture.Height - Self.ImageOffsetY);
                        break;
                    case TVAlignment.tvCenter:
                        Borland.Vcl.Types.Unit.OffsetRect(ref result, 0, (Self.ARect.Bottom - Self.ARect.Top - Self.Picture.Height) / 2 + Self.ImageOffsetY);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Tiles Graphic over ARect, clipped to it, where Left and Top shift the tile origin. For
        /// idTileCell at ARect.Left 37 with tile width 16 and no offset, Left becomes -37 + 16 =
        /// -21. Columns start at (37 - 21) / 16 * 16 = 16 and are drawn at 16 + 21 = 37, the cell's
        /// edge.
        /// </summary>
        internal static void TileGraphic([In]ref DrawImageContext Self, TCanvas ACanvas, TRect ARect, TGraphic Graphic, int Left, int Top)
        {
            int A, B;
            // Adding a whole tile minus the offset's remainder keeps the shift positive for
            // non-negative offsets. Integer division in the loops then rounds down to the tile at
            // or before the cell edge.
            Left = Left + (Graphic.Width - (Self.ImageOffsetX % Graphic.Width));
            Top = Top + (Graphic.Height - (Self.ImageOffsetY % Graphic.Height));
            Borland.Vcl.Windows.Unit.IntersectClipRect(ACanvas.Handle, ARect.Left, ARect.Top, ARect.Right, ARect.Bottom);
            {
                // The first row is the tile boundary at or above the cell top in shifted
                // coordinates, and rows continue past the bottom.
                A = (ARect.Top + Top) / Graphic.Height * Graphic.Height;
                for (; A < ARect.Bottom + Top; A = A + Graphic.Height)
                {
                    B = (ARect.Left + Left) / Graphic.Width * Graphic.Width;
                    for (; B < ARect.Right + Left; B = B + Graphic.Width)
                        ACanvas.Draw(B - Left, A - Top, Graphic);
                }
            }
            // The clip region is removed after drawing so that later painting on the canvas is not
            // confined to this cell.
            Borland.Vcl.Windows.Unit.SelectClipRgn(ACanvas.Handle, 0);
        }

        /// <summary>
        /// Horizontal phase for cell- and column-aligned tiling. On a normal canvas it is the
        /// cell's left edge; on a right-to-left canvas it is derived from the right edge, modulo
        /// the graphic width.
        /// </summary>
        internal static int TileOffset([In]ref DrawImageContext Self, TCanvas ACanvas, TRect ARect)
        {
            int result;
            if (ACanvas.CanvasOrientation != TCanvasOrientation.coRightToLeft)
                result = ARect.Left;
            else
                result = Self.Picture.Graphic.Width - ARect.Right % Self.Picture.Graphic.Width;
            return result;
        }

        /// <summary>
        /// Draws a cell image: a bitmap, a loaded graphic, or a graphic blob field. Tiled modes
        /// repeat it over the cell, lined up with the cell, the column, the row or the grid;
        /// stretched and scaled ones fill the cell; the others keep their size, placed by the
        /// alignments (idOpposite mirrors, idCenter centres) and clipped to the cell.
        /// </summary>
        internal static void DrawImage(TCanvas ACanvas, TRect ARect, MarshalByRefObject Image, Borland.Vcl.Classes.TAlignment Alignment, bool ARightToLeft, TVAlignment VAlignment, TImageDraw ImageDraw, int ImageOffsetX, int ImageOffsetY, bool QuickDraw, bool Transparent, bool IsThemed)
        {
            // The context carries these settings by reference to GetImageRect, TileGraphic and
            // TileOffset.
            DrawImageContext Self = default(DrawImageContext);
            Self.ImageDraw = ImageDraw;
            Self.ARect = ARect;
            Self.ImageOffsetX = ImageOffsetX;
            Self.ImageOffsetY = ImageOffsetY;
            Self.Alignment = Alignment;
            Self.VAlignment = VAlignment;
            // The right-to-left flip comes first, so idOpposite swaps the already mirrored
            // alignment.
            if (ARightToLeft)
                Borland.Vcl.Controls.Unit.ChangeBiDiModeAlignment(ref Self.Alignment);
            if (ImageDraw == TImageDraw.idCenter)
                Self.Alignment = Borland.Vcl.Classes.TAlignment.taCenter;
            else if (ImageDraw == TImageDraw.idOpposite && Self.Alignment != Borland.Vcl.Classes.TAlignment.taCenter)
                Self.Alignment = Self.Alignment == Borland.Vcl.Classes.TAlignment.taLeftJustify ? Borland.Vcl.Classes.TAlignment.taRightJustify : Borland.Vcl.Classes.TAlignment.taLeftJustify;
            // The cell gets its background (the brush colour) under the image; a themed cell keeps
            // the background already drawn.
            if (!IsThemed)
                ACanvas.FillRect(ARect);
            Self.Picture = new TPicture();
            try
            {
                // A field is loaded only when FieldGraphicClass gives a class. Otherwise the
                // picture stays empty and nothing is drawn.
                if (Image is TField)
                {
                    TGraphicClass vClass = XDBFields.Unit.FieldGraphicClass(Image as TField);
                    if (vClass != null)
                    {
                        TStream vStream = (Image as TField).DataSet.CreateBlobStream(Image as TField, TBlobStreamMode.bmRead);
                        try
                        {
                            TGraphicHeader vHeader = default(TGraphicHeader);
                            TGraphic vGraphic = vClass.Create() as TGraphic;
                            // An 8-byte header is read first. Unless Count is 1 and HType is
                            // 0x100, those bytes belong to the image, so the stream is rewound.
                            // When the header matches, loading starts right after it.
                            vStream.Read(ref vHeader.Count, 2);
                            vStream.Read(ref vHeader.HType, 2);
                            vStream.Read(ref vHeader.Size, 4);
                            if (vHeader.Count != 1 || vHeader.HType != 0x100)
                                vStream.Position = 0L;
                            vGraphic.LoadFromStream(vStream);
                            Self.Picture.Graphic = vGraphic;
                        }
                        finally
                        {
                            vStream.Free();
                        }
                    }
                }
                else if (Image is TGraphic)
                    Self.Picture.Graphic = Image as TGraphic;
                // There is nothing to draw, but the finally still frees Picture, and the
                // background was already filled.
                if (Self.Picture.Graphic == null || Self.Picture.Width <= 0 || Self.Picture.Height <= 0)
                    return;
                TGraphic Graphic = Self.Picture.Graphic;
                Graphic.Transparent = Transparent;
                switch (ImageDraw)
                {
                    case TImageDraw.idTileCell:
                        // idTileCell shifts by the cell origin on both axes so tiles start at the
                        // cell's corner. idTileCol shifts only horizontally, idTileRow only
                        // vertically, and idTileGrid lines up with the canvas origin.
                        TileGraphic(ref Self, ACanvas, ARect, Graphic, -TileOffset(ref Self, ACanvas, ARect), -ARect.Top);
                        break;
                    case TImageDraw.idTileCol:
                        TileGraphic(ref Self, ACanvas, ARect, Graphic, -TileOffset(ref Self, ACanvas, ARect), 0);
                        break;
                    case TImageDraw.idTileRow:
                        TileGraphic(ref Self, ACanvas, ARect, Graphic, 0, -ARect.Top);
                        break;
                    case TImageDraw.idTileGrid:
                        TileGraphic(ref Self, ACanvas, ARect, Graphic, 0, 0);
                        break;
                    default:
                        // Natural-size pictures can be larger than the cell, so drawing is clipped
                        // to it.
                        TRect R = GetImageRect(ref Self, ARect.Left, ARect.Top);
                        Borland.Vcl.Windows.Unit.IntersectClipRect(ACanvas.Handle, ARect.Left, ARect.Top, ARect.Right, ARect.Bottom);
                        if (ImageDraw == TImageDraw.idStretch || ImageDraw == TImageDraw.idScaled)
                            ACanvas.StretchDraw(R, Graphic);
                        else
                            ACanvas.Draw(R.Left, R.Top, Graphic);
                        Borland.Vcl.Windows.Unit.SelectClipRgn(ACanvas.Handle, 0);
                        break;
                }
            }
            finally
            {
                Self.Picture.Free();
            }
        }

        /// <summary>
        /// Draws one image-list entry at ALeft, ATop, clipped to ARect. A left-to-right image on a
        /// right-to-left canvas is drawn on a temporary bitmap in cell coordinates and copied back
        /// through RTLRect. For a themed cell, the existing background is copied into that bitmap
        /// first so it shows around the glyph.
        /// </summary>
        internal static void DrawImages(TImageList Images, TCanvas ACanvas, TRect ARect, int ALeft, int ATop, int AImageIndex, bool ARightToLeft, bool IsThemed)
        {
            TBitmap TempBmp;
            Borland.Vcl.Windows.Unit.IntersectClipRect(ACanvas.Handle, ARect.Left, ARect.Top, ARect.Right, ARect.Bottom);
            if (ACanvas.CanvasOrientation == TCanvasOrientation.coRightToLeft)
                if (!ARightToLeft)
                {
                    TempBmp = new TBitmap();
                    try
                    {
                        TempBmp.Height = ARect.Bottom - ARect.Top;
                        TempBmp.Width = ARect.Right - ARect.Left;
                        TempBmp.Canvas.Brush.Color = ACanvas.Brush.Color;
                        if (IsThemed)
                            TempBmp.Canvas.CopyRect(TempBmp.Canvas.ClipRect, ACanvas, RTLRect(ACanvas, ARect));
                        else
                            TempBmp.Canvas.FillRect(TempBmp.Canvas.ClipRect);
                        Images.Draw(TempBmp.Canvas, ALeft - ARect.Left, ATop - ARect.Top, AImageIndex, true);
                        ACanvas.CopyRect(RTLRect(ACanvas, ARect), TempBmp.Canvas, TempBmp.Canvas.ClipRect);
                    }
                    finally
                    {
                        TempBmp.Free();
                    }
                }
                else
                    Images.Draw(ACanvas, ALeft + 1, ATop, AImageIndex, true);
            else
                Images.Draw(ACanvas, ALeft, ATop, AImageIndex, true);
            Borland.Vcl.Windows.Unit.SelectClipRgn(ACanvas.Handle, 0);
        }

        /// <summary>
        /// Replaces every pixel of OldColor inside the canvas's clip rectangle with NewColor, one
        /// pixel at a time.
        /// </summary>
        internal static void ReplaceColor(TCanvas Canvas, TColor OldColor, TColor NewColor)
        {
            int X, Y;
            TRect rc = Canvas.ClipRect;
            for (X = rc.Left; X <= rc.Right - 1; X++)
            {
                for (Y = rc.Top; Y <= rc.Bottom - 1; Y++)
                {
                    if (Canvas.get_Pixels(X, Y) == OldColor)
                        Canvas.set_Pixels(X, Y, NewColor);
                }
            }
        }

        /// <summary>
        /// Recolours a marker drawn in placeholder colours. Aqua, teal, blue and navy get the
        /// colours that MarkerColorIndex picks for the style, and lime gets Colors[5].
        /// </summary>
        internal static void ApplyMarkerStyle(TCanvas Canvas, TMarkerStyle MarkerStyle, bool Transparent)
        {
            TColor[] Colors;
            Colors = new TColor[] { Borland.Vcl.Graphics.Unit.clWhite, Borland.Vcl.Graphics.Unit.cl3DLight, Borland.Vcl.Graphics.Unit.clBtnShadow, Borland.Vcl.Graphics.Unit.cl3DDkShadow, Borland.Vcl.Graphics.Unit.clBlack, Borland.Vcl.Graphics.Unit.clOlive };
            // Colors[5] stays olive only when Transparent is set; otherwise it is white.
            if (!Transparent)
                Colors[5] = Borland.Vcl.Graphics.Unit.clWhite;
            // For styles from msRaisedDark up to but not including msLoweredDark, index 1 gives
            // olive instead of the 3D light colour.
            if (MarkerStyle >= TMarkerStyle.msRaisedDark && MarkerStyle < TMarkerStyle.msLoweredDark)
                Colors[1] = Borland.Vcl.Graphics.Unit.clOlive;
            // The ordinal of MarkerStyle must be 2 to 12, since the row is the ordinal minus 2 and
            // the table has 11 rows.
            ReplaceColor(Canvas, Borland.Vcl.Graphics.Unit.clAqua, Colors[MarkerColorIndex[(int)MarkerStyle - 2][0]]);
            ReplaceColor(Canvas, Borland.Vcl.Graphics.Unit.clTeal, Colors[MarkerColorIndex[(int)MarkerStyle - 2][1]]);
            ReplaceColor(Canvas, Borland.Vcl.Graphics.Unit.clBlue, Colors[MarkerColorIndex[(int)MarkerStyle - 2][2]]);
            ReplaceColor(Canvas, Borland.Vcl.Graphics.Unit.clNavy, Colors[MarkerColorIndex[(int)MarkerStyle - 2][3]]);
            ReplaceColor(Canvas, Borland.Vcl.Graphics.Unit.clLime, Colors[5]);
        }

        /// <summary>
        /// A lookup field counts as read-only unless its dataset has a field named by KeyFields and
        /// that field is writable.
        /// </summary>
        internal static bool ReadOnlyField(TField Field)
        {
            bool result;
            TField Temp;
            result = Field.ReadOnly;
            if (!result && Field.FieldKind == Borland.Vcl.Db.TFieldKind.fkLookup)
            {
                result = true;
                if (Field.DataSet != null)
                {
                    Temp = Field.DataSet.FindField(Field.KeyFields);
                    if (Temp != null)
                        result = Temp.ReadOnly;
                }
            }
            return result;
        }
        /// <summary>
        /// Searches lines from last to first. On the first line containing "ORDER BY " in any case,
        /// everything after the keyword is replaced by OrderFields. An empty OrderFields, or just
        /// "DESC", removes the keyword as well. "SELECT * FROM T ORDER BY A;" with "B" becomes
        /// "SELECT * FROM T ORDER BY B;".
        /// </summary>
        public static void ModifyOrderFields(TStrings SQL, string OrderFields)
        {
            int I, P;
            string S;
            if (SQL != null)
            {
                OrderFields = Borland.Vcl.SysUtils.Unit.Trim(OrderFields);
                if (Borland.Vcl.SysUtils.Unit.UpperCase(OrderFields) == "DESC")
                    OrderFields = "";
                for (I = SQL.Count - 1; I >= 0; I--)
                {
                    P = Borland.Delphi.System.Unit.Pos("ORDER BY ", Borland.Vcl.SysUtils.Unit.UpperCase(SQL.get_Strings(I)));
                    if (P > 0)
                    {
                        S = SQL.get_Strings(I);
                        // Any text after the clause on that line is dropped, and later lines are
                        // left as they are.
                        if (string.IsNullOrEmpty(OrderFields))
                            SQL.set_Strings(I, Copy(S, 1, P - 1));
                        else
                            SQL.set_Strings(I, Copy(S, 1, P - 1 + 9) + OrderFields);
                        // A semicolon that ended the old line is put back at the end of the new
                        // one.
                        S = Borland.Vcl.SysUtils.Unit.TrimRight(S);
                        if (S[(S?.Length ?? 0) - 1] != ';')
                            return;
                        SQL.set_Strings(I, SQL.get_Strings(I) + ";");
                        return;
                    }
                }
                // With no clause found, trailing blank lines are removed and a new ORDER BY line
                // is added. A final semicolon moves from the old last line to the new one.
                if (!string.IsNullOrEmpty(OrderFields))
                {
                    while (SQL.Count > 0 && string.IsNullOrEmpty(Borland.Vcl.SysUtils.Unit.TrimRight(SQL.get_Strings(SQL.Count - 1))))
                        SQL.Delete(SQL.Count - 1);
                    if (SQL.Count > 0)
                    {
                        S = Borland.Vcl.SysUtils.Unit.TrimRight(SQL.get_Strings(SQL.Count - 1));
                        bool Semicolon = S[(S?.Length ?? 0) - 1] == ';';
                        if (Semicolon)
                            SQL.set_Strings(SQL.Count - 1, Copy(S, 1, (S?.Length ?? 0) - 1));
                        SQL.Add("ORDER BY " + OrderFields + (Semicolon ? ";" : ""));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text after "ORDER BY " on the last line that has it, trimmed and without a
        /// final semicolon. "ORDER BY Name DESC;" gives "Name DESC". The result is "" when no line
        /// has the keyword or SQL is null.
        /// </summary>
        public static string ExtractOrderFields(TStrings SQL)
        {
            string result;
            int I, P;
            result = "";
            if (SQL != null)
            {
                for (I = SQL.Count - 1; I >= 0; I--)
                {
                    P = Borland.Delphi.System.Unit.Pos("ORDER BY ", Borland.Vcl.SysUtils.Unit.UpperCase(SQL.get_Strings(I)));
                    if (P > 0)
                    {
                        // P is the 1-based position of the keyword, so P + 9 is the first
                        // character after its nine characters.
                        result = Borland.Vcl.SysUtils.Unit.Trim(Copy(SQL.get_Strings(I), P + 9, (SQL.get_Strings(I)?.Length ?? 0)));
                        if (string.IsNullOrEmpty(result))
                            break;
                        if (result[(result?.Length ?? 0) - 1] != ';')
                            break;
                        result = Borland.Vcl.SysUtils.Unit.Trim(Copy(result, 1, (result?.Length ?? 0) - 1));
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces every comma with a semicolon, and SemicolonToComma does the reverse; a null
        /// string gives null.
        /// </summary>
        public static string CommaToSemicolon([In]string S)
        {
            string result;
            int I;
            result = S;
            for (I = 1; I <= (result?.Length ?? 0); I++)
            {
                if (result[I - 1] == ',')
                    SetChar(ref result, I - 1, ';');
            }
            return result;
        }

        public static string SemicolonToComma([In]string S)
        {
            string result;
            int I;
            result = S;
            for (I = 1; I <= (result?.Length ?? 0); I++)
            {
                if (result[I - 1] == ';')
                    SetChar(ref result, I - 1, ',');
            }
            return result;
        }
        // Initialization: the units this one uses run theirs first (XDBFields registers its field classes).
        static Unit()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBFields.Unit).TypeHandle);
            XDBGrids();
        }

        public static void XDBGrids()
        { }
    }
}
