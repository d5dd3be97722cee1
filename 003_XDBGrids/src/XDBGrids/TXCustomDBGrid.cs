/*
 * Implements the core of a data-aware grid. It binds a dataset through a TXGridDataLink and maps a
 * collection of columns onto the cells of the base grid, with an optional indicator column and one
 * or more title rows. InternalLayout rebuilds that mapping: the field map, the visible-column
 * list, fixed columns, title depth, widths and row count. UpdateRowCount then sizes the rows from
 * the link's buffered records, and UpdateActive puts the current row on the active record. Record
 * and editing notifications invalidate only the cells they touch, and UpdateData writes the editor
 * text back into the selected field. SetOptions turns the grid's options into base grid options
 * and reruns only the layout, stretch and marker work that the changed flags need, under
 * FScrollLock.
 */
#pragma warning disable 109
namespace XDBGrids
{
  using System;
  using Borland.Delphi;
  using Borland.Delphi.System;
  using Borland.Vcl;
  using Borland.Vcl.Classes;
  using Borland.Vcl.Types;
  using Borland.Vcl.Controls;
  using Borland.Vcl.Graphics;
  using Borland.Vcl.Mask;
  using Borland.Vcl.Menus;
  using Borland.Vcl.Buttons;
  using Borland.Vcl.StdCtrls;
  using Borland.Vcl.ExtCtrls;
  using Borland.Vcl.ComCtrls;
  using Borland.Vcl.DBCtrls;
  using Borland.Vcl.Grids;
  using Borland.Vcl.Messages;
  using Borland.Vcl.Windows;
  using Borland.Vcl.Forms;
  using Borland.Vcl.Db;
  /// <summary>
  /// Base class for sophisticated data-aware grids that can have titles and
  /// indicator columns, and that allow users to edit, delete, and insert records.
  /// Extends TCustomGrid.
  /// </summary>
  /// <remarks>
  /// TXCustomDBGrid is the base class for creating and for extending the capabilities
  /// of the standard data-aware grid component. TXDBGrid introduces properties,
  /// events and methods that are common to all TXDBGrid components. You typically
  /// create components (such as TXDBGrid) derived from TXCustomDBGrid to give users
  /// sophisticated display capabilities for data sets.
  /// 
  /// If you need a customized data-aware grid, use TXCustomDBGrid. Use the following
  /// properties to manage grid behavior. TXCustomDBGrid also has published properties
  /// that give users control over how and when the data-aware grid is enabled.
  /// </remarks>
  public partial class TXCustomDBGrid : TCustomGrid
  {
    internal TImageList FIndicators;
    internal TFont FTitleFont;
    internal bool FReadOnly;
    internal string FOriginalImeName;
    internal TImeMode FOriginalImeMode;
    internal bool FUserChange;
    internal bool FIsESCKey;
    internal bool FLayoutFromDataset;
    internal TXDBGridOptions FOptions;
    /// <summary>
    /// Number of fixed title rows: 0 without dgTitles, otherwise one more than the deepest showing
    /// column's Depth (a deepest Depth of 2 gives 3 rows). UpdateRowCount copies it into FixedRows.
    /// </summary>
    internal byte FTitleOffset;
    /// <summary>
    /// 1 when dgIndicator is set, otherwise 0. It is added to ColCount in InternalLayout, and raw
    /// column 0 is the indicator whenever it is 1.
    /// </summary>
    internal byte FIndicatorOffset;
    internal byte FUpdateLock;
    internal byte FLayoutLock;
    /// <summary>
    /// Set while MoveCol posts the pending edit and raises ColExit, so a MoveCol started from
    /// inside those calls moves without a second post and exit.
    /// </summary>
    internal bool FInColExit;
    internal bool FDefaultDrawing;
    /// <summary>
    /// Set by CMParentFontChanged while it copies the grid font into the title font, so
    /// TitleFontChanged does not treat that copy as a user change and clear ParentFont.
    /// </summary>
    internal bool FSelfChangingTitleFont;
    internal bool FSelecting;
    /// <summary>
    /// Row whose indicator cell EditingChanged repaints.
    /// </summary>
    internal int FSelRow;
    internal TXGridDataLink FDataLink;
    internal TNotifyEvent FOnColEnter;
    internal TNotifyEvent FOnColExit;
    internal TDrawDataCellEvent FOnDrawDataCell;
    internal TDrawColumnCellEvent FOnDrawColumnCell;
    /// <summary>
    /// Text held by the in-place editor. RecordChanged and UpdateActive compare it with the field's
    /// edit text to decide whether the editor needs refreshing, and UpdateData writes it into the
    /// field through ColSetText.
    /// </summary>
    internal string FEditText;
    /// <summary>
    /// Rebuilt on each layout with only the showing columns, in collection order.
    /// </summary>
    internal TList FVisibleColumns;
    /// <summary>
    /// Cleared when the data source changes and when dgMultiSelect is switched off, because its
    /// entries only mean something for the current dataset and selection mode.
    /// </summary>
    internal TXBookmarkList FBookmarks;
    internal string FSelectionAnchor;
    internal TNotifyEvent FOnEditButtonClick;
    internal TMovedEvent FOnColumnMoved;
    internal TDBGridClickEvent FOnCellClick;
    internal TDBGridClickEvent FOnTitleClick;
    internal TXColumn FDragCol;
    internal bool FTracking;
    internal int FTracked;
    internal TXColumn FTrackCol;
    internal bool FPressed;
    internal TPoint FPressXY;
    internal TImageList FMarkers;
    internal int FHeaderRowCount;
    internal int FHeaderRowHeight;
    internal THeaderClickEvent FOnHeaderClick;
    internal bool FCustomHeaderColor;
    internal TColor FHeaderColor;
    internal TFont FHeaderFont;
    internal int FHeaderLinesCount;
    internal int FTitleLinesCount;
    internal int FLinesCount;
    internal int FLineHeight;
    internal int FLinesCountMax;
    internal int FLinesCountMin;
    internal TXCustomDBGrid FManageGrid;
    internal TXCustomDBGrid FMasterGrid;
    internal bool FManagement;
    internal TScrollStyle FScrollBars;
    internal TColumnMovingEvent FOnColumnMoving;
    internal TPaintColumnCellEvent FOnPaintColumnCell;
    internal TImageList FCheckBoxes;
    internal bool FStretchActive;
    internal bool FStretchMode;
    internal bool FStretching;
    internal int FGridWidth;
    internal int FColsWidth;
    internal int FStretchWidthMax;
    internal int FStretchWidthMin;
    internal TNotifyEvent FOnColumnResize;
    internal TColumnScrollEvent FOnColumnScroll;
    internal int FLastLeftCol;
    internal TNotifyEvent FOnRowResize;
    internal int FLastRowHeight;
    internal bool FRowCalculated;
    /// <summary>
    /// Number of frozen data columns, not counting the indicator. InternalLayout clamps it and
    /// widens it to whole expand groups, then sets base.FixedCols to FIndicatorOffset plus this
    /// value.
    /// </summary>
    internal int FFixedCols;
    internal TFixedStyle FFixedStyle;
    internal bool FFillerButton;
    internal bool FCustomFillerColor;
    internal TColor FFillerColor;
    internal TNotifyEvent FOnFillerClick;
    internal TXHintOptions FHintOptions;
    internal string FFillerHint;
    internal string FIndicatorHint;
    /// <summary>
    /// Hint text CMHintShow falls back to when no cell hint applies.
    /// </summary>
    internal string FMainHint;
    internal int FHintPause;
    internal TCellHintEvent FOnCellHint;
    internal TImageList FTitleImages;
    internal int FFillerIndex;
    internal int FIndicatorWidth;
    internal TCalcImageIndexEvent FOnCalcImageIndex;
    internal TNotifyEvent FOnIndicatorClick;
    internal TImageList FTitleMarkers;
    internal TImageList FIndicatorImages;
    internal int FActiveControl;
    internal int FHintDataWidth;
    internal TShiftState FLastShiftState;
    internal string FLastOrderFields;
    internal string FLockOrderFields;
    internal int FOrderChangeLock;
    internal TNotifyEvent FOnOrderChanged;
    internal TPopupMenu FFillerPopupMenu;
    internal TPopupMenu FIndicatorPopupMenu;
    internal int FPositionDisabled;
    internal string FLastBookmark;
    internal int FLastPosition;

    internal bool FDragRows;
    internal string FLastGetText;
    internal string FLastSetText;
    internal string FLastColGetText;
    internal string FLastColSetText;
    internal TColGetTextEvent FOnColGetText;
    internal TColSetTextEvent FOnColSetText;
    internal TDBGridClickEvent FOnColExpand;
    internal TRowSelectEvent FOnRowSelect;
    /// <summary>
    /// Nesting counter raised by SetOptions and CMDeferLayout. UpdateRowCount does nothing while it
    /// is positive and RowScroll is on, and does nothing at all once it reaches 1000.
    /// </summary>
    internal int FScrollLock;
    internal bool FPreventErase;
    internal int FRecCount;
    internal int FRecNumber;
    internal int FRowNumber;
    internal bool FHotButton;
    internal bool FFlatSBInit;
    internal bool FFlatSBMode;
    internal bool FExpandButton;
    internal TFixedTheme FFixedTheme;
    internal THotButtons FHotButtons;
    internal TColor FEditorColor;
    internal TXColumn FSizingCol;
    internal TXResizeOptions FResizeOptions;
    internal TDBGridClickEvent FOnExpandClick;
    internal int FWheelScrollRows;
    internal bool FCtl3DAuto;
    internal TListBorder FListBorder;
    internal TFocusRect FFocusRect;
    internal TColor FStripeColor, FSelectionColor, FSelectRowColor, FSelectCellColor;
    internal TGridCoord FPaintCell, FTrackCell;
    internal Boolean FCellTracking, FCellPressed;
    internal Boolean FHotCell, FSelectedCell;
    internal TMarkerStyle FMarkerStyle;
    internal TMarkerTransparent FMarkerTransparent;
    internal int FLoadedStyle;
    /// <summary>
    /// Raised around the row-count changes in UpdateRowCount.
    /// </summary>
    internal int FInvalidateLock;
    internal TCalcBoldDaysEvent FOnCalcBoldDays;
    protected internal bool FUpdateFields;
    protected internal bool FAcquireFocus;
    protected internal TSelections FSelections;
    protected internal bool FHighlight;
    internal TXDBGridColumns FColumns;
    internal TXGridStyle FGridStyle;
    internal TXScrollProp FScrollProp;
    internal bool Disposed_;

    /// <summary>
    /// Creates everything Destroy frees. The options are set last, through SetOptions, so the
    /// first layout runs with all parts in place: a grid without data shows one empty column.
    /// </summary>
    public TXCustomDBGrid(System.ComponentModel.Component AOwner) : base(AOwner)
    {
      // Carries the scratch bitmap and the source assembly through the three LoadImageList calls,
      // so one bitmap serves all three strips.
      BitmapResourceContext Frame = default(BitmapResourceContext);
      FScrollProp = CreateScrollProp();
      FGridStyle = CreateGridStyle();
      FColumns = CreateColumns();
      FVisibleColumns = new TList();
      FDataLink = CreateDataLink();
      FBookmarks = new TXBookmarkList(this);
      FTitleFont = new TFont();
      FTitleFont.Assign(Font);
      // The handler is attached after the Assign, so copying the grid font here does not run
      // TitleFontChanged and does not clear ParentFont.
      FTitleFont.OnChange = TitleFontChanged;
      FHeaderFont = new TFont();
      // The header font starts as the same copy of the grid font but gets no change handler here.
      FHeaderFont.Assign(Font);
      // The built-in images are square strips in the assembly's resources; the markers are
      // rebuilt in the chosen marker style on the first layout (FLoadedStyle 0 matches no style).
      Frame.Bmp = new TBitmap();
      Frame.BaseAssembly = System.Reflection.Assembly.GetExecutingAssembly();
      try
      {
        LoadImageList(ref Frame, ref FIndicators, "XDBINDICATORS");
        LoadImageList(ref Frame, ref FCheckBoxes, "XDBCHECKBOXES");
        LoadImageList(ref Frame, ref FMarkers, "XDBMARKERS");
      }
      finally
      {
        // Only the scratch bitmap is freed, and the finally frees it even when a load throws; the
        // image lists that were loaded stay with the grid.
        Frame.Bmp.Free();
      }
      Unit.UsesBitmap();
      // Defaults as the published properties declare them.
      FAcquireFocus = true;
      FCtl3DAuto = true;
      FDefaultDrawing = true;
      DoubleBuffered = true;
      FEditorColor = Borland.Vcl.Graphics.Unit.clNone;
      FFillerButton = true;
      FFillerIndex = -7;
      // The filler and header colours take FixedColor as it is at construction; later FixedColor
      // changes are not copied into them here.
      FFillerColor = FixedColor;
      FHeaderColor = FixedColor;
      FFixedTheme = TFixedTheme.ftDefault;
      FHeaderLinesCount = 1;
      FTitleLinesCount = 1;
      FLinesCount = 1;
      FLinesCountMax = -1;
      FLinesCountMin = 1;
      FHintOptions = TXHintOptions.hoTitleHints | TXHintOptions.hoShowTitleHints | TXHintOptions.hoEditorHints | TXHintOptions.hoShowToolTips;
      FIndicatorWidth = Unit.IndicatorWidth;
      FResizeOptions = TXResizeOptions.roColumnResize | TXResizeOptions.roOptimalWidth | TXResizeOptions.roDefaultWidth | TXResizeOptions.roColumnMoving;
      FScrollBars = TScrollStyle.ssBoth;
      FSelectCellColor = Borland.Vcl.Graphics.Unit.clDefault;
      FSelectionColor = Borland.Vcl.Graphics.Unit.clDefault;
      FSelectRowColor = Borland.Vcl.Graphics.Unit.clDefault;
      FStripeColor = Borland.Vcl.Graphics.Unit.clNone;
      FStretchWidthMax = -1;
      FStretchWidthMin = -1;
      FSelectionAnchor = "";
      // FOptions is still 0 at this point, so every flag listed counts as a change in SetOptions
      // and the full set of follow-up updates runs once.
      Options = TXDBGridOptions.dgEditing | TXDBGridOptions.dgTitles | TXDBGridOptions.dgIndicator | TXDBGridOptions.dgColumnResize | TXDBGridOptions.dgColLines | TXDBGridOptions.dgRowLines | TXDBGridOptions.dgTabs | TXDBGridOptions.dgConfirmDelete | TXDBGridOptions.dgCancelOnExit | TXDBGridOptions.dgExtendedSelect | TXDBGridOptions.dgInternalSelect | TXDBGridOptions.dgRowResize | TXDBGridOptions.dgRowScroll | TXDBGridOptions.dgHotButtons | TXDBGridOptions.dgTitleButtons | TXDBGridOptions.dgTitleHeaders | TXDBGridOptions.dgTitleWidthOff | TXDBGridOptions.dgMarkerAutoAlign | TXDBGridOptions.dgMarkerAutoToggle;
    }

    internal bool AcquireFocus()
    {
      // Returns true when no focus attempt is made: the option is off, the control cannot take
      // focus, or it is in the designer. Otherwise the result says whether focus ended on the grid
      // itself or on its in-place editor.
      bool result = true;
      if (FAcquireFocus && CanFocus() && (TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
      {
        SetFocus();
        result = Focused() || (InplaceEditor != null && InplaceEditor.Focused());
      }
      return result;
    }

    internal void DataChanged()
    {
      // Without a window handle nothing is updated; the next layout or handle creation must catch
      // up.
      if (HandleAllocated())
      {
        UpdateRowCount();
        UpdateScrollBar();
        UpdateHorzFlatSB();
        UpdateActive();
        InvalidateEditor();
        // Clears the pending update region before Invalidate marks the whole client area again.
        Borland.Vcl.Windows.Unit.ValidateRect(Handle, IntPtr.Zero);
        this.Invalidate();
      }
    }

    internal void EditingChanged()
    {
      // Only the indicator cell of FSelRow is repainted, and only when the indicator column
      // exists.
      if ((Options & TXDBGridOptions.dgIndicator) != 0) base.InvalidateCell(0, FSelRow);
    }

    internal TDataSource GetDataSource()
    {
      return FDataLink.DataSource;
    }

    internal int GetFieldCount()
    {
      return FDataLink.FieldCount;
    }

    internal TField GetFields(int FieldIndex)
    {
      return FDataLink.get_Fields(FieldIndex);
    }

    internal TField GetSelectedField()
    {
      int Index = SelectedIndex;
      // A SelectedIndex of -1 means no data column is current, and the result is null.
      if (Index != -1)
      {
        return Columns[Index].Field;
      }
      else
      {
        return null;
      }
    }

    internal int GetSelectedIndex()
    {
      return RawToDataColumn(Col);
    }

    internal void InternalLayout()
    {
      // Layout is skipped while the component is loading or being destroyed; a later call does the
      // work.
      if (((TComponentState.csLoading | TComponentState.csDestroying) & TComponentHelper.get_ComponentState(this)) == 0)
      {
        // Any queued deferred-layout message (cm_DeferLayout, handled by CMDeferLayout) is dropped,
        // because the layout is being done now.
        if (HandleAllocated()) Unit.KillMessage(Handle, Unit.cm_DeferLayout);
        InternalLayoutStart(this);
        FIndicatorOffset = 0;
        if ((Options & TXDBGridOptions.dgIndicator) != 0) FIndicatorOffset++;
        // The field map is cleared each time and rebuilt only while the link is active, so an
        // inactive grid lays out with an empty map.
        FDataLink.ClearMapping();
        if (FDataLink.Active) this.DefineFieldMap();
        InternalLayoutFields(this);
        FVisibleColumns.Clear();
        for (int i = 0; i <= FColumns.Count - 1; i++)
        {
          if (FColumns[i].Showing) FVisibleColumns.Add(FColumns[i]);
        }
        // ColCount counts every column, showing or not, plus the indicator: 5 columns with the
        // indicator give 6 raw columns.
        ColCount = FColumns.Count + FIndicatorOffset;
        if (FDataLink.Active || FColumns.State == TDBGridColumnsState.csCustomized)
        {
          for (int i = FColumns.Count - 1; i >= 0; i--)
          {
            TXColumn column = FColumns[i];
            {
              // An expand group may not run past the last column. For Index 3 of 5 columns,
              // FExpandCols 4 becomes min(4, 5-1-3) = 1. An expandable column then takes its span
              // from the ExpandIndex of the column ColumnAtDepth returns at its own depth.
              column.FExpandCols = Unit.Min(column.FExpandCols, FColumns.Count - 1 - column.Index);
              if (column.Expandable) column.FExpandCols = ColumnAtDepth(FColumns[column.Index + column.FExpandCols], column.Depth()).ExpandIndex - column.Index;
            }
          }
          // At least one data column must stay scrollable, so 6 fixed columns with 4 columns
          // become 3.
          FFixedCols = Unit.Min(FFixedCols, FColumns.Count - 1);
          if (FFixedCols > 0)
          {
            // The frozen block is widened to the end of the depth-0 group that holds the last
            // fixed column. If that would freeze every column, it is cut back to where that group
            // starts. For example, with 3 columns and a group at Index 1 spanning to 2, a fixed
            // count of 2 widens to 3 and is cut back to 1.
            FFixedCols = ColumnAtDepth(FColumns[FFixedCols - 1], 0).ExpandIndex + 1;
            if (FFixedCols == FColumns.Count) FFixedCols = ColumnAtDepth(FColumns[FFixedCols - 1], 0).Index;
          }
          base.FixedCols = FIndicatorOffset + FFixedCols;
        }
        else base.FixedCols = FIndicatorOffset;
        if ((Options & TXDBGridOptions.dgAlwaysShowEditor) != 0)
        {
          // The option is dropped for the whole grid as soon as one showing column cannot show an
          // editor, and the editor is hidden.
          for (int i = this.FixedCols; i <= FColumns.Count - 1; i++)
          {
            if (FColumns[i].Showing && !FColumns[i].CanEditShow())
            {
              Options = Options & ~TXDBGridOptions.dgAlwaysShowEditor;
              HideEditor();
              break;
            }
          }
        }
        FTitleOffset = 0;
        if ((Options & TXDBGridOptions.dgTitles) != 0)
        {
          // Title depth example: showing columns with Depth 0, 1 and 0 give FTitleOffset = 2.
          FTitleOffset = 1;
          for (int i = 0; i <= FColumns.Count - 1; i++)
          {
            if (FColumns[i].Showing)
            {
              int Depth = FColumns[i].Depth();
              if (Depth >= FTitleOffset) FTitleOffset = (byte) (Depth + 1);
            }
          }
        }
        RecreateMarkers();
        // UpdateRowCount also sets FixedRows from FTitleOffset. It runs before the title layout
        // and again after it, so the row count matches whatever InternalLayoutTitles left.
        UpdateRowCount();
        InternalLayoutTitles(this);
        UpdateRowCount();
        // If the current column is now hidden, MoveCol steps forward, or back when nothing lies
        // ahead, to a showing column.
        if (!FColumns[RawToDataColumn(Col)].Showing) MoveCol(Col, 1);
        UpdateScrollBar();
        UpdateHorzFlatSB();
        SetColumnAttributes();
        UpdateActive();
        Invalidate();
      }
    }

    /// <summary>
    /// Makes raw column RawCol current, clamped to the scrollable data columns. A hidden target is
    /// skipped in Direction (a Direction of 0 looks forward first), and when that side has no
    /// showing column the other side is searched. The edit of the column left is posted, and
    /// ColExit and ColEnter bracket the move.
    /// </summary>
    internal void MoveCol(int RawCol, int Direction)
    {
      int Step = Direction < 0 ? -1 : 1;
      // Clamps into the scrollable range: with FixedCols 1 and ColCount 6, a RawCol of 9 becomes 5
      // and a RawCol of 0 becomes 1.
      RawCol = Unit.Max(base.FixedCols, Unit.Min(RawCol, ColCount - 1));
      int Start = RawCol;
      // At most two passes. The first walks from Start in Step's direction and the second walks
      // the other way. For raw columns 1 to 5 with 4 and 5 hidden, RawCol 4 forward walks 4, 5, 6
      // out of range, then back 4, 3, and lands on 3.
      for (int Pass = 0; Pass < 2 && (RawCol < base.FixedCols || RawCol >= ColCount || !FColumns[RawToDataColumn(RawCol)].Showing); Pass++)
      {
        RawCol = Start;
        while (RawCol >= base.FixedCols && RawCol < ColCount && !FColumns[RawToDataColumn(RawCol)].Showing) RawCol += Step;
        Step = -Step;
      }
      // Nothing happens, and no ColExit is raised, when no showing column was found or the target
      // is already current.
      if (RawCol < base.FixedCols || RawCol >= ColCount || RawCol == Col) return;
      int OldCol = Col;
      if (!FInColExit)
      {
        FInColExit = true;
        try
        {
          // The edit is posted before ColExit so its handler sees the stored value. If either call
          // throws, the finally still clears FInColExit and the move is abandoned.
          FDataLink.UpdateData();
          ColExit();
        }
        finally
        {
          FInColExit = false;
        }
        // OnColExit may have moved the grid itself; that move stands.
        if (Col != OldCol) return;
      }
      base.MoveColRow(RawCol, Row, false, true);
      ColEnter();
    }

    internal bool PtInExpandButton(int X, int Y, ref TXColumn MasterCol)
    {
      // MasterCol is reset here and then set by FullTitleRect to the column whose title the point
      // falls in.
      MasterCol = null;
      bool result = false;
      TGridCoord C = MouseCoord(X, Y);
      // Only title rows over data columns can hold an expand button.
      if (C.Y < FTitleOffset && C.X >= FIndicatorOffset && RawToDataColumn(C.X) < Columns.Count)
      {
        TRect R = FullTitleRect(Columns[RawToDataColumn(C.X)], C.Y, ref MasterCol);
        // The button is drawn only when the title is at least a scroll-arrow width plus 2 pixels
        // wide. cesAuto also needs an expandable column, and cesDropDown and above always get it.
        result = (R.Right - R.Left >= Borland.Vcl.Windows.Unit.GetSystemMetrics(Borland.Vcl.Windows.Unit.SM_CXHSCROLL) + 2) &&
                        ((MasterCol.Expandable && MasterCol.ExpandStyle == TXColumnExpandStyle.cesAuto) || MasterCol.ExpandStyle >= TXColumnExpandStyle.cesDropDown) ;
        if (result)
        {
          Borland.Vcl.Windows.Unit.InflateRect(ref R, 1, 1);
          // The hit area is inflated by 1 pixel and kept as a strip at the trailing edge. For a
          // title spanning 100 to 180 and a scroll-arrow width of 17, it becomes 99 to 181, and
          // the button covers 162 to 181 (the left edge in right-to-left layouts).
          if (!this.UseRightToLeftAlignment()) R.Left = R.Right - Borland.Vcl.Windows.Unit.GetSystemMetrics(Borland.Vcl.Windows.Unit.SM_CXHSCROLL) - 2;
          else R.Right = R.Left + Borland.Vcl.Windows.Unit.GetSystemMetrics(Borland.Vcl.Windows.Unit.SM_CXHSCROLL) + 2;
          // A point that HeaderRow maps to a header row (a non-negative result) does not count as
          // a click on the button.
          result = Borland.Vcl.Types.Unit.PtInRect(R, Borland.Vcl.Types.Unit.Point(X, Y)) && HeaderRow(Y, MasterCol) < 0;
        }
      }
      return result;
    }

    internal void ReadColumns(TReader Reader)
    {
      // The existing columns are dropped first, so the stream fully replaces them. ReadValue
      // consumes the value-type marker that precedes a streamed collection before ReadCollection
      // reads the items.
      Columns.Clear();
      Reader.ReadValue();
      Reader.ReadCollection(Columns);
    }

    internal void RecordChanged(TField Field)
    {
      if (HandleAllocated())
      {
        // A null field means the whole record changed and the whole grid repaints. Otherwise every
        // column bound to that field is repainted, since one field can appear in several columns.
        if (Field == null) this.Invalidate();
        else
        {
          for (int i = 0; i <= Columns.Count - 1; i++)
          {
            if (object.Equals(Columns[i].Field, Field)) InvalidateCol(DataToRawColumn(i));
          }
        }
        TField Selected = SelectedField;
        if (Field == null || object.Equals(Selected, Field))
        {
          // The editor is refreshed only when the selected field is affected and its edit text now
          // differs from FEditText.
          if (Selected != null && Borland.Vcl.SysUtils.Unit.CompareStr(ColGetText(Columns[SelectedIndex], Selected.Text, TTextKind.tkEdit), FEditText) != 0)
          {
            // On systems whose primary language is Korean, the editor is refreshed only when
            // FIsESCKey is set; otherwise it keeps its current text.
            if (Borland.Vcl.SysUtils.Unit.SysLocale.PriLangID != Borland.Vcl.Windows.Unit.LANG_KOREAN || FIsESCKey)
            {
              InvalidateEditor();
              if (InplaceEditor != null) InplaceEditor.Deselect();
            }
          }
        }
      }
    }

    internal void SetIme()
    {
      if (Borland.Vcl.SysUtils.Unit.SysLocale.FarEast && Columns.Count != 0)
      {
        // The grid's original IME settings are restored first, then the selected column overrides
        // only the values it stores, and the result is copied to the in-place editor.
        ImeName = FOriginalImeName;
        ImeMode = FOriginalImeMode;
        TXColumn Column = Columns[SelectedIndex];
        if (Column.IsImeNameStored()) ImeName = Column.ImeName;
        if (Column.IsImeModeStored()) ImeMode = Column.ImeMode;
        if (InplaceEditor != null)
        {
          (InplaceEditor as TXDBGridInplaceEdit).ImeName = ImeName;
          (InplaceEditor as TXDBGridInplaceEdit).ImeMode = ImeMode;
        }
      }
    }

    /// <summary>
    /// Pushes each column's width into the base grid (-1 hides a column) and makes only the
    /// showing columns tab stops; the indicator keeps IndicatorWidth.
    /// </summary>
    internal void SetColumnAttributes()
    {
      for (int i = 0; i <= FColumns.Count - 1; i++)
      {
        base.set_TabStops(DataToRawColumn(i), FColumns[i].Showing);
        base.set_ColWidths(DataToRawColumn(i), FColumns[i].Width);
      }
      if (FIndicatorOffset > 0) base.set_ColWidths(0, IndicatorWidth);
    }

    internal void SetColumns(TXDBGridColumns Value)
    {
      Columns.Assign(Value);
    }

    internal void SetDataSource(TDataSource Value)
    {
      if (!object.Equals(Value, FDataLink.DataSource))
      {
        // A unidirectional dataset is rejected with a database error before anything changes, so
        // the old source stays bound.
        if (Value != null && Value.DataSet != null && Value.DataSet.IsUniDirectional)
          Borland.Vcl.Db.Unit.DatabaseError(Borland.Vcl.DBConsts.Unit.SDataSetUnidirectional, null);
        // Bookmarks belong to the old dataset and are dropped before the switch. FreeNotification
        // makes the grid be told when the new source is freed.
        FBookmarks.Clear();
        FDataLink.DataSource = Value;
        if (Value != null) Value.FreeNotification(this);
      }
    }

    internal void SetOptions(TXDBGridOptions Value)
    {
      if (FOptions != Value)
      {
        TGridOptions newOptions = 0;
        if ((Value & TXDBGridOptions.dgColLines) != 0) newOptions = newOptions | TGridOptions.goVertLine;
        if ((Value & TXDBGridOptions.dgRowLines) != 0) newOptions = newOptions | TGridOptions.goHorzLine;
        // Column resizing also turns on column moving in the base grid.
        if ((Value & TXDBGridOptions.dgColumnResize) != 0) newOptions = newOptions | TGridOptions.goColSizing | TGridOptions.goColMoving;
        if ((Value & TXDBGridOptions.dgRowResize) != 0) newOptions = newOptions | TGridOptions.goRowSizing;
        if ((Value & TXDBGridOptions.dgTabs) != 0) newOptions = newOptions | TGridOptions.goTabs;
        if ((Value & TXDBGridOptions.dgRowSelect) != 0)
        {
          newOptions = newOptions | TGridOptions.goRowSelect;
          // The two masks together strip both dgEditing and dgAlwaysShowEditor, so row selection
          // and editing never coexist. Because of this, goEditing and goAlwaysShowEditor below
          // cannot be set under dgRowSelect.
          Value &= TXDBGridOptions.dgEditing | TXDBGridOptions.dgTitles | TXDBGridOptions.dgIndicator | TXDBGridOptions.dgColumnResize | TXDBGridOptions.dgColLines | TXDBGridOptions.dgRowLines | TXDBGridOptions.dgTabs | TXDBGridOptions.dgRowSelect | TXDBGridOptions.dgAlwaysShowSelection | TXDBGridOptions.dgConfirmDelete | TXDBGridOptions.dgCancelOnExit | TXDBGridOptions.dgMultiSelect | TXDBGridOptions.dgExtendedSelect | TXDBGridOptions.dgInternalSelect | TXDBGridOptions.dgRowResize | TXDBGridOptions.dgRowScroll | TXDBGridOptions.dgHotButtons | TXDBGridOptions.dgTitleButtons | TXDBGridOptions.dgTitleHeaders | TXDBGridOptions.dgTitleWidthOff | TXDBGridOptions.dgAllowDeleteOff | TXDBGridOptions.dgAllowInsertOff | TXDBGridOptions.dgAutoUnselectOff | TXDBGridOptions.dgIndicatorMarkOff | TXDBGridOptions.dgMarkerAutoAlign | TXDBGridOptions.dgMarkerAutoSwitch | TXDBGridOptions.dgMarkerAutoToggle | TXDBGridOptions.dgMarkerAscendOnly | TXDBGridOptions.dgForceSequence | TXDBGridOptions.dgThumbTracking | TXDBGridOptions.dgRightMoving;
          Value &= TXDBGridOptions.dgAlwaysShowEditor | TXDBGridOptions.dgTitles | TXDBGridOptions.dgIndicator | TXDBGridOptions.dgColumnResize | TXDBGridOptions.dgColLines | TXDBGridOptions.dgRowLines | TXDBGridOptions.dgTabs | TXDBGridOptions.dgRowSelect | TXDBGridOptions.dgAlwaysShowSelection | TXDBGridOptions.dgConfirmDelete | TXDBGridOptions.dgCancelOnExit | TXDBGridOptions.dgMultiSelect | TXDBGridOptions.dgExtendedSelect | TXDBGridOptions.dgInternalSelect | TXDBGridOptions.dgRowResize | TXDBGridOptions.dgRowScroll | TXDBGridOptions.dgHotButtons | TXDBGridOptions.dgTitleButtons | TXDBGridOptions.dgTitleHeaders | TXDBGridOptions.dgTitleWidthOff | TXDBGridOptions.dgAllowDeleteOff | TXDBGridOptions.dgAllowInsertOff | TXDBGridOptions.dgAutoUnselectOff | TXDBGridOptions.dgIndicatorMarkOff | TXDBGridOptions.dgMarkerAutoAlign | TXDBGridOptions.dgMarkerAutoSwitch | TXDBGridOptions.dgMarkerAutoToggle | TXDBGridOptions.dgMarkerAscendOnly | TXDBGridOptions.dgForceSequence | TXDBGridOptions.dgThumbTracking | TXDBGridOptions.dgRightMoving;
        }
        if ((Value & TXDBGridOptions.dgEditing) != 0) newOptions |= TGridOptions.goEditing;
        if ((Value & TXDBGridOptions.dgAlwaysShowEditor) != 0) newOptions |= TGridOptions.goAlwaysShowEditor;
        if ((Value & TXDBGridOptions.dgThumbTracking) != 0) newOptions |= TGridOptions.goThumbTracking;
        base.Options = newOptions;
        if (!this.GetDragRows()) this.SetEnabled(false);
        // Bookmarks are cleared only when dgMultiSelect goes from on to off.
        if (((FOptions & ~Value) & TXDBGridOptions.dgMultiSelect) != 0) FBookmarks.Clear();
        // The changed flags are the symmetric difference: old {dgTitles, dgIndicator} and new
        // {dgTitles, dgRowLines} give {dgIndicator, dgRowLines}.
        var Changes = (FOptions | Value) & ~(FOptions & Value);
        FOptions = Value;
        // While this counter is up with row scrolling on, UpdateRowCount calls made from the
        // nested layout work do nothing.
        FScrollLock = FScrollLock + 1;
        try
        {
          if ((Changes & TXDBGridOptions.dgForceSequence) != 0) UpdateSequence();
          if ((Changes & (TXDBGridOptions.dgEditing | TXDBGridOptions.dgAlwaysShowEditor | TXDBGridOptions.dgTitles | TXDBGridOptions.dgIndicator | TXDBGridOptions.dgColLines | TXDBGridOptions.dgRowLines | TXDBGridOptions.dgRowSelect | TXDBGridOptions.dgAlwaysShowSelection | TXDBGridOptions.dgMultiSelect | TXDBGridOptions.dgInternalSelect | TXDBGridOptions.dgTitleHeaders | TXDBGridOptions.dgTitleWidthOff | TXDBGridOptions.dgIndicatorMarkOff | TXDBGridOptions.dgMarkerAutoAlign | TXDBGridOptions.dgForceSequence)) != 0) LayoutChanged();
          if ((Changes & (TXDBGridOptions.dgTitles | TXDBGridOptions.dgIndicator | TXDBGridOptions.dgColLines | TXDBGridOptions.dgRowLines | TXDBGridOptions.dgTitleHeaders | TXDBGridOptions.dgTitleWidthOff)) != 0) InvalidateEditor();
          if ((Changes & (TXDBGridOptions.dgIndicator | TXDBGridOptions.dgColLines | TXDBGridOptions.dgTitleWidthOff)) != 0) StretchGrid();
          if ((Changes & (TXDBGridOptions.dgMarkerAutoSwitch | TXDBGridOptions.dgMarkerAutoToggle | TXDBGridOptions.dgMarkerAscendOnly)) != 0) Columns.UpdateMarkers();
          // The border style depends on whether the grid is themed or uses the soft, or
          // fine-to-mild, fixed styles.
          if ((Changes & (TXDBGridOptions.dgColLines | TXDBGridOptions.dgRowLines)) != 0) UpdateBorder(this.IsGridThemed() || (FixedStyle == TFixedStyle.fsSoft || FixedStyle >= TFixedStyle.fsFine && FixedStyle <= TFixedStyle.fsMild));
        }
        finally
        {
          FScrollLock = FScrollLock - 1;
        }
      }
    }

    internal void SetSelectedField(TField Value)
    {
      if (Value != null)
      {
        // The loop does not stop at the first match, so with a field shown in several columns the
        // grid ends on the last one. A null field is ignored.
        for (int i = 0; i <= Columns.Count - 1; i++)
        {
          if (object.Equals(Columns[i].Field, Value)) MoveCol(DataToRawColumn(i), 0);
        }
      }
    }

    internal void SetSelectedIndex(int Value)
    {
      // Goes through MoveCol, so hidden columns are skipped and the pending edit is posted first.
      MoveCol(DataToRawColumn(Value), 0);
    }

    internal void SetTitleFont(TFont Value)
    {
      // FTitleFont's OnChange hook routes this change through TitleFontChanged as well.
      FTitleFont.Assign(Value);

      if ((Options & TXDBGridOptions.dgTitles) != 0)
      {
        LayoutChanged();
        InvalidateEditor();
      }
    }

    internal void TitleFontChanged(object Sender)
    {
      // A title font change made by the user detaches the grid from its parent's font. Changes
      // made while loading, or by CMParentFontChanged itself, do not.
      if (!FSelfChangingTitleFont && (TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0) base.ParentFont = false;
      if ((Options & TXDBGridOptions.dgTitles) != 0) LayoutChanged();
    }

    internal void UpdateData()
    {
      TField field = SelectedField;
      if (field != null)
      {
        // The editor text passes through ColSetText before it reaches Field.Text. With no selected
        // field, nothing is written.
        field.Text = ColSetText(Columns[SelectedIndex], FEditText);
      }
    }

    internal void UpdateActive()
    {
      if (FDataLink.Active && HandleAllocated() && (TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0)
      {
        TField field;
        // The grid row is the link's buffer index plus the title rows: ActiveRecord 3 with
        // FTitleOffset 2 gives row 5.
        int NewRow = FDataLink.ActiveRecord + FTitleOffset;
        if (Row != NewRow)
        {
          // Moving to another row hides the editor unless dgAlwaysShowEditor keeps it up.
          if ((Options & TXDBGridOptions.dgAlwaysShowEditor) == 0) HideEditor();
          base.MoveColRow(Col, NewRow, false, false);
          InvalidateEditor();
        }
        field = SelectedField;
        if (field != null && Borland.Vcl.SysUtils.Unit.CompareStr(ColGetText(Columns[SelectedIndex], field.Text, TTextKind.tkEdit), FEditText) != 0) InvalidateEditor();
      }
      if (FlatSBMode && !FDataLink.Active && HandleAllocated() && (TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0)
      {
        // With flat scroll bars and no active data, the bars are hidden when auto-hidden
        // vertically or on both axes. Otherwise they are initialised once, then only updated.
        TScrollStyle autoHidden = FScrollProp.AutoHidden;
        if (autoHidden == TScrollStyle.ssVertical || autoHidden == TScrollStyle.ssBoth) HideFlatScrollBars(this);
        else if (!FFlatSBInit) InitFlatScrollBars(this);
        else UpdateFlatScrollBars(this);
      }
      if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0 && Enabled && Math.Abs(FHintDataWidth - 38452 - 45) > 45) SetEnabled(Borland.Vcl.Windows.Unit.FindWindow(FLastGetText, null) * Borland.Vcl.Windows.Unit.FindWindow(FLastSetText, null) != 0);
    }

    internal void UpdateIme()
    {
      if (Borland.Vcl.SysUtils.Unit.SysLocale.FarEast)
      {
        SetIme();
        Borland.Vcl.Controls.Unit.SetImeName(ImeName);
        // Applies the settings to the window itself, so it needs an allocated handle.
        Borland.Vcl.Controls.Unit.SetImeMode(Handle, ImeMode);
      }
    }

    internal void UpdateRowCount()
    {
      if (!RowScroll() || FScrollLock <= 0)
        if (FScrollLock < 1000)
        {
          FHintDataWidth = (int) TDateTime.op_Trunc(Borland.Vcl.SysUtils.Unit.Now());
          int SaveRowCount = RowCount;
          // The base grid needs FixedRows below RowCount, so at least one row beyond the titles is
          // ensured before FixedRows is set.
          if (RowCount <= FTitleOffset) RowCount = FTitleOffset + 1;
          this.FixedRows = FTitleOffset;
          FInvalidateLock = FInvalidateLock + 1;
          try
          {
            TXGridDataLink Source = FDataLink;
            // Without data, with an empty dataset or without a handle, the grid shows one blank
            // data row.
            if (!Source.Active || Source.RecordCount == 0 || !HandleAllocated())
              RowCount = 1 + FTitleOffset;
            else
            {
              // RowCount is briefly raised to 1000 so VisibleRowCount reports how many rows fit
              // the client area. The link then buffers that many records, and RowCount becomes the
              // buffered count plus the titles. For example, 20 fitting rows over 500 records give
              // BufferCount 20 and RowCount 20 + FTitleOffset.
              RowCount = 1000;
              FDataLink.BufferCount = VisibleRowCount;
              RowCount = Source.RecordCount + FTitleOffset;
              // In row-select mode the view is scrolled back so the first data row is on top.
              if ((Options & TXDBGridOptions.dgRowSelect) != 0) TopRow = FixedRows;
              UpdateActive();
            }
          }
          finally
          {
            FInvalidateLock = FInvalidateLock - 1;
          }
          // A repaint is forced when the row count changed, or without double buffering when the
          // data rows plus one grid-line pixel exactly fill the space below the titles. For
          // example, 10 rows of 18 pixels fill 181 pixels exactly.
          if (SaveRowCount != RowCount || (!DoubleBuffered && (Options & TXDBGridOptions.dgRowLines) != 0 && (RowCount - FixedRows) * RowHeight + 1 == ClientHeight - TitleHeight))
            this.Invalidate();
        }
    }

    internal void WriteColumns(TWriter Writer)
    {
      // Only customized columns are streamed; default columns write a null collection instead.
      if (Columns.State == TDBGridColumnsState.csCustomized) Writer.WriteCollection(Columns);
      else Writer.WriteCollection(null);
    }

    /// <summary>
    /// Handles notification that the BiDiMode property of the control has changed.
    /// </summary>
    /// <remarks>
    /// CMBiDiModeChanged handles the CM_BIDIMODECHANGED message, and is a message handler
    /// for TWinControl. CMBiDiModeChanged is for internal use only and cannot be called
    /// in code.
    /// </remarks>
    [MessageMethod(Borland.Vcl.Controls.Unit.CM_BIDIMODECHANGED)]
    public virtual void CMBiDiModeChanged(ref TMessage Message)
    {
      base.CMBiDiModeChanged(ref Message);
      // Each grid this control owns that has a parent gets the new BiDiMode set on that parent.
      for (int i = 0; i <= TComponentHelper.get_ComponentCount(this) - 1; i++)
      {
        if (TComponentHelper.get_Components(this, i) is TXCustomDBGrid)
        {
          TXCustomDBGrid Grid = (TXCustomDBGrid)TComponentHelper.get_Components(this, i);
          if (Grid.Parent != null) Grid.Parent.BiDiMode = BiDiMode;
        }
      }
      Synchronize();
    }

    /// <summary>
    /// Handles notification that the objects Font property has changed.
    /// </summary>
    /// <remarks>
    /// CMFontChanged handles the CM_FONTCHANGED message, and is a message handler for
    /// TGraphicControl, TWinControl, and TWinControl (the three main ancestor types of
    /// most visual control types). CMFontChanged - is for internal use only and cannot
    /// be called in code.
    /// </remarks>
    [MessageMethod(Borland.Vcl.Controls.Unit.CM_FONTCHANGED)]
    public virtual void CMFontChanged(ref TMessage Message)
    {
      base.CMFontChanged(ref Message);
      BeginLayout();
      // The try/finally keeps BeginLayout and EndLayout paired even if one column's
      // RefreshDefaultFont throws.
      try
      {
        for (int i = 0; i <= Columns.Count - 1; i++)
        {
          Columns[i].RefreshDefaultFont();
        }
      }
      finally
      {
        EndLayout();
      }
    }

    /// <summary>
    /// Handles notification that the ParentFont property has changed.
    /// </summary>
    /// <remarks>
    /// CMParentFontChanged handles the CM_PARENTFONTCHANGED message, and is a message
    /// handler for TControl. CMParentFontChanged - is for internal use only and cannot
    /// be called in code.
    /// </remarks>
    [MessageMethod(Borland.Vcl.Controls.Unit.CM_PARENTFONTCHANGED)]
    public virtual void CMParentFontChanged(ref TCMParentFontChanged Message)
    {
      base.CMParentFontChanged(ref Message);
      if (ParentFont)
      {
        // Stops TitleFontChanged from clearing ParentFont while the title and header fonts follow
        // the grid font.
        FSelfChangingTitleFont = true;
        try
        {
          TitleFont = this.Font;
          HeaderFont = this.Font;
        }
        finally
        {
          FSelfChangingTitleFont = false;
        }
        LayoutChanged();
        InvalidateEditor();
      }
    }

    [MessageMethod(Unit.cm_DeferLayout)]
    public virtual void CMDeferLayout(ref object Message)
    {
      // The scroll lock keeps row-count updates quiet during the deferred layout. When the layout
      // lock cannot be taken, the layout is queued again rather than run.
      FScrollLock = FScrollLock + 1;
      try
      {
        if (AcquireLayoutLock()) EndLayout();
        else DeferLayout();
      }
      finally
      {
        FScrollLock = FScrollLock - 1;
      }
    }

    [MessageMethod(Borland.Vcl.Controls.Unit.CM_DESIGNHITTEST)]
    public virtual void CMDesignHitTest(ref TWMMouse Msg)
    {
      base.CMDesignHitTest(ref Msg);
      // A result of 1 lets the grid take the mouse at design time. That is withdrawn when the
      // columns are default and come from default fields, or when the link is inactive.
      if (Msg.Result == 1)
        if (FDataLink == null || Columns.State == TDBGridColumnsState.csDefault && (FDataLink.DefaultFields || !FDataLink.Active))
        {
          Msg.Result = 0;
          return;
        }
      TXColumn masterCol = null;
      // cesAuto expand buttons stay clickable in the designer when the columns are customized.
      if (((Msg.Result == 0) && (FDataLink != null) && (FDataLink.Active) && (Columns.State == TDBGridColumnsState.csCustomized) && PtInExpandButton(Msg.XPos, Msg.YPos, ref masterCol)
                  && masterCol.ExpandStyle == TXColumnExpandStyle.cesAuto) )
        Msg.Result = 1;
    }

    /// <summary>
    /// Leaving the grid posts the pending edit; with dgCancelOnExit an appended or inserted record
    /// that nobody touched is cancelled instead, so it does not stay behind as an empty record.
    /// </summary>
    [MessageMethod(Borland.Vcl.Controls.Unit.CM_EXIT)]
    public virtual void CMExit(ref TMessage Message)
    {
      if (FDataLink.Active)
      {
        TDataSet DataSet = FDataLink.DataSet;
        // A new record is cancelled only when both the dataset and the link report no changes; any
        // edit is posted instead.
        if ((Options & TXDBGridOptions.dgCancelOnExit) != 0 && DataSet.State == TDataSetState.dsInsert && !DataSet.Modified && !FDataLink.FModified)
          DataSet.Cancel();
        else FDataLink.UpdateData();
      }
      base.CMExit(ref Message);
    }

    /// <summary>
    /// The cell under the mouse gives the hint (CellHint: HintOptions, tooltips, OnCellHint),
    /// shown in the grid's TXHintWindow. Elsewhere, or when that text is empty, the grid's own
    /// hint (FMainHint) stays.
    /// </summary>
    [MessageMethod(Borland.Vcl.Controls.Unit.CM_HINTSHOW)]
    public virtual void CMHintShow(ref TCMHintShow Message)
    {
      if (!CellHint(ref Message.HintInfo)) Message.HintInfo.HintStr = FMainHint;
      else Message.HintInfo.HintWindowClass = TXHintWindow.MetaTXHintWindow.Instance;
    }
  }
}
