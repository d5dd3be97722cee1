/*
 * Keeps the grid's nested layout and update counters, decides when a cell may be edited, mirrors
 * column moves and dragged widths back into the column collection, and paints every cell.
 * BeginLayout and EndLayout pair up through FLayoutLock and FUpdateLock: only the outermost
 * EndLayout runs InternalLayout and releases the column updates, while CancelLayout and
 * DeferLayout drop a level without laying out. DrawCell turns raw grid coordinates into data
 * coordinates by subtracting the title and indicator offsets, then points the data link's
 * ActiveRecord at the painted row for the duration of the paint and restores it in finally blocks.
 * Brush colours are then chosen from highlight, current-row, stripe and selection settings before
 * PaintColumnCell and the draw events get the cell. The mouse-wheel handlers move the dataset
 * record by record count and resynchronise FRecNumber.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Types;
using Borland.Vcl.Classes;
using Borland.Vcl.Db;
using Borland.Vcl.Messages;
using Borland.Vcl.Grids;
using Borland.Vcl.Buttons;
using Borland.Vcl.Controls;
using Borland.Vcl.Graphics;
using Borland.Vcl.ImgList;
using Borland.Vcl.ExtCtrls;
using Borland.Vcl.ComCtrls;
using Borland.Vcl.StdCtrls;
using Borland.Vcl.DbCtrls;
using Borland.Vcl.Forms;
using Borland.Vcl.Menus;
using Borland.Vcl.Dialogs;
using Borland.Vcl.Consts;
using Borland.Vcl.Windows;
using Borland.Vcl.Imm;
namespace XDBGrids
{
    public partial class TXCustomDBGrid : TCustomGrid
    {
    /// <summary>
    /// Takes the layout lock only when no layout is under way, so a caller that gets true must
    /// end it with EndLayout.
    /// </summary>
    protected internal bool AcquireLayoutLock()
    {
        // The result is true only at nesting depth zero, and only then is a level taken. For
        // example, while EndLayout is inside InternalLayout, FLayoutLock is 1, so a width change
        // that the layout pushes into the grid gets false here and does not come back into
        // ColWidthsChanged.
        bool result = FLayoutLock == 0;
        if (result)
            BeginLayout();
        return result;
    }


    /// <summary>
    /// Each BeginLayout holds an update lock and one layout level; the outermost level also holds
    /// the column updates back until EndLayout or CancelLayout.
    /// </summary>
    protected internal void BeginLayout()
    {
        // Each call takes one update lock, nested calls included. EndLayout and CancelLayout each
        // release one, so the two counters move together.
        BeginUpdate();
        // Only the step from 0 to 1 calls FColumns.BeginUpdate. The matching FColumns.EndUpdate
        // runs when FLayoutLock is 1 in EndLayout or CancelLayout, so the collection sees one
        // begin/end pair per outermost layout.
        if (FLayoutLock == 0)
            FColumns.BeginUpdate();
        FLayoutLock++;
    }


    protected internal void BeginUpdate()
    {
        // A plain counter. DrawCell reads the resulting UpdateLock: while it is nonzero, cells are
        // not marked slCellSelected unless dgRowSelect is on, and no focus rectangle is drawn.
        FUpdateLock++;
    }


    protected internal virtual void CalcImageIndex(TXColumn Column, ref int ImageIndex)
    {
        // The handler may rewrite the index passed by reference. DrawCell calls this with a null
        // column for the indicator and with the painted column for data cells. With no handler,
        // the index stays as computed.
        if (FOnCalcImageIndex != null)
            FOnCalcImageIndex(this, Column, ref ImageIndex);
    }


    /// <summary>
    /// Drops one layout level like EndLayout, but without laying out; DeferLayout leaves the
    /// layout to the posted message.
    /// </summary>
    protected internal void CancelLayout()
    {
        // Does nothing when no layout level is held, so an unbalanced call is ignored.
        if (FLayoutLock > 0)
            try
            {
                // Checked before the decrement, so the column updates are released only when the
                // outermost level is dropped.
                if (FLayoutLock == 1)
                    FColumns.EndUpdate();
            }
            finally {
                // The decrement and EndUpdate sit in finally, so both counters stay balanced even
                // if FColumns.EndUpdate throws.
                FLayoutLock--;
                EndUpdate();
            }

    }


    /// <summary>
    /// The column-level counterpart of CanEditModify, for values set straight into the field (a
    /// check box toggle): the grid, the link, the column and the field must allow writing, and
    /// the dataset is put into edit state. The link is not marked modified, as no editor text is
    /// pending.
    /// </summary>
    protected internal virtual bool CanColumnModify(TXColumn Column)
    {
        // Short-circuit order matters: Column.Field is tested for null before CanModify is read.
        // Unlike CanEditModify, no field data type is refused here.
        bool result = ReadOnly == false && FDataLink.Active && FDataLink.ReadOnly == false && Column.ReadOnly == false && Column.Field != null && Column.Field.CanModify;
        if (result)
        {
            // Edit may fail to put the dataset into edit state, so the result is re-read from
            // Editing rather than assumed.
            FDataLink.Edit();
            result = FDataLink.Editing;
        }
        return result;
    }


    /// <summary>
    /// OnColumnMoving gets data column indexes and may veto the move by clearing Allow.
    /// </summary>
    protected internal virtual void ColumnMoving(int FromIndex, int ToIndex, ref bool Allow)
    {
        // FromIndex and ToIndex arrive as raw grid columns and are converted before the handler
        // sees them. With no handler, Allow keeps whatever the caller passed; ColumnMoved passes
        // true.
        if (FOnColumnMoving != null)
            FOnColumnMoving(this, RawToDataColumn(FromIndex), RawToDataColumn(ToIndex), ref Allow);
    }


    protected override bool CanEditModify()
    {
        // Requires SelectedIndex to be a valid index into Columns whenever the grid, link and
        // dataset are writable.
        bool result = false;
        TXColumn Column = null;
        if (ReadOnly == false && FDataLink.Active == true && FDataLink.ReadOnly == false)
        {
            Column = Columns[SelectedIndex];
            if (Column.ReadOnly == false && Column.Field != null && Column.Field.CanModify)
            {
                TFieldType dt = Column.Field.DataType;
                // Field types whose enum value lies from ftBytes up to but not including
                // ftFixedChar (except ftAutoInc), or after ftLargeint but before ftOraBlob, are
                // refused unless the field has an OnSetText handler to convert the editor text.
                if (dt < TFieldType.ftBytes || dt == TFieldType.ftAutoInc || (dt >= TFieldType.ftFixedChar && dt <= TFieldType.ftLargeint) || dt >= TFieldType.ftOraBlob || Column.Field.OnSetText != null)
                {
                    // Unlike CanColumnModify, success also marks the link modified, because the
                    // in-place editor is about to supply text.
                    FDataLink.Edit();
                    result = FDataLink.Editing;
                    if (result)
                        FDataLink.Modified();
                }
            }
        }
        return result;
    }


    protected override bool CanEditShow()
    {
        // The in-place editor is not shown while any layout level is held, and the selected column
        // gets a final say through its own CanEditShow.
        return (LayoutLock == 0) && base.CanEditShow() && Columns[SelectedIndex].CanEditShow();
    }


    protected internal virtual void CellClick(TXColumn Column)
    {
        // The toggle needs all of these together: a check-box column; a column with no field or a
        // grid with dgEditing; a column that shows its editor; and a toggle mode of ctOnCellClick,
        // or ctSelectClick with FSelectedCell set. Since && binds tighter than ||, FSelectedCell
        // is only consulted for ctSelectClick.
        if (Column.CheckBox)
            if (Column.Field == null || (Options & TXDBGridOptions.dgEditing) != 0)
                if (Column.ShowEdit)
                    if (Column.CheckBoxToggle == TCheckBoxToggle.ctOnCellClick
                        || 
                        Column.CheckBoxToggle == TCheckBoxToggle.ctSelectClick
                        &&
                        FSelectedCell)
                        Column.ToggleCheckBoxValue();
        // OnCellClick fires in every case, after any toggle has been made.
        if (FOnCellClick != null)
            FOnCellClick(Column);
    }


    protected internal virtual void ColExpand(TXColumn Column)
    {
        if (FOnColExpand != null)
            FOnColExpand(Column);
    }


    protected override void ColumnMoved(int FromIndex, int ToIndex)
    {
        // FManagement is set around the moves this method triggers itself, both the undo after a
        // veto and the mirror into ManageGrid. Any ColumnMoved call made while it is set does
        // nothing.
        if (!FManagement)
        {
            bool Allow = false;
            int OldLeftCol = 0;
            // Allow starts true; a handler vetoes the move by clearing it.
            Allow = true;
            ColumnMoving(FromIndex, ToIndex, ref Allow);
            if (!Allow)
            {
                FManagement = true;
                try
                {
                    // On a veto, the reverse move from ToIndex back to FromIndex puts the grid
                    // column back where it was.
                    MoveColumn(ToIndex, FromIndex);
                }
                finally {
                    FManagement = false;
                }
            }
             else
            {
                // From here on the indexes are data indexes, which is what Columns, ManageGrid's
                // conversion and OnColumnMoved expect.
                FromIndex = RawToDataColumn(FromIndex);
                ToIndex = RawToDataColumn(ToIndex);
                // When RowScroll() is true, LeftCol is saved and restored after the reindex so the
                // horizontal view stays put. Otherwise FScrollLock is held for the duration of the
                // reindex instead.
                OldLeftCol = LeftCol;
                if (RowScroll() == false) FScrollLock++;
                try
                {
                    Columns[FromIndex].Index = ToIndex;
                }
                finally {
                    if (RowScroll() == false) FScrollLock--;
                }

                if (RowScroll())
                    LeftCol = OldLeftCol;
                FManagement = true;
                try
                {
                    // ManageGrid gets the same move only when both data indexes exist in its own
                    // columns; for example, moving 2 to 5 needs at least 6 columns there. The
                    // indexes are converted with ManageGrid's own indicator offset.
                    if (ManageGrid != null && Unit.Max(FromIndex, ToIndex) < ManageGrid.Columns.Count)
                        ManageGrid.ColumnMoved(ManageGrid.DataToRawColumn(FromIndex), ManageGrid.DataToRawColumn(ToIndex))
                            ;
                }
                finally {
                    FManagement = false;
                }

                // Fires only for an accepted move, with data indexes.
                if (FOnColumnMoved != null)
                    FOnColumnMoved(this, FromIndex, ToIndex);
            }

        }
    }


    protected internal TRect CalcTitleRect(TXColumn Col, int ARow, ref TXColumn MasterCol)
    {
        TRect result = new TRect();
        TGridDrawInfo Info = new TGridDrawInfo();
        int I = 0;
        int DataCol = 0;
        int Span = 0;
        bool DoRightToLeft = false;
        // MasterCol is returned through the ref parameter. When it is null, an empty rectangle is
        // returned.
        MasterCol = ColumnAtDepth(Col, ARow);
        if (MasterCol != null)
        {
            DataCol = DataToRawColumn(MasterCol.Index);
            // The rectangle starts at the master's own cell when that cell is scrolled into view
            // or lies in the indicator and fixed area. In that case the master's Depth is the row
            // passed to CellRect.
            if (DataCol >= LeftCol || DataCol < FIndicatorOffset + FFixedCols)
                Span = MasterCol.Depth();
             else {
                // The master has scrolled off the left, so the rectangle starts at LeftCol
                // instead. The row is the smaller of ARow and Col's depth; for example, depth 3 at
                // ARow 1 gives row 1.
                DataCol = LeftCol;
                if (Col.Depth() > ARow)
                    Span = ARow;
                 else
                    Span = Col.Depth();
            }

            result = CellRect(DataCol, Span);
            DoRightToLeft = this.UseRightToLeftAlignment() && Canvas.CanvasOrientation == TCanvasOrientation.coLeftToRight;
            // Walks right from Col across consecutive columns that share the same master at this
            // title row, stopping at the first one that does not. Left to right, it keeps the
            // largest Right. With right-to-left alignment on a left-to-right canvas, it takes each
            // later column's Left instead, because the span grows leftwards.
            for (I = Col.Index; I <= Columns.Count - 1; I++)
            {
                if (object.Equals(ColumnAtDepth(Columns[I], ARow), MasterCol) == false)
                    break;
                if (DoRightToLeft == false)
                {
                    Span = CellRect(DataToRawColumn(I), ARow).Right;
                    result.Right = Unit.Max(result.Right, Span);
                }
                 else {
                    Span = CellRect(DataToRawColumn(I), ARow).Left;
                    result.Left = Span;
                }

            }

            Span = Col.Depth();
            // A collapsed master with a title shallower than this row has its bottom pushed down
            // to the fixed boundary minus the line width, so the title reaches the first data row.
            if (MasterCol.Expanded == false && Span <= ARow && Span < FixedRows - 1)
            {
                CalcFixedInfo(ref Info);
                result.Bottom = Info.Vert.FixedBoundary - Info.Vert.EffectiveLineWidth;
            }

        }

        return result;
    }


    protected internal virtual void ColEnter()
    {
        // The IME settings are updated before OnColEnter runs, so the handler already sees them
        // for the new column.
        UpdateIme();
        if (FOnColEnter != null)
            FOnColEnter(this);
    }


    protected internal virtual void ColExit()
    {
        if (FOnColExit != null)
            FOnColExit(this);
    }


    /// <summary>
    /// Widths dragged in the grid go back into the showing columns (as base widths while
    /// stretching), so the next layout keeps them; OnColumnResize reports a change. The layout
    /// lock keeps the widths that a layout itself pushes into the grid from coming back here.
    /// </summary>
    protected internal override void ColWidthsChanged()
    {
        bool Resized = false;
        base.ColWidthsChanged();
        if (AcquireLayoutLock())
        {
            try
            {
                // The changed columns are collected before any is rebased: rebasing one while
                // stretched stretches the grid again, which changes the later columns' widths.
                var Changed = new System.Collections.Generic.List<(TXColumn Column, int Width)>();
                // Starts past the indicator column. The end is capped by both ColCount and the
                // collection size, so no raw column without a matching TXColumn is read. For
                // example, with an offset of 1, ColCount 6 and 4 columns, raw columns 1 to 4 are
                // checked.
                for (int I = FIndicatorOffset; I <= Unit.Min(ColCount, FColumns.Count + FIndicatorOffset) - 1; I++)
                {
                    TXColumn Column = FColumns[RawToDataColumn(I)];
                    // Only showing columns are taken, and only when the grid width is non-negative
                    // and actually differs from the column's width.
                    if (Column.Showing && base.get_ColWidths(I) >= 0 && base.get_ColWidths(I) != Column.Width)
                        Changed.Add((Column, base.get_ColWidths(I)));
                }
                foreach (var C in Changed)
                {
                    C.Column.WidthBase = C.Width;
                    Resized = true;
                }
            }
            finally {
                EndLayout();
            }
            // Fires after EndLayout, so the handler sees the grid already laid out with the new
            // base widths.
            if (Resized && FOnColumnResize != null)
                FOnColumnResize(this);
        }
    }


    /// <summary>
    /// Factory for the column collection, virtual so another column collection can be supplied. The
    /// factories that follow create the in-place editor, data link, grid style and scroll
    /// properties in the same way.
    /// </summary>
    protected internal virtual TXDBGridColumns CreateColumns()
    {
        return new TXDBGridColumns(this, TXColumn.MetaTXColumn.Instance);
    }


    protected override TInplaceEdit CreateEditor()
    {
        return new TXDBGridInplaceEdit(this);
    }


    protected internal virtual TXGridDataLink CreateDataLink()
    {
        return new TXGridDataLink(this);
    }


    protected internal virtual TXGridStyle CreateGridStyle()
    {
        return new TXGridStyle(this);
    }


    protected internal virtual TXScrollProp CreateScrollProp()
    {
        return new TXScrollProp(this);
    }


    protected override void CreateWnd()
    {
        // The update lock is held across base.CreateWnd and released even if window creation
        // throws.
        BeginUpdate();
        try
        {
            base.CreateWnd();
        }
        finally {
            EndUpdate();
        }

        // Runs once the window exists. FFlatSBInit is set only after the flat scroll bar mode, row
        // count and active state are updated, and before the scroll bars themselves are updated.
        UpdateFlatSBMode();
        UpdateRowCount();
        UpdateActive();
        FFlatSBInit = true;
        UpdateScrollBar();
        UpdateHorzFlatSB();
        // Captures the IME name and mode the window starts with.
        FOriginalImeName = ImeName;
        FOriginalImeMode = ImeMode;
    }


    protected internal int DataToRawColumn(int ACol)
    {
        // For example, with FIndicatorOffset 1, data column 0 is raw column 1. With no indicator,
        // the two numberings match.
        return ACol + FIndicatorOffset;
    }


    protected internal void DeferLayout()
    {
        tagMSG Message = new tagMSG();
        // cm_DeferLayout is posted only if one is not already queued for this handle. Repeated calls
        // therefore give a single deferred layout. The current layout is cancelled every time.
        if (HandleAllocated() && Borland.Vcl.Windows.Unit.PeekMessage(out Message, Handle, Unit.cm_DeferLayout, Unit.cm_DeferLayout, 0) == false)
            Borland.Vcl.Windows.Unit.PostMessage(Handle, Unit.cm_DeferLayout, 0, 0);
        // CancelLayout drops a level the caller is expected to hold. With no handle, nothing is
        // posted but the level is still dropped.
        CancelLayout();
    }


    protected internal virtual void DefineFieldMap()
    {
        int I = 0;
        TField TmpField = null;
        // With customized columns, the map is sparse and gets one mapping per column, in column
        // order, by the column's FieldName.
        if (FColumns.State == TDBGridColumnsState.csCustomized)
        {
            DataLink.SparseMap = true;
            for (I = 0; I <= FColumns.Count - 1; I++)
                FDataLink.AddMapping(FColumns[I].FieldName);
        }
         else {
            // Otherwise only fields marked Visible are mapped, by FullName, in the dataset's
            // FieldList order. This branch reads DataLink.DataSet without a null test, so it needs
            // a dataset.
            DataLink.SparseMap = false;
            TDataSet UseDataSet = DataLink.DataSet;
            for (I = 0; I <= UseDataSet.FieldList.Count - 1; I++)
            {
                TmpField = UseDataSet.FieldList.get_Fields(I);
                if (TmpField.Visible)
                    DataLink.AddMapping(TmpField.FullName);
            }

        }

    }


    protected override void DefineProperties(TFiler Filer)
    {
        TDBGridColumnsState persState = Columns.State;
        bool shouldPersist = false;
        // With no ancestor, Columns is written only when customized. With an ancestor, it is
        // written when the two states differ, or when both are customized and the collections
        // differ. For example, a default ancestor and a customized descendant always write
        // Columns.
        if (Filer.Ancestor == null)
            shouldPersist = persState == TDBGridColumnsState.csCustomized;
         else if (persState != (Filer.Ancestor as TXCustomDBGrid).Columns.State)
            shouldPersist = true;
         else if (persState != TDBGridColumnsState.csCustomized || Borland.Vcl.Classes.Unit.CollectionsEqual(Columns, (Filer.Ancestor as
        TXCustomDBGrid).Columns, this, Filer.Ancestor as TXCustomDBGrid))
            shouldPersist = false;
         else
            shouldPersist = true;
        Filer.DefineProperty("Columns", ReadColumns, WriteColumns, shouldPersist);
        // OrderFields is written only when it is non-empty.
        Filer.DefineProperty("OrderFields", ReadOrderFields, WriteOrderFields, string.IsNullOrEmpty(OrderFields) == false);
    }


    protected override bool DoMouseWheelDown(TShiftState Shift, TPoint MousePos)
    {
        bool result = false;
        TDataSet DataSet = null;
        // An OnMouseWheelDown handler can take over the wheel by setting the result to true, which
        // skips the dataset move below.
        FHintPause = 0;
        if (OnMouseWheelDown != null)
            OnMouseWheelDown(this, Shift, MousePos, ref result);
        if (result == false && FDataLink.Active == true)
        {
            DataSet = FDataLink.DataSet;
            // An untouched insert row (dataset and link both unmodified) is cancelled instead of
            // scrolled, but only when the link is not at Eof.
            if (DataSet.State == TDataSetState.dsInsert && DataSet.Modified == false && FDataLink.FModified == false)
            {
                if (FDataLink.Eof == false)
                    DataSet.Cancel();
            }
             else {
                // CheckBrowseMode takes the dataset out of edit or insert state before moving. The
                // editor is hidden and position updates are disabled while the record moves.
                DataSet.CheckBrowseMode();
                HideEditor();
                DisablePosition();
                try
                {
                    // MoveBy returns the rows actually moved, which may be fewer than asked near
                    // the end. For example, FRecNumber 10 with three rows asked but two available
                    // gives 12.
                    SetupRecNumber(FRecNumber + FDataLink.MoveBy(MouseWheelScrollRows()));
                }
                finally {
                    // Re-enabled in finally, and the editor is shown again when dgAlwaysShowEditor
                    // is set, even if the move threw.
                    EnablePosition(true);
                    if ((Options & TXDBGridOptions.dgAlwaysShowEditor) != 0)
                        ShowEditor();
                }
            }

        }

        // The wheel is reported as handled in every case, whether or not a handler or the dataset
        // used it.
        result = true;
        return result;
    }


    protected override bool DoMouseWheelUp(TShiftState Shift, TPoint MousePos)
    {
        bool result = false;
        TDataSet DataSet = null;
        FHintPause = 0;
        if (OnMouseWheelUp != null)
            OnMouseWheelUp(this, Shift, MousePos, ref result);
        if (result == false && FDataLink.Active == true)
        {
            DataSet = FDataLink.DataSet;
            // Here the untouched insert row is cancelled only when the link is at Eof; otherwise
            // the record moves back by the wheel row count.
            if (DataSet.State == TDataSetState.dsInsert && DataSet.Modified == false && FDataLink.FModified ==
            false && FDataLink.Eof)
                DataSet.Cancel();
             else {
                DataSet.CheckBrowseMode();
                HideEditor();
                DisablePosition();
                try
                {
                    // The negated count moves backwards, and the rows actually moved are added to
                    // FRecNumber.
                    SetupRecNumber(FRecNumber + FDataLink.MoveBy(-MouseWheelScrollRows()));
                }
                finally {
                    EnablePosition(true);
                    if ((Options & TXDBGridOptions.dgAlwaysShowEditor) != 0)
                        ShowEditor();
                }
            }

        }

        result = true;
        return result;
    }


    protected override void DrawCell(int ACol, int ARow, TRect ARect, TGridDrawState AState)
    {
        DrawFixedCellContext Context = default(DrawFixedCellContext);
        Context.AState = AState;
        Context.ARect = ARect;
        Context.ARow = ARow;
        Context.ACol = ACol;
        int OldRow = 0;
        int ImageIndex = 0;
        string S = "";
        bool MultiSelected = false;
        bool Marked = false;
        TBitmap Data = null;
        TGraphic Picture = null;
        MarshalByRefObject Graphic = null;
        TColor CellColor;
        TXColumn Column = null;
        TCanvas Canvas = base.Canvas;
        bool OrientationSwapped = false;
        // While the component is loading, cells are only filled with the grid colour and no column
        // or data is read.
        if ((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) != 0)
        {
            Canvas.Brush.Color = Color;
            Canvas.FillRect(Context.ARect);
        }
         else {
            // FPaintCell keeps the raw coordinates before they are converted to data coordinates
            // below.
            FPaintCell.X = Context.ACol;
            FPaintCell.Y = Context.ARow;
            // For example, with FTitleOffset 2 and FIndicatorOffset 1, raw cell (0,0) becomes
            // (-1,-2), the top-left corner, and raw cell (1,2) becomes data column 0, record row
            // 0.
            Context.ARow = Context.ARow - FTitleOffset;
            Context.ACol = Context.ACol - FIndicatorOffset;
            // With more than one title row, each corner cell is stretched from the top down to the
            // title height, so the filler covers all title rows.
            if (FTitleOffset > 1 && Context.ARow < 0 && Context.ACol < 0)
            {
                Context.ARect.Top = 0;
                Context.ARect.Bottom = TitleHeight - RowLineWidth;
            }

            Context.BR_Shift = false;
            Context.IsThemed = false;
            // Only fixed cells with both column and row lines are shrunk by one pixel, get their
            // frame flags from FFixedStyle, and may be themed. All other cells use a text offset
            // of 2 and no themed frame.
            if ((Context.AState & TGridDrawState.gdFixed) != 0 && (Options & (TXDBGridOptions.dgColLines | TXDBGridOptions.dgRowLines)) == (TXDBGridOptions.dgColLines | TXDBGridOptions.dgRowLines))
            {
                Borland.Vcl.Windows.Unit.InflateRect(ref Context.ARect, -1, -1);
                Context.FrameOffs = 1;
                switch (FFixedStyle)
                {
                    case TFixedStyle.fsFlat:
                    case TFixedStyle.fsMild:
                        Context.TL_Flags = 4096;
                        break;
                    default:
                        Context.TL_Flags = 0;
                        break;
                }
                Context.BR_Flags = 16384 * (FFixedStyle >= TFixedStyle.fsFlat ? 1 : 0);
                Context.BR_Shift = FFixedStyle >= TFixedStyle.fsSoft;
                Context.IsThemed = IsGridThemed();
                Context.FirstRow = true;
            }
             else
                Context.FrameOffs = 2;
            // FixFrame applies to fixed cells on a right-to-left canvas with Ctl3D or no border,
            // column lines on, and no theme. It moves the indicator column's left edge in by one
            // pixel.
            Context.FixFrame = Canvas.CanvasOrientation == TCanvasOrientation.coRightToLeft && (Context.AState & TGridDrawState.gdFixed)
            != 0 && (Ctl3D || BorderStyle == TBorderStyle.bsNone) && (Options & TXDBGridOptions.dgColLines) != 0
            && Context.IsThemed == false;
            if (Context.FixFrame && Context.ACol == -FIndicatorOffset)
                Context.ARect.Left = Context.ARect.Left + 1;
            // Indicator column: title rows use FillerColor and data rows use FixedColor.
            if ((Context.AState & TGridDrawState.gdFixed) != 0 && Context.ACol < 0)
            {
                if (Context.ARow < 0)
                    Canvas.Brush.Color = FillerColor;
                 else
                    Canvas.Brush.Color = FixedColor;
                if (Context.IsThemed)
                    DrawThemedFrame(ref Context, this, Canvas, Context.ARect, null, true);
                 else
                    Canvas.FillRect(Context.ARect);
                if (Context.ARow < 0)
                {
                    // While the filler is pressed and no column is tracked, the image is shifted
                    // by one pixel through OffsetRectUnlessThemed and shifted back afterwards.
                    if (FPressed && FTrackCol == null)
                        OffsetRectUnlessThemed(ref Context, ref Context.ARect, 1, 1);
                    // FFillerIndex of 0 or more picks from FTitleImages when in range. Below -1 it
                    // picks indicator image |FFillerIndex| - 2, so -3 gives image 1. -1 draws
                    // nothing. Images are centred by halving sums with a shift.
                    if (FFillerIndex > -1 && FTitleImages != null && FFillerIndex < FTitleImages.Count)
                        Unit.DrawImages(FTitleImages, Canvas, Context.ARect, ((Context.ARect.Left + Context.ARect.Right) >>> 1)
                        - ((FTitleImages.Width) >>> 1), ((Context.ARect.Top + Context.ARect.Bottom) >>> 1) - ((FTitleImages.Height)
                        >>> 1), FFillerIndex, false, Context.IsThemed);
                     else if (FFillerIndex < -1 && Math.Abs(FFillerIndex) - 2 < Indicators.Count)
                        Unit.DrawImages(Indicators, Canvas, Context.ARect, ((Context.ARect.Left + Context.ARect.Right) >>>
                        1) - ((Indicators.Width) >>> 1), ((Context.ARect.Top + Context.ARect.Bottom) >>> 1) - ((Indicators.Height)
                        >>> 1), Math.Abs(FFillerIndex) - 2, (Math.Abs(FFillerIndex) - 2) <= Unit.iiMenu, Context.IsThemed);
                    if (FPressed && FTrackCol == null)
                        OffsetRectUnlessThemed(ref Context, ref Context.ARect, -1, -1);
                }

                if (DataLink != null && DataLink.Active && Context.ARow >= 0)
                {
                    // ActiveRecord is moved to the painted row so the selection and anchor checks
                    // see that record. FRowNumber holds the offset from the real current record;
                    // for example, current 3 and painted 5 give 2. Both are restored in finally.
                    OldRow = FDataLink.ActiveRecord;
                    try
                    {
                        FDataLink.ActiveRecord = Context.ARow;
                        FRowNumber = Context.ARow - OldRow;
                        MultiSelected = IsCurrentRowSelected(this);
                        Marked = IsCurrentRowAnchor(this);
                    }
                    finally {
                        FDataLink.ActiveRecord = OldRow;
                        FRowNumber = 0;
                    }

                    // The current row shows an edit, insert or arrow image by dataset state, with
                    // a multi-arrow in browse when multi-selected. Other rows show a multi-dot or
                    // nothing. With no dataset, the arrow stays.
                    ImageIndex = Unit.iiArrow;
                    if (FDataLink.DataSet != null)
                    {
                        if (Context.ARow == FDataLink.ActiveRecord)
                        {
                            switch (FDataLink.DataSet.State)
                            {
                                case TDataSetState.dsEdit:
                                    ImageIndex = Unit.iiEdit;
                                    break;
                                case TDataSetState.dsInsert:
                                    ImageIndex = Unit.iiInsert;
                                    break;
                                case TDataSetState.dsBrowse:
                                    if (MultiSelected)
                                        ImageIndex = Unit.iiMultiArrow;
                                    break;
                            }
                        }
                         else if (MultiSelected)
                            ImageIndex = Unit.iiMultiDot;
                         else
                            ImageIndex = Unit.iiClear;
                    }

                    // The anchor row upgrades a blank image to the anchor image and a multi-dot to
                    // the multi-anchor image.
                    if (Marked)
                    {
                        if (ImageIndex == Unit.iiClear)
                            ImageIndex = Unit.iiAnchor;
                         else if (ImageIndex == Unit.iiMultiDot)
                            ImageIndex = Unit.iiMultiAnchor;
                    }

                    OldRow = FDataLink.ActiveRecord;
                    try
                    {
                        // The record is moved again so an OnCalcImageIndex handler can read the
                        // painted row's fields.
                        FDataLink.ActiveRecord = Context.ARow;
                        FRowNumber = Context.ARow - OldRow;
                        CalcImageIndex(null, ref ImageIndex);
                    }
                    finally {
                        FDataLink.ActiveRecord = OldRow;
                        FRowNumber = 0;
                    }

                    // Drawn only when dgIndicatorMarkOff is off and the index is in range, so a
                    // handler can hide the mark with a negative index.
                    if ((Options & TXDBGridOptions.dgIndicatorMarkOff) == 0 && ImageIndex >= 0 && ImageIndex < Indicators.Count)
                        Unit.DrawImages(Indicators, Canvas, Context.ARect, ((Context.ARect.Left + Context.ARect.Right) >>>
                        1) - ((Indicators.Width) >>> 1), ((Context.ARect.Top + Context.ARect.Bottom) >>> 1) - ((Indicators.Height)
                        >>> 1), ImageIndex, (ImageIndex <= Unit.iiMenu), Context.IsThemed);
                    // FSelRow records the raw row of the current record as it is painted.
                    if (Context.ARow == FDataLink.ActiveRecord)
                        FSelRow = (Context.ARow + FTitleOffset);
                }

            }
             else {
                Column = Columns[Context.ACol];
                // Hidden columns paint nothing, and they also skip the DrawFixedFrame call at the
                // end.
                if (Column.Showing == false) return;
                // Both branches use the column font; only data cells take the column colour, while
                // fixed cells use FixedColor.
                if ((Context.AState & TGridDrawState.gdFixed) == 0)
                {
                    Canvas.Font = Column.Font;
                    Canvas.Brush.Color = Column.Color;
                }
                 else {
                    Canvas.Font = Column.Font;
                    Canvas.Brush.Color = FixedColor;
                }

                if (Context.ARow >= 0 & Context.IsThemed)
                    DrawThemedFrame(ref Context, this, base.Canvas, Context.ARect, null, false);
                // Title rows go to DrawTitleCell with the raw title row restored. With no active
                // link, data cells are just filled, or left to the themed frame.
                if (Context.ARow < 0)
                    DrawTitleCell(ref Context, this, Context.ACol, Context.ARow + FTitleOffset, Column, ref Context.AState);
                 else if (FDataLink == null || FDataLink.Active == false)
                {
                    if (Context.IsThemed == false)
                        Canvas.FillRect(Context.ARect);
                }
                 else {
                    OrientationSwapped = false;
                    // The double negation reduces to SuppressRTL on a right-to-left canvas. The
                    // swap is undone in the outer finally.
                    if ((Column.SuppressRTL == false || Canvas.CanvasOrientation != TCanvasOrientation.coRightToLeft)
                        == false)
                        OrientationSwapped = true;
                    if (OrientationSwapped)
                        SwapOrientation(this, ref Context.ARect, false);
                    try
                    {
                        OldRow = FDataLink.ActiveRecord;
                        try
                        {
                            FDataLink.ActiveRecord = Context.ARow;
                            FRowNumber = Context.ARow - OldRow;
                            // Memo fields with ShowBlob use the full AsString text, other fields
                            // use DisplayText, and columns without a field start from an empty
                            // string. ColGetText gets the final say in every case.
                            if (Column.Field != null)
                            {
                                if (Column.ShowBlob && (Column.Field.DataType == TFieldType.ftMemo || Column.Field.DataType == TFieldType.ftFmtMemo))
                                    S = ColGetText(Column, Column.Field.AsString, TTextKind.tkDisplay);
                                 else
                                    S = ColGetText(Column, Column.Field.DisplayText, TTextKind.tkDisplay);
                            }
                             else
                                S = ColGetText(Column, "", TTextKind.tkDisplay);
                            // Highlighted cells take the system highlight colours. Otherwise
                            // non-fixed cells on the real current record (ARow equals OldRow) take
                            // SelectRowColor, and odd rows take StripeColor when striping is on.
                            // clDefault defers to the matching Default...Color method, and clNone
                            // turns a colour off.
                            FHighlight = HighlightCell(Context.ACol, Context.ARow, S, Context.AState);
                            if (FHighlight)
                            {
                                Canvas.Brush.Color = Borland.Vcl.Graphics.Unit.clHighlight;
                                Canvas.Font.Color = Borland.Vcl.Graphics.Unit.clHighlightText;
                            }
                             else if ((Context.AState & TGridDrawState.gdFixed) == 0)
                                if (SelectRowColor != Borland.Vcl.Graphics.Unit.clNone && Context.ARow == OldRow)
                                    if (SelectRowColor != Borland.Vcl.Graphics.Unit.clDefault)
                                        Canvas.Brush.Color = SelectRowColor;
                                     else
                                        Canvas.Brush.Color = DefaultSelectRowColor();
                                 else if (StripeColor != Borland.Vcl.Graphics.Unit.clNone)
                                {
                                    if ((Context.ARow & 1) != 0)
                                        if (StripeColor != Borland.Vcl.Graphics.Unit.clDefault)
                                            Canvas.Brush.Color = StripeColor;
                                         else
                                            Canvas.Brush.Color = DefaultStripeColor();
                                     else
                                        Canvas.Brush.Color = Color;
                                    // After striping, one exact RGB brush value is replaced with
                                    // another fixed colour. The same replacement follows the
                                    // striping in the highlight branch further down.
                                    if (Borland.Vcl.Graphics.Unit.ColorToRGB(Canvas.Brush.Color) == 12632256)
                                        Canvas.Brush.Color = ((TColor) 15263976);
                                }

                            // When DrawEnabled() is false, the text is drawn in the system grey
                            // text colour.
                            if (DrawEnabled() == false)
                                Canvas.Font.Color = Borland.Vcl.Graphics.Unit.clGrayText;
                            // FSelections is rebuilt for each cell and passed to PaintColumnCell,
                            // which can change the brush color through CellColor.
                            FSelections = 0;
                            // A cell counts as selected only when it has gdSelected, the selection
                            // is always shown or the grid is focused, and either no update lock is
                            // held or dgRowSelect is on.
                            if ((Context.AState & TGridDrawState.gdSelected) != 0)
                                if ((Options & TXDBGridOptions.dgAlwaysShowSelection) != 0 || this.Focused())
                                    if (UpdateLock == 0 || (Options & TXDBGridOptions.dgRowSelect) != 0)
                                        FSelections |= TSelections.slCellSelected;
                            if (Context.ARow == OldRow)
                                FSelections |= TSelections.slRowSelected;
                            if (IsCurrentRowSelected(this))
                                FSelections |= TSelections.slMultiSelected;
                            if ((Context.AState & TGridDrawState.gdFixed) != 0)
                                FSelections |= TSelections.slCellFixed;
                            if (StripeColor != Borland.Vcl.Graphics.Unit.clNone && (Context.ARow & 1) != 0)
                                FSelections |= TSelections.slRowStriped;
                            // A highlighted cell on a multi-selected row is recoloured: the
                            // current row takes SelectRowColor, and other rows take
                            // SelectionColor.
                            if (FHighlight && (FSelections & TSelections.slMultiSelected) != 0)
                                if (SelectRowColor != Borland.Vcl.Graphics.Unit.clNone && Context.ARow == OldRow)
                                    if (SelectRowColor != Borland.Vcl.Graphics.Unit.clDefault)
                                        Canvas.Brush.Color = SelectRowColor;
                                     else
                                        Canvas.Brush.Color = DefaultSelectRowColor();
                                 else if (SelectionColor != Borland.Vcl.Graphics.Unit.clNone)
                                    if (SelectionColor != Borland.Vcl.Graphics.Unit.clDefault)
                                        Canvas.Brush.Color = SelectionColor;
                                     else
                                        Canvas.Brush.Color = DefaultSelectionColor();
                            // A highlighted selected cell takes SelectCellColor. If that is clNone
                            // and the row is not multi-selected, the brush falls back to the row,
                            // stripe or column colour and the font to the column's font colour.
                            // For example, with no stripes and not the current row, the cell gets
                            // Column.Color.
                            if (FHighlight && (FSelections & TSelections.slCellSelected) != 0)
                                if (SelectCellColor != Borland.Vcl.Graphics.Unit.clNone)
                                    if (SelectCellColor != Borland.Vcl.Graphics.Unit.clDefault)
                                        Canvas.Brush.Color = SelectCellColor;
                                     else
                                        Canvas.Brush.Color = DefaultSelectCellColor();
                                 else if ((FSelections & TSelections.slMultiSelected) == 0)
                                {
                                    if (SelectRowColor != Borland.Vcl.Graphics.Unit.clNone && Context.ARow == OldRow)
                                        if (SelectRowColor != Borland.Vcl.Graphics.Unit.clDefault)
                                            Canvas.Brush.Color = SelectRowColor;
                                         else
                                            Canvas.Brush.Color = DefaultSelectRowColor();
                                     else if (StripeColor != Borland.Vcl.Graphics.Unit.clNone)
                                    {
                                        if ((Context.ARow & 1) != 0)
                                            if (StripeColor != Borland.Vcl.Graphics.Unit.clDefault)
                                                Canvas.Brush.Color = StripeColor;
                                             else
                                                Canvas.Brush.Color = DefaultStripeColor();
                                         else
                                            Canvas.Brush.Color = Color;
                                        if (Borland.Vcl.Graphics.Unit.ColorToRGB(Canvas.Brush.Color) == 12632256)
                                            Canvas.Brush.Color = ((TColor) 15263976);
                                    }
                                     else
                                        Canvas.Brush.Color = Column.Color;
                                    Canvas.Font.Color = Column.Font.Color;
                                }

                            if (FDefaultDrawing)
                            {
                                Data = null;
                                Picture = null;
                                try
                                {
                                    // The image comes from the column's Images, via GetImageIndex
                                    // and then the OnCalcImageIndex handler. Failing that it comes
                                    // from the check box, and then from the blob graphic when
                                    // ShowBlob is set.
                                    if (Column.Images == null)
                                        Graphic = null;
                                     else {
                                        ImageIndex = Column.GetImageIndex();
                                        CalcImageIndex(Column, ref ImageIndex);
                                        Graphic = Column.GetImage(ImageIndex, ref Data);
                                    }

                                    if (Graphic == null)
                                        if (Column.CheckBox)
                                            Graphic = Column.GetCheckBoxImage(ref Data);
                                         else if (Column.ShowBlob)
                                            Graphic = Column.GetGraphicImage(ref Picture);
                                         else
                                            Graphic = null;
                                    // CellColor lets PaintColumnCell change the brush colour, and
                                    // the result is written back to the canvas.
                                    CellColor = Canvas.Brush.Color;
                                    PaintColumnCell(Context.ARect, Context.ACol, Column, FHighlight, FSelections, ref CellColor, Canvas.Font,
                                    ref Graphic);
                                    Canvas.Brush.Color = CellColor;
                                    if (Graphic != null)
                                    {
                                        Unit.DrawImage(Canvas, Context.ARect, Graphic, Column.Alignment, UseRightToLeftAlignmentForField(Column.Field,
                                        Column.Alignment) && Column.SuppressRTL == false, Column.VAlignment, Column.ImageDraw, Column.ImageOffsetX, Column.ImageOffsetY, Column.QuickDraw, Column.Transparent, Context.IsThemed);
                                    }

                                    // A clear brush keeps the text from erasing a wallpaper image
                                    // or the themed background. Text is written only when there is
                                    // no graphic or the graphic is wallpaper.
                                    if ((Graphic != null && Column.Wallpaper) || Context.IsThemed)
                                        Canvas.Brush.Style = TBrushStyle.bsClear;
                                    if (Graphic == null || Column.Wallpaper)
                                        Unit.WriteText(Canvas, Context.ARect, Context.FrameOffs, Context.FrameOffs, S, Column.Alignment,
                                        UseRightToLeftAlignmentForField(Column.Field, Column.Alignment) && Column.SuppressRTL == false,
                                        Column.Ellipsis, Column.WordWrap, Column.VAlignment);
                                }
                                finally {
                                    // Data and Picture are filled through the ref parameters and
                                    // freed here even if drawing throws.
                                    if (Data != null) Data.Free();
                                    if (Picture != null) Picture.Free();
                                }

                            }

                            // DrawDataCell is raised only while the columns are in the default
                            // state, but DrawColumnCell is raised always. Both run whether or not
                            // default drawing is on, and while ActiveRecord still points at the
                            // painted row.
                            if (Columns.State == TDBGridColumnsState.csDefault)
                                DrawDataCell(Context.ARect, Column.Field, Context.AState);
                            DrawColumnCell(Context.ARect, Context.ACol, Column, Context.AState);
                        }
                        finally {
                            FDataLink.ActiveRecord = OldRow;
                            FRowNumber = 0;
                        }

                    }
                    finally {
                        if (OrientationSwapped)
                            SwapOrientation(this, ref Context.ARect, true);
                    }

                    // The focus rectangle needs default drawing, a selected cell, focus or
                    // always-show selection, run time, no row select, no update lock, and this
                    // grid being the parent form's active control.
                    if (FDefaultDrawing && (Context.AState & TGridDrawState.gdSelected) != 0)
                        if ((Options & TXDBGridOptions.dgAlwaysShowSelection) != 0 || this.Focused())
                            if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0 && (Options & TXDBGridOptions.dgRowSelect) == 0
                            && UpdateLock == 0 && object.Equals(Borland.Vcl.Forms.Unit.ValidParentForm(this, true).ActiveControl, this))
                                switch (FocusRectStyle())
                                {
                                    case TFocusRect.frDefault:
                                        Borland.Vcl.Windows.Unit.DrawFocusRect(Canvas.Handle, ref Context.ARect);
                                        break;
                                    case TFocusRect.frGray:
                                        Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref Context.ARect, BDR_SUNKENINNER, BF_TOPLEFT);
                                        Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref Context.ARect, BDR_RAISEDOUTER, BF_BOTTOMRIGHT);
                                        break;
                                    case TFocusRect.frMild:
                                        Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref Context.ARect, BDR_SUNKENOUTER, BF_TOPLEFT);
                                        Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref Context.ARect, BDR_RAISEDINNER, BF_BOTTOMRIGHT);
                                        break;
                                }
                }

            }
            // Runs for every cell that reaches it, the indicator, filler and title cells included.
            DrawFixedFrame(this, ref Context, Canvas, ref Context.ARect, null, true);
        }
    }


    protected internal virtual void DrawDataCell([In] TRect Rect, TField Field, TGridDrawState State)
    {
        if (FOnDrawDataCell != null)
            FOnDrawDataCell(this, Rect, Field, State);
    }


    protected internal virtual void DrawColumnCell([In] TRect Rect, int DataCol, TXColumn Column, TGridDrawState State)
    {
        if (FOnDrawColumnCell != null)
            FOnDrawColumnCell(this, Rect, DataCol, Column, State);
    }


    protected internal virtual void EditButtonClick()
    {
        if (FOnEditButtonClick != null)
            FOnEditButtonClick(this);
         else
            ShowPopupEditor(Columns[SelectedIndex], int.MinValue, int.MinValue);
    }


    protected internal void EndLayout()
    {
        // For example, after two BeginLayout calls, the first EndLayout only drops FLayoutLock
        // from 2 to 1. The second runs InternalLayout and releases the column updates.
        if (FLayoutLock > 0)
            try
            {
                try
                {
                    if (FLayoutLock == 1)
                        InternalLayout();
                }
                finally {
                    // Released in finally, so the column collection leaves update mode even if
                    // InternalLayout throws.
                    if (FLayoutLock == 1) FColumns.EndUpdate();
                }

            }
            finally {
                // Checked as 1 before this decrement, so the layout runs and the columns are
                // released while this is still the outermost level.
                FLayoutLock--;
                EndUpdate();
            }

    }


    protected internal void EndUpdate()
    {
        // Clamped at zero, so extra calls do nothing.
        if (FUpdateLock > 0) FUpdateLock--;
    }


    protected internal virtual void ExpandClick(TXColumn Column)
    {
        if (Column != null)
        {
            // cesNone does nothing, and cesAuto flips Expanded without raising OnExpandClick. With
            // a drop-down style, the event is raised only when DropDownMenu returns false. Any
            // other style goes straight to the event.
            switch (Column.ExpandStyle)
            {
                case TXColumnExpandStyle.cesNone:
                    return;
                case TXColumnExpandStyle.cesAuto:
                    Column.Expanded = Column.Expanded == false ? true : false;
                    return;
                case TXColumnExpandStyle.cesDropDownMenu:
                    if (DropDownMenu(Column, true, null))
                        return;
                    break;
            }
            if (FOnExpandClick != null)
                FOnExpandClick(Column);
        }
    }


    protected internal virtual void FillerClick()
    {
        // The filler pop-up menu opens only when one is assigned and FillerIndex is -7; otherwise
        // OnFillerClick is raised.
        if (FillerPopupMenu != null && FillerIndex == -7)
            DropDownMenu(null, true, null);
        else if (FOnFillerClick != null)
            FOnFillerClick(this);
    }


    protected internal virtual TFocusRect FocusRectStyle()
    {
        // frAuto resolves to frDefault here; any other setting is used as it is.
        if (FFocusRect != TFocusRect.frAuto)
            return FFocusRect;
        return TFocusRect.frDefault;
    }


    protected internal TRect FullTitleRect(TXColumn Col, int ARow, ref TXColumn MasterCol)
    {
        int I = 0;
        int DataCol = 0;
        int FullWidth = 0;
        TRect result = new TRect();
        // Expects CalcTitleRect to find a master column, because MasterCol is read without a null
        // test.
        result = CalcTitleRect(Col, ARow, ref MasterCol);
        if (MasterCol.Expanded)
        {
            // An expanded master is widened to its ExpandWidth less one line.
            FullWidth = MasterCol.ExpandWidth - ColLineWidth;
            if (result.Right - result.Left < FullWidth)
            {
                // When the master is not fixed, Left is moved back over the columns scrolled off
                // between the master and the first visible column. For example, with the master at
                // data index 2 and first visible data column 5, the widths plus lines of columns 4
                // and 3 are subtracted.
                if (MasterCol.Index >= FixedCols)
                {
                    I = MasterCol.Index + 1;
                    for (DataCol = RawToDataColumn(LeftCol) - 1; DataCol >= I; DataCol--)
                        result.Left = result.Left - (FColumns[DataCol].Width + ColLineWidth);
                }

                result.Right = result.Left + FullWidth;
            }

        }
         else if (result.Right - result.Left < MasterCol.Width)
            result.Right = result.Left + MasterCol.Width;
        // The height is raised to at least this title row's height.
        if (result.Bottom - result.Top < get_RowHeights(ARow))
            result.Bottom = result.Top + get_RowHeights(ARow);
        return result;
    }


    protected internal TField GetColField(int DataCol)
    {
        TField result = null;
        // Returns null for a negative or too-large index, or while the link is inactive. The range
        // is tested before Columns is indexed.
        if (DataCol >= 0 && FDataLink.Active && DataCol < Columns.Count)
            result = Columns[DataCol].Field;
        return result;
    }
    }
}
