/*
 * Edits one cell of the data grid in place, adding a popup calendar, calculator and lookup data
 * list to the inherited pick-list editor. UpdateContents prepares the editor for the selected
 * column: it creates the popup that DataEditor names the first time it is needed, makes it
 * ActiveList, and copies colour, read-only state, hints, font and IME settings from the column.
 * DropDown fills the active popup from the current text or field value and binds the data list to
 * FLookupSource. CloseUp reads the popup's result, hides it, unbinds the data list and closes any
 * lookup dataset it opened, then writes the value into the field if accepted. KeyDown and double
 * clicks send plus, minus, Delete and double clicks to SelectNextValue and ClearListValue, which
 * step through or clear values from the lookup dataset or pick list; every path finds its column
 * as the grid's Columns at SelectedIndex.
 */
using System;
using System.ComponentModel;
using Borland.Vcl.Messages;
using Borland.Vcl.SysUtils;
using Borland.Vcl.Classes;
using Borland.Vcl;
using Borland.Vcl.Controls;
using Borland.Vcl.DBCtrls;
using Borland.Vcl.Forms;
using Borland.Vcl.Dialogs;

namespace XDBGrids
{
    internal partial class TXDBGridInplaceEdit : TXInplaceEditList
    {
        /// <summary>
        /// VK_F2 is posted as a key-down by UpdateContents for auto drop-down; the SWP flags are
        /// combined in CloseUp to hide the popup window without moving, sizing, reordering or
        /// activating it.
        /// </summary>
        private const Int32 VK_F2 = 0x71;
        private const UInt32 SWP_NOSIZE = 0x0001;
        private const UInt32 SWP_NOMOVE = 0x0002;
        private const UInt32 SWP_NOZORDER = 0x0004;
        private const UInt32 SWP_NOACTIVATE = 0x0010;
        private const UInt32 SWP_HIDEWINDOW = 0x0080;

        /// <summary>
        /// FLookupSource is created once and owned by the editor; DropDown and CloseUp only swap
        /// its DataSet.
        /// </summary>
        public TXDBGridInplaceEdit(System.ComponentModel.Component Owner) : base(Owner)
        {
            FLookupSource = new Borland.Vcl.Db.TDataSource(this);
        }
        /// <summary>
        /// A double click outside the drop-down button, or anywhere in a simple editor, steps
        /// forward to the next value, and the inherited handling runs only when SelectNextValue
        /// declines. A double click on the button of a non-simple editor reaches neither.
        /// </summary>
        [Borland.Delphi.System.MessageMethodAttribute(Borland.Vcl.Messages.Unit.WM_LBUTTONDBLCLK)]public virtual void WMLButtonDblClk(ref Borland.Vcl.Messages.TWMMouse Message)
        {
            if ((EditStyle == TXEditStyle.esSimple || !OverButton(Borland.Vcl.Types.Unit.Point(Message.XPos, Message.YPos))) && !SelectNextValue(true))
                base.WMLButtonDblClk(ref Message);
        }
        /// <summary>
        /// Created in UpdateContents as a TXPopupDataList, so DataList is cast to that type where
        /// its extra members are used.
        /// </summary>
        internal Borland.Vcl.DBCtrls.TDBLookupListBox FDataList;
        internal TXDataEditor FDataEditor;
        /// <summary>
        /// True only when DropDown opened a closed lookup dataset itself, so CloseUp knows to close
        /// it again.
        /// </summary>
        internal bool FLookupClosed;
        internal Borland.Vcl.Db.TDataSource FLookupSource;
        /// <summary>
        /// FLastCol and FLastRow hold the cell UpdateContents last prepared; KeyPress sets FLastCol
        /// to -1 when editor mode ends, so the same cell counts as new next time and auto drop-down
        /// can fire again.
        /// </summary>
        internal Int32 FLastCol;
        internal Int32 FLastRow;
        internal TXPopupCalendar FCalendar;
        internal TXPopupCalculator FCalculator;

        /// <summary>
        /// Clears the cell only when its text is non-empty and wholly selected; a true result tells
        /// KeyDown that Delete was handled.
        /// </summary>
        protected internal bool ClearListValue()
        {
            TXCustomDBGrid DBGrid;
            TXColumn Column, TempColumn;
            bool Result = false;
            if (Borland.Delphi.System.Unit.WStrCmp(Text, "") != 0 && Borland.Delphi.System.Unit.WStrCmp(SelText, Text) == 0)
            {
                if (ActiveList != null && ReferenceEquals(ActiveList, DataList))
                {
                    DBGrid = (TXCustomDBGrid)(Grid);
                    Column = DBGrid.Columns[DBGrid.SelectedIndex];
                    Borland.Vcl.Db.TField Field;
                    Borland.Vcl.Db.TField TempField = Column.Field;
                    // For a lookup field the value cleared is the key field of the grid's own
                    // dataset named by KeyFields, not the lookup field.
                    if (TempField.FieldKind != Borland.Vcl.Db.TFieldKind.fkLookup)
                        Field = Column.Field;
                    else
                        Field = TempField.DataSet.FieldByName(TempField.KeyFields);
                    // FDataLink.Edit() comes last in the condition, so the dataset is put into
                    // edit mode only when clearing is allowed.
                    if ((Column.ListOptions & TXListOptions.loAllowClearValue) != 0 && Field.CanModify && DBGrid.FDataLink.Edit())
                    {
                        Field.Text = "";
                        SelectAll();
                        Result = true;
                    }
                }
                else
                {
                    DBGrid = (TXCustomDBGrid)(Grid);
                    TempColumn = DBGrid.Columns[DBGrid.SelectedIndex];
                    // A pick-list cell can be cleared only when poDropDownList is set, which is
                    // also when UpdateContents makes the text read-only and Delete could not empty
                    // it otherwise.
                    if ((TempColumn.ListOptions & TXListOptions.loAllowClearValue) != 0 && (TempColumn.PickOptions & TXPickOptions.poDropDownList) != 0 && EditCanModify())
                    {
                        TempColumn.Field.Text = DBGrid.ColSetText(DBGrid.Columns[DBGrid.SelectedIndex], "");
                        SelectAll();
                        Result = true;
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Nothing happens unless a list is visible. The result is read from the popup before it is
        /// hidden, and the field is written only after the lookup source is unbound.
        /// </summary>
        protected internal override void CloseUp(bool Accept)
        {
            if (ListVisible)
            {
                // Sending WM_CANCELMODE to the window that holds the mouse capture ends it before
                // the popup is hidden.
                if (Borland.Vcl.Windows.Unit.GetCapture() != 0)
                {
                    Borland.Vcl.Windows.Unit.SendMessage(Borland.Vcl.Windows.Unit.GetCapture(), Borland.Vcl.Messages.Unit.WM_CANCELMODE, 0, 0);
                }
                // Stays an empty string when the pick list has no selected item (ItemIndex -1), so
                // accepting then stores the text ColSetText returns for an empty string.
                object Value = "";
                if (ReferenceEquals(ActiveList, Calendar))
                {
                    Value = Calendar.Result;
                }
                else if (ReferenceEquals(ActiveList, Calculator))
                {
                    Value = Calculator.Result;
                }
                else if (ReferenceEquals(ActiveList, DataList))
                {
                    Value = DataList.KeyValue;
                }
                else if (PickList.ItemIndex != -1)
                {
                    Value = PickList.Items[PickList.ItemIndex];
                }
                Borland.Vcl.Windows.Unit.SetWindowPos(ActiveList.Handle, 0, 0, 0, 0, 0,
                SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_NOACTIVATE | SWP_HIDEWINDOW);
                ListVisible = false;
                if (FDataList != null)
                {
                    FDataList.ListSource = null;
                }
                // FLookupClosed is set only for non-lookup columns in DropDown, so a lookup
                // field's own dataset is never closed here.
                if (FLookupClosed)
                {
                    if (FLookupSource.DataSet != null)
                        FLookupSource.DataSet.Close();
                    FLookupClosed = false;
                }
                // The source is detached on every close; DropDown attaches the proper dataset
                // again on the next open.
                FLookupSource.DataSet = null;
                Invalidate();
                if (Accept)
                {
                    TXCustomDBGrid DBGrid;
                    if (ReferenceEquals(ActiveList, DataList))
                    {
                        DBGrid = (TXCustomDBGrid)(Grid);
                        Borland.Vcl.Db.TField Field, TempField;
                        TXColumn TempColumn = DBGrid.Columns[DBGrid.SelectedIndex];
                        TempField = TempColumn.Field;
                        if (TempField.FieldKind != Borland.Vcl.Db.TFieldKind.fkLookup)
                        {
                            Field = TempColumn.Field;
                        }
                        else
                        {
                            Field = TempField.DataSet.FieldByName(TempField.KeyFields);
                        }
                        // The data-list key goes straight into Field.Value, a Null key included,
                        // without passing through ColSetText.
                        if (Field.CanModify && DBGrid.FDataLink.Edit())
                        {
                            Field.Value = Value;
                        }
                    }
                    else if (!Borland.Vcl.Variants.Unit.VarIsNull(Value) && EditCanModify())
                    {
                        DBGrid = (TXCustomDBGrid)(Grid);
                        DBGrid.Columns[DBGrid.SelectedIndex].Field.Text = DBGrid.ColSetText(DBGrid.Columns[DBGrid.SelectedIndex], Borland.Vcl.Variants.Unit.VarToStr(Value));
                    }
                }
            }
        }

        protected internal override void DoEditButtonClick()
        {
            TXCustomDBGrid DBGrid = (TXCustomDBGrid)(Grid);
            // For a drop-down-menu column a true result from DropDownMenu means the menu handled
            // the click. Otherwise, and for every other button style, the grid's EditButtonClick
            // runs.
            if (!(DBGrid.Columns[DBGrid.SelectedIndex].ButtonStyle == TXColumnButtonStyle.cbsDropDownMenu && DBGrid.DropDownMenu(DBGrid.Columns[DBGrid.SelectedIndex], false, null)))
            {
                DBGrid.EditButtonClick();
            }
        }

        /// <summary>
        /// Prepares the active popup only while it is hidden; the inherited DropDown is called in
        /// both cases.
        /// </summary>
        protected internal override void DropDown()
        {
            if (!ListVisible)
            {
                TXCustomDBGrid DBGrid = (TXCustomDBGrid)(Grid);
                TXColumn Column = DBGrid.Columns[DBGrid.SelectedIndex];
                // Calendar and calculator start from the editor's current text.
                if (ReferenceEquals(ActiveList, Calendar))
                    Calendar.Result = Text;
                else if (ReferenceEquals(ActiveList, Calculator))
                    Calculator.Result = Text;
                else if (ReferenceEquals(ActiveList, DataList))
                {
                    Borland.Vcl.Db.TField Field = Column.Field;
                    FDataList.Color = Color;
                    FDataList.Font = Font;
                    FDataList.RowCount = Column.DropDownRows;
                    // The list is at least two pixels wider than the editor: DropDownWidth 0 with
                    // an editor 120 wide gives 122.
                    FDataList.Width = Unit.Max(Column.DropDownWidth, Width + 2);
                    // For a lookup field the dataset and key come from the field's definition; a
                    // non-empty Column.LookupListFields overrides the result field as the shown
                    // list field.
                    if (Field.FieldKind == Borland.Vcl.Db.TFieldKind.fkLookup)
                    {
                        FLookupSource.DataSet = Field.LookupDataSet;
                        FDataList.KeyField = Field.LookupKeyFields;
                        if (Borland.Delphi.System.Unit.WStrCmp(Column.LookupListFields, "") != 0)
                            FDataList.ListField = Column.LookupListFields;
                        else
                            FDataList.ListField = Field.LookupResultField;
                        // KeyValue is reset to Null before ListSource is attached and set to the
                        // current key only afterwards, so the key is looked up in the newly bound
                        // dataset.
                        FDataList.KeyValue = Borland.Vcl.Variants.Unit.Null();
                        FDataList.ListSource = FLookupSource;
                        // The current key is read from the grid dataset's field named by
                        // KeyFields.
                        FDataList.KeyValue = Field.DataSet.FieldByName(Field.KeyFields).Value;
                    }
                    else
                    {
                        // Other columns use the column's own lookup dataset and key field, and
                        // with no LookupListFields the list shows the key field itself.
                        FLookupSource.DataSet = Column.LookupDataSet;
                        FDataList.KeyField = Column.LookupKeyField;
                        if (Borland.Delphi.System.Unit.WStrCmp(Column.LookupListFields, "") != 0)
                            FDataList.ListField = Column.LookupListFields;
                        else
                            FDataList.ListField = Column.LookupKeyField;
                        FDataList.KeyValue = Borland.Vcl.Variants.Unit.Null();
                        FDataList.ListSource = FLookupSource;
                        FDataList.KeyValue = Column.Field.Value;
                        // Records whether the dataset was closed so CloseUp can close it again; it
                        // is opened only after the list is bound.
                        FLookupClosed = !FLookupSource.DataSet.Active;
                        if (FLookupClosed)
                            FLookupSource.DataSet.Open();
                    }
                }
                else if (ReferenceEquals(ActiveList, PickList))
                {
                    // A non-empty PickText replaces PickList when poSelectPickText is set, the
                    // same choice SelectNextValue makes.
                    if ((Column.PickOptions & TXPickOptions.poSelectPickText) != 0 && (Column.PickText != null) && Column.PickText.Count > 0)
                        PickList.Items.Assign(Column.PickText);
                    else
                        PickList.Items.Assign(Column.PickList);
                    DropDownRows = Column.DropDownRows;
                    PickList.Width = Unit.Max(Column.DropDownWidth, Width + 2);
                }
            }
            base.DropDown();
        }

        protected internal override void KeyDown(ref UInt16 Key, TShiftState Shift)
        {
            if (Key == 107 || Key == 109)
            {
                // The bit mask 6 tests Alt and Ctrl. Plus and minus cycle values only when
                // neither is held. The WM_CHAR that the key would send is then removed, so no '+'
                // or '-' is typed into the text.
                if ((6 & Borland.Delphi.System.Unit.ConvertSet((UInt32)Shift, 1, 0, 1, 0)) == 0 && SelectNextValue(Key == 107))
                {
                    Unit.KillMessage(Handle, Borland.Vcl.Messages.Unit.WM_CHAR);
                    return;
                }
            }
            // Delete without Alt or Ctrl first tries ClearListValue, and the inherited handler
            // sees it only when nothing was cleared; every other key, and plus or minus not
            // handled above, goes straight to the inherited handler.
            if (Key != 46 || (6 & Borland.Delphi.System.Unit.ConvertSet((UInt32)Shift, 1, 0, 1, 0)) != 0 || !ClearListValue())
            {
                base.KeyDown(ref Key, Shift);
            }
        }

        protected internal override void KeyPress(ref System.Char Key)
        {
            base.KeyPress(ref Key);
            if (!((TXCustomDBGrid)(Grid)).EditorMode)
            {
                FLastCol = -1;
            }
        }

        /// <summary>
        /// Moves the cell to the next value when Direction is true and to the previous one
        /// otherwise, wrapping at both ends; returns true when it acted.
        /// </summary>
        protected internal bool SelectNextValue(bool Direction)
        {
            TXColumn TempColumn, Column;
            TXCustomDBGrid TempDBGrid, DBGrid;
            bool Result = false;
            if (ActiveList != null && ReferenceEquals(ActiveList, DataList))
            {
                DBGrid = (TXCustomDBGrid)(Grid);
                TempColumn = DBGrid.Columns[DBGrid.SelectedIndex];
                Borland.Vcl.Db.TField Field;
                Borland.Vcl.Db.TDataSet LookupDataSet;
                Borland.Vcl.Db.TField TempField;
                String LookupKeyFields;
                if (TempColumn.Field.FieldKind == Borland.Vcl.Db.TFieldKind.fkLookup)
                {
                    TempField = TempColumn.Field;
                    Field = TempField.DataSet.FieldByName(TempField.KeyFields);
                    LookupDataSet = TempField.LookupDataSet;
                    LookupKeyFields = TempField.LookupKeyFields;
                }
                else
                {
                    Field = TempColumn.Field;
                    LookupDataSet = TempColumn.LookupDataSet;
                    LookupKeyFields = TempColumn.LookupKeyField;
                }
                if ((TempColumn.ListOptions & TXListOptions.loSelectNextValue) != 0 && Field.CanModify && DBGrid.FDataLink.Edit())
                {
                    // The current key is located with default options. When found, the next or
                    // prior match is taken, wrapping to First or Last; when not found, stepping
                    // starts at First going forward or Last going back. On the last record, a
                    // forward step fails FindNext and wraps to the first record.
                    if (LookupDataSet.Locate(LookupKeyFields, Field.Value, new Borland.Vcl.Db.TLocateOptions()))
                    {
                        if (Direction)
                        {
                            if (!LookupDataSet.FindNext())
                                LookupDataSet.First();
                        }
                        else if (!LookupDataSet.FindPrior())
                            LookupDataSet.Last();
                    }
                    else if (Direction)
                        LookupDataSet.First();
                    else
                        LookupDataSet.Last();
                    // An empty lookup dataset leaves the field unchanged, yet the result is still
                    // true.
                    if (!LookupDataSet.IsEmpty())
                        Field.Value = LookupDataSet.FieldByName(LookupKeyFields).Value;
                    SelectAll();
                    Result = true;
                }
            }
            else
            {
                TempDBGrid = (TXCustomDBGrid)(Grid);
                Column = TempDBGrid.Columns[TempDBGrid.SelectedIndex];
                if ((Column.ListOptions & TXListOptions.loSelectNextValue) != 0 && EditCanModify())
                {
                    TStrings TempPickList;
                    if ((Column.PickOptions & TXPickOptions.poSelectPickText) != 0 && Column.PickText != null && Column.PickText.Count > 0)
                        TempPickList = Column.PickText;
                    else
                        TempPickList = Column.PickList;
                    Int32 Index;
                    // IndexOf returns -1 for text not in the list, so forward gives index 0 and
                    // backward gives -2, which wraps to the last item. With three items and the
                    // text at index 2, forward gives 3, which wraps to 0. An empty list leaves the
                    // result false.
                    if (TempPickList.Count != 0)
                    {
                        if (Direction)
                        {
                            Index = TempPickList.IndexOf(Text) + 1;
                            if (Index >= TempPickList.Count)
                                Index = 0;
                        }
                        else
                        {
                            Index = TempPickList.IndexOf(Text) - 1;
                            if (Index < 0)
                                Index = TempPickList.Count - 1;
                        }
                        Column.Field.Text = TempDBGrid.ColSetText(TempDBGrid.Columns[TempDBGrid.SelectedIndex], TempPickList[Index]);
                        SelectAll();
                        Result = true;
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Each popup is created once, hidden, parented to the editor and reused. For any
        /// DataEditor value other than the three handled here, ActiveList is left as it was.
        /// </summary>
        protected internal override void UpdateContents()
        {
            base.UpdateContents();
            if (DataEditor == TXDataEditor.deCalendar && Calendar == null)
            {
                FCalendar = new TXPopupCalendar(this);
                Calendar.Grid = (TXCustomDBGrid)(Grid);
                Calendar.Visible = false;
                Calendar.Parent = this;
            }
            else if (DataEditor == TXDataEditor.deCalculator && Calculator == null)
            {
                FCalculator = new TXPopupCalculator(this);
                Calculator.Grid = (TXCustomDBGrid)(Grid);
                Calculator.Visible = false;
                Calculator.Parent = this;
            }
            else if (DataEditor == TXDataEditor.deDataList && DataList == null)
            {
                FDataList = new TXPopupDataList(this);
                ((TXPopupDataList)(DataList)).Grid = (TXCustomDBGrid)(Grid);
                DataList.Visible = false;
                DataList.Parent = this;
                // Only the data list gets the inherited ListMouseUp handler here.
                DataList.OnMouseUp = ListMouseUp;
            }
            switch (DataEditor)
            {
                case TXDataEditor.deCalendar:
                    ActiveList = Calendar;
                    break;
                case TXDataEditor.deCalculator:
                    ActiveList = Calculator;
                    break;
                case TXDataEditor.deDataList:
                    ActiveList = DataList;
                    break;
            }
            TXCustomDBGrid DBGrid = (TXCustomDBGrid)(Grid);
            TXColumn Column = DBGrid.Columns[DBGrid.SelectedIndex];
            // clNone gives clWindow, clDefault gives the grid's DefaultEditorColor(), and any
            // other EditorColor is used as it is.
            if (DBGrid.EditorColor != Borland.Vcl.Graphics.Unit.clNone)
            {
                if (DBGrid.EditorColor != Borland.Vcl.Graphics.Unit.clDefault)
                    Color = DBGrid.EditorColor;
                else
                    Color = DBGrid.DefaultEditorColor();
            }
            else
                Color = Borland.Vcl.Graphics.Unit.clWindow;
            // With poDropDownList the text cannot be typed, so values come only from the list,
            // SelectNextValue or ClearListValue.
            ReadOnly = Column.ReadOnly || (Column.PickOptions & TXPickOptions.poDropDownList) != 0;
            // Editor hints show only when the grid shows hints and at least one of the two
            // editor-hint options is set.
            if (!DBGrid.ShowHint || (DBGrid.HintOptions & (TXHintOptions.hoEditorHints | TXHintOptions.hoShowEditorHints)) == 0)
                ShowHint = false;
            else
                ShowHint = true;
            Hint = Column.EditorHint;
            if (ActiveList != null)
            {
                ActiveList.ShowHint = false;
                if (ReferenceEquals(ActiveList, Calendar))
                {
                    // The calendar's display options are copied from the column's ListOptions on
                    // every update.
                    Calendar.CalColors.MonthBackColor = Calendar.Color;
                    Calendar.ShowToday = (Column.ListOptions & TXListOptions.loShowToday) != 0;
                    Calendar.ShowTodayCircle = (Column.ListOptions & TXListOptions.loShowTodayCircle) != 0;
                    Calendar.WeekNumbers = (Column.ListOptions & TXListOptions.loShowWeekNumbers) != 0;
                    if (Calendar.HandleAllocated())
                        Calendar.Width = 0;
                    else
                        Calendar.CreateWnd();
                }
                // The calculator follows the editor colour unless EditorColor is clNone, in which
                // case it uses clBtnFace.
                if (ReferenceEquals(ActiveList, Calculator))
                    if (DBGrid.EditorColor != Borland.Vcl.Graphics.Unit.clNone)
                        Calculator.Color = Color;
                    else
                        Calculator.Color = Borland.Vcl.Graphics.Unit.clBtnFace;
            }
            Font.Assign(Column.Font);
            ImeMode = Column.ImeMode;
            ImeName = Column.ImeName;
            // Only on moving to another cell: posting the F2 key-down queues it, so it reaches
            // KeyDown after UpdateContents has returned.
            if (FLastCol != DBGrid.Col || FLastRow != DBGrid.Row)
            {
                FLastCol = DBGrid.Col;
                FLastRow = DBGrid.Row;
                if ((Column.ListOptions & TXListOptions.loAutoDropDown) != 0)
                    Borland.Vcl.Windows.Unit.PostMessage(Handle, Borland.Vcl.Messages.Unit.WM_KEYDOWN, VK_F2, 0);
            }
        }

        /// <summary>
        /// Passes the flat-scrollbar update to the pick list and data list where they exist; the
        /// calendar and calculator are not included.
        /// </summary>
        protected internal virtual void UpdateFlatSB()
        {
            if (PickList != null)
                ((TXPopupListBox)(PickList)).UpdateFlatSB();
            if (DataList != null)
                ((TXPopupDataList)(DataList)).UpdateFlatSB();
        }

        /// <summary>
        /// ImeMode and ImeName pass straight to the inherited settings; UpdateContents copies the
        /// column's values into them.
        /// </summary>
        protected internal TImeMode ImeMode
        {
            get
            {
                return base.ImeMode;
            }
            set
            {
                base.ImeMode = value;
            }
        }

        protected internal String ImeName
        {
            [return: Borland.Vcl.Controls.TImeName]
            get
            {
                return base.ImeName;
            }
            [param: Borland.Vcl.Controls.TImeName]
            set
            {
                base.ImeName = value;
            }
        }

        /// <summary>
        /// Null until UpdateContents first needs a calculator, as Calendar and DataList are for
        /// their popups.
        /// </summary>
        [BrowsableAttribute(false)]public TXPopupCalculator Calculator
        {
            get
            {
                return FCalculator;
            }
        }

        [BrowsableAttribute(false)]public TXPopupCalendar Calendar
        {
            get
            {
                return FCalendar;
            }
        }

        /// <summary>
        /// A new value takes effect at the next UpdateContents, which creates and activates the
        /// matching popup.
        /// </summary>
        [BrowsableAttribute(false)]public TXDataEditor DataEditor
        {
            get
            {
                return FDataEditor;
            }
            set
            {
                FDataEditor = value;
            }
        }

        [BrowsableAttribute(false)]public Borland.Vcl.DBCtrls.TDBLookupListBox DataList
        {
            get
            {
                return FDataList;
            }
        }
    }
}
