/*
 * Public face of the grid: designer-hidden properties that forward to private getters and setters,
 * default cell painting, routing of right clicks and drop-down menus, and whole-dataset walks for
 * selection and record counting. DisablePosition and EnablePosition form a nesting pair. The
 * outermost DisablePosition saves the current bookmark and visual row and freezes the dataset's
 * controls. The matching EnablePosition puts both back through GotoPosition. Every selection walk
 * here runs inside that pair so the user's record and scroll row return afterwards. StretchGrid
 * shares the column pinning state FLockWidth across its passes, and Synchronize pushes layout to
 * ManageGrid.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.Db;
using Borland.Vcl.Graphics;
using Borland.Vcl.Grids;
using Borland.Vcl.Menus;
using Borland.Vcl.Messages;
using Borland.Vcl.Types;

namespace XDBGrids
{
    public partial class TXCustomDBGrid: TCustomGrid
    {
        /// <summary>
        /// The properties below carry Browsable(false), so design-time property lists do not show
        /// them, and most only forward to a private Get or Set method.
        /// </summary>
        [Browsable(false)]
        public int ColLineWidth
        {
            get { return GetColLineWidth(); }
        }
        [Browsable(false)]
        public int ColumnsWidth
        {
            get { return GetColumnsWidth(); }
        }
        [Browsable(false)]
        public int DataRowCount
        {
            get { return GetDataRowCount(); }
        }
        /// <summary>
        /// Re-exposes the base flag; Invalidate reads it to decide whether an active invalidate
        /// lock can be ignored.
        /// </summary>
        [Browsable(false)]
        public bool DoubleBuffered
        {
            get { return base.DoubleBuffered; }
            set { base.DoubleBuffered = value; }
        }
        [Browsable(false)]
        public bool EditorMode
        {
            get { return base.EditorMode; }
            set { base.EditorMode = value; }
        }
        [Browsable(false)]
        public int FieldCount
        {
            get { return GetFieldCount(); }
        }
        /// <summary>
        /// Indexed access to Fields in method form, passing FieldIndex straight to GetFields.
        /// </summary>
        public TField get_Fields(int FieldIndex)
        {
            return GetFields(FieldIndex);
        }
        [Browsable(false)]
        public int FixedColsWidth
        {
            get { return GetFixedColsWidth(); }
        }
        [Browsable(false)]
        public Boolean FlatSBMode
        {
            get { return FFlatSBMode; }
        }
        [Browsable(false)]
        public TImageList Indicators
        {
            get { return GetIndicators(); }
        }
        [Browsable(false)]
        public TShiftState LastShiftState
        {
            get { return FLastShiftState; }
        }
        [Browsable(false)]
        public TImageList Markers
        {
            get { return GetMarkers(); }
        }
        /// <summary>
        /// DisablePosition stores this value, and EnablePosition later hands it back to
        /// GotoPosition as the visual row to restore.
        /// </summary>
        [Browsable(false)]
        public int Position
        {
            get { return GetPosition(); }
            set { SetPosition(value); }
        }
        [Browsable(false)]
        public int RecCount
        {
            get { return GetRecCount(); }
        }
        [Browsable(false)]
        public int RecNumber
        {
            get { return GetRecNumber(); }
            set { SetRecNumber(value); }
        }
        [Browsable(false)]
        public int RowHeight
        {
            get { return GetRowHeight(); }
        }
        [Browsable(false)]
        public int RowLineWidth
        {
            get { return GetRowLineWidth(); }
        }
        [Browsable(false)]
        public int ScrollBarHeight
        {
            get { return GetScrollBarHeight(); }
        }
        [Browsable(false)]
        public int ScrollBarWidth
        {
            get { return GetScrollBarWidth(); }
        }
        [Browsable(false)]
        public TField SelectedField
        {
            get { return GetSelectedField(); }
            set { SetSelectedField(value); }
        }
        [Browsable(false)]
        public int SelectedIndex
        {
            get { return GetSelectedIndex(); }
            set { SetSelectedIndex(value); }
        }
        /// <summary>
        /// Bookmark string of the anchor row for range selection; an empty string means no anchor,
        /// and the range methods then take the current record as anchor by writing the field
        /// directly, without going through SetSelectionAnchor.
        /// </summary>
        [Browsable(false)]
        public String SelectionAnchor
        {
            get { return FSelectionAnchor; }
            set { SetSelectionAnchor(value); }
        }
        [Browsable(false)]
        public int TitleHeight
        {
            get { return GetTitleHeight(); }
        }
        [Browsable(false)]
        public TDataSource DataSource
        {
            get { return GetDataSource(); }
            set { SetDataSource(value); }
        }
        /// <summary>
        /// The new image list uses the bitmap height as both image width and height, so a
        /// horizontal strip is cut into square glyphs, for example a 64 by 16 strip gives four 16
        /// by 16 images; olive pixels become the transparent mask.
        /// </summary>
        private static void LoadImageList(ref BitmapResourceContext Frame, ref TImageList ImageList, string ResName)
        {
            Frame.Bmp.LoadFromResourceName(ResName, "XDBGrids", Frame.BaseAssembly, null);
            ImageList = new TImageList(Frame.Bmp.Height, Frame.Bmp.Height, default(Borland.Vcl.ImgList.TCreateSizeTag));
            ImageList.AddMasked(Frame.Bmp, Borland.Vcl.Graphics.Unit.clOlive);
        }
        /// <summary>
        /// When the frame is themed the rectangle is left unmoved and true is returned; otherwise
        /// OffsetRect shifts it and its nonzero result is reported as success.
        /// </summary>
        private static bool OffsetRectUnlessThemed(ref DrawFixedCellContext Frame, ref TRect Rect, int DX, int DY)
        {
            if(Frame.IsThemed)
                return true;
            else
                return (int)Borland.Vcl.Windows.Unit.OffsetRect(ref Rect, DX, DY) != 0;
        }
        /// <summary>
        /// Builds the cell text, picks at most one image, lets PaintColumnCell adjust colour and
        /// image, then draws the image, the text, or both when the image is a wallpaper.
        /// </summary>
        public void DefaultDrawColumnCell(TRect Rect, int DataCol, TXColumn Column, TGridDrawState State)
        {
            byte PaintOptions;
            Boolean IsThemed;
            bool UseRightToLeftAlign;
            TBitmap Image = null;
            TGraphic Graphic = null;
            String CellText;
            MarshalByRefObject CellImage;
            Int32 ImageIndex;
            TColor Color;
            // PaintOptions is 1 only for fixed cells in a grid showing both column and row lines,
            // else 2; the same value is passed as both offset arguments of WriteText.
            if((State & TGridDrawState.gdFixed) != 0 && (Options & (TXDBGridOptions.dgColLines | TXDBGridOptions.dgRowLines)) == (TXDBGridOptions.dgColLines | TXDBGridOptions.dgRowLines))
                PaintOptions = 1;
            else
                PaintOptions = 2;
            // Theming is applied only in the case PaintOptions 1 selects, so data cells and
            // line-less fixed cells are never drawn themed here.
            if(PaintOptions == 1 && IsGridThemed())
                IsThemed = true;
            else
                IsThemed = false;
            // A memo column with ShowBlob gets the raw AsString content instead of DisplayText; a
            // column without a field still goes through ColGetText with an empty string, so it can
            // supply its own text.
            if(Column.Field != null)
            {
                if(Column.ShowBlob && (Column.Field.DataType == TFieldType.ftMemo || Column.Field.DataType == TFieldType.ftFmtMemo))
                    CellText = ColGetText(Column, Column.Field.AsString, TTextKind.tkDisplay);
                else
                    CellText = ColGetText(Column, Column.Field.DisplayText, TTextKind.tkDisplay);
            }
            else
                CellText = ColGetText(Column, "", TTextKind.tkDisplay);
            try
            {
                // The column's image index may be changed by CalcImageIndex before the lookup, and
                // GetImage can hand back a bitmap through Image, which the finally block frees.
                if(Column.Images != null)
                {
                    ImageIndex = Column.GetImageIndex();
                    CalcImageIndex(Column , ref ImageIndex);
                    CellImage = Column.GetImage(ImageIndex, ref Image);
                }
                else
                    CellImage = null;
                // Fallback order when no list image was found: a check box image first, then a
                // blob graphic, else nothing.
                if(CellImage == null)
                {
                    if(Column.CheckBox)
                        CellImage = Column.GetCheckBoxImage(ref Image);
                    else if(Column.ShowBlob)
                        CellImage = Column.GetGraphicImage(ref Graphic);
                    else
                        CellImage = null;
                }
                // The brush colour is passed by reference so PaintColumnCell can change it, and
                // the result is written back before any drawing uses it.
                Color = Canvas.Brush.Color;
                PaintColumnCell(Rect, DataCol, Column, FHighlight, FSelections, ref Color, Canvas.Font, ref CellImage);
                Canvas.Brush.Color = Color;
                if(CellImage != null)
                {
                    // Right-to-left drawing needs both the field's alignment to call for it and
                    // the column not to suppress it; the same test is repeated for the text below.
                    if(UseRightToLeftAlignmentForField(Column.Field, Column.Alignment) && !Column.SuppressRTL)
                        UseRightToLeftAlign=true;
                    else
                        UseRightToLeftAlign=false;
                    Unit.DrawImage(Canvas, Rect, CellImage, Column.Alignment, UseRightToLeftAlign, Column.VAlignment, Column.ImageDraw, Column.ImageOffsetX, Column.ImageOffsetY, Column.QuickDraw, Column.Transparent, IsThemed);
                }
                // A clear brush lets the text go over a wallpaper image or a themed background
                // without filling the rectangle first.
                if((CellImage != null && Column.Wallpaper) || IsThemed)
                    Canvas.Brush.Style = TBrushStyle.bsClear;
                // Text is drawn when there is no image, or when the image is only a wallpaper; any
                // other image replaces the text.
                if(CellImage==null||Column.Wallpaper)
                {
                    if(UseRightToLeftAlignmentForField(Column.Field, Column.Alignment) && !Column.SuppressRTL)
                        UseRightToLeftAlign=true;
                    else
                        UseRightToLeftAlign=false;
                    Unit.WriteText(Canvas, Rect, PaintOptions, PaintOptions, CellText, Column.Alignment, UseRightToLeftAlign, Column.Ellipsis, Column.WordWrap, Column.VAlignment);

                }
            }
            finally
            {
                // Bitmaps or graphics returned through the ref parameters are released here even
                // if drawing throws.
                if(Image != null)
                    Image.Free();
                if(Graphic != null)
                    Graphic.Free();
            }
        }
        /// <summary>
        /// At run time a right-button release picks a popup by zone: outside every cell the grid's
        /// own PopupMenu, indicator title corner FillerPopupMenu, indicator rows
        /// IndicatorPopupMenu, title cells the column title menu, data cells the column menu. At
        /// design time the message goes straight to the base handler.
        /// </summary>
        public override void DefaultHandler(ref object Msg)
        {
            TPopupMenu PopupMenu;
            TGridCoord Coord;
            TWMMouse M;
            TPoint Point;
            TMessage Message = Borland.Vcl.Messages.Unit.UnwrapMessage(Msg);
            if(Message.Msg == Borland.Vcl.Messages.Unit.WM_RBUTTONUP)
            {
                if((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
                {
                    M = new TWMMouse(Message);
                    PopupMenu = null;
                    Coord = MouseCoord(M.XPos, M.YPos);
                    // Both coordinates negative means the click hit no cell.
                    if(Coord.X < 0 && Coord.Y < 0)
                        PopupMenu = this.PopupMenu;
                    else if(Coord.X < FIndicatorOffset)
                    {
                        if(Coord.Y < FTitleOffset)
                            PopupMenu = FillerPopupMenu;
                        else
                            PopupMenu = IndicatorPopupMenu;
                    }
                    else if(Coord.Y < FTitleOffset)
                    {
                        // A title popup is chosen only when the column cannot be moved by
                        // right-dragging (it is fixed, roColumnMoving is off, or dgRightMoving and
                        // dgColumnResize are not both set) and the click is not on a header row of
                        // a multi-row title; otherwise PopupMenu stays null.
                        if((Coord.X < FIndicatorOffset + FFixedCols || (ResizeOptions & TXResizeOptions.roColumnMoving) == 0 || (Options & (TXDBGridOptions.dgRightMoving | TXDBGridOptions.dgColumnResize)) != (TXDBGridOptions.dgRightMoving | TXDBGridOptions.dgColumnResize)) && ((Options & TXDBGridOptions.dgTitleHeaders) == 0 || HeaderRow(M.YPos, Columns[RawToDataColumn(Coord.X)]) < 0))
                            PopupMenu = Columns[RawToDataColumn(Coord.X)].Title.PopupMenu;
                    }
                    else
                        PopupMenu = Columns[RawToDataColumn(Coord.X)].PopupMenu;
                    // Only menus with AutoPopup are shown; mouse capture is cancelled and the
                    // editor hidden first, and with dgAlwaysShowEditor the editor is restored even
                    // if Popup throws. Result 1 marks the message as handled.
                    if( PopupMenu != null && PopupMenu.AutoPopup)
                    {
                        SendCancelMode(null);
                        HideEditor();
                        try
                        {
                            PopupMenu.PopupComponent = this;
                            Point = ClientToScreen(Borland.Vcl.Windows.Unit.SmallPointToPoint(M.Pos));
                            PopupMenu.Popup(Point.X, Point.Y);
                        }
                        finally
                        {
                            if((Options & TXDBGridOptions.dgAlwaysShowEditor) != 0)
                                ShowEditor();
                        }
                        Message.Result = 1;
                    }
                    else if((Options & TXDBGridOptions.dgAlwaysShowEditor) != 0)
                        ShowEditor();
                    // When a menu was found, even one without AutoPopup, or the click was in the
                    // title rows, the base handler is skipped; data-cell clicks without a menu
                    // still reach it.
                    if(PopupMenu != null || Coord.Y < FTitleOffset)
                    {
                        return;
                    }
                }
            }
            base.DefaultHandler(ref Msg);
        }
        /// <summary>
        /// These defaults are system colour constants, so the resolved colour follows the current
        /// system scheme.
        /// </summary>
        public TColor DefaultEditorColor()
        {
            return Borland.Vcl.Graphics.Unit.clInfoBk;
        }
        public TColor DefaultSelectCellColor()
        {
            return Borland.Vcl.Graphics.Unit.clHighlight;
        }
        public TColor DefaultSelectionColor()
        {
            return Borland.Vcl.Graphics.Unit.clGradientActiveCaption;
        }
        public TColor DefaultSelectRowColor()
        {
            return Borland.Vcl.Graphics.Unit.clGradientInactiveCaption;
        }
        /// <summary>
        /// Button highlight is used unless it resolves to the same RGB as the window background,
        /// where stripes would be invisible; for example, if both resolve to white, cl3DLight is
        /// used instead.
        /// </summary>
        public TColor DefaultStripeColor()
        {
            TColor StripeColor = Borland.Vcl.Graphics.Unit.clBtnHighlight;
            if(Borland.Vcl.Graphics.Unit.ColorToRGB(StripeColor) == Borland.Vcl.Graphics.Unit.ColorToRGB(Borland.Vcl.Graphics.Unit.clWindow))
                StripeColor = Borland.Vcl.Graphics.Unit.cl3DLight;
            return StripeColor;
        }
        /// <summary>
        /// Only the outermost call saves state: the first call on an active link records bookmark
        /// and visual row and disables dataset controls, while nested calls just raise the counter.
        /// Each call must be matched by EnablePosition.
        /// </summary>
        public void DisablePosition()
        {
            FPositionDisabled++;
            if(FPositionDisabled == 1 && FDataLink.Active)
            {
                TDataSet DataSet = FDataLink.DataSet;
                FLastBookmark = DataSet.Bookmark;
                FLastPosition = Position;
                DataSet.DisableControls();
            }
        }
        /// <summary>
        /// When no menu is passed, the default is chosen from Title and Column: filler or indicator
        /// menu for a null column, else the column's title or cell drop-down menu. AutoPopup is not
        /// checked here. The result tells whether a menu was shown.
        /// </summary>
        public Boolean DropDownMenu(TXColumn Column, Boolean Title, TPopupMenu PopupMenu = default)
        {
            TPoint Point;
            if(PopupMenu == null)
                if(Title)
                    if(Column == null)
                        PopupMenu = FillerPopupMenu;
                    else
                        PopupMenu = Column.Title.DropDownMenu;
                else if(Column == null)
                    PopupMenu = IndicatorPopupMenu;
                else
                    PopupMenu = Column.DropDownMenu;
            if(PopupMenu != null)
            {
                SendCancelMode(null);
                // Only title drop-downs hide the editor, so only they restore it afterwards under
                // dgAlwaysShowEditor.
                if(Title)
                    HideEditor();
                try
                {
                    PopupMenu.PopupComponent = this;
                    Point = DropDownPoint(Column, Title);
                    PopupMenu.Popup(Point.X, Point.Y);
                }
                finally
                {
                    if(Title && (Options & TXDBGridOptions.dgAlwaysShowEditor) != 0)
                        ShowEditor();
                }
            }
            return PopupMenu != null;
        }
        /// <summary>
        /// Returns the screen point just under the target cell, at its left edge or its right edge
        /// in right-to-left mode. A null column aims at the indicator: under the title, or under
        /// the current row.
        /// </summary>
        public TPoint DropDownPoint(TXColumn Column, Boolean Title)
        {
            TPoint Point;
            TRect Rect;
            TXColumn Dummy = null;
            bool UseRightToLeftAlign;
            UseRightToLeftAlign = UseRightToLeftAlignment();
            if(Column == null)
            {
                if(UseRightToLeftAlign == false)
                    Point.X = 0;
                else
                    Point.X = ClientWidth;
                if(Title)
                    Point.Y = TitleHeight;
                else
                    Point.Y = CellRect(0, Row).Bottom + RowLineWidth;
            }
            else
            {
                if(Title)
                    Rect = CalcTitleRect(Column, Column.Depth(), ref Dummy);
                else
                    Rect = CellRect(DataToRawColumn(Column.Index), Row);
                if(UseRightToLeftAlign == false)
                    Point.X = Rect.Left;
                else
                    Point.X = Rect.Right;
                Point.Y = Rect.Bottom + RowLineWidth;
            }
            // Unthemed grids, the default fixed theme and data cells of non-fixed columns are
            // shifted onto the grid lines: with Rect.Left 100, Rect.Bottom 40 and both line widths
            // 1, the point becomes X 99, Y 40 instead of X 100, Y 41.
            if(IsGridThemed() == false || FixedTheme == TFixedTheme.ftDefault || (Title == false && Column != null && Column.Index >= FixedCols))
            {
                if(UseRightToLeftAlign == false)
                    Point.X -= ColLineWidth;
                else
                    Point.X += ColLineWidth;
                Point.Y -= RowLineWidth;
            }
            return ClientToScreen(Borland.Vcl.Types.Unit.Point(Point.X, Point.Y));
        }
        /// <summary>
        /// Unbalanced calls at zero do nothing. When the last nesting level ends on an active link,
        /// the saved bookmark is restored at the saved visual row; with UseCurrentRec the current
        /// record is kept but still placed at the saved row.
        /// </summary>
        public void EnablePosition(Boolean UseCurrentRec = default)
        {
            TDataSet DataSet;
            if(FPositionDisabled != 0)
            {
                FPositionDisabled --;
                if(FPositionDisabled == 0 && FDataLink.Active)
                {
                    DataSet = FDataLink.DataSet;
                    try
                    {
                        FScrollLock ++;
                            if(UseCurrentRec)
                                FLastBookmark = DataSet.Bookmark;
                            GotoPosition(FLastPosition, FLastBookmark);
                    }
                    finally
                    {
                        // Controls are re-enabled and the scroll lock dropped even if
                        // repositioning throws.
                        DataSet.EnableControls();
                        FScrollLock --;
                    }
                }
            }
        }
        /// <summary>
        /// Each call lowers the order lock; when it reaches zero EndUpdate runs, and if OrderFields
        /// now differs ordinally from FLockOrderFields (null counting as empty) the new value is
        /// stored and OrderChanged fires, except while the component is loading.
        /// </summary>
        public void EndOrderUpdate()
        {
            if(FOrderChangeLock != 0)
            {
                FOrderChangeLock --;
                if(FOrderChangeLock <= 0)
                {
                    EndUpdate();
                    if(string.CompareOrdinal(OrderFields ?? "", FLockOrderFields ?? "") != 0)
                    {
                        FLastOrderFields = OrderFields;
                        if((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0)
                            OrderChanged();
                    }
                }
            }
        }
        /// <summary>
        /// Actions go to the data link; without a link nothing is executed and false is returned.
        /// UpdateAction below follows the same rule.
        /// </summary>
        public override bool ExecuteAction(TBasicAction Action)
        {
            return
                DataLink!=null && DataLink.ExecuteAction(Action);
        }
        /// <summary>
        /// Returns the first column whose FieldName matches case-insensitively under the
        /// locale-aware AnsiCompareText, or null when none matches.
        /// </summary>
        public TXColumn FindColumn(string FieldName)
        {
            TXColumn Result;

            Result = null;
            for(int Last = Columns.Count - 1, Index = 0; Index <= Last; Index++)
                if(Borland.Vcl.SysUtils.Unit.AnsiCompareText(Columns[Index].FieldName, FieldName) == 0)
                {
                    Result = Columns[Index];
                    break;
                }
            return Result;
        }
        public bool ForcedSequence()
        {
            return
                (Options & TXDBGridOptions.dgForceSequence) != 0 && FDataLink.Active;
        }
        /// <summary>
        /// Moves to a bookmark and places that record at visual row Position. Position is clamped
        /// into the link's record range: 12 with RecordCount 10 becomes 9, and -3 becomes 0. An
        /// empty bookmark means the current record, and an invalid one returns false without
        /// moving.
        /// </summary>
        public Boolean GotoPosition(int Position, string Bookmark = "")
        {
            bool Result = false;
            if(FDataLink.Active)
            {
                TXGridDataLink Data = FDataLink;

                Position = Unit.Max(0, Unit.Min(Position, Data.RecordCount - 1));
                if(string.IsNullOrEmpty(Bookmark))
                    Bookmark = Data.DataSet.Bookmark;
                if(!string.IsNullOrEmpty(Bookmark))
                {
                    // The bookmark is copied into unmanaged ANSI memory for the validity check and
                    // the goto; the finally block frees it on every path, including the early
                    // return.
                    nint HGlobal = Marshal.StringToHGlobalAnsi(Bookmark);
                    try
                    {
                        if(!Data.DataSet.BookmarkValid(HGlobal))
                            return Result;
                        // ActiveRecord is set before the non-public InternalGotoBookmark runs
                        // through reflection, and Resync in exact mode then rebuilds the buffers
                        // so the record stays at that row.
                        Data.ActiveRecord = Position;
                        Data.DataSet.GetType().InvokeMember("InternalGotoBookmark", BindingFlags.ExactBinding | BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Instance, null, Data.DataSet, new object[] {HGlobal});
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(HGlobal);
                    }
                    Data.DataSet.Resync(TResyncMode.rmExact);
                    Result = true;
                }
            }
            return Result;
        }
        /// <summary>
        /// While FInvalidateLock is nonzero repaints are dropped, unless double buffering is on.
        /// </summary>
        public override void Invalidate()
        {
            if(DoubleBuffered || FInvalidateLock == 0)
                base.Invalidate();
        }
        /// <summary>
        /// Ends any pending edit, then walks every record from First to Eof, flipping each row's
        /// selection, inside the position-saving pair so the user's record and row come back.
        /// </summary>
        public void InvertAll()
        {
            TDataSet DataSet;
            if(FDataLink.Active)
            {
                DataSet = FDataLink.DataSet;
                DataSet.CheckBrowseMode();
                DisablePosition();
                try
                {
                    DataSet.First();
                    while(DataSet.Eof == false)
                    {
                        InvertRow();
                        DataSet.Next();
                    }
                }
                finally
                {
                    EnablePosition();
                }
            }
        }
        /// <summary>
        /// Flips every record between the anchor and the current record, both ends included. A
        /// positive CompareRows steps backward until it is no longer positive or the start is
        /// reached; a negative one steps forward until it is no longer negative or the end is
        /// reached. The record where it is zero is flipped last.
        /// </summary>
        public void InvertRows()
        {
            TDataSet DataSet;
            if(FDataLink.Active)
            {
                DataSet = FDataLink.DataSet;
                DataSet.CheckBrowseMode();
                DisablePosition();
                try
                {
                    // Without an anchor the current record becomes the anchor, so only the current
                    // row is flipped.
                    if(string.IsNullOrEmpty(FSelectionAnchor))
                        FSelectionAnchor = DataSet.Bookmark;
                    if(CompareRows() > 0)
                        do
                        {
                            InvertRow();
                            DataSet.Prior();
                            if(DataSet.Bof)
                                break;
                        } while(!(CompareRows() <= 0));
                    else if(CompareRows() < 0)
                        do
                        {
                            InvertRow();
                            DataSet.Next();
                        } while(!(DataSet.Eof || CompareRows() >= 0));
                    if(CompareRows() == 0)
                        InvertRow();
                }
                finally
                {
                    EnablePosition();
                }
            }
        }
        public Boolean IsGridThemed()
        {
            return ThemesEnabled() && (TFixedTheme.ftNone != FixedTheme);
        }
        /// <summary>
        /// After the base hit test, a data column is replaced by the column that ColumnAtDepth
        /// returns for it at row Result.Y; indicator and off-grid columns keep the base result.
        /// </summary>
        public TGridCoord MouseCoord(int X, int Y)
        {
            TGridCoord Result;
            int DataCol;
            Result = base.MouseCoord(X, Y);
            DataCol = RawToDataColumn(Result.X);
            if(DataCol >= 0 && DataCol < Columns.Count)
                Result.X = DataToRawColumn(ColumnAtDepth(Columns[DataCol], Result.Y).Index);
            return Result;
        }
        /// <summary>
        /// A positive FWheelScrollRows is used as is, zero means the system wheel setting, and a
        /// negative value means one buffer's worth of rows, or 1 when no active link exists.
        /// </summary>
        public int MouseWheelScrollRows()
        {
            int Result;
            Result = 1;
            if(FWheelScrollRows > 0)
                Result = FWheelScrollRows;
            else if(FWheelScrollRows == 0)
                Result = Borland.Vcl.Controls.Unit.Mouse.WheelScrollLines;
            else if(DataLink != null && DataLink.Active)
                Result = DataLink.BufferCount;
            return Result;
        }
        public Boolean PositionDisabled()
        {
            return FPositionDisabled > 0;
        }
        /// <summary>
        /// The selection list is rebuilt from scratch, with saClear announced first and saSelect
        /// once per record.
        /// </summary>
        public void SelectAll()
        {
            TDataSet DataSet;
            if(FDataLink.Active)
            {
                DataSet = FDataLink.DataSet;
                DataSet.CheckBrowseMode();
                DisablePosition();
                try
                {
                    FBookmarks.FList.Clear();
                    SelectionChanged(TSelectAction.saClear);
                    DataSet.First();
                    while(DataSet.Eof == false)
                    {
                        FBookmarks.FList.Add(DataSet.Bookmark);
                        SelectionChanged(TSelectAction.saSelect);
                        DataSet.Next();
                    }
                }
                finally
                {
                    EnablePosition();
                }
                // The anchor is read after EnablePosition, when the dataset is back on the user's
                // record, so the anchor is that record rather than the last one.
                SelectionAnchor = DataSet.Bookmark;
            }
        }
        /// <summary>
        /// Same walk as InvertRows, but every record in the range is added to the selection.
        /// </summary>
        public void SelectRows()
        {
            TDataSet DataSet;
            if(FDataLink.Active)
            {
                DataSet = FDataLink.DataSet;
                DataSet.CheckBrowseMode();
                DisablePosition();
                try
                {
                    if(string.IsNullOrEmpty(FSelectionAnchor))
                        FSelectionAnchor = DataSet.Bookmark;
                    if(CompareRows() > 0)
                        do
                        {
                            SelectRow();
                            DataSet.Prior();
                            if(DataSet.Bof)
                                break;
                        } while(!(CompareRows() <= 0));
                    else if(CompareRows() < 0)
                        do
                        {
                            SelectRow();
                            DataSet.Next();
                        } while(!(DataSet.Eof || CompareRows() >= 0));
                    if(CompareRows() == 0)
                        SelectRow();
                }
                finally
                {
                    EnablePosition();
                }
            }
        }
        /// <summary>
        /// OrderFields is assigned while FOrderChangeLock is raised, and the lock is restored even
        /// if the setter throws.
        /// </summary>
        public void SetupOrderFields(string Value)
        {
            FOrderChangeLock ++;
            try
            {
                OrderFields = Value;
            }
            finally
            {
                FOrderChangeLock --;
            }
        }
        /// <summary>
        /// Shares the usable client width among showing columns in proportion to FBaseWidth, within
        /// column and grid-wide bounds. FLockWidth records pins: 0 free, 1 column minimum, 2 column
        /// maximum, 3 grid minimum, 4 grid maximum. FStretching blocks re-entry while widths are
        /// being set.
        /// </summary>
        public void StretchGrid()
        {
            int GridWidth;
            int ColsWidth;
            int LineWidth;
            int TotalWidth;
            int TotalColsWidth;
            Boolean Retry;
            Boolean Changed;
            TXColumn Column;
            int Width;
            if(FStretchActive && !FStretching)
            {
                FStretching = true;
                try
                {
                    LineWidth = ColLineWidth;
                    // The indicator and its line are taken off when dgIndicator is set, and one
                    // line width is taken off per showing column.
                    GridWidth = ClientWidth - ((Options & TXDBGridOptions.dgIndicator) != 0 ? 1 : 0) * (IndicatorWidth + LineWidth);
                    ColsWidth = 0;
                    for(int Last = Columns.Count - 1, Index = 0; Index <= Last; Index++)
                    {
                        Column = Columns[Index];
                        if(Column.Showing)
                        {
                            GridWidth -= LineWidth;
                            ColsWidth += Column.FBaseWidth;
                            Column.FLockWidth = 0;
                        }
                    }
                    if(ColsWidth <= 0)
                        return;
                    Retry = true;
                    // Each pass divides using the totals from the pass start. A column that breaks
                    // a bound is pinned and its share removed from both pools, and passes repeat
                    // while pins change. Example: 300 pixels for bases 100 and 200 with a column
                    // minimum of 150 on the first column gives it 100, so it is pinned at 150; the
                    // second pass then gives the other column 200*150/200 = 150 and stops.
                    do
                    {
                        TotalWidth = GridWidth;
                        TotalColsWidth = ColsWidth;
                        Changed = false;
                        for(int Last = Columns.Count - 1, Index = 0; Index <= Last; Index++)
                        {
                            Column = Columns[Index];
                            if(Column.Showing && Column.FLockWidth == 0)
                            {
                                Width = Column.FBaseWidth * TotalWidth / TotalColsWidth;
                                if(Column.WidthMin > -1 && Width < Column.WidthMin)
                                {
                                    ColsWidth -= Column.FBaseWidth;
                                    GridWidth -= Column.WidthMin;
                                    Changed = true;
                                    Column.FLockWidth = 1;
                                }
                                else if(Column.WidthMax > -1 && Width > Column.WidthMax)
                                {
                                    ColsWidth -= Column.FBaseWidth;
                                    GridWidth -= Column.WidthMax;
                                    Changed = true;
                                    Column.FLockWidth = 2;
                                }
                                else if(Column.WidthMin <= -1 && StretchWidthMin > -1 && Width < StretchWidthMin)
                                {
                                    ColsWidth -= Column.FBaseWidth;
                                    GridWidth -= StretchWidthMin;
                                    Changed = true;
                                    Column.FLockWidth = 3;
                                }
                                else if(Column.WidthMax <= -1 && StretchWidthMax > -1 && Width > StretchWidthMax)
                                {
                                    ColsWidth -= Column.FBaseWidth;
                                    GridWidth -= StretchWidthMax;
                                    Changed = true;
                                    Column.FLockWidth = 4;
                                }
                            }
                        }
                        // If every column ended up pinned while space is left, columns pinned at a
                        // minimum are freed once so they can take the extra width.
                        if(Retry && ColsWidth <= 0 && GridWidth > 0)
                        {
                            Retry = false;
                            Changed = false;
                            for(int Last = Columns.Count - 1, Index = 0; Index <= Last; Index++)
                            {
                                Column = Columns[Index];
                                if(Column.Showing && Column.FLockWidth == 1)
                                {
                                    ColsWidth += Column.FBaseWidth;
                                    GridWidth += Column.WidthMin;
                                    Changed = true;
                                    Column.FLockWidth = 0;
                                }
                                else if(Column.Showing && Column.FLockWidth == 3)
                                {
                                    ColsWidth += Column.FBaseWidth;
                                    GridWidth += StretchWidthMin;
                                    Changed = true;
                                    Column.FLockWidth = 0;
                                }
                            }
                        }
                    } while(Changed && GridWidth > 0 && ColsWidth > 0);
                    FGridWidth = GridWidth;
                    FColsWidth = ColsWidth;
                    for(int Last = Columns.Count - 1, Index = 0; Index <= Last; Index++)
                    {
                        Column = Columns[Index];
                        if(Column.Showing)
                        {
                            if(Column.FLockWidth == 1)
                                Width = Column.WidthMin;
                            else if(Column.FLockWidth == 2)
                                Width = Column.WidthMax;
                            else if(Column.FLockWidth == 3)
                                Width = StretchWidthMin;
                            else if(Column.FLockWidth == 4)
                                Width = StretchWidthMax;
                            else
                            {
                                // Free columns take their share from the remaining pool, which
                                // then shrinks, so rounding leftovers go to later columns: 100
                                // pixels over three bases of 10 give 33, 33, 34. With no width
                                // left, free columns get StretchWidthMin, or 0 when it is unset.
                                if(GridWidth <= 0)
                                {
                                    if(StretchWidthMin > -1)
                                        Width = StretchWidthMin;
                                    else
                                        Width = 0;
                                }
                                else if(ColsWidth <= 0)
                                    Width = 0;
                                else
                                {
                                    Width = Column.FBaseWidth * GridWidth / ColsWidth;
                                    ColsWidth -= Column.FBaseWidth;
                                    GridWidth -= Width;
                                }
                            }
                            // Width is written only when it differs from the computed value.
                            if(Column.Width != Width)
                                Column.Width = Width;
                        }
                    }
                }
                finally
                {
                    FStretching = false;
                }
            }
        }
        /// <summary>
        /// Copies column expansion (only when both sides are expandable), visibility, true width,
        /// indicator width, fixed columns, bidi mode and left column to ManageGrid, up to the
        /// shorter column count, then cascades. The FManagement flag on the target stops the
        /// cascade when it returns to a grid that is already being updated.
        /// </summary>
        public void Synchronize()
        {
            if(ManageGrid != null && !ManageGrid.FManagement)
            {
                ManageGrid.FManagement = true;
                try
                {
                    for(int Last = Unit.Min(Columns.Count, ManageGrid.Columns.Count) - 1, Index = 0; Index <= Last; Index++)
                    {
                        if(Columns[Index].Expandable && ManageGrid.Columns[Index].Expandable)
                            ManageGrid.Columns[Index].Expanded = Columns[Index].Expanded;
                        ManageGrid.Columns[Index].Visible = Columns[Index].Visible;
                        ManageGrid.Columns[Index].Width = Columns[Index].TrueWidth;
                    }
                    ManageGrid.IndicatorWidth = IndicatorWidth;
                    ManageGrid.FixedCols = FixedCols;
                    ManageGrid.BiDiMode = BiDiMode;
                    ManageGrid.LeftCol = LeftCol;
                    ManageGrid.Synchronize();
                }
                finally
                {
                    ManageGrid.FManagement = false;
                }
            }
        }
        public Boolean ThemesEnabled()
        {
            if(Borland.Vcl.Themes.Unit.ThemeServices().ThemesEnabled)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Clears the selected bookmarks and resets the anchor through its setter, whether or not a
        /// link is active.
        /// </summary>
        public void UnselectAll()
        {
            SelectedRows.Clear();
            SelectionAnchor = "";
        }
        /// <summary>
        /// Same walk as InvertRows, but every record in the range is removed from the selection.
        /// </summary>
        public void UnselectRows()
        {
            TDataSet DataSet;
            if(FDataLink.Active)
            {
                DataSet = FDataLink.DataSet;
                DataSet.CheckBrowseMode();
                DisablePosition();
                try
                {
                    if(string.IsNullOrEmpty(FSelectionAnchor))
                        FSelectionAnchor = DataSet.Bookmark;
                    if(CompareRows() > 0)
                        do
                        {
                            UnselectRow();
                            DataSet.Prior();
                            if(DataSet.Bof)
                                break;
                        } while(!(CompareRows() <= 0));
                    else if(CompareRows() < 0)
                        do
                        {
                            UnselectRow();
                            DataSet.Next();
                        } while(!(DataSet.Eof || CompareRows() >= 0));
                    if(CompareRows() == 0)
                        UnselectRow();
                }
                finally
                {
                    EnablePosition();
                }
            }
        }
        public override bool UpdateAction(TBasicAction Action)
        {
            return
                DataLink!=null && DataLink.UpdateAction(Action);
        }
        public void UpdateDesigner()
        {
            base.UpdateDesigner();
        }
        /// <summary>
        /// Under dgForceSequence, counts records by moving to both ends and then restores the
        /// user's record at its former row. MoveBy returns the signed distance moved: from the 5th
        /// of 10 records it returns -4, giving FRecNumber 5, then 9 from the first record, giving
        /// FRecCount 10. An empty dataset leaves both at 0.
        /// </summary>
        public virtual void UpdateSequence()
        {
            int RecNo;
            String Bookmark;
            TDataSet DataSet;
            if(ForcedSequence())
            {
                DataSet = FDataLink.DataSet;
                DataSet.CheckBrowseMode();
                Bookmark = DataSet.Bookmark;
                RecNo = Position;
                DataSet.DisableControls();
                try
                {
                    FScrollLock ++;
                    FRecCount = 0;
                    FRecNumber = 0;
                    if(!DataSet.IsEmpty())
                    {
                        FRecNumber = -DataSet.MoveBy(-int.MaxValue) + 1;
                        FRecCount = DataSet.MoveBy(int.MaxValue) + 1;
                        GotoPosition(RecNo, Bookmark);
                    }
                }
                finally
                {
                    DataSet.EnableControls();
                    FScrollLock --;
                }
            }
        }
        /// <summary>
        /// An index is valid when the data link maps it to a non-negative position.
        /// </summary>
        public bool ValidFieldIndex(int FieldIndex)
        {
            return DataLink.GetMappedIndex(FieldIndex) >= 0;
        }
    }
}
