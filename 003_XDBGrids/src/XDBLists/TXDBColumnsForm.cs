/*
 * A dialog that lists a grid's columns in a check list box, where checks set visibility and
 * Shift+arrow keys or drag and drop reorder them. Execute lays out the buttons from Options, then
 * LoadSettings fills the list from DBGrid, and the form is shown modally. Each list item holds its
 * TXColumn, which every handler reads back. MoveItem shifts a column together with its expanded
 * child rows. SaveSettings writes visibility and order back to the grid, and ApplySettings adds
 * the OnApply notification. With coAutoUpdate, every change is applied at once; otherwise changes
 * are applied on OK or through the Apply button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using Borland.Vcl;
using Borland.Vcl.Classes;
using Borland.Vcl.ExtCtrls;
using Borland.Vcl.CheckLst;
using Borland.Vcl.Controls;
using Borland.Vcl.Forms;
using Borland.Vcl.Db;
using Borland.Vcl.Graphics;
using Borland.Vcl.StdCtrls;
using Borland.Vcl.SysUtils;
using Borland.Vcl.Menus;
using Borland.Vcl.DbCtrls;
using XDBGrids;
using XDBFields;
using Borland.Vcl.StrUtils;
using Borland.Vcl.Types;
using Borland.Delphi.System;

namespace XDBLists
{
    //*********************************************************************************************
    // Form for selecting visible columns in the DBGrid.
    //*********************************************************************************************

    public partial class TXDBColumnsForm : TForm
    {
        public TPanel FormPanel;
        public TPanel ControlsPanel;
        public TGroupBox ColumnsGroupBox;
        public TCheckListBox ColumnsList;
        public TPanel CustomPanel;
        public TPanel ButtonsPanel;
        public TButton OKButton;
        public TButton CancelButton;
        public TButton ApplyButton;
        public TButton HelpButton;
        /// <summary>
        /// This grid is the source and target of all settings. While it is null, the list stays
        /// empty and SaveSettings does nothing.
        /// </summary>
        internal TXDBGrid FDBGrid;
        /// <summary>
        /// The number of rows LoadSettings sizes the list to show.
        /// </summary>
        internal int FDefaultCount;
        /// <summary>
        /// A value of 0 or less keeps the form's design-time width.
        /// </summary>
        internal int FDefaultWidth;
        /// <summary>
        /// The fewest list rows that resizing may leave visible.
        /// </summary>
        internal int FMinimumCount;
        internal int FMinimumWidth;
        internal TXDBColumnsOptions FOptions;
        internal TNotifyEvent FOnApply;

        /// <summary>
        /// MinimumWidth and DefaultWidth are left at 0, so they impose nothing until they are set.
        /// </summary>
        public void FormCreate(object Sender)
        {
            BorderStyle = TFormBorderStyle.bsSizeable;
            FDefaultCount = 20;
            FMinimumCount = 4;
        }

        /// <summary>
        /// With auto-update, any close counts as OK, so Execute returns true. The changes have
        /// already been applied, and Execute does not apply them again.
        /// </summary>
        public void FormClose(object Sender, ref TCloseAction Action)
        {
            if ((Options & TXDBColumnsOptions.coAutoUpdate) != 0) ModalResult = TModalResult.mrOk;
        }

        public void FormConstrainedResize(object Sender, ref int MinWidth, ref int MinHeight,
            ref int MaxWidth, ref int MaxHeight)
        {
            // The form must keep its non-client width plus the span from the OK button to the
            // right edge of the Help button. For example, with Width 400, panel client width 380,
            // OK at 60, Help at 300 and Help width 75, this gives 20 + 240 + 75 = 335, unless
            // MinimumWidth is larger.
            MinWidth = Math.Max(Width - ButtonsPanel.ClientWidth +
                (HelpButton.Left - OKButton.Left) + HelpButton.Width, MinimumWidth);
            // The form chrome plus the row heights. For example, with chrome 120 and rows of 16:
            // the minimum height for 4 rows is 184, and with 10 items the maximum is 280.
            MinHeight = Height - ColumnsList.ClientHeight + ColumnsList.ItemHeight * MinimumCount;
            MaxHeight = Height - ColumnsList.ClientHeight + ColumnsList.ItemHeight
                * Math.Max(MinimumCount, ColumnsList.Items.Count);
        }

        public void ColumnsListDragDrop(object Sender, object Source, int X, int Y)
        {
            // Only drags that start inside this list are handled. ColumnsListDragOver has already
            // rejected invalid targets before this runs.
            if (Equals(Source, ColumnsList))
            {
                TCheckListBox LB = ColumnsList;
                int Index = LB.ItemAtPos(Borland.Vcl.Types.Unit.Point(X, Y), true);
                Index = MoveItem(LB.ItemIndex, Index);
                SelectItem(Index, true);
                UpdateSettings();
            }
        }

        public void ColumnsListDragOver(object Sender, object Source, int X, int Y, TDragState State, ref bool Accept)
        {
            Accept = false;
            if (((Options & TXDBColumnsOptions.coAllowMoving) != 0) && Equals(Source, ColumnsList))
            {
                TCheckListBox LB = ColumnsList;
                int Index = LB.ItemAtPos(Borland.Vcl.Types.Unit.Point(X, Y), true);
                // A drop is accepted only on an item that is present and not selected (the dragged
                // item is the selected one). Neither column may be fixed, and both must share a
                // parent column, so moves stay within one group of siblings.
                Accept = (Index >= 0) && !LB.get_Selected(Index) &&
                    ((LB.Items.get_Objects(Index) as TXColumn).Index >= DBGrid.FixedCols) &&
                    ((LB.Items.get_Objects(LB.ItemIndex) as TXColumn).Index >= DBGrid.FixedCols) &&
                    Equals((LB.Items.get_Objects(LB.ItemIndex) as TXColumn).ParentColumn,
                    (LB.Items.get_Objects(Index) as TXColumn).ParentColumn);
            }
        }

        public void ColumnsListKeyDown(object Sender, ref ushort Key, TShiftState Shift)
        {
            // Moving needs Shift held. Key 40 moves down and key 38 moves up.
            // Key is set to 0 so the list does not also move its own selection.
            if (((Options & TXDBColumnsOptions.coAllowMoving) != 0) && (Shift & TShiftState.ssShift) != 0)
                if ((Key == 38) || (Key == 40))
                {
                    int Index;
                    TCheckListBox LB = ColumnsList;
                    if (Key == 40)
                        Index = LB.ItemIndex + 1;
                    else if (Key == 38)
                        Index = LB.ItemIndex - 1;
                    else
                        Index = -1;
                    Key = 0;
                    if ((LB.ItemIndex >= 0) && (Index >= 0) && (Index < LB.Items.Count))
                    {
                        // The search starts from the neighbour in the direction of the move and
                        // looks for the next row with the same parent. This skips the nested rows
                        // of other groups. If no such row is found, Index runs off either end and
                        // nothing moves.
                        TXColumn ParentColumn = (LB.Items.get_Objects(LB.ItemIndex) as TXColumn).ParentColumn;
                        if (Index > LB.ItemIndex)
                        {
                            for (; Index < LB.Items.Count; Index++)
                                if (Equals((LB.Items.get_Objects(Index) as TXColumn).ParentColumn, ParentColumn)) break;
                        }
                        else
                        {
                            for (; Index >= 0; Index--)
                                if (Equals((LB.Items.get_Objects(Index) as TXColumn).ParentColumn, ParentColumn)) break;
                        }
                        if ((Index >= 0) && (Index < LB.Items.Count) &&
                            ((LB.Items.get_Objects(Index) as TXColumn).Index >= DBGrid.FixedCols) &&
                            ((LB.Items.get_Objects(LB.ItemIndex) as TXColumn).Index >= DBGrid.FixedCols))
                        {
                            Index = MoveItem(LB.ItemIndex, Index);
                            SelectItem(Index, true);
                            UpdateSettings();
                        }
                    }
                }
        }

        public void SettingsChanged(object Sender)
        {
            UpdateSettings();
        }

        public void ApplyButtonClick(object Sender)
        {
            ApplySettings();
        }

        public void HelpButtonClick(object Sender)
        {
            if (HelpContext != 0) Borland.Vcl.Forms.Unit.Application.HelpContext(HelpContext);
        }

        /// <summary>
        /// Moves the column at CurIndex together with its ExpandIndex - Index child rows, keeping
        /// their order, and returns the block's new first row. For a downward move, the target is
        /// first extended past the target column's own children. Example: CurIndex 2, a block of 2,
        /// a target of 5 with no children. The first pass moves row 2 to 5, and the second moves
        /// the new row 2 to 5. The block now sits at 4..5, so 4 is returned.
        /// </summary>
        internal int MoveItem(int CurIndex, int NewIndex)
        {
            TCheckListBox LB = ColumnsList;
            TXColumn NewColumn = LB.Items.get_Objects(NewIndex) as TXColumn;
            if (NewIndex > CurIndex) NewIndex += NewColumn.ExpandIndex - NewColumn.Index;
            TXColumn Column = LB.Items.get_Objects(CurIndex) as TXColumn;
            int I = 0, CurCount = Column.ExpandIndex - Column.Index + 1;
            while (I < CurCount)
            {
                if (NewIndex > CurIndex)
                    LB.Items.Move(CurIndex, NewIndex);
                else
                    LB.Items.Move(CurIndex + I, NewIndex + I);
                I++;
            }
            if (NewIndex > CurIndex) NewIndex -= CurCount - 1;
            return NewIndex;
        }

        /// <summary>
        /// A column is listed only if it has a field or coShowEmptyCols is set, and only if moving
        /// is allowed or the column has doShowColumn. Fixed columns are skipped unless
        /// coShowFixedCols is set.
        /// </summary>
        protected internal virtual void LoadSettings()
        {
            ColumnsList.Clear();
            if (DBGrid != null)
            {
                int MinIndex, I;
                TXColumn Column;
                TXColumnTitle Title;
                if ((Options & TXDBColumnsOptions.coShowFixedCols) != 0)
                    MinIndex = 0;
                else
                    MinIndex = DBGrid.FixedCols;
                for (I = MinIndex; I < DBGrid.Columns.Count; I++)
                {
                    Column = DBGrid.Columns[I];
                    Title = Column.Title;
                    if (((Options & TXDBColumnsOptions.coShowEmptyCols) != 0) || Column.Field != null)
                        if (((Options & TXDBColumnsOptions.coAllowMoving) != 0) ||
                            ((Column.DialogOptions & TDialogOptions.doShowColumn) != 0))
                        {
                            int Index;
                            string S = Title.Caption;
                            // The header and the caption are joined with "|", and then every "|",
                            // including any already in the header, becomes HeaderBreak.
                            if (((Options & TXDBColumnsOptions.coShowHeaders) != 0) && Title.Header != "") S = 
                                Borland.Vcl.SysUtils.Unit.StringReplace(Title.Header + "|" + S, "|", Unit.HeaderBreak, TReplaceFlags.rfReplaceAll);
                            // The caption is indented by one copy of IndentChars per nesting
                            // depth. Carriage returns in the caption become LineBreak.
                            S = Borland.Vcl.StrUtils.Unit.DupeString(Unit.IndentChars, Column.Depth()) +
                                Borland.Vcl.SysUtils.Unit.StringReplace(S, "\r", Unit.LineBreak, TReplaceFlags.rfReplaceAll);
                            Index = ColumnsList.Items.AddObject(S, DBGrid.Columns[I]);
                            if ((Options & TXDBColumnsOptions.coMarkVisibleCols) != 0)
                                ColumnsList.set_Checked(Index, Column.Visibility);
                            if ((Options & TXDBColumnsOptions.coMarkVisibleCols) != 0)
                                ColumnsList.set_ItemEnabled(Index, (Column.DialogOptions & TDialogOptions.doItemEnabled) != 0);
                        }
                }
            }
            // SelectItem ignores an out-of-range index, so an empty list is fine here.
            SelectItem(0, true);
            // The list is sized to show min(DefaultCount, item count) rows. For example, 30
            // columns with a DefaultCount of 20 show 20 rows.
            Height = Height - ColumnsList.ClientHeight +
                Math.Min(DefaultCount, ColumnsList.Items.Count) * ColumnsList.ItemHeight;
            // An empty custom panel is hidden, and its height is removed from the form.
            if (CustomPanel.ControlCount == 0)
            {
                CustomPanel.Visible = false;
                Height -= CustomPanel.Height;
            }
        }

        /// <summary>
        /// Walks the list in display order. Columns that are currently fixed take their list
        /// position, and J counts them. Every other column is placed at FixedCols + I - J. For
        /// example, with FixedCols 1 and the list [A fixed, B, C]: A gets 0 and J becomes 1, B gets
        /// 1 + 1 - 1 = 1, and C gets 2.
        /// </summary>
        protected internal virtual void SaveSettings()
        {
            if (DBGrid != null)
            {
                int I, J = 0;
                TXColumn Column;
                for (I = 0; I < ColumnsList.Items.Count; I++)
                {
                    Column = ColumnsList.Items.get_Objects(I) as TXColumn;
                    if ((Options & TXDBColumnsOptions.coMarkVisibleCols) != 0)
                        Column.Visible = ColumnsList.get_Checked(I);
                    if ((Options & TXDBColumnsOptions.coAllowMoving) != 0)
                        if (Column.Index < DBGrid.FixedCols)
                        {
                            Column.Index = I;
                            J++;
                        }
                        else
                            Column.Index = DBGrid.FixedCols + I - J;
                }
                DBGrid.UpdateDesigner();
            }
        }

        /// <summary>
        /// The grid is updated before OnApply runs, so handlers see the new settings.
        /// </summary>
        protected internal void ApplySettings()
        {
            SaveSettings();
            if (FOnApply != null) FOnApply(this);
        }

        /// <summary>
        /// Called after every check change and every move. Without coAutoUpdate, it does nothing
        /// and changes wait for OK or Apply.
        /// </summary>
        protected internal void UpdateSettings()
        {
            if ((Options & TXDBColumnsOptions.coAutoUpdate) != 0) ApplySettings();
        }

        public virtual bool Execute()
        {
            // Each hidden button lets the buttons to its left shift one slot right, and the form
            // narrows by one slot spacing. The assignments run from left to right, so each one
            // reads a position before it is overwritten.
            if ((Options & TXDBColumnsOptions.coHelpButton) == 0)
            {
                HelpButton.Visible = false;
                OKButton.Left = CancelButton.Left;
                CancelButton.Left = ApplyButton.Left;
                ApplyButton.Left = HelpButton.Left;
                Width -= CancelButton.Left - OKButton.Left;
            }
            if ((Options & TXDBColumnsOptions.coApplyButton) == 0)
            {
                ApplyButton.Visible = false;
                OKButton.Left = CancelButton.Left;
                CancelButton.Left = ApplyButton.Left;
                Width -= CancelButton.Left - OKButton.Left;
            }
            if ((Options & TXDBColumnsOptions.coCancelButton) == 0)
            {
                CancelButton.Visible = false;
                OKButton.Left = CancelButton.Left;
                // With no Cancel button, OK also responds to Escape.
                OKButton.Cancel = true;
            }
            ColumnsList.DragMode = (Options & TXDBColumnsOptions.coAllowMoving) != 0
                ? TDragMode.dmAutomatic : TDragMode.dmManual;
            if (DefaultWidth > 0) Width = DefaultWidth;
            LoadSettings();
            bool Result = ShowModal() == TModalResult.mrOk;
            // Without auto-update, the settings are applied only when the dialog ends with OK.
            if (Result && (Options & TXDBColumnsOptions.coAutoUpdate) == 0) ApplySettings();
            return Result;
        }

        public void SelectItem(int Index, bool Value)
        {
            if ((Index >= 0) && (Index < ColumnsList.Items.Count))
                ColumnsList.set_Selected(Index, Value);
        }

        [Browsable(false)]
        public TXDBGrid DBGrid
        {
            get { return FDBGrid; }
            set { FDBGrid = value; }
        }

        [Browsable(false)]
        public int DefaultCount
        {
            get { return FDefaultCount; }
            set { FDefaultCount = value; }
        }

        [Browsable(false)]
        public int DefaultWidth
        {
            get { return FDefaultWidth; }
            set { FDefaultWidth = value; }
        }

        [Browsable(false)]
        public int MinimumCount
        {
            get { return FMinimumCount; }
            set { FMinimumCount = value; }
        }

        [Browsable(false)]
        public int MinimumWidth
        {
            get { return FMinimumWidth; }
            set { FMinimumWidth = value; }
        }

        [Browsable(false)]
        public TXDBColumnsOptions Options
        {
            get { return FOptions; }
            set { FOptions = value; }
        }

        /// <summary>
        /// OnApply holds a single handler. Adding a handler replaces the current one, and removing
        /// clears it only when the same handler is passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnApply()
        {
            return FOnApply;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnApply(TNotifyEvent Value)
        {
            FOnApply = Value;
        }

        [Browsable(false)]
        public event TNotifyEvent OnApply
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnApply(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (get_OnApply() == value) set_OnApply(null); }
        }

        public TXDBColumnsForm(Component AOwner) : base(AOwner)
        {
        }
        
        public TXDBColumnsForm(Component AOwner, int Dummy = 0) : base(AOwner, Dummy)
        {
        }

        public TXDBColumnsForm(Component AOwner, int Dummy, Borland.Vcl.Forms.TCreateNewTag AConstructing) : base(AOwner, Dummy)
        {
        }
        
        /// <summary>
        /// Makes sure the unit's class constructor runs before the form type is used.
        /// </summary>
        static TXDBColumnsForm()
        {
            RuntimeHelpers.RunClassConstructor(typeof(XDBLists.Unit).TypeHandle);
        }
    }

}
