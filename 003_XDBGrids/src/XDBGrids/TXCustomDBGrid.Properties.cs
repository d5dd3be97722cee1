/*
 * Exposes the grid's settings as protected internal properties and get_/set_/stored_ accessor
 * pairs, and overrides the base grid's hooks for notification, scrolling, row-height changes, cell
 * selection and column dragging. Most properties read a backing F-field and write either that
 * field directly or through a Set method, while some forward to the inherited grid members.
 * Removal notifications clear every grid and column reference to the removed component, row-height
 * changes are turned back into a line count, and Scroll either scrolls the window contents by
 * record distance or repaints the whole grid. Several pieces of state are shared across methods.
 * FIndicatorOffset maps raw grid columns to data columns. FRecNumber and FRecCount track the
 * position when ForcedSequence holds. FDragCol lives from BeginColumnDrag to EndColumnDrag, and
 * FManagement guards the LeftCol sync with ManageGrid.
 */
using System;
using System.ComponentModel;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Classes;
using Borland.Vcl.SysUtils;
using Borland.Vcl.Types;
using Borland.Vcl.Controls;
using Borland.Vcl.Graphics;
using Borland.Vcl.Menus;
using Borland.Vcl.Db;
using Borland.Vcl.Grids;
using Borland.Vcl.StdCtrls;

namespace XDBGrids
{
    public partial class TXCustomDBGrid : Borland.Vcl.Grids.TCustomGrid
    {
        #region Designer Block Begin
        /// <summary>
        /// BiDiMode goes through GetBiDiMode and SetBiDiMode instead of the inherited property, so
        /// whatever those methods add runs on every read and write.
        /// </summary>
        protected internal new Borland.Vcl.Classes.TBiDiMode BiDiMode
        {
            get { return GetBiDiMode(); }
            set { SetBiDiMode(value); }
        }

        /// <summary>
        /// BorderStyle is likewise routed through GetBorderStyle and SetBorderStyle rather than the
        /// inherited storage.
        /// </summary>
        protected internal new Borland.Vcl.Forms.TBorderStyle BorderStyle
        {
            get { return GetBorderStyle(); }
            set { SetBorderStyle(value); }
        }

        /// <summary>
        /// Col shares the base grid's storage. Because this is a `new` member, code holding a
        /// base-typed reference reaches the base property directly.
        /// </summary>
        protected internal new int Col
        {
            get { return base.Col; }
            set { base.Col = value; }
        }

        /// <summary>
        /// Color is exposed as a get_/set_/stored_ trio that passes straight through to the base
        /// control.
        /// </summary>
        protected internal Borland.Vcl.Graphics.TColor get_Color()
        {
            return base.Color;
        }

        protected internal void set_Color(Borland.Vcl.Graphics.TColor Value)
        {
            base.Color = Value;
        }

        /// <summary>
        /// The base decides whether Color is written to the form stream. This grid adds no rule of
        /// its own.
        /// </summary>
        protected internal bool stored_Color()
        {
            return base.stored_Color();
        }

        /// <summary>
        /// IndexerName makes this indexer visible to other .NET languages as ColWidths. Index is
        /// passed unchanged, so it counts raw grid columns, including any indicator column, not
        /// data columns as produced by RawToDataColumn.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("ColWidths")]
        protected internal new int this[int Index]
        {
            get
            {
                return base.get_ColWidths(Index);
            }
            set
            {
                base.set_ColWidths(Index, value);
            }
        }

        /// <summary>
        /// Columns returns FColumns, the same collection SelectCell indexes. Replacing it goes
        /// through SetColumns rather than a plain field write.
        /// </summary>
        protected internal new TXDBGridColumns Columns
        {
            get { return FColumns; }
            set { SetColumns(value); }
        }

        /// <summary>
        /// Ctl3D is read and written through GetCtl3D and SetCtl3D.
        /// </summary>
        protected internal bool get_Ctl3D()
        {
            return GetCtl3D();
        }

        protected internal void set_Ctl3D(bool Value)
        {
            SetCtl3D(Value);
        }

        /// <summary>
        /// Whether Ctl3D is streamed is decided by IsCtl3DStored.
        /// </summary>
        protected internal bool stored_Ctl3D()
        {
            return IsCtl3DStored();
        }

        /// <summary>
        /// Ctl3DAuto reads FCtl3DAuto but writes through SetCtl3DAuto, so the write can trigger
        /// more than a field store.
        /// </summary>
        protected internal new bool Ctl3DAuto
        {
            get { return FCtl3DAuto; }
            set { SetCtl3DAuto(value); }
        }

        /// <summary>
        /// DefaultColWidth uses the base grid's value unchanged.
        /// </summary>
        protected internal new int DefaultColWidth
        {
            get { return base.DefaultColWidth; }
            set { base.DefaultColWidth = value; }
        }

        /// <summary>
        /// DefaultDrawing is a plain field write. Changing it does not invalidate the grid by
        /// itself.
        /// </summary>
        protected internal new bool DefaultDrawing
        {
            get { return FDefaultDrawing; }
            set { FDefaultDrawing = value; }
        }

        /// <summary>
        /// DataLink is read-only and returns FDataLink, the link that Scroll, TimedScroll,
        /// UpdateScrollBar and Notification all read the dataset state from.
        /// </summary>
        protected internal new TXGridDataLink DataLink
        {
            get { return FDataLink; }
        }

        /// <summary>
        /// DragRows is stored directly in FDragRows with no side effect.
        /// </summary>
        protected internal new bool DragRows
        {
            get { return FDragRows; }
            set { FDragRows = value; }
        }

        /// <summary>
        /// EditorColor is a plain field write. An editor already on screen is not repainted by this
        /// setter.
        /// </summary>
        protected internal new TColor EditorColor
        {
            get { return FEditorColor; }
            set { FEditorColor = value; }
        }

        /// <summary>
        /// FillerButton is a plain field store.
        /// </summary>
        protected internal new bool FillerButton
        {
            get { return FFillerButton; }
            set { FFillerButton = value; }
        }

        /// <summary>
        /// FillerColor reads the field and writes through SetFillerColor.
        /// </summary>
        protected internal new TColor FillerColor
        {
            get { return FFillerColor; }
            set { SetFillerColor(value); }
        }

        /// <summary>
        /// FillerColor is streamed only when FCustomFillerColor is true, not by comparing against a
        /// default color.
        /// </summary>
        protected internal bool stored_FillerColor()
        {
            return FCustomFillerColor;
        }

        /// <summary>
        /// FillerHint is a plain string field.
        /// </summary>
        protected internal new string FillerHint
        {
            get { return FFillerHint; }
            set { FFillerHint = value; }
        }

        /// <summary>
        /// FillerIndex writes through SetFillerIndex.
        /// </summary>
        protected internal new int FillerIndex
        {
            get { return FFillerIndex; }
            set { SetFillerIndex(value); }
        }

        /// <summary>
        /// Notification sets FillerPopupMenu to null when its menu is removed, so the setter can
        /// receive null at that time.
        /// </summary>
        protected internal new TPopupMenu FillerPopupMenu
        {
            get { return FFillerPopupMenu; }
            set { SetFillerPopupMenu(value); }
        }

        /// <summary>
        /// FixedColor reads the base value but writes through SetFixedColor, so reads and writes
        /// take different paths.
        /// </summary>
        protected internal new TColor FixedColor
        {
            get { return base.FixedColor; }
            set { SetFixedColor(value); }
        }

        /// <summary>
        /// FixedCols keeps its own count in FFixedCols. It does not read the base grid's FixedCols.
        /// </summary>
        protected internal new int FixedCols
        {
            get { return FFixedCols; }
            set { SetFixedCols(value); }
        }

        /// <summary>
        /// FixedStyle writes through SetFixedStyle.
        /// </summary>
        protected internal new TFixedStyle FixedStyle
        {
            get { return FFixedStyle; }
            set { SetFixedStyle(value); }
        }

        /// <summary>
        /// FixedTheme writes through SetFixedTheme.
        /// </summary>
        protected internal new TFixedTheme FixedTheme
        {
            get { return FFixedTheme; }
            set { SetFixedTheme(value); }
        }

        /// <summary>
        /// FocusRect writes through SetFocusRect.
        /// </summary>
        protected internal new TFocusRect FocusRect
        {
            get { return FFocusRect; }
            set { SetFocusRect(value); }
        }

        /// <summary>
        /// Font passes straight to the base control's font.
        /// </summary>
        protected internal Borland.Vcl.Graphics.TFont get_Font()
        {
            return base.Font;
        }

        protected internal void set_Font(Borland.Vcl.Graphics.TFont Value)
        {
            base.Font = Value;
        }

        /// <summary>
        /// Streaming of Font is left to the base.
        /// </summary>
        protected internal bool stored_Font()
        {
            return base.stored_Font();
        }

        /// <summary>
        /// GridStyle also supplies DataRowSpace, which RowHeightsChanged subtracts when converting
        /// a row height back into a line count.
        /// </summary>
        protected internal new TXGridStyle GridStyle
        {
            get { return FGridStyle; }
            set { SetGridStyle(value); }
        }

        /// <summary>
        /// HeaderColor writes through SetHeaderColor.
        /// </summary>
        protected internal new TColor HeaderColor
        {
            get { return FHeaderColor; }
            set { SetHeaderColor(value); }
        }

        /// <summary>
        /// HeaderColor is streamed only while FCustomHeaderColor is true.
        /// </summary>
        protected internal new bool stored_HeaderColor()
        {
            return FCustomHeaderColor;
        }

        /// <summary>
        /// HeaderFont writes through SetHeaderFont.
        /// </summary>
        protected internal new TFont HeaderFont
        {
            get { return FHeaderFont; }
            set { SetHeaderFont(value); }
        }

        /// <summary>
        /// HeaderLinesCount writes through SetHeaderLinesCount.
        /// </summary>
        protected internal new int HeaderLinesCount
        {
            get { return FHeaderLinesCount; }
            set { SetHeaderLinesCount(value); }
        }

        /// <summary>
        /// HeaderRowCount is read-only here. Its field is only read in this code.
        /// </summary>
        protected internal new int HeaderRowCount
        {
            get { return FHeaderRowCount; }
        }

        /// <summary>
        /// HeaderRowHeight is read-only and returns FHeaderRowHeight as stored.
        /// </summary>
        protected internal new int HeaderRowHeight
        {
            get { return FHeaderRowHeight; }
        }
        
        /// <summary>
        /// Hint reads the base value but is assigned through SetHint.
        /// </summary>
        protected internal new string Hint
        {
            get { return base.Hint; }
            set { SetHint(value); }
        }

        /// <summary>
        /// Streaming of Hint is left to the base.
        /// </summary>
        protected internal bool stored_Hint()
        {
            return base.stored_Hint();
        }

        /// <summary>
        /// HintOptions is a plain field store with no side effect.
        /// </summary>
        protected internal new TXHintOptions HintOptions
        {
            get { return FHintOptions; }
            set { FHintOptions = value; }
        }

        /// <summary>
        /// HotButtons writes through SetHotButtons.
        /// </summary>
        protected internal new THotButtons HotButtons
        {
            get { return FHotButtons; }
            set { SetHotButtons(value); }
        }

        /// <summary>
        /// ImeMode forwards to the base control.
        /// </summary>
        protected internal new TImeMode ImeMode
        {
            get { return base.ImeMode; }
            set { base.ImeMode = value; }
        }

        /// <summary>
        /// ImeName forwards to the base. The TImeName attribute is applied to both the getter's
        /// return value and the setter's parameter.
        /// </summary>
        protected internal new string ImeName
        {
            [return: TImeName()]
            get { return base.ImeName; }
            [param: TImeName()]
            set { base.ImeName = value; }
        }

        /// <summary>
        /// IndicatorHint is a plain string field.
        /// </summary>
        protected internal new string IndicatorHint
        {
            get { return FIndicatorHint; }
            set { FIndicatorHint = value; }
        }

        /// <summary>
        /// Notification clears IndicatorImages when the image list is removed.
        /// </summary>
        protected internal new TImageList IndicatorImages
        {
            get { return FIndicatorImages; }
            set { SetIndicatorImages(value); }
        }

        /// <summary>
        /// IndicatorOffset is the number of raw columns before the first data column.
        /// RawToDataColumn subtracts it, and SelectCell compares raw columns against it. It is
        /// read-only.
        /// </summary>
        protected internal new byte IndicatorOffset
        {
            get { return FIndicatorOffset; }
        }

        /// <summary>
        /// Notification clears IndicatorPopupMenu when its menu is removed.
        /// </summary>
        protected internal new TPopupMenu IndicatorPopupMenu
        {
            get { return FIndicatorPopupMenu; }
            set { SetIndicatorPopupMenu(value); }
        }

        /// <summary>
        /// IndicatorWidth writes through SetIndicatorWidth.
        /// </summary>
        protected internal new int IndicatorWidth
        {
            get { return FIndicatorWidth; }
            set { SetIndicatorWidth(value); }
        }

        /// <summary>
        /// InplaceEditor is the base grid's editor, exposed read-only.
        /// </summary>
        protected internal new Borland.Vcl.Grids.TInplaceEdit InplaceEditor
        {
            get { return base.InplaceEditor; }
        }

        /// <summary>
        /// LayoutLock is read-only and returns FLayoutLock.
        /// </summary>
        protected internal new byte LayoutLock
        {
            get { return FLayoutLock; }
        }

        /// <summary>
        /// LeftCol reads the base value but writes through SetLeftCol. TopLeftChanged copies this
        /// grid's LeftCol into ManageGrid through this property.
        /// </summary>
        protected internal new int LeftCol
        {
            get { return base.LeftCol; }
            set { SetLeftCol(value); }
        }

        /// <summary>
        /// RowHeightsChanged assigns LinesCount when a row is resized, so SetLinesCount runs in
        /// that path as well as on direct writes.
        /// </summary>
        protected internal new int LinesCount
        {
            get { return FLinesCount; }
            set { SetLinesCount(value); }
        }

        /// <summary>
        /// LinesCountMax writes through SetLinesCountMax.
        /// </summary>
        protected internal new int LinesCountMax
        {
            get { return FLinesCountMax; }
            set { SetLinesCountMax(value); }
        }

        /// <summary>
        /// LinesCountMin writes through SetLinesCountMin.
        /// </summary>
        protected internal new int LinesCountMin
        {
            get { return FLinesCountMin; }
            set { SetLinesCountMin(value); }
        }

        /// <summary>
        /// ListBorder writes through SetListBorder.
        /// </summary>
        protected internal new TListBorder ListBorder
        {
            get { return FListBorder; }
            set { SetListBorder(value); }
        }

        /// <summary>
        /// TopLeftChanged pushes this grid's LeftCol into ManageGrid whenever the top-left cell
        /// changes.
        /// </summary>
        protected internal new TXCustomDBGrid ManageGrid
        {
            get { return FManageGrid; }
            set { SetManageGrid(value); }
        }

        /// <summary>
        /// ManageGrid always reports false, so it is never written to the form stream and has to be
        /// assigned at run time.
        /// </summary>
        protected internal new bool stored_ManageGrid()
        {
            return false;
        }

        /// <summary>
        /// MarkerStyle writes through SetMarkerStyle.
        /// </summary>
        protected internal new TMarkerStyle MarkerStyle
        {
            get { return FMarkerStyle; }
            set { SetMarkerStyle(value); }
        }

        /// <summary>
        /// MarkerTransparent writes through SetMarkerTransparent.
        /// </summary>
        protected internal new TMarkerTransparent MarkerTransparent
        {
            get { return FMarkerTransparent; }
            set { SetMarkerTransparent(value); }
        }

        /// <summary>
        /// Notification checks MasterGrid first and clears it when that grid is removed.
        /// </summary>
        protected internal new TXCustomDBGrid MasterGrid
        {
            get { return FMasterGrid; }
            set { SetMasterGrid(value); }
        }

        /// <summary>
        /// Scroll tests the dgRowLines, dgIndicator and dgAlwaysShowEditor bits of Options when it
        /// scrolls the window.
        /// </summary>
        protected internal new TXDBGridOptions Options
        {
            get { return FOptions; }
            set { SetOptions(value); }
        }

        /// <summary>
        /// OrderFields is computed by GetOrderFields rather than read from a field.
        /// </summary>
        protected internal new string OrderFields
        {
            get { return GetOrderFields(); }
            set { SetOrderFields(value); }
        }

        /// <summary>
        /// OrderFields always reports false here, so it is never streamed.
        /// </summary>
        protected internal bool stored_OrderFields()
        {
            return false;
        }

        /// <summary>
        /// ParentCtl3D goes through GetParentCtl3D, SetParentCtl3D and IsParentCtl3DStored.
        /// </summary>
        protected internal bool get_ParentCtl3D()
        {
            return GetParentCtl3D();
        }

        protected internal void set_ParentCtl3D(bool Value)
        {
            SetParentCtl3D(Value);
        }

        protected internal bool stored_ParentCtl3D()
        {
            return IsParentCtl3DStored();
        }

        /// <summary>
        /// ParentColor forwards to the base control.
        /// </summary>
        protected internal new bool ParentColor
        {
            get { return base.ParentColor; }
            set { base.ParentColor = value; }
        }

        /// <summary>
        /// PopupMenu forwards to the base control.
        /// </summary>
        protected internal new TPopupMenu PopupMenu
        {
            get { return base.PopupMenu; }
            set { base.PopupMenu = value; }
        }

        /// <summary>
        /// ReadOnly is a plain field store with no side effect.
        /// </summary>
        protected internal new bool ReadOnly
        {
            get { return FReadOnly; }
            set { FReadOnly = value; }
        }

        /// <summary>
        /// BeginColumnDrag refuses every column drag unless roColumnMoving is set in ResizeOptions.
        /// </summary>
        protected internal new TXResizeOptions ResizeOptions
        {
            get { return FResizeOptions; }
            set { SetResizeOptions(value); }
        }

        /// <summary>
        /// Row shares the base grid's storage.
        /// </summary>
        protected internal new int Row
        {
            get { return base.Row; }
            set { base.Row = value; }
        }

        /// <summary>
        /// UpdateScrollBar does nothing unless ScrollBars is ssVertical or ssBoth.
        /// </summary>
        protected internal new TScrollStyle ScrollBars
        {
            get { return FScrollBars; }
            set { SetScrollBars(value); }
        }

        /// <summary>
        /// UpdateScrollBar reads ScrollProp.ThumbBar to decide whether the thumb has a page size,
        /// and ScrollProp.AutoHidden to decide whether the bar may collapse.
        /// </summary>
        protected internal new TXScrollProp ScrollProp
        {
            get { return FScrollProp; }
            set { SetScrollProp(value); }
        }

        /// <summary>
        /// SelectCellColor writes through SetSelectCellColor.
        /// </summary>
        protected internal new TColor SelectCellColor
        {
            get { return FSelectCellColor; }
            set { SetSelectCellColor(value); }
        }

        /// <summary>
        /// SelectionColor writes through SetSelectionColor.
        /// </summary>
        protected internal new TColor SelectionColor
        {
            get { return FSelectionColor; }
            set { SetSelectionColor(value); }
        }

        /// <summary>
        /// SelectRowColor writes through SetSelectRowColor.
        /// </summary>
        protected internal new TColor SelectRowColor
        {
            get { return FSelectRowColor; }
            set { SetSelectRowColor(value); }
        }

        /// <summary>
        /// SelectedRows returns the FBookmarks list. The property cannot replace the list, only
        /// hand it out.
        /// </summary>
        protected internal new TXBookmarkList SelectedRows
        {
            get { return FBookmarks; }
        }

        /// <summary>
        /// StretchMode writes through SetStretchMode.
        /// </summary>
        protected internal new bool StretchMode
        {
            get { return FStretchMode; }
            set { SetStretchMode(value); }
        }

        /// <summary>
        /// StretchWidthMax writes through SetStretchWidthMax.
        /// </summary>
        protected internal new int StretchWidthMax
        {
            get { return FStretchWidthMax; }
            set { SetStretchWidthMax(value); }
        }

        /// <summary>
        /// StretchWidthMin writes through SetStretchWidthMin.
        /// </summary>
        protected internal new int StretchWidthMin
        {
            get { return FStretchWidthMin; }
            set { SetStretchWidthMin(value); }
        }

        /// <summary>
        /// Any StripeColor other than clNone makes Scroll repaint the whole grid instead of
        /// scrolling the window contents.
        /// </summary>
        protected internal new TColor StripeColor
        {
            get { return FStripeColor; }
            set { SetStripeColor(value); }
        }

        /// <summary>
        /// TitleFont writes through SetTitleFont.
        /// </summary>
        protected internal new TFont TitleFont
        {
            get { return FTitleFont; }
            set { SetTitleFont(value); }
        }

        /// <summary>
        /// Notification clears TitleImages when the image list is removed.
        /// </summary>
        protected internal new TImageList TitleImages
        {
            get { return FTitleImages; }
            set { SetTitleImages(value); }
        }

        /// <summary>
        /// TitleLinesCount writes through SetTitleLinesCount.
        /// </summary>
        protected internal new int TitleLinesCount
        {
            get { return FTitleLinesCount; }
            set { SetTitleLinesCount(value); }
        }

        /// <summary>
        /// Notification clears TitleMarkers when the image list is removed.
        /// </summary>
        protected internal new TImageList TitleMarkers
        {
            get { return FTitleMarkers; }
            set { SetTitleMarkers(value); }
        }

        /// <summary>
        /// Scroll forces an immediate repaint only while UpdateLock is 0.
        /// </summary>
        protected internal new byte UpdateLock
        {
            get { return FUpdateLock; }
        }

        /// <summary>
        /// WheelScrollRows writes through SetWheelScrollRows.
        /// </summary>
        protected internal new int WheelScrollRows
        {
            get { return FWheelScrollRows; }
            set { SetWheelScrollRows(value); }
        }

        /// <summary>
        /// The event holds a single handler. Adding one replaces any earlier handler instead of
        /// combining them, and removing clears the slot only when the given delegate is the one
        /// stored. Browsable(false) hides the event from the property browser.
        /// </summary>
        [Browsable(false)]
        protected internal new event TCalcBoldDaysEvent OnCalcBoldDays
        {
            // Synchronized on an instance accessor locks on the grid itself, so add, remove and
            // the get_/set_ pair below exclude one another.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                set_OnCalcBoldDays(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // Removing a handler that is not the stored one leaves the stored handler
                // untouched.
                if (get_OnCalcBoldDays() == value) set_OnCalcBoldDays(null);
            }
        }

        /// <summary>
        /// This returns the single stored handler, or null when none is set.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal new TCalcBoldDaysEvent get_OnCalcBoldDays()
        {
            return FOnCalcBoldDays;
        }

        /// <summary>
        /// Assigning here overwrites the slot, the same way the event's add accessor does.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal new void set_OnCalcBoldDays(TCalcBoldDaysEvent Value)
        {
            FOnCalcBoldDays = Value;
        }

        /// <summary>
        /// OnCalcImageIndex follows the same single-handler scheme as OnCalcBoldDays. A second add
        /// replaces the first handler.
        /// </summary>
        [Browsable(false)]
        protected internal new event TCalcImageIndexEvent OnCalcImageIndex
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                set_OnCalcImageIndex(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // The slot is cleared only when the stored delegate equals the one passed to
                // remove.
                if (get_OnCalcImageIndex() == value) set_OnCalcImageIndex(null);
            }
        }

        /// <summary>
        /// This returns the single stored handler, or null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal new TCalcImageIndexEvent get_OnCalcImageIndex()
        {
            return FOnCalcImageIndex;
        }

        /// <summary>
        /// Assigning here overwrites whatever handler was stored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal new void set_OnCalcImageIndex(TCalcImageIndexEvent Value)
        {
            FOnCalcImageIndex = Value;
        }

        /// <summary>
        /// Of the handler getters in this group, only this one is Synchronized. The accessors that
        /// follow read and write their fields without locking.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal new TDBGridClickEvent get_OnCellClick()
        {
            return FOnCellClick;
        }
        /// <summary>
        /// Each accessor from here to the end of the region reads or writes one handler field, and
        /// setting a handler replaces the previous one.
        /// </summary>
        protected internal void set_OnCellClick(TDBGridClickEvent Value) { FOnCellClick = Value; }
        protected internal TCellHintEvent get_OnCellHint() { return FOnCellHint; }
        protected internal void set_OnCellHint(TCellHintEvent Value) { FOnCellHint = Value; }
        protected internal TNotifyEvent get_OnColEnter() { return FOnColEnter; }
        protected internal void set_OnColEnter(TNotifyEvent Value) { FOnColEnter = Value; }
        protected internal TNotifyEvent get_OnColExit() { return FOnColExit; }
        protected internal void set_OnColExit(TNotifyEvent Value) { FOnColExit = Value; }
        protected internal TDBGridClickEvent get_OnColExpand() { return FOnColExpand; }
        protected internal void set_OnColExpand(TDBGridClickEvent Value) { FOnColExpand = Value; }
        protected internal TColGetTextEvent get_OnColGetText() { return FOnColGetText; }
        protected internal void set_OnColGetText(TColGetTextEvent Value) { FOnColGetText = Value; }
        protected internal TColSetTextEvent get_OnColSetText() { return FOnColSetText; }
        protected internal void set_OnColSetText(TColSetTextEvent Value) { FOnColSetText = Value; }
        /// <summary>
        /// The column-moving handlers are stored here for the drag logic of the grid.
        /// </summary>
        protected internal TMovedEvent get_OnColumnMoved() { return FOnColumnMoved; }
        protected internal void set_OnColumnMoved(TMovedEvent Value) { FOnColumnMoved = Value; }
        protected internal TColumnMovingEvent get_OnColumnMoving() { return FOnColumnMoving; }
        protected internal void set_OnColumnMoving(TColumnMovingEvent Value) { FOnColumnMoving = Value; }
        protected internal TNotifyEvent get_OnColumnResize() { return FOnColumnResize; }
        protected internal void set_OnColumnResize(TNotifyEvent Value) { FOnColumnResize = Value; }
        /// <summary>
        /// TopLeftChanged raises OnColumnScroll with a data-column index, not a raw one.
        /// </summary>
        protected internal TColumnScrollEvent get_OnColumnScroll() { return FOnColumnScroll; }
        protected internal void set_OnColumnScroll(TColumnScrollEvent Value) { FOnColumnScroll = Value; }
        protected internal TDrawColumnCellEvent get_OnDrawColumnCell() { return FOnDrawColumnCell; }
        protected internal void set_OnDrawColumnCell(TDrawColumnCellEvent Value) { FOnDrawColumnCell = Value; }
        protected internal TDrawDataCellEvent get_OnDrawDataCell() { return FOnDrawDataCell; }
        protected internal void set_OnDrawDataCell(TDrawDataCellEvent Value) { FOnDrawDataCell = Value; }
        protected internal TNotifyEvent get_OnEditButtonClick() { return FOnEditButtonClick; }
        protected internal void set_OnEditButtonClick(TNotifyEvent Value) { FOnEditButtonClick = Value; }
        protected internal TDBGridClickEvent get_OnExpandClick() { return FOnExpandClick; }
        protected internal void set_OnExpandClick(TDBGridClickEvent Value) { FOnExpandClick = Value; }
        protected internal TNotifyEvent get_OnFillerClick() { return FOnFillerClick; }
        protected internal void set_OnFillerClick(TNotifyEvent Value) { FOnFillerClick = Value; }
        protected internal THeaderClickEvent get_OnHeaderClick() { return FOnHeaderClick; }
        protected internal void set_OnHeaderClick(THeaderClickEvent Value) { FOnHeaderClick = Value; }
        protected internal TNotifyEvent get_OnIndicatorClick() { return FOnIndicatorClick; }
        protected internal void set_OnIndicatorClick(TNotifyEvent Value) { FOnIndicatorClick = Value; }
        /// <summary>
        /// OrderChanged raises OnOrderChanged.
        /// </summary>
        protected internal TNotifyEvent get_OnOrderChanged() { return FOnOrderChanged; }
        protected internal void set_OnOrderChanged(TNotifyEvent Value) { FOnOrderChanged = Value; }
        /// <summary>
        /// PaintColumnCell reads the handler through this getter on every call.
        /// </summary>
        protected internal TPaintColumnCellEvent get_OnPaintColumnCell() { return FOnPaintColumnCell; }
        protected internal void set_OnPaintColumnCell(TPaintColumnCellEvent Value) { FOnPaintColumnCell = Value; }
        /// <summary>
        /// RowHeightsChanged raises OnRowResize at most once per row calculation.
        /// </summary>
        protected internal TNotifyEvent get_OnRowResize() { return FOnRowResize; }
        protected internal void set_OnRowResize(TNotifyEvent Value) { FOnRowResize = Value; }
        /// <summary>
        /// SelectionChanged raises OnRowSelect, except while the grid is being destroyed.
        /// </summary>
        protected internal TRowSelectEvent get_OnRowSelect() { return FOnRowSelect; }
        protected internal void set_OnRowSelect(TRowSelectEvent Value) { FOnRowSelect = Value; }
        /// <summary>
        /// TitleClick raises OnTitleClick and passes only the column, with no sender.
        /// </summary>
        protected internal TDBGridClickEvent get_OnTitleClick() { return FOnTitleClick; }
        protected internal void set_OnTitleClick(TDBGridClickEvent Value) { FOnTitleClick = Value; }
        #endregion Designer Block End
       
        #region protected members
        /// <summary>
        /// The base handler runs first. After that, only removals are acted on.
        /// </summary>
        protected internal override void Notification(Component AComponent, Borland.Vcl.Classes.TOperation Operation)
        {
            int I;
            TXColumn Column;
            bool GridClosed, GridOpened;
            base.Notification(AComponent, Operation);
            // Clears every reference to a component being removed so the grid never keeps a
            // pointer to a freed component. A component may sit in several grid slots and also in
            // column slots, so each of those is checked on its own.
            if (Operation == TOperation.opRemove)
            {
                if (object.Equals(AComponent, FillerPopupMenu))
                    FillerPopupMenu = null;
                if (object.Equals(AComponent, IndicatorPopupMenu))
                    IndicatorPopupMenu = null;
                if (object.Equals(AComponent, IndicatorImages))
                    IndicatorImages = null;
                if (object.Equals(AComponent, TitleMarkers))
                    TitleMarkers = null;
                if (object.Equals(AComponent, TitleImages))
                    TitleImages = null;
                // This test heads an else-if chain, so a removed master grid skips the remaining
                // checks. For any other component, at most one of the dataset, image list, popup
                // menu, data source or field branches runs.
                if (object.Equals(AComponent, MasterGrid))
                    MasterGrid = null;
                else
                    if (AComponent is TDataSet)
                    {
                        // The dataset branch clears only column lookup datasets. A removed dataset
                        // never reaches the DataSource comparison further down the chain.
                        for (I = 0; I <= Columns.Count - 1; I++)
                            if (object.Equals(Columns[I].LookupDataSet, AComponent))
                                Columns[I].LookupDataSet = null;
                    }
                    else
                        if (AComponent is TImageList)
                        {
                            // Grid-level image lists were already cleared above. This loop handles
                            // only each column's Images.
                            for (I = 0; I <= Columns.Count - 1; I++)
                                if (object.Equals(Columns[I].Images, AComponent))
                                    Columns[I].Images = null;
                        }
                        else
                            if (AComponent is TPopupMenu)
                            {
                                // A popup menu is cleared from each of the four column
                                // slots it sits in.
                                for (I = 0; I <= Columns.Count - 1; I++)
                                {
                                    Column = Columns[I];
                                    if (object.Equals(Column.Title.DropDownMenu, AComponent))
                                        Column.Title.DropDownMenu = null;
                                    if (object.Equals(Column.Title.PopupMenu, AComponent))
                                        Column.Title.PopupMenu = null;
                                    if (object.Equals(Column.DropDownMenu, AComponent))
                                        Column.DropDownMenu = null;
                                    if (object.Equals(Column.PopupMenu, AComponent))
                                        Column.PopupMenu = null;
                                }
                            }
                            else
                                if (FDataLink != null)
                                    if (object.Equals(AComponent, DataSource))
                                        DataSource = null;
                                    else
                                        if (AComponent is TField)
                                        {
                                            // GridClosed records whether any column lost its
                                            // field. BeginLayout groups all the column changes
                                            // into one layout pass.
                                            GridClosed = false;
                                            BeginLayout();
                                            try
                                            {
                                                for (I = 0; I <= Columns.Count - 1; I++)
                                                {
                                                    Column = Columns[I];
                                                    if (object.Equals(Column.Field, AComponent))
                                                    {
                                                        // The loop does not stop at the first match, because
                                                        // more than one column can be bound to the same
                                                        // field.
                                                        Column.Field = null;
                                                        GridClosed = true;
                                                    }
                                                }
                                            }
                                            finally
                                            {
                                                // Layout is finished at once only when a field was
                                                // actually unbound and the dataset still exists, is
                                                // not being destroyed and has its controls enabled.
                                                // Otherwise DeferLayout runs. For example, when no
                                                // column used the field, GridClosed is false and the
                                                // layout is deferred. The finally block runs one of
                                                // the two even if the loop throws.
                                                GridOpened = GridClosed && (FDataLink.DataSet != null) && ((TComponentHelper.get_ComponentState(FDataLink.DataSet) & TComponentState.csDestroying) == 0 && !(FDataLink.DataSet.ControlsDisabled()));
                                                if (GridOpened)
                                                    EndLayout();
                                                else
                                                    DeferLayout();
                                            }
                                        }
            }
        }

        /// <summary>
        /// Raises OnOrderChanged with this grid as sender. It does nothing when no handler is set.
        /// </summary>
        protected internal virtual void OrderChanged()
        {
            if (FOnOrderChanged != null) FOnOrderChanged(this);
        }

        /// <summary>
        /// Color and Image are passed by ref, so a handler can replace the color and picture the
        /// caller paints with. With no handler, both stay as passed in.
        /// </summary>
        protected internal virtual void PaintColumnCell(TRect Rect, int DataCol, TXColumn Column, bool Highlight, TSelections Selections, ref TColor Color, TFont Font, ref MarshalByRefObject Image)
        {
            if (get_OnPaintColumnCell() != null) get_OnPaintColumnCell()(this, Rect, DataCol, Column, Highlight, Selections, ref Color, Font, ref Image);
        }

        protected internal int RawToDataColumn(int ACol)
        {
            // There is no range check. With an indicator offset of 1, raw column 0 gives -1, which
            // is the indicator, and raw column 3 gives data column 2.
            return ACol - FIndicatorOffset;
        }

        /// <summary>
        /// As a `new` method, this runs only when called through this type. After the base rebuilds
        /// the window handle, UpdateHorzFlatSB refreshes the horizontal flat scroll bar.
        /// </summary>
        protected internal new void RecreateWnd()
        {
            base.RecreateWnd();
            UpdateHorzFlatSB();
        }

        protected internal override void RowHeightsChanged()
        {
            base.RowHeightsChanged();
            // LeftCol is saved before LinesCount changes, so it can be restored afterwards when
            // RowScroll() returns true.
            int OldLeftCol = LeftCol;
            // The recount runs only when AcquireLayoutLock succeeds. EndLayout in the finally
            // block is paired with that lock even if the setter throws.
            if (AcquireLayoutLock())
            {
                try
                {
                    int I;
                    // The scan starts at FTitleOffset so title rows are ignored, and it uses only
                    // the first data row whose height differs from DefaultRowHeight.
                    for (I = FTitleOffset; I <= RowCount - 1; I++)
                        if (get_RowHeights(I) != DefaultRowHeight)
                        {
                            // Converts a changed row height back into a line count: each extra
                            // line needs FLineHeight pixels after the GridStyle.DataRowSpace margin, the row line
                            // width and half a line are taken off, and the clamp at 0 keeps the
                            // result at least 1. Example: FLineHeight 13, DataRowSpace 3, RowLineWidth 1, row
                            // height 30 gives (30-3-1-6)/13+1 = 2 lines.
                            LinesCount = Math.Max(0, get_RowHeights(I) - GridStyle.DataRowSpace - RowLineWidth - FLineHeight / 2) / FLineHeight + 1;
                            break;
                        }
                }
                finally
                {
                    EndLayout();
                }
            }
            if (RowScroll())
                LeftCol = OldLeftCol;
            // The in-place editor is invalidated so it follows the new row height.
            InvalidateEditor();
            // OnRowResize fires only when DefaultRowHeight has moved by more than GridLineWidth
            // since FLastRowHeight and FRowCalculated is set. For example, last 18, now 20 and
            // line width 1 give a difference of 2, which is more than 1. Both values are then
            // reset, so the event fires once per calculation.
            if (Math.Abs(DefaultRowHeight - FLastRowHeight) > GridLineWidth)
                if (FRowCalculated)
                {
                    FLastRowHeight = DefaultRowHeight;
                    FRowCalculated = false;
                    if (FOnRowResize != null) FOnRowResize(this);
                }
        }

        /// <summary>
        /// Distance is the number of records the data link moved. The method resyncs the row count,
        /// the active row, the record number and the scroll bar, then repaints. Without a window
        /// handle it does nothing.
        /// </summary>
        protected internal virtual void Scroll(int Distance)
        {
            if (HandleAllocated())
            {
                int VisualSelectionDistance, LastRow;
                TRect SelectionRect, Rect;
                // The old Row and its rectangle are captured before UpdateActive can move the
                // current row.
                LastRow = Row;
                SelectionRect = BoxRect(0, Row, ColCount - 1, Row);
                // When the active record lies past the last data row (RowCount minus the title
                // rows), UpdateRowCount runs before UpdateActive.
                if (FDataLink.ActiveRecord >= RowCount - FTitleOffset)
                    UpdateRowCount();
                UpdateActive();
                // The record number advances by the record distance plus the change in grid row.
                // For example, FRecNumber 10, Distance 3 and Row moving from 2 to 4 give
                // 10+3+2=15. The value is kept only under ForcedSequence.
                SetupRecNumber(FRecNumber + Distance + Row - LastRow);
                UpdateScrollBar();
                Rect = BoxRect(0, Row, ColCount - 1, Row);
                Borland.Vcl.Windows.Unit.ValidateRect(Handle, ref SelectionRect);
                Borland.Vcl.Windows.Unit.InvalidateRect(Handle, ref SelectionRect, false);
                // Both the old and the new current rows are marked for repaint so the highlight
                // moves.
                Borland.Vcl.Windows.Unit.InvalidateRect(Handle, ref Rect, false);
                if (Distance != 0)
                {
                    // The editor is hidden before the contents move. The finally block shows it
                    // again only when dgAlwaysShowEditor is set.
                    HideEditor();
                    try
                    {
                        if (!InvalidateTile(TImageDraw.idTileCol))
                            if ((Math.Abs(Distance) > VisibleRowCount) || (StripeColor != TColor.clNone))
                            {
                                Invalidate();
                                // Returning inside the try block still runs the finally block, so
                                // the editor is restored on this path too.
                                return;
                            }
                            else
                            {
                                // One record scrolls by DefaultRowHeight, plus GridLineWidth when
                                // dgRowLines is set. For example, 18+1=19 pixels, so a Distance of
                                // 2 shifts the contents up 38 pixels.
                                VisualSelectionDistance = DefaultRowHeight;
                                if ((Options & TXDBGridOptions.dgRowLines) != 0)
                                    VisualSelectionDistance += GridLineWidth;
                                if ((Options & TXDBGridOptions.dgIndicator) != 0)
                                {
                                    // With the indicator shown, the previously selected row
                                    // FSelRow is invalidated before the scroll, and the new Row
                                    // after it.
                                    SelectionRect = BoxRect(0, FSelRow, ColCount - 1, FSelRow);
                                    Borland.Vcl.Windows.Unit.InvalidateRect(Handle, ref SelectionRect, false);
                                }
                                // The scroll rectangle starts at FTitleOffset, so title rows stay
                                // fixed while data rows move.
                                Rect = BoxRect(0, FTitleOffset, ColCount - 1, 1000);
                                Borland.Vcl.Windows.Unit.ScrollWindowEx(Handle, 0, -VisualSelectionDistance * Distance, ref Rect, ref Rect, 0u, IntPtr.Zero, 2u);
                                if ((Options & TXDBGridOptions.dgIndicator) != 0)
                                {
                                    Rect = BoxRect(0, Row, ColCount - 1, Row);
                                    Borland.Vcl.Windows.Unit.InvalidateRect(Handle, ref Rect, false);
                                }
                            }
                    }
                    finally
                    {
                        if ((Options & TXDBGridOptions.dgAlwaysShowEditor) != 0)
                            ShowEditor();
                    }
                }
                // Update paints the invalidated areas at once unless an update lock is held.
                if (UpdateLock == 0)
                    Update();
            }
        }

        /// <summary>
        /// A hidden column can never become the current one, whichever way the base grid moves.
        /// </summary>
        protected internal override bool SelectCell(int ACol, int ARow)
        {
            bool result = base.SelectCell(ACol, ARow);
            // Only raw columns that map to an existing data column are checked. The indicator
            // column and raw columns beyond FColumns.Count keep the base result.
            if (result && ACol >= FIndicatorOffset && RawToDataColumn(ACol) < FColumns.Count)
                result = FColumns[RawToDataColumn(ACol)].Showing;
            return result;
        }

        /// <summary>
        /// OnRowSelect is not raised while the grid is in csDestroying.
        /// </summary>
        protected internal virtual void SelectionChanged(TSelectAction Action)
        {
            if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDestroying) == 0)
                if (FOnRowSelect != null)
                    FOnRowSelect(this, Action);
        }

        /// <summary>
        /// The text is only kept in FEditText. ACol and ARow are ignored, and nothing is written to
        /// a field here.
        /// </summary>
        protected internal override void SetEditText(int ACol, int ARow, string Value)
        {
            FEditText = Value;
        }

        /// <summary>
        /// The effective state is Value AND GetDragRows(). For example, Value true with
        /// GetDragRows() false disables the base. The base call and the repaint happen only when
        /// that effective state differs from Enabled.
        /// </summary>
        protected internal override void SetEnabled(bool Value)
        {
            if (Enabled != (Value && GetDragRows()))
            {
                base.SetEnabled(Value && GetDragRows());
                Invalidate();
            }
        }

        /// <summary>
        /// Outside ForcedSequence the call is ignored and FRecCount keeps its old value.
        /// </summary>
        protected internal void SetupRecCount(int Value)
        {
            if (ForcedSequence())
                FRecCount = Value;
        }

        /// <summary>
        /// Outside ForcedSequence the call is ignored and FRecNumber keeps its old value. Scroll
        /// and UpdateScrollBar both go through this method.
        /// </summary>
        protected internal void SetupRecNumber(int Value)
        {
            if (ForcedSequence())
                FRecNumber = Value;
        }

        /// <summary>
        /// This is a `new` method that only widens access to the base ShowEditor. Scroll calls it
        /// after scrolling when dgAlwaysShowEditor is set.
        /// </summary>
        protected internal new void ShowEditor()
        {
            base.ShowEditor();
        }

        /// <summary>
        /// The default action of an editor button that has no OnEditButtonClick handler: a column whose
        /// field is a nested dataset shows that dataset in a new grid of this grid's class, on a data
        /// source of its own, in a floating form at (X, Y) on the screen, int.MinValue meaning just below
        /// the current cell. Other columns have no popup editor.
        /// </summary>
        protected internal virtual void ShowPopupEditor(TXColumn Column, int X, int Y)
        {
            TXCustomDBGrid SubGrid;
            TDataSource DS;
            Borland.Vcl.Forms.TForm Form;
            TRect R;
            TPoint P;
            if (!(Column.Field is TDataSetField))
                return;
            // The subgrid is created from this grid's runtime class through a class reference and
            // is owned by this grid, so it is freed with it.
            SubGrid = (TXCustomDBGrid)((TComponentClass)Borland.Delphi.System.TObjectHelper.ClassType(this)).Create(this);
            // The data source is owned by the subgrid, so the two are freed together.
            DS = new TDataSource(SubGrid);
            DS.DataSet = ((TDataSetField)Column.Field).NestedDataSet;
            // CheckBrowseMode ends any pending edit or insert on the nested dataset before it is
            // shown.
            DS.DataSet.CheckBrowseMode();
            SubGrid.DataSource = DS;
            SubGrid.Align = TAlign.alClient;
            // The default position is the bottom-left corner of the current cell in screen
            // coordinates. X and Y replace it only when greater than int.MinValue.
            R = CellRect(Col, Row);
            P = ClientToScreen(Borland.Vcl.Types.Unit.Point(R.Left, R.Bottom));
            if (X > int.MinValue)
                P.X = X;
            if (Y > int.MinValue)
                P.Y = Y;
            // The form is owned by this grid, takes the column title as its caption and copies
            // this grid's width and height.
            Form = new Borland.Vcl.Forms.TForm(this, 0);
            Form.BorderStyle = Borland.Vcl.Forms.TFormBorderStyle.bsSizeToolWin;
            Form.Caption = Column.Title.Caption;
            Form.SetBounds(P.X, P.Y, Width, Height);
            SubGrid.Parent = Form;
            Form.Show();
        }

        protected internal bool StoreColumns()
        {
            // Columns are streamed only after they have been customized. Other column states are
            // not written.
            return Columns.State == TDBGridColumnsState.csCustomized;
        }

        /// <summary>
        /// During auto-scroll, vertical directions become data link moves and the remaining bits go
        /// to the base. For example, ActiveRecord 3 with RecordCount 10 gives MoveBy(-4) for up,
        /// which lands one record before the buffer, and MoveBy(7) for down, which lands one record
        /// past it. Nothing happens while the link is inactive.
        /// </summary>
        protected internal override void TimedScroll(TGridScrollDirection Direction)
        {
            TXGridDataLink DataLink;
            if (FDataLink.Active)
            {
                DataLink = FDataLink;
                if ((Direction & TGridScrollDirection.sdUp) != 0)
                {
                    FDataLink.MoveBy(-DataLink.ActiveRecord - 1);
                    // Each handled bit is cleared so the base sees only the horizontal directions.
                    // When no bits remain, the base call is skipped.
                    Direction &= ~TGridScrollDirection.sdUp;
                }
                if ((Direction & TGridScrollDirection.sdDown) != 0)
                {
                    FDataLink.MoveBy(DataLink.RecordCount - DataLink.ActiveRecord);
                    Direction &= ~TGridScrollDirection.sdDown;
                }
                if (Direction != 0)
                    base.TimedScroll(Direction);
            }
        }

        /// <summary>
        /// The handler receives only the column, with no sender.
        /// </summary>
        protected internal virtual void TitleClick(TXColumn Column)
        {
            if (FOnTitleClick != null) FOnTitleClick(Column);
        }

        protected internal override void TopLeftChanged()
        {
            // The horizontal flat scroll bar, the titles and the row tile are refreshed before the
            // base reacts to the new top-left cell.
            UpdateHorzFlatSB();
            InvalidateTitles();
            InvalidateTile(TImageDraw.idTileRow);
            base.TopLeftChanged();
            // FManagement prevents re-entry. If ManageGrid's own top-left change comes back to
            // this grid, the flag is already set and the sync and event are skipped.
            if (!FManagement)
            {
                FManagement = true;
                try
                {
                    if (ManageGrid != null)
                        ManageGrid.LeftCol = LeftCol;
                }
                finally
                {
                    FManagement = false;
                }
                // OnColumnScroll fires only when LeftCol has actually changed, and it reports the
                // data-column index of the new left column.
                if (LeftCol != FLastLeftCol)
                {
                    FLastLeftCol = LeftCol;
                    if (FOnColumnScroll != null) FOnColumnScroll(this, RawToDataColumn(FLastLeftCol));
                }
            }
        }

        /// <summary>
        /// This rebuilds the vertical scroll bar in one of three ways: from FRecCount and
        /// FRecNumber under ForcedSequence, from RecordCount and RecNo for sequenced datasets, or
        /// as a fixed five-position bar otherwise.
        /// </summary>
        protected internal virtual unsafe void UpdateScrollBar()
        {
            Borland.Vcl.Windows.tagSCROLLINFO OldScrollInfo = default(Borland.Vcl.Windows.tagSCROLLINFO);
            Borland.Vcl.Windows.tagSCROLLINFO ScrollInfo;
            TDataSet DataSet;
            if ((FScrollBars == TScrollStyle.ssVertical) || (FScrollBars == TScrollStyle.ssBoth))
                if (FDataLink.Active)
                    if (HandleAllocated())
                    {
                        DataSet = FDataLink.DataSet;
                        // cbSize and SIF_ALL are required by the Win32 scroll-info call so that
                        // every field is filled in before the new values are compared with it.
                        OldScrollInfo.cbSize = (uint)sizeof(Borland.Vcl.Windows.tagSCROLLINFO);
                        OldScrollInfo.fMask = Borland.Vcl.Windows.Unit.SIF_ALL;
                        Borland.Vcl.FlatSB.Unit.FlatSB_GetScrollInfo(Handle, 1, ref OldScrollInfo);
                        ScrollInfo = OldScrollInfo;
                        if (ForcedSequence())
                        {
                            ScrollInfo.nMin = 1;
                            if (FScrollProp.ThumbBar == TScrollStyle.ssVertical || FScrollProp.ThumbBar == TScrollStyle.ssBoth)
                            {
                                // With a thumb, nMax is extended by nPage-1 so the top of the
                                // thumb can reach the last record. For example, FRecCount 100 with
                                // 20 visible rows gives nMax 119, page 20 and positions 1 to 100.
                                ScrollInfo.nPage = (uint)VisibleRowCount;
                                ScrollInfo.nMax = FRecCount + (int)(ScrollInfo.nPage - 1);
                            }
                            else
                            {
                                ScrollInfo.nPage = 0;
                                ScrollInfo.nMax = FRecCount;
                            }
                            // The position is updated only in the inactive, browse and edit
                            // states. At BOF the record number becomes Min(1, FRecCount), which is
                            // 0 for an empty set, and at EOF it becomes FRecCount.
                            if (DataSet.State == TDataSetState.dsInactive || DataSet.State == TDataSetState.dsBrowse || DataSet.State == TDataSetState.dsEdit)
                            {
                                if (FDataLink.BOF)
                                    SetupRecNumber(Math.Min(1, FRecCount));
                                else
                                    if (FDataLink.Eof)
                                        SetupRecNumber(FRecCount);
                                ScrollInfo.nPos = FRecNumber;
                            }
                            // An auto-hidden flat bar is hidden when all records fit. Otherwise
                            // nMax is pushed above nMin so the bar keeps a range. For example, 0
                            // records without a thumb give nMin 1 and nMax 0, which is raised to
                            // 2.
                            if (FlatSBMode && FFlatSBInit && (FScrollProp.AutoHidden == TScrollStyle.ssVertical || FScrollProp.AutoHidden == TScrollStyle.ssBoth))
                            {
                                if (FRecCount <= VisibleRowCount)
                                    HideScrollInfo(ref ScrollInfo);
                            }
                            else
                                if (ScrollInfo.nMin >= ScrollInfo.nMax)
                                    ScrollInfo.nMax = ScrollInfo.nMin + 1;
                        }
                        else
                            if (DataSet.IsSequenced())
                            {
                                // This mirrors the ForcedSequence branch but reads the dataset's
                                // own RecordCount and RecNo.
                                ScrollInfo.nMin = 1;
                                if (FScrollProp.ThumbBar == TScrollStyle.ssVertical || FScrollProp.ThumbBar == TScrollStyle.ssBoth)
                                {
                                    ScrollInfo.nPage = (uint)VisibleRowCount;
                                    ScrollInfo.nMax = DataSet.RecordCount + (int)(ScrollInfo.nPage - 1);
                                }
                                else
                                {
                                    ScrollInfo.nPage = 0;
                                    ScrollInfo.nMax = DataSet.RecordCount;
                                }
                                if (DataSet.State == TDataSetState.dsInactive || DataSet.State == TDataSetState.dsBrowse || DataSet.State == TDataSetState.dsEdit)
                                    ScrollInfo.nPos = DataSet.RecNo;
                                if (FlatSBMode && FFlatSBInit && (FScrollProp.AutoHidden == TScrollStyle.ssVertical || FScrollProp.AutoHidden == TScrollStyle.ssBoth))
                                {
                                    if (DataSet.RecordCount <= VisibleRowCount)
                                        HideScrollInfo(ref ScrollInfo);
                                }
                                else
                                    if (ScrollInfo.nMin >= ScrollInfo.nMax)
                                        ScrollInfo.nMax = ScrollInfo.nMin + 1;
                            }
                            else
                            {
                                // Without sequence numbers, the bar only tells BOF, EOF and
                                // somewhere in between apart: the position is 0, nMax or 2.
                                ScrollInfo.nMin = 0;
                                if (FScrollProp.ThumbBar == TScrollStyle.ssVertical || FScrollProp.ThumbBar == TScrollStyle.ssBoth)
                                {
                                    ScrollInfo.nPage = 2;
                                    ScrollInfo.nMax = 5;
                                }
                                else
                                {
                                    ScrollInfo.nPage = 0;
                                    ScrollInfo.nMax = 4;
                                }
                                if (FDataLink.BOF)
                                    ScrollInfo.nPos = 0;
                                else
                                    if (FDataLink.Eof)
                                        ScrollInfo.nPos = ScrollInfo.nMax;
                                    else
                                        ScrollInfo.nPos = 2;
                                // An auto-hidden flat bar collapses to nMax = nMin when fewer rows
                                // are visible than fit. For example, a client height of 400 with a
                                // 20-pixel title and 19-pixel rows fits 20 rows, so 12 visible
                                // rows collapse the bar.
                                if (FlatSBMode)
                                    if (FFlatSBInit)
                                        if (FScrollProp.AutoHidden == TScrollStyle.ssVertical || FScrollProp.AutoHidden == TScrollStyle.ssBoth)
                                            if (VisibleRowCount < (ClientHeight - TitleHeight) / RowHeight)
                                                ScrollInfo.nMax = ScrollInfo.nMin;
                            }
                        // The scroll info is written back only when one of the four values
                        // changed.
                        if ((ScrollInfo.nMin != OldScrollInfo.nMin) || (ScrollInfo.nMax != OldScrollInfo.nMax) || (ScrollInfo.nPage != OldScrollInfo.nPage) || (ScrollInfo.nPos != OldScrollInfo.nPos))
                            Borland.Vcl.FlatSB.Unit.FlatSB_SetScrollInfo(Handle, 1, ScrollInfo, true);
                    }
        }

        protected internal bool UseRightToLeftAlignmentForField(TField AField, TAlignment Alignment)
        {
            // This is false whenever the grid is not right-to-left. Otherwise
            // OkToChangeFieldAlignment decides.
            bool result = false;
            if (IsRightToLeft())
                result = Borland.Vcl.DBCtrls.Unit.OkToChangeFieldAlignment(AField, Alignment);
            return result;
        }

        protected internal override bool BeginColumnDrag(ref int Origin, ref int Destination, TPoint MousePt)
        {
            bool result;
            int C;
            // A drag starts only when roColumnMoving is set and the base agrees.
            result = ((ResizeOptions & TXResizeOptions.roColumnMoving) != 0) && base.BeginColumnDrag(ref Origin, ref Destination, MousePt);
            if (result)
            {
                TGridCoord Point = MouseCoord(MousePt.X, MousePt.Y);
                // FDragCol is the column at the header level under the mouse, which can be a
                // parent column heading a band rather than the leaf under Origin.
                FDragCol = ColumnAtDepth(Columns[RawToDataColumn(Origin)], Point.Y);
                if (FDragCol != null)
                {
                    // The drag proceeds only when HeaderRow returns a negative value for the mouse
                    // Y and FDragCol.
                    result = HeaderRow(MousePt.Y, FDragCol) < 0;
                    if (result)
                    {
                        // Origin is moved to the raw column of FDragCol, and Destination starts
                        // equal to it.
                        C = DataToRawColumn(FDragCol.Index);
                        if (Origin != C)
                            Origin = C;
                        Destination = Origin;
                        InvalidateEditor();
                    }
                }
            }
            return result;
        }

        protected internal override bool CheckColumnDrag(ref int Origin, ref int Destination, TPoint MousePt)
        {
            TXColumn Column;
            int I, Depth;
            TGridDrawInfo DrawInfo = default(TGridDrawInfo);
            bool result = base.CheckColumnDrag(ref Origin, ref Destination, MousePt);
            if (result)
            {
                // Destination is snapped so that FDragCol can only move among columns sharing its
                // ParentColumn at the same depth.
                Depth = FDragCol.Depth();
                if (Destination != Origin)
                {
                    Column = ColumnAtDepth(Columns[RawToDataColumn(Destination)], Depth);
                    // Moving left out of the parent snaps Destination to the column right after
                    // the parent. Moving right walks back to the last column with the same parent.
                    if (!object.Equals(Column.ParentColumn, FDragCol.ParentColumn))
                        if (Destination < Origin)
                            Column = Columns[FDragCol.ParentColumn.Index + 1];
                        else
                        {
                            I = Column.Index;
                            while (!object.Equals(Column.ParentColumn, FDragCol.ParentColumn))
                            {
                                I--;
                                Column = Columns[I];
                            }
                        }
                    if (Column.Index > FDragCol.Index)
                    {
                        I = Column.Index + 1;
                        while (I < Columns.Count && object.Equals(ColumnAtDepth(Columns[I], Depth), Column))
                            I++;
                        Column = Columns[I - 1];
                    }
                    Destination = DataToRawColumn(Column.Index);
                }
                CalcDrawInfo(ref DrawInfo);
                // When dragging past the fixed area or the last fully visible cell, the grid sends
                // WM_HSCROLL with a line left or line right code, scrolls one column, and
                // rejects this step of the move.
                if (((Destination < Origin) && (Destination < DrawInfo.Horz.FirstGridCell)) || ((Destination == Origin) && (MousePt.X < DrawInfo.Horz.FixedBoundary)))
                {
                    Borland.Vcl.Windows.Unit.SendMessage(Handle, Borland.Vcl.Messages.Unit.WM_HSCROLL, 0, 0);
                    Update();
                    result = false;
                }
                else
                    if (((Destination > Origin) && (Destination > DrawInfo.Horz.LastFullVisibleCell)) || ((Destination == Origin) && (MousePt.X > DrawInfo.Horz.GridBoundary)))
                    {
                        Borland.Vcl.Windows.Unit.SendMessage(Handle, Borland.Vcl.Messages.Unit.WM_HSCROLL, 1, 0);
                        Update();
                        result = false;
                    }
            }
            return result;
        }

        protected internal override bool EndColumnDrag(ref int Origin, ref int Destination, TPoint MousePt)
        {
            // FDragCol is cleared once the base ends the drag, whatever the base result.
            bool result = base.EndColumnDrag(ref Origin, ref Destination, MousePt);
            FDragCol = null;
            return result;
        }
        #endregion protected members
    }
}
