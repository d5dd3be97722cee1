/*
 * Handles the data grid's keyboard and mouse input, and answers the in-place editor's queries
 * about text, mask, length and style. The key and mouse handlers record the latest shift state.
 * They turn input into record moves on FDataLink, column moves, bookmark selection changes and
 * click events, and pass the rest to the base grid. GetEditStyle also sets the editor's DataEditor
 * kind as a side effect. The Invalidate helpers repaint rows, titles, tiles, the border and the
 * scroll-bar corner. CalcSizingState and MouseDown store tracking state (FSizingCol, FTracked,
 * FTrackCol, FTrackCell), which MouseMove and MouseUp then read, so a press must come before its
 * release.
 */
namespace XDBGrids
{
    using System;
    using Borland.Delphi.System;
    using Borland.Vcl.Classes;
    using Borland.Vcl.Controls;
    using Borland.Vcl.Db;
    using Borland.Vcl.Forms;
    using Borland.Vcl.Grids;
    using Borland.Vcl.Types;

    public partial class TXCustomDBGrid : Borland.Vcl.Grids.TCustomGrid
    {
        #region Key codes

        /// <summary>
        /// Windows virtual-key codes for the keys KeyDown handles. The Ctrl branch compares them by
        /// numeric range, so their order matters.
        /// </summary>
        private const ushort VK_TAB = 9;
        private const ushort VK_ESCAPE = 27;
        private const ushort VK_PRIOR = 33;
        private const ushort VK_NEXT = 34;
        private const ushort VK_END = 35;
        private const ushort VK_HOME = 36;
        private const ushort VK_LEFT = 37;
        private const ushort VK_UP = 38;
        private const ushort VK_RIGHT = 39;
        private const ushort VK_DOWN = 40;
        private const ushort VK_INSERT = 45;
        private const ushort VK_DELETE = 46;
        private const ushort VK_F2 = 113;

        #endregion

        #region Methods

        #region GetEditLimit

        /// <summary>
        /// Gives the field's Size only for string and wide-string fields, and only when the column
        /// does not pick from PickText (the option is off, or PickText is null or empty). Every
        /// other case returns 0. Example: a string column of size 30 without poSelectPickText gives
        /// 30; the same column with poSelectPickText and three PickText entries gives 0.
        /// </summary>
        protected internal override int GetEditLimit()
        {
            TXColumn Column;
            int Result = 0;
            if (SelectedField != null)
            {
                TFieldType DataType = SelectedField.DataType;
                if (((DataType == TFieldType.ftString) || (DataType == TFieldType.ftWideString)))
                {
                    // The column comes from SelectedIndex, not from a cell coordinate, so the
                    // answer is always for the selected column.
                    Column = Columns[SelectedIndex];
                    if ((((Column.PickOptions & TXPickOptions.poSelectPickText) == 0) ||
                         ((Column.PickText) == null) || (Column.PickText.Count <= 0)))
                        Result = SelectedField.Size;
                }
            }
            return Result;

        }
        #endregion
        #region GetEditMask

        /// <summary>
        /// Uses the same PickText test as GetEditLimit: a column that picks from non-empty PickText
        /// gets no mask. The column is found from ACol through RawToDataColumn, and ARow is not
        /// read. With an inactive link, or a column without a field, the result is the empty
        /// string.
        /// </summary>
        protected internal override string GetEditMask(int ACol, int ARow)
        {
            TXColumn Column;
            string Result = "";
            if (FDataLink.Active)
            {
                Column = Columns[RawToDataColumn(ACol)];
                if ((((Column.PickOptions & TXPickOptions.poSelectPickText) == 0) ||
                     ((Column.PickText) == null) || (Column.PickText.Count <= 0)))
                    if ((Column.Field != null)) Result = Column.Field.EditMask;
            }
            return Result;

        }
        #endregion
        #region GetEditStyle

        /// <summary>
        /// Chooses the button the in-place editor shows for the selected column, and sets the
        /// editor's DataEditor as a side effect. ACol and ARow are not read; the column always
        /// comes from SelectedIndex.
        /// </summary>
        protected internal TXEditStyle GetEditStyle(int ACol, int ARow)
        {
            // Before the choice, DataEditor is reset to dePickList. An esPickList result therefore
            // means a plain pick list unless a case below overrides it with deCalendar,
            // deCalculator or deDataList.
            TXColumn Column;
            TXEditStyle Result;
            (InplaceEditor as TXDBGridInplaceEdit).DataEditor = TXDataEditor.dePickList;
            Column = Columns[SelectedIndex];
            Result = TXEditStyle.esSimple;
            // Explicit button styles map directly: ellipsis gives esEllipsis, both drop-down
            // styles give esDropDown, and calendar and calculator give esPickList with the
            // matching DataEditor. Any other style that is not cbsAuto keeps esSimple.
            switch (Column.ButtonStyle)
            {
                case TXColumnButtonStyle.cbsEllipsis:
                    {
                        Result = TXEditStyle.esEllipsis;
                        break;
                    }

                case TXColumnButtonStyle.cbsDropDown:
                case TXColumnButtonStyle.cbsDropDownMenu:
                    {
                        Result = TXEditStyle.esDropDown;
                        break;
                    }
                case TXColumnButtonStyle.cbsCalendar:
                    {
                        Result = TXEditStyle.esPickList;
                        (InplaceEditor as TXDBGridInplaceEdit).DataEditor = TXDataEditor.deCalendar;
                        break;
                    }
                case TXColumnButtonStyle.cbsCalculator:
                    {
                        Result = TXEditStyle.esPickList;
                        (InplaceEditor as TXDBGridInplaceEdit).DataEditor = TXDataEditor.deCalculator;
                        break;
                    }
                // cbsAuto derives the style from the field, trying in order: lookup, pick text or
                // pick list, editable date, then the reference-to-blob type range. A column
                // without a field stays esSimple.
                case TXColumnButtonStyle.cbsAuto:
                    {
                        // When the field is neither kind of lookup, && binds tighter than || in
                        // the pick test. It reads: poSelectPickText on with non-empty PickText, or
                        // a non-empty PickList on a column that is not read-only. The read-only
                        // test applies to the PickList half only.
                        if ((Column.Field != null))
                        {
                            TField Field = Column.Field;
                            // The data-list editor is used for fkLookup fields, and for columns
                            // given their own LookupDataSet and a non-empty LookupKeyField.
                            if ((Field.FieldKind == TFieldKind.fkLookup) ||
                                ((Column.LookupDataSet != null) && !string.IsNullOrEmpty(Column.LookupKeyField)))
                            {
                                TField KeyField;
                                // For a column-level lookup the key is the column's own field. For
                                // an fkLookup field it is the dataset field named by KeyFields,
                                // and the editability test below runs on that key field rather
                                // than on the lookup field.
                                if (Field.FieldKind != TFieldKind.fkLookup)
                                    KeyField = Column.Field;
                                else KeyField = Field.DataSet.FieldByName(Field.KeyFields);
                                // Every part must hold: key field present and modifiable, column
                                // not read-only, lookup field not read-only, and link active and
                                // not read-only. Column.ReadOnly counts only when cvReadOnly is
                                // set in AssignedValues. If any part fails the style stays
                                // esSimple, with no fallback to the later branches.
                                if (((KeyField != null) && KeyField.CanModify &&
                                     (((Column.AssignedValues & TColumnValues.cvReadOnly) == 0) ||
                                        (!Column.ReadOnly)) && !Field.ReadOnly) && (DataLink.Active && (!DataLink.ReadOnly)))
                                {
                                    Result = TXEditStyle.esPickList;
                                    (InplaceEditor as TXDBGridInplaceEdit).DataEditor = TXDataEditor.deDataList;
                                }
                            }
                            else if (((Column.PickOptions & TXPickOptions.poSelectPickText) != 0) &&
                                     ((Column.PickText != null) && (Column.PickText.Count > 0)) ||
                                     ((Column.PickList != null) && (Column.PickList.Count > 0) &&
                                        (!Column.ReadOnly))) Result = TXEditStyle.esPickList;
                            else
                            {
                                TFieldType DataType = Field.DataType;
                                // Editable date and date-time fields get the calendar. The break
                                // leaves the switch at once, so they skip the range test below. A
                                // read-only date column falls through to it.
                                if (((DataType == TFieldType.ftDate) || (DataType == TFieldType.ftDateTime)))
                                    if (!Column.ReadOnly)
                                    {
                                        Result = TXEditStyle.esPickList;
                                        (InplaceEditor as TXDBGridInplaceEdit).DataEditor = TXDataEditor.deCalendar;
                                        break;
                                    }
                                // Relies on TFieldType's declared order: types from ftReference up
                                // to, but not including, ftOraBlob get an ellipsis button.
                                if (((DataType >= TFieldType.ftReference) && (DataType < TFieldType.ftOraBlob)))
                                    Result = TXEditStyle.esEllipsis;
                            }
                        }
                        break;
                    }
                default:
                    break;
            }
            return Result;
        }
        #endregion
        #region GetEditText

        /// <summary>
        /// Returns the editor's starting text, which is the field's Text passed through ColGetText
        /// with tkEdit. The column is resolved from ACol, and ARow is not read.
        /// </summary>
        protected internal override string GetEditText(int ACol, int ARow)
        {
            TXColumn Column;
            string Result = "";
            if (FDataLink.Active)
            {
                Column = Columns[RawToDataColumn(ACol)];
                if ((Column.Field != null))
                    Result = ColGetText(Column, Column.Field.Text, TTextKind.tkEdit);
            }
            // FEditText keeps the last text handed out. That includes the empty string when the
            // link is inactive or the column has no field.
            FEditText = Result;
            return Result;

        }
        #endregion
        #region GetFieldValue

        /// <summary>
        /// Display counterpart of GetEditText. It uses DisplayText and tkDisplay instead of Text
        /// and tkEdit, and leaves FEditText alone. Returns the empty string when the column has no
        /// field.
        /// </summary>
        protected internal string GetFieldValue(int ACol)
        {
            TField F;
            string Result = "";
            F = GetColField(RawToDataColumn(ACol));
            if ((F != null))
                Result = ColGetText(Columns[RawToDataColumn(ACol)], F.DisplayText, TTextKind.tkDisplay);

            return Result;
        }


        #endregion
        #region HeaderClick

        /// <summary>
        /// Raises OnHeaderClick with the column and the header row index that MouseUp got from
        /// HeaderRow. Nothing happens when no handler is set.
        /// </summary>
        protected internal virtual void HeaderClick(TXColumn Column, int Index)
        {
            if ((FOnHeaderClick != null)) FOnHeaderClick(Column, Index);
        }

        #endregion
        #region HideEditor

        protected internal void HideEditor()
        {
            base.HideEditor();
        }
        #endregion
        #region HighlightCell

        /// <summary>
        /// Decides whether a cell is drawn highlighted. Bookmark selection is tried first, then the
        /// grid's usual selected-cell rule. The Value argument is not read.
        /// </summary>
        protected internal virtual bool HighlightCell(int DataCol, int DataRow,
            [System.Runtime.InteropServices.In] string Value, TGridDrawState AState)
        {
            bool Result = false;
            int Index = default(int);
            // RowSelectionOptions is a mask over the TXDBGridOptions bits, tested as a raw integer.
            // Fixed cells are never highlighted through bookmarks.
            if ((((int)(Options) & RowSelectionOptions) != 0) && (DataLink.Active) && ((AState & TGridDrawState.gdFixed) == 0))
                Result = FBookmarks.Find(DataLink.DataSource.DataSet.Bookmark, ref Index);
            if (!Result)
            {
                bool Highlight;
                // A selected cell is not highlighted when the grid is unfocused without
                // dgAlwaysShowSelection, or during an update lock unless dgRowSelect is on.
                // Example: selected, unfocused, dgAlwaysShowSelection on and UpdateLock 0, so no
                // clause holds and the cell is highlighted.
                if (((AState & TGridDrawState.gdSelected) == 0) ||
                    (((Options & TXDBGridOptions.dgAlwaysShowSelection) == 0) && (!this.Focused()) ||
                     ((UpdateLock != 0) && ((Options & TXDBGridOptions.dgRowSelect) == 0))))
                    Highlight = false;
                else Highlight = true;

                Result = Highlight;
            }
            return Result;
        }

        #endregion
        #region HotButtonsStyle

        /// <summary>
        /// Resolves hbAuto through a table indexed by FFixedStyle's ordinal. That table needs
        /// one entry for every TFixedStyle value.
        /// </summary>
        protected internal virtual THotButtons HotButtonsStyle()
        {
            // An explicit setting always wins; only hbAuto consults the table.
            if (FHotButtons != THotButtons.hbAuto)
                return FHotButtons;
            else return GridDefaults.AutoHotButtons[(int)FFixedStyle];
        }
        #endregion
        #region IndicatorClick

        /// <summary>
        /// Raises OnIndicatorClick. MouseUp calls it when a click ends in the indicator column
        /// below the titles.
        /// </summary>
        protected internal virtual void IndicatorClick()
        {
            if ((FOnIndicatorClick != null)) FOnIndicatorClick(this);
        }
        #endregion
        #region InvalidateBorder


        /// <summary>
        /// Redraws the frame only for a flat grid (Ctl3D off) with a single border and both column
        /// and row lines. The mapping matches ListBorderStyle: themed or fsFine..fsMild draws with
        /// true, fsSoft with false, and other fixed styles draw nothing here.
        /// </summary>
        protected internal void InvalidateBorder()
        {
            if (((BorderStyle == Borland.Vcl.Forms.TBorderStyle.bsSingle) &&
                 (!Ctl3D) && ((Options & (TXDBGridOptions.dgColLines | TXDBGridOptions.dgRowLines)) ==
                              (TXDBGridOptions.dgColLines | TXDBGridOptions.dgRowLines))))
            {
                // fsFine and fsMild, as in SetOptions, rely on the enum's declared order.
                if (IsGridThemed() ||
                    ((FixedStyle >= TFixedStyle.fsFine) && (FixedStyle <= TFixedStyle.fsMild)))
                    BorderFrame(this, true);
                else if (FixedStyle == TFixedStyle.fsSoft) BorderFrame(this, false);
            }
        }

        #endregion
        #region InvalidateCorner

        /// <summary>
        /// Paints the square where both scroll bars meet, only when the handle exists and the
        /// scroll bar sits on the left. It draws on the whole-window DC, so coordinates count from
        /// the window's outer edge.
        /// </summary>
        protected internal void InvalidateCorner()
        {
            if (HandleAllocated() && UseRightToLeftScrollBar())
            {
                int Style;
                uint DC = Borland.Vcl.Windows.Unit.GetWindowDC(Handle);
                try
                {
                    // 1048576 and 2097152 are WS_HSCROLL and WS_VSCROLL, and the corner exists only
                    // when both scroll bars are shown.
                    Style = Borland.Vcl.Windows.Unit.GetWindowLong(Handle, Borland.Vcl.Windows.Unit.GWL_STYLE);
                    if (((Style & 1048576) != 0) && ((Style & 2097152) != 0))
                    {
                        int O, W;
                        TRect R;
                        // SM_CXVSCROLL is the vertical bar's width. SM_CYHSCROLL is the
                        // horizontal bar's height, which sizes the square.
                        W = Borland.Vcl.Windows.Unit.GetSystemMetrics(Borland.Vcl.Windows.Unit.SM_CXVSCROLL);
                        O = Borland.Vcl.Windows.Unit.GetSystemMetrics(Borland.Vcl.Windows.Unit.SM_CYHSCROLL);
                        // The square starts at the window's left edge because the vertical bar is
                        // on the left. It is W wide and O high and ends at the bottom. Example:
                        // W=17, O=17 and Height=200 give Rect(0,183,17,200).
                        R = Borland.Vcl.Types.Unit.Rect(0, Height - O, W, Height);
                        // O is reused as the border thickness: 1 for Ctl3D plus BorderStyle's
                        // ordinal. OffsetRect moves the square right and up by that amount.
                        // Example: Ctl3D off and bsSingle (ordinal 1) give O=1, which turns the
                        // rect above into (1,182,18,199).
                        O = (Ctl3D ? 1 : 0) + (int)(BorderStyle);
                        Borland.Vcl.Types.Unit.OffsetRect(ref R, O, -O);
                        Borland.Vcl.Windows.Unit.FillRect(DC, ref R, Borland.Vcl.Windows.Unit.GetSysColorBrush(15));
                    }
                }
                finally
                {
                    // The window DC is released in finally, so a failure while painting still
                    // gives it back.
                    Borland.Vcl.Windows.Unit.ReleaseDC(Handle, DC);
                }
            }
        }
        #endregion
        #region InvalidateCol

        protected internal void InvalidateCol(int ACol)
        {
            base.InvalidateCol(ACol);
        }
        #endregion
        #region InvalidateEditor

        protected internal void InvalidateEditor()
        {
            base.InvalidateEditor();
        }
        #endregion
        #region InvalidateRow


        /// <summary>
        /// Marks the whole row, from raw column 0 to the last column, for repaint. ValidateRect
        /// first drops any pending invalid area in that rect, then InvalidateRect adds it again
        /// with erase set to false. Nothing happens before the window handle exists.
        /// </summary>
        protected internal void InvalidateRow(int ARow)
        {
            if (HandleAllocated())
            {
                TRect R = BoxRect(0, ARow, ColCount - 1, ARow);
                Borland.Vcl.Windows.Unit.ValidateRect(Handle, ref R);
                Borland.Vcl.Windows.Unit.InvalidateRect(Handle, ref R, false);
            }
        }
        #endregion
        #region InvalidateTile

        /// <summary>
        /// Repaints the whole grid if any visible column draws the given image tile, or draws
        /// tiles across the whole grid (idTileGrid). It returns true when it did.
        /// </summary>
        protected internal bool InvalidateTile(TImageDraw Tile)
        {
            int J;
            bool Result = false;
            // LastIndex becomes an exclusive bound, so the do-while visits indexes 0 through
            // Count-1. An empty FVisibleColumns skips the loop and returns false.
            int LastIndex = FVisibleColumns.Count - 1;
            J = 0;
            if (LastIndex >= J)
            {
                LastIndex++;
                do
                {
                    // The first matching column triggers one Invalidate of the whole control and
                    // ends the scan. Later columns are not checked.
                    TImageDraw Value = (FVisibleColumns[J] as TXColumn).ImageDraw;
                    if ((((int)(Value) < 16) && ((Value == Tile) || (Value == TImageDraw.idTileGrid))))
                    {
                        Invalidate();
                        Result = true;
                        break;
                    }
                    J++;
                }
                while (J != LastIndex);
            }
            return Result;
        }
        #endregion
        #region InvalidateTitle

        /// <summary>
        /// Repaints title cells. With a null Column it covers raw column 0 from row 0 to the last
        /// title row (FTitleOffset-1). Otherwise it covers the column's own title block, starting
        /// at its Depth row.
        /// </summary>
        protected internal void InvalidateTitle(TXColumn Column)
        {
            int I, J, C;
            TRect R = default(TRect);
            if ((HandleAllocated() && ((Options & TXDBGridOptions.dgTitles) != 0)))
            {
                if ((Column == null))
                {
                    R.Top = 0;
                    R.Left = 0;
                    R.Right = 0;
                    R.Bottom = FTitleOffset - 1;
                }
                else
                {
                    // A collapsed column spans down to the last title row in its own raw column.
                    // An expanded one covers only its own row but widens to the raw column of
                    // ExpandIndex. Example: Depth 1, FTitleOffset 3, collapsed, raw column 4
                    // invalidates cells (4,1) and (4,2).
                    R.Top = Column.Depth();
                    R.Left = DataToRawColumn(Column.Index);
                    R.Right = R.Left;
                    R.Bottom = R.Top;
                    if ((!Column.Expanded)) R.Bottom = FTitleOffset - 1;
                    else R.Right = DataToRawColumn(Column.ExpandIndex);
                }
                I = R.Left;
                C = R.Right;
                J = I;
                // Both loops include their bounds: each bound is incremented and then used as an
                // exclusive end for the do-while. A rect whose Right is less than Left, or Bottom
                // less than Top, invalidates nothing.
                if (C >= J)
                {
                    C++;
                    do
                    {
                        var LastRow = R.Bottom;
                        I = R.Top;
                        if (LastRow >= I)
                        {
                            LastRow++;
                            do
                            {
                                InvalidateCell(J, I);
                                I++;
                            }
                            while (I != LastRow);
                        }
                        J++;
                    }
                    while (J != C);
                }
            }
        }
        #endregion
        #region InvalidateTitles

        /// <summary>
        /// Invalidates the full-width band from the top down to the fixed-row boundary that
        /// CalcFixedInfo reports, in one call instead of cell by cell. Needs a handle and dgTitles.
        /// </summary>
        protected internal void InvalidateTitles()
        {
            TRect R;
            TGridDrawInfo DrawInfo = default(TGridDrawInfo);
            if ((HandleAllocated() && ((Options & TXDBGridOptions.dgTitles) != 0)))
            {
                CalcFixedInfo(ref DrawInfo);
                R = Borland.Vcl.Types.Unit.Rect(0, 0, Width, DrawInfo.Vert.FixedBoundary);
                Borland.Vcl.Windows.Unit.InvalidateRect(Handle, ref R, false);
            }
        }


        #endregion
        #region KeyDown


        /// <summary>
        /// Keyboard navigation over the dataset. The user's OnKeyDown runs first and can change or
        /// zero Key through ref. Keys are acted on only with an active link and when
        /// CanGridAcceptKey allows them. Ctrl combinations move within the buffer or to the
        /// dataset's ends; plain keys step rows, columns or pages, or insert, tab, reset or open
        /// the editor. The base KeyDown is not called.
        /// </summary>
        protected internal override void KeyDown(ref ushort Key, TShiftState Shift)
        {
            // Shift is wrapped in a ShiftStateContext so PriorRow, NextRow and TabToColumn receive
            // it by reference.
            ShiftStateContext Context = new ShiftStateContext();
            Context.Shift = Shift;
            // KeyUp and the mouse handlers also refresh FLastShiftState; each key press here also
            // resets FHintPause to 0.
            FLastShiftState = Context.Shift;
            FHintPause = 0;
            if ((OnKeyDown != null)) OnKeyDown(this, ref Key, Context.Shift);
            if ((FDataLink.Active && CanGridAcceptKey(Key, Context.Shift)))
            {
                // Under right-to-left alignment Left and Right are swapped before dispatch, so
                // every later test sees the mirrored key.
                if ((UseRightToLeftAlignment()))
                    if ((Key == VK_LEFT)) Key = VK_RIGHT;
                    else if ((Key == VK_RIGHT)) Key = VK_LEFT;
                TDataSet Dataset = FDataLink.DataSet;
                if ((Context.Shift & TShiftState.ssCtrl) != 0)
                {
                    // With Ctrl, keys 33 to 36 (PgUp, PgDn, End, Home) plus Up and Down clear the
                    // selection first. Left (37), Right (39), Insert and Delete keep it.
                    if ((Key >= VK_PRIOR)) if ((Key < VK_LEFT) || (Key == VK_UP) ||
                                               (Key == VK_DOWN)) ClearSelection(this);
                    switch (Key)
                    {
                        case VK_PRIOR:
                        case VK_UP:
                            {
                                // Ctrl+PgUp or Ctrl+Up goes to the first buffered record by moving
                                // back ActiveRecord rows, and Ctrl+PgDn or Ctrl+Down goes to the
                                // last one. Example: BufferCount 10 and ActiveRecord 3 give
                                // MoveBy(-3) up, to record 0, and MoveBy(10-3-1=6) down, to record
                                // 9.
                                FDataLink.MoveBy(-FDataLink.ActiveRecord);
                                break;
                            }
                        case VK_NEXT:
                        case VK_DOWN:
                            {
                                FDataLink.MoveBy(FDataLink.BufferCount - FDataLink.ActiveRecord - 1);
                                break;
                            }
                        // Ctrl+Left targets the first data column just after the indicator, with
                        // direction 1. Ctrl+Right targets the last column, with direction -1. In
                        // RowScroll mode a scroll message is sent instead.
                        case VK_LEFT:
                            {
                                if (RowScroll())
                                {
                                    SendScrollMessage(this, 2);
                                }
                                else
                                    MoveCol(FIndicatorOffset, 1);
                                break;
                            }
                        case VK_RIGHT:
                            {
                                if (RowScroll())
                                {
                                    SendScrollMessage(this, 3);
                                }
                                else
                                    MoveCol(ColCount - 1, -1);
                                break;
                            }
                        case VK_HOME:
                            {
                                try
                                {
                                    // FScrollLock is raised around First and Last and lowered in
                                    // finally, so it returns to its prior value even if the move
                                    // throws.
                                    FScrollLock++;
                                    Dataset.First();
                                }
                                finally
                                {
                                    FScrollLock--;
                                }
                                break;
                            }
                        case VK_END:
                            {
                                try
                                {
                                    FScrollLock++;
                                    Dataset.Last();
                                }
                                finally
                                {
                                    FScrollLock--;
                                }
                                break;
                            }
                        case VK_DELETE:
                            {
                                // Ctrl+Delete returns at once when dgAllowDeleteOff is set, the
                                // grid is read-only, or the dataset is empty or cannot be
                                // modified. It also returns when ConfirmDelete declines.
                                // ConfirmDelete is asked last, so no prompt appears when deleting
                                // is impossible anyway.
                                if (((((Options & TXDBGridOptions.dgAllowDeleteOff) != 0) || (ReadOnly) || (Dataset.IsEmpty())) ||
                                     (!Dataset.CanModify) || (!ConfirmDelete(this))))
                                    return;
                                // With bookmarked rows, FBookmarks.Delete handles the whole
                                // selection; otherwise only the current record is deleted.
                                if ((FBookmarks.Count > 0))
                                    FBookmarks.Delete();
                                else Dataset.Delete();
                                break;
                            }
                        default:
                            break;
                    }
                }
                else
                {
                    switch (Key)
                    {
                        case VK_UP:
                            {
                                PriorRow(ref Context, this, true);
                                break;
                            }
                        case VK_DOWN:
                            {
                                NextRow(ref Context, this, true);
                                break;
                            }
                        case VK_LEFT:
                            {
                                // Plain Left and Right scroll in RowScroll mode and step the
                                // record under dgRowSelect. Otherwise they move one column, with
                                // the direction passed to MoveCol.
                                if (RowScroll())
                                {
                                    SendScrollMessage(this, 0);
                                }
                                else if (((Options & TXDBGridOptions.dgRowSelect) != 0))
                                {
                                    PriorRow(ref Context, this, false);
                                }
                                else
                                    MoveCol(Col - 1, -1);
                                break;
                            }
                        case VK_RIGHT:
                            {
                                if (RowScroll())
                                {
                                    SendScrollMessage(this, 1);
                                }
                                else if (((Options & TXDBGridOptions.dgRowSelect) != 0))
                                {
                                    NextRow(ref Context, this, false);
                                }
                                else
                                    MoveCol(Col + 1, 1);
                                break;
                            }
                        case VK_HOME:
                            {
                                // Home and End go to the first or last record when there is no
                                // column to move to: a single data column after the indicator, or
                                // dgRowSelect. Example: FIndicatorOffset 1 and ColCount 2 leave
                                // one data column, so Home clears the selection and calls
                                // Dataset.First.
                                if (RowScroll())
                                {
                                    SendScrollMessage(this, 6);
                                }
                                else if (((ColCount == (FIndicatorOffset + 1)) || ((Options & TXDBGridOptions.dgRowSelect) != 0)))
                                {
                                    ClearSelection(this);
                                    Dataset.First();
                                }
                                else
                                    MoveCol(FIndicatorOffset, 1);
                                break;
                            }
                        case VK_END:
                            {
                                if (RowScroll())
                                {
                                    SendScrollMessage(this, 7);
                                }
                                else if (((ColCount == (FIndicatorOffset + 1)) || ((Options & TXDBGridOptions.dgRowSelect) != 0)))
                                {
                                    ClearSelection(this);
                                    Dataset.Last();
                                }
                                else
                                    MoveCol(ColCount - 1, -1);
                                break;
                            }
                        case VK_NEXT:
                            {
                                ClearSelection(this);
                                // PgDn and PgUp move by VisibleRowCount records, one screenful,
                                // after clearing the selection.
                                FDataLink.MoveBy(VisibleRowCount);
                                break;
                            }
                        case VK_PRIOR:
                            {
                                ClearSelection(this);
                                FDataLink.MoveBy(-VisibleRowCount);
                                break;
                            }
                        case VK_INSERT:
                            {
                                // Insert is refused with an early return when dgAllowInsertOff is
                                // set, the dataset cannot be modified, the grid is read-only, or
                                // dgEditing is off.
                                if ((((Options & TXDBGridOptions.dgAllowInsertOff) != 0) || (!Dataset.CanModify) || ReadOnly ||
                                     ((Options & TXDBGridOptions.dgEditing) == 0)))
                                    return;
                                ClearSelection(this);
                                Dataset.Insert();
                                break;
                            }
                        case VK_TAB:
                            {
                                // Alt+Tab is left alone; Tab moves forward and Shift+Tab moves
                                // backward.
                                if (((Context.Shift & TShiftState.ssAlt) != 0)) break;
                                TabToColumn(ref Context, this, !(((Context.Shift & TShiftState.ssShift) != 0)));
                                break;
                            }
                        case VK_ESCAPE:
                            {
                                // FIsESCKey is set only under the Korean primary language. The
                                // flag marks that Escape was pressed and is cleared again on the
                                // next KeyPress.
                                if ((Borland.Vcl.SysUtils.Unit.SysLocale.PriLangID == Borland.Vcl.Windows.Unit.LANG_KOREAN)) FIsESCKey = true;
                                // Escape resets the data link and drops the selection. The editor
                                // is then hidden unless dgAlwaysShowEditor keeps it up.
                                FDataLink.Reset();
                                ClearSelection(this);
                                if (((Options & TXDBGridOptions.dgAlwaysShowEditor) != 0)) break;
                                HideEditor();
                                break;
                            }
                        case VK_F2:
                            {
                                // F2 opens the editor only when the selected column's CanEditShow
                                // allows it.
                                if ((Columns[SelectedIndex].CanEditShow())) EditorMode = true;
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
        }
        #endregion
        #region KeyPress


        /// <summary>
        /// Enter or Space on a selected checkbox column toggles its value when four things hold:
        /// its toggle is not ctCustomToggle, it has no field or dgEditing is on, and ShowEdit is
        /// set. Key then becomes #0 and the base handler is skipped, so the key produces no text.
        /// </summary>
        protected internal override void KeyPress(ref char Key)
        {
            TXColumn C;
            FIsESCKey = false;
            C = Columns[SelectedIndex];
            if (C.CheckBox && (C.CheckBoxToggle != TCheckBoxToggle.ctCustomToggle))
                if (((Key == '\r') || (Key == ' ')))
                    if (((C.Field == null) || ((Options & TXDBGridOptions.dgEditing) != 0)))
                        if (C.ShowEdit)
                        {
                            C.ToggleCheckBoxValue();
                            Key = '\x0';
                            return;
                        }
            // Without dgAlwaysShowEditor, Enter posts the edited data through UpdateData before
            // the base grid processes the key.
            if (((Options & TXDBGridOptions.dgAlwaysShowEditor) == 0 && (Key == '\r')))
                FDataLink.UpdateData();
            base.KeyPress(ref Key);
        }
        #endregion
        #region KeyUp

        protected internal override void KeyUp(ref ushort Key, TShiftState Shift)
        {
            // Keeps FLastShiftState current on release as well, so a modifier that was let go is
            // reflected.
            FLastShiftState = Shift;
            base.KeyUp(ref Key, Shift);
        }
        #endregion
        #region LayoutChanged

        protected internal virtual void LayoutChanged()
        {
            // EndLayout runs only when AcquireLayoutLock returns true.
            if ((AcquireLayoutLock())) EndLayout();
        }
        #endregion


        #region LinkActive

        /// <summary>
        /// Reacts to the data link opening or closing. On deactivation the editor is hidden first.
        /// Bookmarks follow the new state and the selection anchor is emptied.
        /// </summary>
        protected internal virtual void LinkActive(bool Value)
        {
            if ((!Value)) HideEditor();
            FBookmarks.LinkActive(Value);
            FSelectionAnchor = "";
            try
            {
                // LayoutChanged runs inside try, so the refresh steps in finally run even if it
                // throws.
                LayoutChanged();
            }
            finally
            {
                System.ComponentModel.Component C;
                // Owned TXCustomDBGrid components whose DragKind is dkDock are freed. Components
                // is walked from the last index down, so freeing one does not shift the indexes
                // still to visit.
                int I = TComponentHelper.get_ComponentCount(this) - 1;
                if (I >= 0) do
                        {
                            C = TComponentHelper.get_Components(this, I);
                            if ((C is TXCustomDBGrid) && ((C as TXCustomDBGrid).DragKind == TDragKind.dkDock))
                                TObjectHelper.Free(C);
                            I--;
                        } while (I != -1);
                // The sequence, scroll bar, row count and stretch state are updated every time.
                // The steps after them apply only when the link becomes active.
                UpdateSequence();
                UpdateScrollBar();
                UpdateRowCount();
                SetStretchActive();
                // Default columns get their sort markers restored from the last order-field
                // text.
                if ((Value && (Columns.State == TDBGridColumnsState.csDefault)))
                    SetupOrderFields(FLastOrderFields);
                if ((Value && (MasterGrid != null))) MasterGrid.Synchronize();
                if ((Value && ((Options & TXDBGridOptions.dgAlwaysShowEditor) != 0)))
                    ShowEditor();
            }
            // PostMessage queues the message, so its handler runs after this method and the
            // current message are done. It is posted only when the grid has a parent.
            if ((Value && (base.Parent != null)))
                Borland.Vcl.Windows.Unit.PostMessage(Handle, 0xB041, 0, 0);
        }
        #endregion
        #region ListBorderStyle


        /// <summary>
        /// Resolves lbAuto from the fixed style. Only grids with both column and row lines get a
        /// styled list border.
        /// </summary>
        protected internal virtual TListBorder ListBorderStyle()
        {
            if (FListBorder != TListBorder.lbAuto)
                return FListBorder;
            else if (((Options & (TXDBGridOptions.dgColLines | TXDBGridOptions.dgRowLines)) !=
                      (TXDBGridOptions.dgColLines | TXDBGridOptions.dgRowLines)))
                return TListBorder.lbDefault;
            else
            {
                if (IsGridThemed() ||
                    ((FixedStyle >= TFixedStyle.fsFine) && (FixedStyle <= TFixedStyle.fsMild)))
                    return TListBorder.lbMild;
                if (FixedStyle == TFixedStyle.fsSoft) return TListBorder.lbGray;
                else return TListBorder.lbDefault;
            }
        }

        /// <summary>
        /// Frames a drop-down as ListBorderStyle() says: lbMild and lbGray with the grid's own two frames, lbDefault
        /// with the popup window's border alone.
        /// </summary>
        internal void ListBorderFrame(TWinControl Popup)
        {
            TListBorder Style = ListBorderStyle();
            if (Style != TListBorder.lbDefault)
                BorderFrame(Popup, Style == TListBorder.lbMild);
        }

        #endregion
        #region Loaded

        /// <summary>
        /// After loading, a non-empty column collection sets ColCount to its count before the
        /// layout is rebuilt; an empty one leaves ColCount as loaded. The same message as in
        /// LinkActive is posted when there is a parent.
        /// </summary>
        protected internal override void Loaded()
        {
            base.Loaded();
            if ((FColumns.Count > 0)) ColCount = FColumns.Count;
            LayoutChanged();
            if ((base.Parent != null))
                Borland.Vcl.Windows.Unit.PostMessage(Handle, 0xB041, 0, 0);
        }
        #endregion
        #region MouseDown

        // The column whose divider is under the mouse (only with roColumnResize): a double or middle click on it sets its width (MouseDown).
        protected internal override void CalcSizingState(int X, int Y, ref TGridState State, ref int Index, ref int SizingPos, ref int SizingOfs, ref TGridDrawInfo FixedInfo)
        {
            base.CalcSizingState(X, Y, ref State, ref Index, ref SizingPos, ref SizingOfs, ref FixedInfo);
            // Column sizing is reported only with roColumnResize. Otherwise the state falls back
            // to gsNormal and the base grid starts no resize.
            if (State == TGridState.gsColSizing && (ResizeOptions & TXResizeOptions.roColumnResize) == 0) State = TGridState.gsNormal;
            // FSizingCol stays null unless a data column is being sized. A divider at an index
            // below FIndicatorOffset gives null.
            FSizingCol = State == TGridState.gsColSizing && Index >= FIndicatorOffset ? FColumns[RawToDataColumn(Index)] : null;
        }

        /// <summary>
        /// Runs only if AcquireFocus succeeds. The press is matched in order: double left click,
        /// middle or left click on a divider, a point outside all cells, the docking corner, expand
        /// buttons, title-button tracking, title moves and resizes, cell tracking, record and
        /// column navigation with multi-select, and finally row dragging or OnMouseDown.
        /// </summary>
        protected internal override void MouseDown(TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            TXColumn Column = null, AColumn = null;
            if ((AcquireFocus()))
            {
                FLastShiftState = Shift;
                FHintPause = 0;
                if ((InplaceEditor != null)) (InplaceEditor as TXDBGridInplaceEdit).FLastCol = -1;
                // A double left click uses FSizingCol from CalcSizingState. On a divider with
                // roOptimalWidth the column gets OptimalWidth; otherwise DblClick fires, even on a
                // divider.
                if ((Shift & TShiftState.ssDouble) != 0 && Button == TMouseButton.mbLeft)
                    if (((ResizeOptions & TXResizeOptions.roOptimalWidth) != 0) && ((FSizingCol) != null))
                        FSizingCol.WidthBase = FSizingCol.OptimalWidth();
                    else this.DblClick();
                else if ((Sizing(X, Y) && Button == TMouseButton.mbMiddle))
                {
                    if (((ResizeOptions & TXResizeOptions.roDefaultWidth) != 0) && ((FSizingCol) != null))
                        FSizingCol.WidthBase = FSizingCol.DefaultWidth();
                }
                else if ((Sizing(X, Y) && Button == TMouseButton.mbLeft))
                {
                    // Pending edits are posted before the base grid starts sizing, and the editor
                    // is invalidated afterwards.
                    FDataLink.UpdateData();
                    base.MouseDown(Button, Shift, X, Y);
                    InvalidateEditor();
                }
                else
                {
                    int Row;
                    int Col;
                    TGridCoord C = MouseCoord(X, Y);
                    // Both coordinates negative means the point hit no cell, and the base grid
                    // gets the press unchanged. A press in the indicator title corner of a dkDock
                    // grid at run time starts a dock drag instead.
                    if ((C.X < 0) && (C.Y < 0))
                    {
                        base.MouseDown(Button, Shift, X, Y);
                        InvalidateEditor();
                    }
                    else if (((DragKind == TDragKind.dkDock) && (C.X < FIndicatorOffset) &&
                              (C.Y < FTitleOffset) && ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)))
                        BeginDrag(false, -1);
                    else
                    {
                        // At design time, or without title buttons, a click on an expand button
                        // toggles the column only in the designer with cesAuto style. At run time
                        // it is just consumed.
                        if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0 || ((Options & TXDBGridOptions.dgTitleButtons) == 0)))
                            if ((PtInExpandButton(X, Y, ref Column)))
                            {
                                if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0) ||
                                    ((Column.ExpandStyle) != TXColumnExpandStyle.cesAuto))
                                    return;
                                Column.Expanded = !(Column.Expanded);
                                Borland.Vcl.Windows.Unit.ReleaseCapture();
                                return;
                            }
                        // With title buttons, a left press in the titles stores the raw column in
                        // FTracked and its column in FTrackCol (null for the indicator). Tracking
                        // starts for a button title or expand button outside a header row, or for
                        // the indicator title when FillerButton is set. MouseUp completes it.
                        if (((Options & TXDBGridOptions.dgTitleButtons) != 0 && Button == TMouseButton.mbLeft && C.Y < FTitleOffset) && ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0))
                        {
                            FTracked = C.X;
                            if ((C.X < FIndicatorOffset))
                                FTrackCol = null;
                            else FTrackCol = Columns[RawToDataColumn(C.X)];
                            if (((FTrackCol != null) && ((FTrackCol.Title.Button || PtInExpandButton(X, Y, ref AColumn)) &&
                                                         (HeaderRow(Y, FTrackCol) < 0)) || ((FTrackCol == null) && FillerButton)))
                            {
                                base.MouseCapture = true;
                                FTracking = true;
                                FPressXY = Borland.Vcl.Types.Unit.Point(X, Y);
                                TrackButton(X, Y);
                                return;
                            }
                            else if (((Options & TXDBGridOptions.dgRightMoving) != 0))
                                return;
                        }

                        // Here, with dgRightMoving, only a right press in the titles reaches the
                        // base grid. It is turned into a left press with capture so the base grid
                        // handles it as a left press. This branch needs design time or
                        // dgColumnResize.
                        if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) || ((Options & TXDBGridOptions.dgColumnResize) != 0))
                            if ((C.Y < FTitleOffset))
                            {

                                if (((Options & TXDBGridOptions.dgRightMoving) != 0))
                                {
                                    if (Button != TMouseButton.mbRight)
                                        return;
                                    Button = TMouseButton.mbLeft;
                                    base.MouseCapture = true;
                                }
                                FDataLink.UpdateData();
                                base.MouseDown(Button, Shift, X, Y);
                                InvalidateEditor();
                                return;
                            }
                        // A left press on a data row at run time stores the cell in FTrackCell. If
                        // the column allows cell tracking, the mouse is captured and TrackCell
                        // starts, and MouseUp ends it.
                        if ((Button == TMouseButton.mbLeft && C.Y >= FTitleOffset && ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)))
                        {
                            FTrackCell = C;
                            if ((C.X >= FIndicatorOffset && Columns[RawToDataColumn(C.X)].CanCellTrack()))
                            {
                                base.MouseCapture = true;
                                FCellTracking = true;
                                TrackCell(X, Y);
                            }
                        }
                        if ((FDataLink.Active))
                        {
                            // EndUpdate is in finally, so it also runs after the early return
                            // below.
                            BeginUpdate();
                            try
                            {
                                FDataLink.UpdateData();
                                HideEditor();
                                Col = this.Col;
                                Row = base.Row;
                                // The record moves by the difference between the clicked row and
                                // the current one. Example: with Row 3, a click on row 5 gives
                                // MoveBy(2). Clicks on title rows do not move the record.
                                if ((C.Y >= FTitleOffset && (C.Y - Row != 0)))
                                    FDataLink.MoveBy(C.Y - Row);
                                // Columns move only past the indicator and fixed columns, and
                                // never in RowScroll mode.
                                if ((!RowScroll() && C.X >= (FIndicatorOffset + FFixedCols)))
                                    MoveCol(C.X, 0);
                                if ((Button == TMouseButton.mbLeft && ((Options & TXDBGridOptions.dgMultiSelect) != 0) && FDataLink.Active))
                                {
                                    TXBookmarkList Bookmarks = FBookmarks;
                                    FSelecting = false;
                                    // Modifiers are checked top down. Shift+Alt selects all;
                                    // Ctrl+Alt inverts all; Alt under mask 0x802400 unselects all;
                                    // Shift+Ctrl inverts rows; Shift selects rows. All but the Alt
                                    // case need dgExtendedSelect. Ctrl toggles the current row and
                                    // makes it the anchor. A plain click replaces the selection
                                    // with the current row unless dgAutoUnselectOff is set.
                                    if (((Options & TXDBGridOptions.dgExtendedSelect) != 0) &&
                                        ((Shift & (TShiftState.ssShift | TShiftState.ssAlt)) == (TShiftState.ssShift | TShiftState.ssAlt)))
                                        SelectAll();
                                    else if (((Options & TXDBGridOptions.dgExtendedSelect) != 0) &&
                                             ((Shift & (TShiftState.ssAlt | TShiftState.ssCtrl)) == (TShiftState.ssAlt | TShiftState.ssCtrl)))
                                        InvertAll();
                                    else if (((((int)(Options) & 0x802400) != 0) && (Shift & TShiftState.ssAlt) != 0))
                                        UnselectAll();
                                    else if (((Options & TXDBGridOptions.dgExtendedSelect) != 0) &&
                                             ((Shift & (TShiftState.ssShift | TShiftState.ssCtrl)) == (TShiftState.ssShift | TShiftState.ssCtrl)))
                                        InvertRows();
                                    else if (((Options & TXDBGridOptions.dgExtendedSelect) != 0) && (Shift & TShiftState.ssShift) != 0)
                                        SelectRows();
                                    else if ((Shift & TShiftState.ssCtrl) != 0)
                                    {
                                        Bookmarks.CurrentRowSelected = !Bookmarks.CurrentRowSelected;
                                        SelectionAnchor = FBookmarks.CurrentRow();
                                    }
                                    else if ((Options & TXDBGridOptions.dgAutoUnselectOff) == 0)
                                    {
                                        Bookmarks.Clear();
                                        Bookmarks.CurrentRowSelected = true;
                                        SelectionAnchor = FBookmarks.CurrentRow();
                                    }
                                    // Setting Col to -1 makes the C.X == Col tests below fail. A
                                    // modifier click under that mask then neither sets
                                    // FSelectedCell nor opens the editor through the cell test.
                                    if ((((int)(Options) & 0x802400) != 0) &&
                                        ((Shift & (TShiftState.ssShift | TShiftState.ssAlt | TShiftState.ssCtrl)) != 0))
                                        Col = -1;
                                }
                                // FSelectedCell is true only for a left click on the cell that was
                                // already current before this press, since Col and Row were read
                                // before the moves.
                                FSelectedCell = (Button == TMouseButton.mbLeft && C.X == Col && C.Y == Row);
                                Column = Columns[SelectedIndex];
                                // The editor opens on a left click in the current cell of a
                                // non-checkbox column with ShowEdit, or on any left click under
                                // dgAlwaysShowEditor. When it can be shown the method returns,
                                // which skips row dragging and OnMouseDown.
                                if ((Button == TMouseButton.mbLeft) &&
                                    ((C.X == Col && C.Y == Row && !Column.CheckBox && Column.ShowEdit) || ((Options & TXDBGridOptions.dgAlwaysShowEditor) != 0)))
                                {
                                    ShowEditor();
                                    if (CanEditShow()) return;
                                }
                                else InvalidateEditor();
                            }
                            finally
                            {
                                EndUpdate();
                            }
                        }
                        if ((FDragRows && DragKind == TDragKind.dkDrag && Button == TMouseButton.mbLeft && C.Y >= FTitleOffset && C.X >= (FIndicatorOffset + FFixedCols) && ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)))
                        {
                            // Row dragging uses the single-row cursor for zero or one bookmark and
                            // the multi-row cursor for more.
                            if (FBookmarks.Count <= 1)
                                DragCursor = Borland.Vcl.Controls.Unit.crDrag;
                            else DragCursor = Borland.Vcl.Controls.Unit.crMultiDrag;
                            BeginDrag(false, -1);
                        }
                        else if ((base.OnMouseDown != null))
                            base.OnMouseDown(this, Button, Shift, X, Y);
                    }
                }
            }
        }
        #endregion
        #region MouseMove

        /// <summary>
        /// Feeds the trackers started in MouseDown. Hot buttons and hot cells are refreshed only
        /// while the left button is up, so hover effects stay fixed during a drag.
        /// </summary>
        protected internal override void MouseMove(TShiftState Shift, int X, int Y)
        {
            FLastShiftState = Shift;
            if ((FTracking)) TrackButton(X, Y);
            if ((Shift & TShiftState.ssLeft) == 0)
                UpdateHotButtons(X, Y);
            if ((FCellTracking)) TrackCell(X, Y);
            if ((Shift & TShiftState.ssLeft) == 0)
                UpdateHotCells(X, Y);
            base.MouseMove(Shift, X, Y);
        }
        #endregion
        #region MouseUp

        /// <summary>
        /// Ends what MouseDown started and dispatches title, header, expand, filler, indicator and
        /// cell clicks.
        /// </summary>
        protected internal override void MouseUp(TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            FLastShiftState = Shift;
            TGridState State;
            bool Tracking;
            TXColumn Column;
            bool CellTracking;
            TGridCoord RCoord, TCoord;
            // FExpandButton, FTracking, FCellTracking and FTrackCell are copied before
            // StopTracking and StopCellTracking run, so the code below sees their values from the
            // press.
            bool WasButton = FExpandButton;
            Tracking = FTracking;
            StopTracking();
            CellTracking = FCellTracking;
            StopCellTracking();
            TCoord = FTrackCell;
            if (Button == Borland.Vcl.Controls.TMouseButton.mbLeft)
            {
                // A left release clears hot buttons and hot cells by passing -1, -1.
                UpdateHotButtons(-1, -1);
                UpdateHotCells(-1, -1);
            }
            // A right-button column move under dgRightMoving took capture in MouseDown, and
            // capture is released here before the base grid finishes.
            if ((FGridState == TGridState.gsColMoving) && ((Options & TXDBGridOptions.dgRightMoving) != 0) && (Button == TMouseButton.mbRight))
                base.MouseCapture = false;
            // The grid state is read before base.MouseUp, so the switch sees the drag that just
            // ended. Releases after row or column sizing raise no clicks.
            State = FGridState;
            base.MouseUp(Button, Shift, X, Y);
            TXColumn ExpandColumn = default(TXColumn);
            switch (State)
            {
                case TGridState.gsRowSizing:
                    {
                        break;
                    }
                case TGridState.gsColSizing:
                    {
                        break;
                    }
                default:
                    {
                        // A release over the visible in-place editor raises nothing.
                        if (((InplaceEditor == null) || !InplaceEditor.Visible() || !Borland.Vcl.Types.Unit.PtInRect(InplaceEditor.BoundsRect, Borland.Vcl.Types.Unit.Point(X, Y))))
                        {
                            RCoord = MouseCoord(X, Y);
                            if (RCoord.X < FIndicatorOffset) Column = null;
                            else Column = Columns[RawToDataColumn(RCoord.X)];
                            // Clicks need the left button and a point inside a cell.
                            if (Button == Borland.Vcl.Controls.TMouseButton.mbLeft && RCoord.X >= 0 && RCoord.Y >= 0)
                                if (RCoord.Y < FTitleOffset)
                                {
                                    if ((Options & TXDBGridOptions.dgTitleButtons) != 0)
                                    {
                                        // With title buttons, a click counts only when released in
                                        // the raw column pressed (FTracked). A tracked indicator
                                        // gives FillerClick, and a header row gives HeaderClick
                                        // only if tracking never started. A tracked expand button
                                        // gives ExpandClick if still under the mouse. A tracked
                                        // title may toggle its marker (false with Ctrl), then
                                        // TitleClick fires.
                                        if (((RCoord.X == FTracked)) && Y >= 0 && X >= 0)
                                        {
                                            if ((FTrackCol == null))
                                            {
                                                if (Tracking)
                                                    FillerClick();
                                            }
                                            else if ((HeaderRow(Y, FTrackCol) >= 0))
                                            {
                                                if (!Tracking)
                                                    HeaderClick(FTrackCol, HeaderRow(Y, FTrackCol));
                                            }
                                            else if (Tracking)
                                                if ((WasButton))
                                                {
                                                    if ((PtInExpandButton(X, Y, ref ExpandColumn)))
                                                        ExpandClick(ExpandColumn);
                                                }
                                                else
                                                {
                                                    if (((Options & TXDBGridOptions.dgMarkerAutoToggle) != 0 && FTrackCol.Title.AutoToggle))
                                                        FTrackCol.Title.ToggleMarker(!(((Shift & TShiftState.ssCtrl) != 0)));
                                                    TitleClick(FTrackCol);
                                                }
                                        }
                                    }
                                    else if (Y >= 0 && X >= 0)
                                        if ((Column == null))
                                            FillerClick();
                                        else if ((HeaderRow(Y, Column) >= 0))
                                            HeaderClick(Column, HeaderRow(Y, Column));
                                        else if ((PtInExpandButton(X, Y, ref ExpandColumn)))
                                            ExpandClick(ExpandColumn);
                                        else
                                        {
                                            // Without title buttons, the released title is
                                            // dispatched at once: indicator to FillerClick, header
                                            // row to HeaderClick, expand button to ExpandClick,
                                            // otherwise an optional marker toggle and then
                                            // TitleClick.
                                            if (((Options & TXDBGridOptions.dgMarkerAutoToggle) != 0 && Column.Title.AutoToggle))
                                                Column.Title.ToggleMarker(!(((Shift & TShiftState.ssCtrl) != 0)));
                                            TitleClick(Column);
                                        }
                                }
                                else if (!((((Options & TXDBGridOptions.dgTitleButtons) != 0) & Tracking)))
                                    if ((CellTracking))
                                    {
                                        // Cell clicks are skipped when a title button was tracked.
                                        // A tracked cell clicks only if released where it was
                                        // pressed. Otherwise the indicator raises IndicatorClick.
                                        // A column without cell tracking raises CellClick for the
                                        // clicked column in RowScroll mode or a fixed column, else
                                        // for the selected column that MouseDown's MoveCol
                                        // targeted.
                                        if (((RCoord.X == TCoord.X) && (RCoord.Y == TCoord.Y)))
                                            CellClick(Columns[RawToDataColumn(RCoord.X)]);
                                    }
                                    else if ((Column == null))
                                        IndicatorClick();
                                    else if ((!Column.CanCellTrack()))
                                        if ((RowScroll()) || (RCoord.X < (FIndicatorOffset + FixedCols)))
                                            CellClick(Column);
                                        else CellClick(Columns[SelectedIndex]);
                        }
                        break;
                    }
            }
        }
        #endregion

        #endregion
    }
}
