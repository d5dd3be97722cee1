/*
 * Paints the title area of a data grid, in themed or classic style: header rows, column titles
 * with expand buttons, title images, marker images and the frames around fixed cells. It also
 * handles keyboard row and column moves, with Shift-extended multi-row selection and automatic
 * append or cancel of an untouched inserted row. It lays out default columns from the data link's
 * fields and computes title row heights, one per column depth. When nothing scrolls, it sets the
 * range of the vertical flat scroll bar. Every helper is private and static, and most take the
 * grid as Self and read or write its private fields directly. The drawing helpers share a
 * DrawFixedCellContext passed by reference, whose FirstRow flag DrawThemedFrame clears after each
 * frame it draws.
 */
namespace XDBGrids
{
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Configuration.Assemblies;
using System;
using System.Runtime.InteropServices;

public partial class TXCustomDBGrid : Borland.Vcl.Grids.TCustomGrid
{
    /// <summary>
    /// Win32 values. BDR_* and EDGE_* are DrawEdge edge styles and BF_* the sides to draw.
    /// SM_CXHSCROLL is the metric for a horizontal scroll-bar arrow's width, used here as the width
    /// of the expand button. WM_HSCROLL and SB_ENDSCROLL are the horizontal scroll message and its
    /// end code. ETO_RTLREADING is the right-to-left flag added to Canvas.TextFlags.
    /// </summary>
    private const uint BDR_RAISEDOUTER = 1;
    private const uint BDR_SUNKENOUTER = 2;
    private const uint BDR_RAISEDINNER = 4;
    private const uint BDR_SUNKENINNER = 8;
    private const uint EDGE_RAISED = 5;
    private const uint EDGE_ETCHED = 6;
    private const uint EDGE_BUMP = 9;
    private const uint BF_TOPLEFT = 3;
    private const uint BF_BOTTOMRIGHT = 12;
    private const uint BF_RECT = 15;
    private const int SM_CXHSCROLL = 21;
    private const uint WM_HSCROLL = 276;
    private const int SB_ENDSCROLL = 8;
    private const int ETO_RTLREADING = 128;
    /// <summary>
    /// Bit masks over Options cast to int. IsCurrentRowSelected needs any bit of
    /// RowSelectionOptions set, while IsCurrentRowAnchor needs every bit of AnchorSelectionOptions
    /// set.
    /// </summary>
    private const int RowSelectionOptions = 20480;
    private const int AnchorSelectionOptions = 12288;

    /// <summary>
    /// Draws a themed background for a fixed cell, choosing an element from the FixedThemeElements
    /// tables by the current fixed theme and a state index. ARect is a copy, so the grows and
    /// shifts made here do not reach the caller.
    /// </summary>
    private static void DrawThemedFrame([System.Runtime.InteropServices.In] ref DrawFixedCellContext frame, [System.Runtime.InteropServices.In] TXCustomDBGrid Self, Borland.Vcl.Graphics.TCanvas Canvas, Borland.Vcl.Types.TRect ARect, TXColumn MasterCol, bool CheckButton)
    {
        // State index: 0 normal, 1 pressed, 2 hot, 3 disabled. Pressed and hot apply only in title
        // rows (ARow < 0) of the tracked column, and only when CheckButton is set and the press is
        // not on the expand button. Example: an enabled grid with the tracked column hovered and
        // not pressed gives 2.
        int state = 0;
        if (!Self.DrawEnabled())
            state = 3;
        else
            if (CheckButton && object.Equals(MasterCol, Self.FTrackCol) && frame.ARow < 0 && !Self.FExpandButton)
                if (Self.FPressed)
                    state = 1;
                else
                    if (Self.FHotButton)
                        state = 2;
        // Every theme grows the rect by 1 here, then by more per case. In total ftDefault grows it
        // by 2, ftButtons by 3, and ftTabs by 1 plus one more pixel at the bottom and right.
        Borland.Vcl.Windows.Unit.InflateRect(ref ARect, 1, 1);
        Borland.Vcl.Themes.TThemedElementDetails details;
        switch (Self.FFixedTheme)
        {
            // ftDefault paints base element [0] on the rect grown by 2. When state is not 0, it
            // then overlays the state element on the rect grown by 1, using the header-item-hot
            // element rather than the table entry for the hot state.
            case TFixedTheme.ftDefault:
                Borland.Vcl.Windows.Unit.InflateRect(ref ARect, 1, 1);
                details = Borland.Vcl.Themes.Unit.ThemeServices().GetElementDetails(FixedThemeElements.Default[0]);
                Borland.Vcl.Themes.Unit.ThemeServices().DrawElement(Canvas.Handle, details, ARect);
                Borland.Vcl.Windows.Unit.InflateRect(ref ARect, -1, -1);
                if (state == 2)
                    details = Borland.Vcl.Themes.Unit.ThemeServices().GetElementDetails(Borland.Vcl.Themes.TThemedHeader.thHeaderItemHot);
                else
                    details = Borland.Vcl.Themes.Unit.ThemeServices().GetElementDetails(FixedThemeElements.Default[state]);
                if (state > 0)
                    Borland.Vcl.Themes.Unit.ThemeServices().DrawElement(Canvas.Handle, details, ARect);
                break;

            case TFixedTheme.ftButtons:
                Borland.Vcl.Windows.Unit.InflateRect(ref ARect, 2, 2);
                // Both tests run after the grows. The left edge moves in by 1 for the indicator
                // column, or when the grown rect starts at -2.
                if (frame.ACol == -Self.FIndicatorOffset || ARect.Left == -2)
                    ARect.Left = ARect.Left + 1;
                // FirstRow is true only until the end of the first call, so only the first frame
                // drawn in a title row gets its top moved down by 1.
                if (frame.ARow == -Self.FTitleOffset || frame.ARow < 0)
                    if (frame.FirstRow)
                        ARect.Top = ARect.Top + 1;
                // The clip sits one pixel left of and above the rect, so the rect's rightmost and
                // bottom pixels are cut off. SelectClipRgn with 0 then removes all clipping from
                // the canvas, including any clip the caller had set.
                Borland.Vcl.Windows.Unit.IntersectClipRect(Canvas.Handle, ARect.Left - 1, ARect.Top - 1, ARect.Right - 1, ARect.Bottom - 1);
                details = Borland.Vcl.Themes.Unit.ThemeServices().GetElementDetails(FixedThemeElements.Buttons[state]);
                Borland.Vcl.Themes.Unit.ThemeServices().DrawElement(Canvas.Handle, details, ARect);
                Borland.Vcl.Windows.Unit.SelectClipRgn(Canvas.Handle, 0u);
                break;

            case TFixedTheme.ftTabs:
                // ftTabs grows the rect by one more pixel at the bottom and right only.
                ARect.Bottom = ARect.Bottom + 1;
                ARect.Right = ARect.Right + 1;
                details = Borland.Vcl.Themes.Unit.ThemeServices().GetElementDetails(FixedThemeElements.Tabs[state]);
                Borland.Vcl.Themes.Unit.ThemeServices().DrawElement(Canvas.Handle, details, ARect);
                break;
        }
        // Cleared after every call, so later frames drawn with the same context keep their top
        // edge.
        frame.FirstRow = false;
        // With a clear brush, text written next over the themed background does not fill an opaque
        // box.
        Canvas.Brush.Style = Borland.Vcl.Graphics.TBrushStyle.bsClear;
    }

    /// <summary>
    /// Copies the current pen, draws a 1-pixel solid line in Color from (X1,Y1) to (X2,Y2), then
    /// assigns the saved pen back so the caller's pen settings survive. The copy is freed in
    /// finally. GDI's LineTo leaves out the end pixel.
    /// </summary>
    private static void DrawLine(Borland.Vcl.Graphics.TCanvas Canvas, Borland.Vcl.Graphics.TColor Color, int X1, int Y1, int X2, int Y2)
    {
        Borland.Vcl.Graphics.TPen savedPen = new Borland.Vcl.Graphics.TPen();
        try
        {
            savedPen.Assign(Canvas.Pen);
            Canvas.Pen.Width = 1;
            Canvas.Pen.Style = Borland.Vcl.Graphics.TPenStyle.psSolid;
            Canvas.Pen.Color = Color;
            Canvas.MoveTo(X1, Y1);
            Canvas.LineTo(X2, Y2);
            Canvas.Pen.Assign(savedPen);
        }
        finally
        {
            savedPen.Free();
        }
    }

    /// <summary>
    /// Switches the grid orientation, adds or removes ETO_RTLREADING in the text flags, then
    /// mirrors ARect across the client width. Example: with ClientWidth 200, a rect at 10..60
    /// becomes 140..190. A second call mirrors it back, which is how DrawFixedFrame pairs a call
    /// with false and one with true.
    /// </summary>
    private static void SwapOrientation([System.Runtime.InteropServices.In] TXCustomDBGrid Self, ref Borland.Vcl.Types.TRect ARect, bool RightToLeftOrientation)
    {
        Self.ChangeGridOrientation(RightToLeftOrientation);
        if (RightToLeftOrientation)
            Self.Canvas.TextFlags = Self.Canvas.TextFlags + ETO_RTLREADING;
        else
            Self.Canvas.TextFlags = Self.Canvas.TextFlags - ETO_RTLREADING;
        // The new Left is worked out before Right is overwritten, because the new Right needs the
        // old Left.
        int left = Self.ClientWidth - ARect.Right;
        ARect.Right = Self.ClientWidth - ARect.Left;
        ARect.Left = left;
    }

    /// <summary>
    /// Draws the classic frame of a fixed cell. That means black grid lines just outside the right
    /// and bottom edges, raised 3D edges when both row and column lines are on, and a pressed or
    /// hot button look for the tracked title column. Themed cells and cells that are not fixed get
    /// nothing here. ARect is passed by reference: its Left and Right are restored after the button
    /// part, but the 1-pixel grow for the 3D edges is not undone here.
    /// </summary>
    private static void DrawFixedFrame([System.Runtime.InteropServices.In] TXCustomDBGrid Self, [System.Runtime.InteropServices.In] ref DrawFixedCellContext frame, Borland.Vcl.Graphics.TCanvas Canvas, ref Borland.Vcl.Types.TRect ARect, TXColumn MasterCol, bool CheckButton)
    {
        if ((frame.AState & Borland.Vcl.Grids.TGridDrawState.gdFixed) != 0 && !frame.IsThemed)
        {
            int rowLine;
            // In right-to-left mode the canvas is switched to left-to-right and the rect mirrored,
            // so every coordinate below is in left-to-right terms. The finally block switches back
            // even when drawing throws.
            bool rightToLeft = Canvas.CanvasOrientation == Borland.Vcl.Graphics.TCanvasOrientation.coRightToLeft;
            if (rightToLeft)
                SwapOrientation(Self, ref ARect, false);
            try
            {
                // rowLine and colLine are 0 or 1, and each pushes the other kind of line one pixel
                // further out. Example: with both on and the rect's bottom at 20, the bottom line
                // runs at y 21 from Left-1 to Right+1.
                rowLine = ((Self.Options & TXDBGridOptions.dgRowLines) != 0 ? 1 : 0);
                int colLine = ((Self.Options & TXDBGridOptions.dgColLines) != 0 ? 1 : 0);
                Borland.Vcl.Graphics.TColor lineColor;
                int savedLeft, savedRight;
                bool skipLines = false;
                if ((Self.Options & (TXDBGridOptions.dgRowLines | TXDBGridOptions.dgColLines)) == (TXDBGridOptions.dgRowLines | TXDBGridOptions.dgColLines))
                {
                    TFixedStyle fixedStyle = Self.FixedStyle;
                    // With both kinds of lines on, the black lines are skipped for every fixed
                    // style other than fsDefault whose ordinal is below 2 or is 4 or higher. Those
                    // styles get only the 3D edges drawn below.
                    if (fixedStyle != TFixedStyle.fsDefault && ((byte)fixedStyle < 2 || (byte)fixedStyle >= 4))
                        skipLines = true;
                }
                if (!skipLines)
                {
                    if (rowLine != 0)
                        DrawLine(Canvas, Borland.Vcl.Graphics.TColor.clBlack, ARect.Left - colLine, ARect.Bottom + colLine, ARect.Right + colLine, ARect.Bottom + colLine);
                    if (colLine != 0)
                        DrawLine(Canvas, Borland.Vcl.Graphics.TColor.clBlack, ARect.Right + rowLine, ARect.Top - rowLine, ARect.Right + rowLine, ARect.Bottom + rowLine + rowLine);
                }
                // In right-to-left mode an extra vertical line is drawn one pixel left of the
                // cell. It uses the style's colour from FixedStyleColors when row lines are on,
                // and black otherwise.
                if (rightToLeft && colLine != 0)
                {
                    if (rowLine != 0)
                        lineColor = FixedStyleColors.Colors[(int)Self.FixedStyle];
                    else
                        lineColor = Borland.Vcl.Graphics.TColor.clBlack;
                    DrawLine(Canvas, lineColor, ARect.Left - rowLine - 1, ARect.Top - rowLine, ARect.Left - rowLine - 1, ARect.Bottom + rowLine + rowLine);
                }
                // The raised edges are drawn on the rect grown by 1. With BR_Shift, an extra
                // bottom-right edge comes first, one pixel further out: an outer edge for fsSoft
                // and an inner one otherwise. Then inner edges go on the bottom-right and
                // top-left, with the context's BR_Flags and TL_Flags added to the side flags.
                if ((Self.Options & (TXDBGridOptions.dgRowLines | TXDBGridOptions.dgColLines)) == (TXDBGridOptions.dgRowLines | TXDBGridOptions.dgColLines))
                {
                    Borland.Vcl.Windows.Unit.InflateRect(ref ARect, 1, 1);
                    if (frame.BR_Shift)
                    {
                        Borland.Vcl.Windows.Unit.InflateRect(ref ARect, 1, 1);
                        if (Self.FFixedStyle == TFixedStyle.fsSoft)
                            Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref ARect, BDR_RAISEDOUTER, BF_BOTTOMRIGHT);
                        else
                            Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref ARect, BDR_RAISEDINNER, BF_BOTTOMRIGHT);
                        Borland.Vcl.Windows.Unit.InflateRect(ref ARect, -1, -1);
                    }
                    Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref ARect, BDR_RAISEDINNER, (uint)(BF_BOTTOMRIGHT + frame.BR_Flags));
                    Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref ARect, BDR_RAISEDINNER, (uint)(BF_TOPLEFT + frame.TL_Flags));
                }
                // The button look appears only in title rows (ARow < 0) of the tracked column when
                // the caller asks for it. Left and Right are saved because, for a press or hover
                // on the expand button, the rect narrows to a strip as wide as a scroll-bar arrow
                // plus 2. That strip sits at the right edge, or at the left in right-to-left mode.
                if (CheckButton && object.Equals(MasterCol, Self.FTrackCol) && frame.ARow < 0)
                {
                    savedLeft = ARect.Left;
                    savedRight = ARect.Right;
                    if (Self.FExpandButton)
                        if (rightToLeft)
                            ARect.Right = ARect.Left + Borland.Vcl.Windows.Unit.GetSystemMetrics(SM_CXHSCROLL) + 2;
                        else
                            ARect.Left = ARect.Right - Borland.Vcl.Windows.Unit.GetSystemMetrics(SM_CXHSCROLL) - 2;
                    // A pressed button gets a sunken inner edge all round; when both kinds of
                    // lines are on without BR_Shift, a bottom-right edge one pixel further out is
                    // drawn first. A hot button's edge follows HotButtonsStyle.
                    if (Self.FPressed)
                    {
                        if ((Self.Options & (TXDBGridOptions.dgRowLines | TXDBGridOptions.dgColLines)) == (TXDBGridOptions.dgRowLines | TXDBGridOptions.dgColLines) && !frame.BR_Shift)
                        {
                            Borland.Vcl.Windows.Unit.InflateRect(ref ARect, 1, 1);
                            Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref ARect, BDR_RAISEDOUTER, BF_BOTTOMRIGHT);
                            Borland.Vcl.Windows.Unit.InflateRect(ref ARect, -1, -1);
                        }
                        Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref ARect, BDR_SUNKENINNER, BF_RECT);
                    }
                    else
                        if (Self.FHotButton)
                            switch (Self.HotButtonsStyle())
                            {
                                case THotButtons.hbBump:
                                    Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref ARect, EDGE_BUMP, BF_RECT);
                                    break;

                                case THotButtons.hbTile:
                                    // hbTile draws an etched frame starting one pixel inside the
                                    // top-left corner, then puts the corner back.
                                    ARect.Top = ARect.Top + 1;
                                    ARect.Left = ARect.Left + 1;
                                    Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref ARect, EDGE_ETCHED, BF_RECT);
                                    ARect.Top = ARect.Top - 1;
                                    ARect.Left = ARect.Left - 1;
                                    break;

                                case THotButtons.hbLowered:
                                    Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref ARect, BDR_SUNKENOUTER, BF_RECT);
                                    break;

                                case THotButtons.hbRaised:
                                    // For hbRaised, fsFine gets a raised top-left edge plus an
                                    // outer bottom-right edge shifted one pixel in. fsMild gets an
                                    // inner frame one pixel larger at the bottom-right. Other
                                    // styles get a full raised edge when their ordinal is below 2
                                    // and an inner edge otherwise.
                                    if (Self.FFixedStyle == TFixedStyle.fsFine)
                                    {
                                        Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref ARect, EDGE_RAISED, BF_TOPLEFT);
                                        ARect.Top = ARect.Top + 1;
                                        ARect.Left = ARect.Left + 1;
                                        Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref ARect, BDR_RAISEDOUTER, BF_BOTTOMRIGHT);
                                        ARect.Top = ARect.Top - 1;
                                        ARect.Left = ARect.Left - 1;
                                    }
                                    else
                                        if (Self.FFixedStyle == TFixedStyle.fsMild)
                                        {
                                            ARect.Bottom = ARect.Bottom + 1;
                                            ARect.Right = ARect.Right + 1;
                                            Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref ARect, BDR_RAISEDINNER, BF_RECT);
                                            ARect.Bottom = ARect.Bottom - 1;
                                            ARect.Right = ARect.Right - 1;
                                        }
                                        else
                                        {
                                            TFixedStyle style = Self.FFixedStyle;
                                            if ((byte)style < 2)
                                                Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref ARect, EDGE_RAISED, BF_RECT);
                                            else
                                                Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref ARect, BDR_RAISEDINNER, BF_RECT);
                                        }
                                    break;
                            }
                    // Restores the width edges so the caller's rect loses the button strip again.
                    ARect.Left = savedLeft;
                    ARect.Right = savedRight;
                }
            }
            finally
            {
                if (rightToLeft)
                    SwapOrientation(Self, ref ARect, true);
            }
        }
    }

    /// <summary>
    /// True only when a row-selection option bit is set, the link is active and the data set's
    /// current bookmark is found in FBookmarks. The position that Find returns in index is not
    /// used.
    /// </summary>
    private static bool IsCurrentRowSelected([System.Runtime.InteropServices.In] TXCustomDBGrid Self)
    {
        int index = 0;
        bool result;
        if (((int)Self.Options & RowSelectionOptions) == 0 || !Self.DataLink.Active || !Self.FBookmarks.Find(Self.DataLink.DataSource.DataSet.Bookmark, ref index))
            result = false;
        else
            result = true;
        return result;
    }

    /// <summary>
    /// True only when all anchor option bits are set, the link is active and CompareRows returns 0.
    /// </summary>
    private static bool IsCurrentRowAnchor([System.Runtime.InteropServices.In] TXCustomDBGrid Self)
    {
        bool result;
        if (((int)Self.Options & AnchorSelectionOptions) != AnchorSelectionOptions || !Self.DataLink.Active || Self.CompareRows() != 0)
            result = false;
        else
            result = true;
        return result;
    }

    /// <summary>
    /// Paints one title cell: first the column's header rows when dgTitleHeaders is on, then the
    /// caption area with its expand button, title image and marker, then the frame. Layout uses the
    /// master column's full title rect, which can span several grid rows and reach past this cell,
    /// while clipRect limits the caption to what this cell shows. A cell without a master column is
    /// only filled.
    /// </summary>
    private static void DrawTitleCell([System.Runtime.InteropServices.In] ref DrawFixedCellContext frame, [System.Runtime.InteropServices.In] TXCustomDBGrid Self, int ACol, int ARow, TXColumn Column, ref Borland.Vcl.Grids.TGridDrawState AState)
    {
        int pos, buttonState, shift;
        TXColumn masterCol = null;
        Borland.Vcl.Types.TRect titleRect = Self.FullTitleRect(Column, ARow, ref masterCol);
        Borland.Vcl.Types.TRect textRect, headerRect = default(Borland.Vcl.Types.TRect);
        Borland.Vcl.Types.TRect buttonRect;
        bool rightToLeft;
        if (masterCol == null)
            Self.Canvas.FillRect(frame.ARect);
        else
        {
            Borland.Vcl.Types.TRect clipRect = Self.CalcTitleRect(Column, ARow, ref masterCol);
            // With FixFrame, a rect that starts at x 0 starts at 1 instead; this applies to both
            // the full rect and the clip.
            if (frame.FixFrame && titleRect.Left == 0)
                titleRect.Left = titleRect.Left + 1;
            if (frame.FixFrame && clipRect.Left == 0)
                clipRect.Left = clipRect.Left + 1;
            // shift moves the left edge of fills and frames to the clip's left edge, while text
            // and images keep their place in the full rect. Example: titleRect.Left 5 and
            // clipRect.Left 40 give shift 35, so the fill starts at 40.
            shift = clipRect.Left - titleRect.Left;
            // Row heights are kept per depth, so a column with Depth above 0 sits below the first
            // title row and the first-row top shift is cleared.
            if (masterCol.Depth() > 0)
                frame.FirstRow = false;
            if ((Self.Options & TXDBGridOptions.dgTitleHeaders) != 0)
            {
                // Header rows are drawn from pos 0 to HeaderRowCount-1; none are drawn when the
                // count is 0.
                int rowEnd = masterCol.Title.HeaderRowCount - 1;
                pos = 0;
                if (rowEnd >= pos)
                {
                    rowEnd++;
                    do
                    {
                        // HeaderRect returns the text rect for row pos and fills headerRect with
                        // the cell. Row lines take GridLineWidth off the bottom of both, and with
                        // both kinds of lines on each shrinks by 1 on every side.
                        textRect = Self.HeaderRect(masterCol, pos, titleRect, ref headerRect);
                        headerRect.Left = headerRect.Left + shift;
                        if ((Self.Options & TXDBGridOptions.dgRowLines) != 0)
                        {
                            textRect.Bottom = textRect.Bottom - Self.GridLineWidth;
                            headerRect.Bottom = headerRect.Bottom - Self.GridLineWidth;
                        }
                        if ((Self.Options & (TXDBGridOptions.dgRowLines | TXDBGridOptions.dgColLines)) == (TXDBGridOptions.dgRowLines | TXDBGridOptions.dgColLines))
                        {
                            Borland.Vcl.Windows.Unit.InflateRect(ref textRect, -1, -1);
                            Borland.Vcl.Windows.Unit.InflateRect(ref headerRect, -1, -1);
                        }
                        // Header text uses the grid-wide HeaderFont and HeaderColor, centred both
                        // ways and clipped to the header cell.
                        Self.Canvas.Font = Self.HeaderFont;
                        Self.Canvas.Brush.Color = Self.HeaderColor;
                        if (frame.IsThemed)
                            DrawThemedFrame(ref frame, Self, Self.Canvas, headerRect, null, false);
                        Borland.Vcl.Windows.Unit.IntersectClipRect(Self.Canvas.Handle, headerRect.Left, headerRect.Top, headerRect.Right, headerRect.Bottom);
                        Unit.WriteText(Self.Canvas, textRect, frame.FrameOffs, frame.FrameOffs, masterCol.Title.get_HeaderRows(pos), Borland.Vcl.Classes.TAlignment.taCenter, Self.IsRightToLeft(), true, true, TVAlignment.tvCenter);
                        Borland.Vcl.Windows.Unit.SelectClipRgn(Self.Canvas.Handle, 0u);
                        DrawFixedFrame(Self, ref frame, Self.Canvas, ref headerRect, null, false);
                        // Under each header row, one line is drawn per pixel of GridLineWidth,
                        // moving down a pixel each time. With BR_Shift the first line is skipped.
                        // Themed cells draw no lines but still advance the bottom.
                        if ((Self.Options & TXDBGridOptions.dgRowLines) != 0)
                            for (int line = 1, lineCount = Self.GridLineWidth; line <= lineCount; line++)
                            {
                                if (!frame.IsThemed)
                                    if (!frame.BR_Shift || line > 1)
                                        DrawLine(Self.Canvas, Borland.Vcl.Graphics.TColor.clBlack, headerRect.Left, headerRect.Bottom, headerRect.Right, headerRect.Bottom);
                                headerRect.Bottom = headerRect.Bottom + 1;
                            }
                        pos++;
                    }
                    while (pos != rowEnd);
                }
                // The caption area starts below the header rows. Example: 2 header rows with
                // HeaderRowHeight 18 move Top down 36.
                titleRect.Top = titleRect.Top + masterCol.Title.HeaderRowCount * Self.HeaderRowHeight;
            }
            Self.Canvas.Font = masterCol.Title.Font;
            Self.Canvas.Brush.Color = masterCol.Title.Color;
            if ((Self.Options & (TXDBGridOptions.dgRowLines | TXDBGridOptions.dgColLines)) == (TXDBGridOptions.dgRowLines | TXDBGridOptions.dgColLines))
                Borland.Vcl.Windows.Unit.InflateRect(ref titleRect, -1, -1);
            titleRect.Left = titleRect.Left + shift;
            // The background is filled from the clip's left edge through shift, then Left goes
            // back for laying out text and buttons.
            if (frame.IsThemed)
                DrawThemedFrame(ref frame, Self, Self.Canvas, titleRect, masterCol, true);
            else
                Self.Canvas.FillRect(titleRect);
            titleRect.Left = titleRect.Left - shift;
            // A pressed tracked title shifts the whole caption one pixel down and right, unless
            // themed. When the press is on the expand button, textRect is shifted back, so only
            // the button moves.
            if (Self.FPressed && object.Equals(masterCol, Self.FTrackCol))
                OffsetRectUnlessThemed(ref frame, ref titleRect, 1, 1);
            textRect = titleRect;
            if (Self.FPressed && object.Equals(masterCol, Self.FTrackCol) && Self.FExpandButton)
                OffsetRectUnlessThemed(ref frame, ref textRect, -1, -1);
            // pos is now the button width. The button is drawn only if the text rect is at least
            // that wide and either the column is Expandable with ExpandStyle ordinal 0, or its
            // ExpandStyle ordinal is 2 or higher.
            pos = Borland.Vcl.Windows.Unit.GetSystemMetrics(SM_CXHSCROLL);
            if (textRect.Right - textRect.Left >= pos)
                if (masterCol.Expandable && (byte)masterCol.ExpandStyle == 0 || (byte)masterCol.ExpandStyle >= 2)
                {
                    // The button takes the rightmost pos pixels of the title rect at full height,
                    // and the text loses them.
                    textRect.Right = textRect.Right - pos;
                    buttonRect = titleRect;
                    buttonRect.Left = textRect.Right;
                    rightToLeft = Self.Canvas.CanvasOrientation == Borland.Vcl.Graphics.TCanvasOrientation.coRightToLeft;
                    // Themed: each fixed theme nudges the button rect vertically. Styles with
                    // ordinal 2 or more also move one pixel down and left. The clip trims part of
                    // the element's edges.
                    if (frame.IsThemed)
                    {
                        switch (Self.FFixedTheme)
                        {
                            case TFixedTheme.ftButtons:
                                if ((Self.Options & TXDBGridOptions.dgTitleHeaders) == 0 || masterCol.Title.HeaderRowCount == 0)
                                    if (masterCol.ParentColumn == null)
                                        buttonRect.Top = buttonRect.Top + 1;
                                break;

                            case TFixedTheme.ftDefault:
                                buttonRect.Top = buttonRect.Top - 1;
                                buttonRect.Bottom = buttonRect.Bottom - 1;
                                break;

                            case TFixedTheme.ftTabs:
                                buttonRect.Top = buttonRect.Top + 1;
                                buttonRect.Bottom = buttonRect.Bottom + 1;
                                break;
                        }
                        if ((byte)masterCol.ExpandStyle >= 2)
                        {
                            buttonRect.Top = buttonRect.Top + 1;
                            buttonRect.Left = buttonRect.Left - 1;
                        }
                        if ((byte)masterCol.ExpandStyle >= 2)
                            Borland.Vcl.Windows.Unit.IntersectClipRect(Self.Canvas.Handle, buttonRect.Left + 2, buttonRect.Top + 1, buttonRect.Right - 1, buttonRect.Bottom - 1);
                        else
                            Borland.Vcl.Windows.Unit.IntersectClipRect(Self.Canvas.Handle, buttonRect.Left + 1, buttonRect.Top + 2, buttonRect.Right - 1, buttonRect.Bottom - 1);
                        // Same state index as DrawThemedFrame, but pressed and hot count only when
                        // the press or hover is on the expand button.
                        buttonState = 0;
                        if (!Self.DrawEnabled())
                            buttonState = 3;
                        else
                            if (object.Equals(masterCol, Self.FTrackCol) && Self.FExpandButton)
                                if (Self.FPressed)
                                    buttonState = 1;
                                else
                                    if (Self.FHotButton)
                                        buttonState = 2;
                        // Styles with ordinal 2 or more use the drop-down element for the state.
                        // Others pick an arrow by state and by whether exactly one of
                        // right-to-left and Expanded holds, so the arrows are mirrored in
                        // right-to-left mode.
                        if ((byte)masterCol.ExpandStyle >= 2)
                            Borland.Vcl.Themes.Unit.ThemeServices().DrawElement(Self.Canvas.Handle, Borland.Vcl.Themes.Unit.ThemeServices().GetElementDetails(ExpandButtonElements.ThemedDropDown[buttonState]), buttonRect);
                        else
                            Borland.Vcl.Themes.Unit.ThemeServices().DrawElement(Self.Canvas.Handle, Borland.Vcl.Themes.Unit.ThemeServices().GetElementDetails(ExpandButtonElements.ThemedArrows[buttonState, rightToLeft ^ masterCol.Expanded ? 1 : 0]), buttonRect);
                        Borland.Vcl.Windows.Unit.SelectClipRgn(Self.Canvas.Handle, 0u);
                    }
                    else
                        if (11 < Self.Indicators.Count)
                        {
                            if ((byte)masterCol.ExpandStyle >= 2)
                                buttonState = 9;
                            else
                                buttonState = 11 - (rightToLeft ^ masterCol.Expanded ? 1 : 0);
                            // The image is centred in the button rect. Example: with the button at
                            // x 100..117 and an image 16 wide, the image lands at (217 >> 1) - 8 =
                            // 100.
                            Unit.DrawImages(Self.Indicators, Self.Canvas, buttonRect, (int)((uint)(buttonRect.Left + buttonRect.Right) >> 1) - (int)((uint)Self.Indicators.Width >> 1), (int)((uint)(buttonRect.Top + buttonRect.Bottom) >> 1) - (int)((uint)Self.Indicators.Height >> 1), buttonState, false, false);
                        }
                }
            // Title margins come off both sides before images and text are placed.
            Borland.Vcl.Windows.Unit.InflateRect(ref textRect, -Self.GridStyle.TitleColMargin, 0);
            // A valid ImageIndex puts the title image at the left of the text rect, centred
            // vertically, and moves the text past the image width plus 2.
            if (Self.FTitleImages != null && masterCol.Title.ImageIndex >= 0 && masterCol.Title.ImageIndex < Self.FTitleImages.Count)
            {
                buttonRect = textRect;
                textRect.Left = textRect.Left + (Self.FTitleImages.Width + 2);
                buttonRect.Right = Unit.Min(textRect.Left, buttonRect.Right);
                Unit.DrawImages(Self.FTitleImages, Self.Canvas, buttonRect, buttonRect.Left + frame.FrameOffs, (int)((uint)(buttonRect.Top + buttonRect.Bottom) >> 1) - (int)((uint)Self.FTitleImages.Height >> 1), masterCol.Title.ImageIndex, false, frame.IsThemed);
            }
            // A valid MarkerIndex reserves the marker width plus 2 at the right of a text rect
            // that still has width. When FrameOffs is 2, the marker rect also keeps 2 pixels clear
            // of the text rect's left edge.
            if (Self.Markers != null && masterCol.Title.MarkerIndex >= 0 && masterCol.Title.MarkerIndex < Self.Markers.Count && textRect.Right > textRect.Left)
            {
                buttonRect = textRect;
                textRect.Right = textRect.Right - (Self.Markers.Width + 2);
                buttonRect.Left = Unit.Max(textRect.Right, buttonRect.Left + 2 * (frame.FrameOffs == 2 ? 1 : 0));
                // With dgMarkerAutoAlign the marker follows the caption rather than the right
                // edge. pos is where the caption ends; if that falls short of the right edge, the
                // text rect ends there and a centred caption loses the same amount on its left, so
                // its centre stays put. Example: text rect 0..100, caption 40 wide and FrameOffs 2
                // give pos 73, text 27..73 and the marker at 73.
                if ((Self.Options & TXDBGridOptions.dgMarkerAutoAlign) != 0 && masterCol.Title.Alignment != Borland.Vcl.Classes.TAlignment.taRightJustify)
                {
                    switch (masterCol.Title.Alignment)
                    {
                        case Borland.Vcl.Classes.TAlignment.taLeftJustify:
                            pos = textRect.Left + frame.FrameOffs + Unit.TextLinesWidth(masterCol.Title.Caption, Self.Canvas) + (frame.FrameOffs + 1);
                            break;

                        case Borland.Vcl.Classes.TAlignment.taCenter:
                            pos = textRect.Left + (textRect.Right - textRect.Left) / 2 + Unit.TextLinesWidth(masterCol.Title.Caption, Self.Canvas) / 2 + (frame.FrameOffs + 1);
                            break;

                        default:
                            pos = textRect.Right;
                            break;
                    }
                    if (pos < textRect.Right)
                    {
                        if (masterCol.Title.Alignment == Borland.Vcl.Classes.TAlignment.taCenter)
                            textRect.Left = textRect.Left + (textRect.Right - pos);
                        textRect.Right = pos;
                        buttonRect.Left = pos;
                    }
                }
                // The marker is centred vertically; in themed cells it also shifts by the
                // FixedTheme ordinal minus 2.
                pos = (int)((uint)(buttonRect.Top + buttonRect.Bottom) >> 1) - (int)((uint)Self.Markers.Height >> 1);
                if (frame.IsThemed)
                    pos += (int)Self.FixedTheme - 2;
                Unit.DrawImages(Self.Markers, Self.Canvas, buttonRect, buttonRect.Left + 2 - frame.FrameOffs, pos, masterCol.Title.MarkerIndex, false, frame.IsThemed);
            }
            // The caption is clipped to this cell's visible part and skipped when images and
            // marker leave no width.
            Borland.Vcl.Windows.Unit.IntersectClipRect(Self.Canvas.Handle, clipRect.Left, clipRect.Top, clipRect.Right, clipRect.Bottom);
            if (textRect.Right > textRect.Left)
                Unit.WriteText(Self.Canvas, textRect, frame.FrameOffs, frame.FrameOffs, masterCol.Title.Caption, masterCol.Title.Alignment, Self.IsRightToLeft(), masterCol.Title.Ellipsis, masterCol.Title.WordWrap, masterCol.Title.VAlignment);
            Borland.Vcl.Windows.Unit.SelectClipRgn(Self.Canvas.Handle, 0u);
            // Undoes the press offset, draws the frame from the clip's left edge, and takes
            // gdFixed out of the state passed back to the caller.
            if (Self.FPressed && object.Equals(masterCol, Self.FTrackCol))
                OffsetRectUnlessThemed(ref frame, ref titleRect, -1, -1);
            titleRect.Left = titleRect.Left + shift;
            DrawFixedFrame(Self, ref frame, Self.Canvas, ref titleRect, masterCol, true);
            titleRect.Left = titleRect.Left - shift;
            AState = AState & ~Borland.Vcl.Grids.TGridDrawState.gdFixed;
        }
    }

    /// <summary>
    /// Acts only with dgMultiSelect. Bookmarks are emptied unless dgAutoUnselectOff is set.
    /// FSelecting is reset either way, so the next Shift move sets a new anchor.
    /// </summary>
    private static void ClearSelection([System.Runtime.InteropServices.In] TXCustomDBGrid Self)
    {
        if ((Self.Options & TXDBGridOptions.dgMultiSelect) != 0)
        {
            if ((Self.Options & TXDBGridOptions.dgAutoUnselectOff) == 0)
                Self.FBookmarks.Clear();
            Self.FSelecting = false;
        }
    }

    /// <summary>
    /// Moves Direction rows (+1 or -1). With Shift held, the move extends or
    /// shrinks the multi-row selection from the anchor. Any other move clears the selection.
    /// </summary>
    private static void MoveRowBy([System.Runtime.InteropServices.In] ref ShiftStateContext context, [System.Runtime.InteropServices.In] TXCustomDBGrid Self, bool Select, int Direction)
    {
        bool extendSelection = false;
        Self.BeginUpdate();
        try
        {
            // Selection changes only in multi-select mode with an active link; otherwise this is a
            // plain MoveBy.
            if ((Self.Options & TXDBGridOptions.dgMultiSelect) != 0 && Self.FDataLink.Active)
                if (Select && (context.Shift & Borland.Vcl.Classes.TShiftState.ssShift) != 0)
                    if (!Self.FSelecting)
                    {
                        // First Shift move: the current row becomes the anchor and is selected,
                        // and the row moved to is selected after MoveBy.
                        Self.SelectionAnchor = Self.FBookmarks.CurrentRow();
                        Self.FBookmarks.CurrentRowSelected = true;
                        Self.FSelecting = true;
                        extendSelection = true;
                    }
                    else
                    {
                        TXBookmarkList bookmarks = Self.FBookmarks;
                        // Later Shift moves: when comparing the current row to the anchor gives
                        // -Direction, the move heads back toward the anchor, so the row being left
                        // is unselected and nothing is added. Example: current below the anchor
                        // (Compare 1) and moving up (Direction -1) shrinks the selection; moving
                        // down extends it. On the anchor row itself (Compare 0), both directions
                        // extend.
                        extendSelection = !(bookmarks.Compare(bookmarks.CurrentRow(), Self.FSelectionAnchor) == -Direction);
                        if (!extendSelection)
                            bookmarks.CurrentRowSelected = false;
                    }
                else
                    ClearSelection(Self);
            Self.FDataLink.MoveBy(Direction);
            // Selection follows the move because CurrentRowSelected acts on whichever row is
            // current.
            if (extendSelection)
                Self.FBookmarks.CurrentRowSelected = true;
        }
        finally
        {
            Self.EndUpdate();
        }
    }

    /// <summary>
    /// Moving down from an untouched inserted row keeps the row when it is at the end of the data
    /// and cancels it otherwise, without moving. Any other case moves down one row through
    /// MoveRowBy. Except after that kept row, landing at Eof appends a new row when
    /// dgAllowInsertOff is off, dgEditing is on, and both the data set and the grid are writable.
    /// </summary>
    private static void NextRow([System.Runtime.InteropServices.In] ref ShiftStateContext context, [System.Runtime.InteropServices.In] TXCustomDBGrid Self, bool Select)
    {
        Borland.Vcl.Db.TDataSet dataSet = Self.FDataLink.DataSet;
        if (dataSet.State == Borland.Vcl.Db.TDataSetState.dsInsert && !dataSet.Modified && !Self.FDataLink.FModified)
        {
            if (Self.FDataLink.Eof)
            {
                return;
            }
            dataSet.Cancel();
        }
        else
            MoveRowBy(ref context, Self, Select, 1);
        if ((Self.Options & TXDBGridOptions.dgAllowInsertOff) == 0 && Self.FDataLink.Eof && dataSet.CanModify && !Self.ReadOnly && (Self.Options & TXDBGridOptions.dgEditing) != 0)
            dataSet.Append();
    }

    /// <summary>
    /// Moving up from an untouched inserted row at the end of the data cancels that row rather than
    /// moving; any other case moves up one row.
    /// </summary>
    private static void PriorRow([System.Runtime.InteropServices.In] ref ShiftStateContext context, [System.Runtime.InteropServices.In] TXCustomDBGrid Self, bool Select)
    {
        Borland.Vcl.Db.TDataSet dataSet = Self.FDataLink.DataSet;
        if (dataSet.State == Borland.Vcl.Db.TDataSetState.dsInsert && !dataSet.Modified && Self.FDataLink.Eof && !Self.FDataLink.FModified)
            dataSet.Cancel();
        else
            MoveRowBy(ref context, Self, Select, -1);
    }

    /// <summary>
    /// Steps to the next or previous column with a tab stop. Passing the last data column wraps to
    /// the first column of the next row, and the reverse wraps back a row; these row moves clear
    /// any selection rather than extend it. If the search returns to the starting column, it stops
    /// without MoveCol, even after a row move. Example: ColCount 5, data from column 1, Col 4 going
    /// forward calls NextRow, sets col 1, and calls MoveCol(1, 0) if column 1 has a tab stop.
    /// </summary>
    private static void TabToColumn([System.Runtime.InteropServices.In] ref ShiftStateContext context, [System.Runtime.InteropServices.In] TXCustomDBGrid Self, bool GoForward)
    {
        int col = Self.Col;
        int startCol = col;
        Self.BeginUpdate();
        try
        {
            do
            {
                if (GoForward)
                    col++;
                else
                    col--;
                if (col >= Self.ColCount)
                {
                    NextRow(ref context, Self, false);
                    // The first data column comes after the indicator and the fixed columns.
                    col = Self.FIndicatorOffset + Self.FFixedCols;
                }
                else
                    if (col < Self.FIndicatorOffset + Self.FFixedCols)
                    {
                        PriorRow(ref context, Self, false);
                        // The wrap goes to the last column; the loop then skips any column
                        // without a tab stop.
                        col = Self.ColCount - 1;
                    }
                if (col == startCol)
                {
                    return;
                }
            }
            while (!Self.get_TabStops(col));
            Self.MoveCol(col, 0);
        }
        finally
        {
            Self.EndUpdate();
        }
    }

    /// <summary>
    /// Uses the multi-record question when more than one bookmark is held. Returns false only when
    /// dgConfirmDelete is on and the user picks Cancel; without that option it returns true without
    /// asking.
    /// </summary>
    private static bool ConfirmDelete([System.Runtime.InteropServices.In] TXCustomDBGrid Self)
    {
        string message;
        if (Self.FBookmarks.Count > 1)
            message = Borland.Vcl.DBConsts.Unit.SDeleteMultipleRecordsQuestion;
        else
            message = Borland.Vcl.DBConsts.Unit.SDeleteRecordQuestion;
        int result;
        if ((Self.Options & TXDBGridOptions.dgConfirmDelete) != 0 && Borland.Vcl.Dialogs.Unit.MessageDlg(message, Borland.Vcl.Dialogs.TMsgDlgType.mtConfirmation, Borland.Vcl.Dialogs.TMsgDlgButtons.mbOK | Borland.Vcl.Dialogs.TMsgDlgButtons.mbCancel, 0) == Borland.Vcl.Controls.Unit.mrCancel)
            result = 0;
        else
            result = 1;
        return result != 0;
    }

    private static void SendScrollMessage([System.Runtime.InteropServices.In] TXCustomDBGrid Self, int ScrollCode)
    {
        // Sends the scroll code and then SB_ENDSCROLL to the grid's own window, the same pair a
        // scroll bar sends, so code that reacts to the end of a scroll runs too.
        Borland.Vcl.Windows.Unit.SendMessage(Self.Handle, WM_HSCROLL, ScrollCode, 0);
        Borland.Vcl.Windows.Unit.SendMessage(Self.Handle, WM_HSCROLL, SB_ENDSCROLL, 0);
    }

    /// <summary>
    /// Frees unstored columns only once a stored column is found after an unstored one. Then every
    /// unstored column is freed, walking from the end, because freeing an item removes it from the
    /// collection and would shift the indexes still to visit. A list in which no stored column
    /// follows an unstored one is left as it is, whether it has no unstored columns, only unstored
    /// ones, or unstored ones only at the end.
    /// </summary>
    private static void RemoveUnstoredColumns([System.Runtime.InteropServices.In] TXCustomDBGrid Self)
    {
        int i;
        TXColumn column;
        int last, index;
        bool foundUnstored = false;
        last = Self.FColumns.Count - 1;
        index = 0;
        if (last >= index)
        {
            last++;
            do
            {
                if (!Self.FColumns[index].IsStored)
                    foundUnstored = true;
                else
                    if (foundUnstored)
                    {
                        i = Self.FColumns.Count - 1;
                        if (i < 0)
                        {
                            break;
                        }
                        do
                        {
                            column = Self.FColumns[i];
                            if (!column.IsStored)
                                column.Free();
                            i--;
                        }
                        while (i != -1);
                        break;
                    }
                index++;
            }
            while (index != last);
        }
    }

    /// <summary>
    /// Computes the data row height and each title row's height and writes them to the grid. "Wg"
    /// measures a line holding both tall and descending letters. Without a window handle, the
    /// canvas borrows the screen DC so text can still be measured; finally detaches and releases
    /// it.
    /// </summary>
    private static void CalcRowHeights([System.Runtime.InteropServices.In] TXCustomDBGrid Self)
    {
        RowHeightsContext context = default(RowHeightsContext);
        int row, rowEnd;
        bool ownDC = !Self.HandleAllocated();
        if (ownDC)
            Self.Canvas.Handle = Borland.Vcl.Windows.Unit.GetDC(0u);
        uint dc;
        try
        {
            Self.Canvas.Font = Self.Font;
            Self.FLineHeight = Self.Canvas.TextHeight("Wg");
            // Example: LinesCount 2 with a 13-pixel line, DataRowSpace 4 and RowLineWidth 1 give
            // DefaultRowHeight 31.
            Self.DefaultRowHeight = Self.LinesCount * Self.FLineHeight + Self.GridStyle.DataRowSpace + Self.RowLineWidth;
            Self.FHeaderRowHeight = 0;
            Self.FHeaderRowCount = 0;
            if ((Self.Options & TXDBGridOptions.dgTitles) != 0)
            {
                if ((Self.Options & TXDBGridOptions.dgTitleHeaders) != 0)
                {
                    Self.Canvas.Font = Self.HeaderFont;
                    // All header rows share one height: HeaderLinesCount lines of HeaderFont plus
                    // HeaderRowSpace and RowLineWidth. It stays 0 when title headers are off.
                    Self.FHeaderRowHeight = Self.HeaderLinesCount * Self.Canvas.TextHeight("Wg") + Self.GridStyle.HeaderRowSpace + Self.RowLineWidth;
                }
                // Heights gets one slot per title row (FTitleOffset), or none when that is
                // negative. Old values would be copied in, but the context is new here, so every
                // slot starts at 0.
                int count = Self.FTitleOffset;
                int[] source = context.Heights;
                int newLength = count;
                if (count < 0)
                {
                    newLength = 0;
                }
                int[] newHeights = new int[newLength];
                if (count > 0 && source != null)
                {
                    int copyCount;
                    if ((copyCount = source.Length) > count)
                        copyCount = count;
                    if (copyCount > 0)
                        System.Array.Copy(source, newHeights, copyCount);
                }
                context.Heights = newHeights;
                // The first pass sizes rows by the expanded columns at each depth; the second
                // grows the last row for collapsed columns. If row 0 is still 0 after both, it
                // falls back to one TitleFont line plus TitleRowSpace.
                CalcTitleHeights(ref context, Self, 0, Self.FColumns.Count - 1, 0);
                CalcCollapsedTitleHeights(ref context, Self, 0, Self.FColumns.Count - 1, 0);
                if (context.Heights[0] == 0)
                {
                    Self.Canvas.Font = Self.FTitleFont;
                    context.Heights[0] = Self.Canvas.TextHeight("Wg") + Self.GridStyle.TitleRowSpace;
                }
                rowEnd = Self.FTitleOffset - 1;
                row = 0;
                if (rowEnd >= row)
                {
                    rowEnd++;
                    do
                    {
                        Self.set_RowHeights(row, context.Heights[row]);
                        row++;
                    }
                    while (row != rowEnd);
                }
            }
            // FRowCalculated is set even when titles are off.
            Self.FRowCalculated = true;
        }
        finally
        {
            if (ownDC)
            {
                dc = Self.Canvas.Handle;
                Self.Canvas.Handle = 0u;
                Borland.Vcl.Windows.Unit.ReleaseDC(0u, dc);
            }
        }
    }

    /// <summary>
    /// Height a column's own title needs: TitleLinesCount lines in its title font plus
    /// TitleRowSpace, plus its header rows. Example: one 13-pixel line, space 4 and 2 header rows
    /// of 18 give 53. Leaves Canvas.Font set to the title font.
    /// </summary>
    private static int ColumnTitleHeight([System.Runtime.InteropServices.In] TXCustomDBGrid Self, TXColumn Column)
    {
        Self.Canvas.Font = Column.Title.Font;
        int height = Self.TitleLinesCount * Self.Canvas.TextHeight("Wg") + Self.GridStyle.TitleRowSpace;
        height += Column.Title.HeaderRowCount * Self.HeaderRowHeight;
        return height;
    }

    /// <summary>
    /// Row Depth takes the tallest title among expanded columns at that depth within First..Last,
    /// and each such column's children (Index+1 to ExpandIndex) size row Depth+1 the same way.
    /// Collapsed columns are left to the second pass. Depth indexes Heights directly, so it must
    /// stay below its length.
    /// </summary>
    private static void CalcTitleHeights([System.Runtime.InteropServices.In] ref RowHeightsContext context, [System.Runtime.InteropServices.In] TXCustomDBGrid Self, int First, int Last, int Depth)
    {
        int index;
        int lastIndex = Last;
        index = First;
        if (lastIndex >= index)
        {
            lastIndex++;
            do
            {
                if (Self.FColumns[index].Depth() == Depth && Self.FColumns[index].Expanded)
                {
                    context.Heights[Depth] = Unit.Max(ColumnTitleHeight(Self, Self.FColumns[index]), context.Heights[Depth]);
                    CalcTitleHeights(ref context, Self, Self.FColumns[index].Index + 1, Self.FColumns[index].ExpandIndex, Depth + 1);
                }
                index++;
            }
            while (index != lastIndex);
        }
    }

    /// <summary>
    /// The second pass after CalcTitleHeights: a collapsed column spans the title rows from its
    /// own depth to the last one, so the last row grows until those rows hold its title. Expanded
    /// columns pass the check on to their children at the next depth.
    /// </summary>
    private static void CalcCollapsedTitleHeights([System.Runtime.InteropServices.In] ref RowHeightsContext context, [System.Runtime.InteropServices.In] TXCustomDBGrid Self, int First, int Last, int Depth)
    {
        int lastRow = context.Heights.Length - 1;
        for (int index = First; index <= Last; index++)
        {
            TXColumn column = Self.FColumns[index];
            if (column.Depth() != Depth)
                continue;
            if (column.Expanded)
                CalcCollapsedTitleHeights(ref context, Self, column.Index + 1, column.ExpandIndex, Depth + 1);
            else if (column.Showing)
            {
                // Example: three title rows of 20 and a collapsed depth-0 column needing 70. Rows
                // 0 and 1 sum to 40, so the last row becomes max(20, 30) = 30.
                int height = 0;
                for (int row = Depth; row <= lastRow - 1; row++)
                    height += context.Heights[row];
                context.Heights[lastRow] = Unit.Max(context.Heights[lastRow], ColumnTitleHeight(Self, column) - height);
            }
        }
    }

    /// <summary>
    /// Columns added for the layout alone (unstored ones) are dropped before the fields are mapped
    /// again.
    /// </summary>
    private static void InternalLayoutStart([System.Runtime.InteropServices.In] TXCustomDBGrid Self)
    {
        RemoveUnstoredColumns(Self);
    }

    /// <summary>
    /// Default columns follow the link's field map, one unstored column per mapped field. They are
    /// kept while they show the same fields in the same order (so widths set on them stay) and
    /// built again otherwise. Without fields one empty column is kept, so the grid always has a
    /// current column. Customized columns stay as they were made.
    /// </summary>
    private static void InternalLayoutFields([System.Runtime.InteropServices.In] TXCustomDBGrid Self)
    {
        // Only the default column state is laid out here; every other state returns at once.
        if (Self.FColumns.State != TDBGridColumnsState.csDefault)
            return;
        int count = Self.FDataLink.FieldCount;
        // same holds only when the column count equals the field count (at least 1) and every
        // column shows the field at its own index.
        bool same = Self.FColumns.Count == Unit.Max(count, 1);
        for (int i = 0; same && i <= Self.FColumns.Count - 1; i++)
            same = object.Equals(Self.FColumns[i].Field, Self.FDataLink.get_Fields(i));
        if (!same)
        {
            // As in VCL, a column whose field is still mapped is kept (with its settings) and moved
            // to the field's place; the rest are freed. The layout lock is held, so Index only moves
            // the column.
            var fields = new System.Collections.Generic.List<Borland.Vcl.Db.TField>();
            for (int i = 0; i <= count - 1; i++) fields.Add(Self.FDataLink.get_Fields(i));
            // Walks backward so freeing a column does not shift those still to check. Example of
            // the whole pass: fields A, B, C with columns B, X frees X, adds A at index 0, finds B
            // at 1 and adds C at 2.
            for (int j = Self.FColumns.Count - 1; j >= 0; j--)
                if (Self.FColumns[j].Field == null || !fields.Contains(Self.FColumns[j].Field)) Self.FColumns[j].Free();
            for (int i = 0; i <= count - 1; i++)
            {
                // The search starts at i because slots 0..i-1 already hold fields 0..i-1.
                int k = i;
                while (k < Self.FColumns.Count && !object.Equals(Self.FColumns[k].Field, fields[i])) k++;
                TXColumn column = k < Self.FColumns.Count ? Self.FColumns[k] : Self.FColumns.InternalAdd();
                column.Field = fields[i];
                column.Index = i;
            }
            if (Self.FColumns.Count == 0)
                Self.FColumns.InternalAdd();
        }
    }

    private static void InternalLayoutTitles([System.Runtime.InteropServices.In] TXCustomDBGrid Self)
    {
        // Title layout is a full recalculation of the row heights.
        CalcRowHeights(Self);
    }

    /// <summary>
    /// The flat scroll bars while the link is inactive (UpdateActive): with nothing to scroll, an
    /// auto-hidden vertical bar is emptied, which hides it, and a shown one holds a single page
    /// that fills it. InitFlatScrollBars first gives the bars ScrollProp's colours and style.
    /// </summary>
    private static void HideFlatScrollBars([System.Runtime.InteropServices.In] TXCustomDBGrid Self)
    {
        // A new structure starts zeroed, so after HideScrollInfo the range, page and position are
        // all 0.
        Borland.Vcl.Windows.tagSCROLLINFO info = new Borland.Vcl.Windows.tagSCROLLINFO();
        info.cbSize = (uint)Marshal.SizeOf(typeof(Borland.Vcl.Windows.tagSCROLLINFO));
        info.fMask = Borland.Vcl.Windows.Unit.SIF_ALL;
        HideScrollInfo(ref info);
        Borland.Vcl.FlatSB.Unit.FlatSB_SetScrollInfo(Self.Handle, 1, info, true); // SB_VERT
    }

    private static void InitFlatScrollBars([System.Runtime.InteropServices.In] TXCustomDBGrid Self)
    {
        // Styles reach the bars before their range is set.
        Self.FScrollProp.UpdateFlatSB();
        UpdateFlatScrollBars(Self);
    }

    private static void UpdateFlatScrollBars([System.Runtime.InteropServices.In] TXCustomDBGrid Self)
    {
        // Only settings that include a vertical bar are touched. The range 0..1 with a page of 2
        // means the page covers the whole range, so the thumb fills the track and nothing scrolls.
        if (Self.FScrollBars == Borland.Vcl.StdCtrls.TScrollStyle.ssVertical || Self.FScrollBars == Borland.Vcl.StdCtrls.TScrollStyle.ssBoth)
        {
            Borland.Vcl.Windows.tagSCROLLINFO info = new Borland.Vcl.Windows.tagSCROLLINFO();
            info.cbSize = (uint)Marshal.SizeOf(typeof(Borland.Vcl.Windows.tagSCROLLINFO));
            info.fMask = Borland.Vcl.Windows.Unit.SIF_ALL;
            info.nMin = 0;
            info.nMax = 1;
            info.nPage = 2;
            info.nPos = 0;
            Borland.Vcl.FlatSB.Unit.FlatSB_SetScrollInfo(Self.Handle, 1, info, true); // SB_VERT
        }
    }

    /// <summary>
    /// An empty range (nMax = nMin, no page) hides an auto-hidden flat scroll bar.
    /// </summary>
    private static void HideScrollInfo(ref Borland.Vcl.Windows.tagSCROLLINFO ScrollInfo)
    {
        ScrollInfo.nMax = ScrollInfo.nMin;
        ScrollInfo.nPage = 0;
        ScrollInfo.nPos = ScrollInfo.nMin;
    }

    /// <summary>
    /// Part of the trial check (GetDragRows): tells whether the registration that Name names
    /// (Kind 0, or one of its parts 1 and 2) is present for Self. None of it exists in this build,
    /// so it answers false and the check stays in force.
    /// </summary>
    private static bool TRegisterEvent([System.Runtime.InteropServices.In] TXCustomDBGrid Self, string Name, int Kind = 0)
    {
        return false;
    }
}
}
