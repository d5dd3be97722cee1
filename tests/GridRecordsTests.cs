using System;
using System.Linq;
using Borland.Vcl.Db;
using Borland.Vcl.DBClient;
using Borland.Vcl.Forms;
using XDBGrids;
using Xunit;
using M = Borland.Vcl.Messages.Unit;

namespace Tests
{
    // G2-G6, G22, G31, G32, G34, G35: the grid's jobs on records, driven as a user or program would.
    public class GridRecordsTests
    {
        /// <summary>
        /// Windows virtual-key codes, as WM_KEYDOWN carries them in wParam.
        /// </summary>
        const int Tab = 9, Shift = 0x10, Ctrl = 0x11, Esc = 0x1B, PgUp = 0x21, PgDn = 0x22, End = 0x23, Home = 0x24,
            Left = 0x25, Up = 0x26, Right = 0x27, Down = 0x28, Ins = 0x2D, Del = 0x2E, F2 = 0x71;
        /// <summary>
        /// Key-state flags carried in a mouse message's wParam.
        /// </summary>
        const int MK_SHIFT = 4, MK_CONTROL = 8;

        // A form with a dataset of ID, Name, Qty (record i: i, "N<i>", 10*i) shown in a grid, as examples/GridDemo joins it.
        static TXDBGrid Grid(int Records = 20, TXDBGridOptions Add = 0, TXDBGridOptions Remove = 0)
        {
            var grid = Demo.Grid("ID:ftInteger,Name:ftString:20,Qty:ftInteger", Enumerable.Range(1, Records).Select(i => new object[] { i, "N" + i, i * 10 }).ToArray(), 300);
            // Add is applied before Remove, so an option in both ends up off.
            grid.Options = (grid.Options | Add) & ~Remove;
            return grid;
        }
        static TDataSet Data(TXDBGrid g) => g.DataSource.DataSet;
        static int Id(TXDBGrid g) => Data(g).FieldByName("ID").AsInteger;
        static void Key(TXDBGrid g, int Key, params int[] Held)
        {
            // Modifiers go down first and up last, so they are held during both the key's down and
            // up.
            foreach (int h in Held) g.Perform(M.WM_KEYDOWN, h, 0);
            g.Perform(M.WM_KEYDOWN, Key, 0);
            g.Perform(M.WM_KEYUP, Key, 0);
            foreach (int h in Held) g.Perform(M.WM_KEYUP, h, 0);
        }
        static void Type(TXDBGrid g, string s) { foreach (char c in s) g.Perform(M.WM_CHAR, c, 0); }
        static void Click(TXDBGrid g, int Col, int Row, int Keys = 0)
        {
            var r = g.CellRect(Col, Row);
            // lParam carries x in the low 16 bits and y in the high; 3 px in from the corner lands
            // inside the cell, e.g. a cell at (40, 18) gives 43 | (21 << 16).
            int lp = (r.Left + 3) | ((r.Top + 3) << 16);
            // The button-down wParam also sets the left-button flag; the button-up one carries
            // only the held keys.
            g.Perform(M.WM_LBUTTONDOWN, 1 | Keys, lp);
            g.Perform(M.WM_LBUTTONUP, Keys, lp);
        }
        static int[] Ids(TXDBGrid g)
        {
            var ids = new System.Collections.Generic.List<int>();
            // The bookmark is saved and restored so the walk leaves the current record where the
            // test expects it.
            string at = Data(g).Bookmark;
            for (Data(g).First(); !Data(g).Eof; Data(g).Next()) ids.Add(Id(g));
            Data(g).Bookmark = at;
            return ids.ToArray();
        }
        static int[] Selected(TXDBGrid g)
        {
            string at = Data(g).Bookmark;
            // IDs come out in SelectedRows order, each read by moving to its bookmark.
            var ids = Enumerable.Range(0, g.SelectedRows.Count).Select(i => { Data(g).Bookmark = g.SelectedRows[i]; return Id(g); }).ToArray();
            Data(g).Bookmark = at;
            return ids;
        }
        static string[] Rows(TXDBGrid g)
        {
            g.Canvas.Drawn.Clear();
            g.Repaint();
            return g.Canvas.Drawn.Where(d => d.Kind == "Text" && !string.IsNullOrEmpty(d.Text)).GroupBy(d => d.Rect.Top).OrderBy(r => r.Key)
                .Select(r => string.Join("|", r.OrderBy(d => d.Rect.Left).Select(d => d.Text))).ToArray();
        }
        // The IDs of the painted rows whose ID cell is filled in another colour than the window's (highlighted).
        static int[] Highlighted(TXDBGrid g)
        {
            Rows(g);
            var d = g.Canvas.Drawn;
            int left = g.CellRect(1, 1).Left;
            // Starts at 1 because each text is judged by the fill drawn just before it; the ID
            // column's left edge and a top below the titles pick the ID cells of the data rows.
            return Enumerable.Range(1, d.Count - 1).Where(i => d[i].Kind == "Text" && d[i].Rect.Left == left && d[i].Rect.Top >= g.TitleHeight
                && d[i - 1].Color != Borland.Vcl.Graphics.TColor.clWindow).Select(i => int.Parse(d[i].Text)).ToArray();
        }
        static (int Pos, int Max) Bar(TXDBGrid g)
        {
            var i = new Borland.Vcl.Windows.tagSCROLLINFO { fMask = 0x17 };
            Borland.Vcl.FlatSB.Unit.FlatSB_GetScrollInfo(g.Handle, 1, ref i);
            return (i.nPos, i.nMax);
        }
        // Runs Act with the user answering the next modal form (a MessageDlg) with the button named Answer.
        static string Answering(string Answer, Action Act)
        {
            string shown = null;
            // Single throws unless exactly one button carries that name; the caption is kept so a
            // test can tell which dialog appeared.
            TCustomForm.ModalUser = f => { shown = f.Caption; Enumerable.Range(0, f.ComponentCount).Select(f.get_Components)
                .OfType<Borland.Vcl.StdCtrls.TButton>().Single(b => b.Name == Answer).PerformClick(); };
            // Cleared in finally so later dialogs are not answered after a failing act; shown
            // stays null when no modal form appeared.
            try { Act(); } finally { TCustomForm.ModalUser = null; }
            return shown;
        }

        [Fact]
        public void G2_KeyboardMovesRecordsAndColumns()
        {
            var g = Grid();
            Key(g, Down); Assert.Equal(2, Id(g));
            Key(g, PgDn); Assert.Equal(2 + g.VisibleRowCount, Id(g));
            // Row counts screen rows from 1 (row 0 holds the titles), so record 12 on row 5 gives
            // top 8.
            int top = Id(g) - g.Row + 1;
            Key(g, Up, Ctrl); Assert.Equal((top, 1), (Id(g), g.Row)); // the top visible row
            Key(g, Down, Ctrl); Assert.Equal((top + g.VisibleRowCount - 1, g.VisibleRowCount), (Id(g), g.Row)); // the bottom one
            Key(g, End, Ctrl); Assert.Equal(20, Id(g));
            Key(g, PgUp); Assert.Equal(20 - g.VisibleRowCount, Id(g));
            Key(g, Home, Ctrl); Assert.Equal(1, Id(g));
            Key(g, Right); Assert.Equal(1, g.SelectedIndex);
            Key(g, End); Assert.Equal(2, g.SelectedIndex);
            Key(g, Left); Assert.Equal(1, g.SelectedIndex);
            Key(g, Home); Assert.Equal(0, g.SelectedIndex);
            Key(g, Right, Ctrl); Assert.Equal(2, g.SelectedIndex);
            Key(g, Left, Ctrl); Assert.Equal(0, g.SelectedIndex);
            Key(g, Tab); Key(g, Tab); Key(g, Tab); Assert.Equal((2, 0), (Id(g), g.SelectedIndex)); // wraps to the next record
            Key(g, Tab, Shift); Assert.Equal((1, 2), (Id(g), g.SelectedIndex));
            Key(g, F2); Assert.True(g.EditorMode);
        }

        [Fact]
        public void G2_RowSelectArrowsMoveRows_ShiftTabWrapsWithoutIndicator()
        {
            // With row select, the horizontal keys move between records instead of columns.
            var g = Grid(Add: TXDBGridOptions.dgRowSelect, Remove: TXDBGridOptions.dgRowScroll);
            Key(g, Right); Assert.Equal(2, Id(g));
            Key(g, End); Assert.Equal(20, Id(g));
            Key(g, Home); Assert.Equal(1, Id(g));
            // Without the indicator column, Shift+Tab still wraps to the previous record's last
            // column.
            g = Grid(Remove: TXDBGridOptions.dgIndicator);
            Key(g, Down);
            Key(g, Tab, Shift); Assert.Equal((1, 2), (Id(g), g.SelectedIndex));
        }

        [Fact]
        public void G3_MouseWheelAndScrollBarMoveTheRecord()
        {
            var g = Grid();
            // Column 0 is the indicator, so raw column 2 is Name (SelectedIndex 1); record 4 is on
            // screen row 4 while record 1 is at the top.
            Click(g, 2, 4); Assert.Equal((4, 1), (Id(g), g.SelectedIndex));
            Click(g, 2, 4); Assert.True(g.EditorMode); // a second click opens the editor
            // A wheel delta of -120 in the high word is one notch toward the user; it moves
            // MouseWheelScrollRows records down.
            g.Perform(M.WM_MOUSEWHEEL, -120 << 16, 0); Assert.Equal(4 + g.MouseWheelScrollRows(), Id(g));
            g.Perform(M.WM_MOUSEWHEEL, 120 << 16, 0); Assert.Equal(4, Id(g));
            g.Perform(M.WM_VSCROLL, 7, 0); Assert.Equal(20, Id(g)); // SB_BOTTOM
            g.Perform(M.WM_VSCROLL, 6, 0); Assert.Equal(1, Id(g)); // SB_TOP
            g.Perform(M.WM_VSCROLL, 3, 0); Assert.Equal(1 + g.VisibleRowCount, Id(g)); // SB_PAGEDOWN
            g.Perform(M.WM_VSCROLL, 2, 0); Assert.Equal(1, Id(g)); // SB_PAGEUP
            g.Perform(M.WM_VSCROLL, 1, 0); Assert.Equal(1 + g.VisibleRowCount, Id(g)); // SB_LINEDOWN: one past the window
            g.Perform(M.WM_VSCROLL, 0, 0); Assert.Equal(1, Id(g)); // SB_LINEUP: one before the window
            // The track position is set to 15 as a drag would leave it, matching the position in
            // the message's high word.
            var bar = new Borland.Vcl.Windows.tagSCROLLINFO { fMask = 0x10, nTrackPos = 15 };
            Borland.Vcl.FlatSB.Unit.FlatSB_SetScrollInfo(g.Handle, 1, bar, false); // the user drags the thumb to 15
            g.Perform(M.WM_VSCROLL, 4 | (15 << 16), 0); Assert.Equal(15, Id(g)); // SB_THUMBPOSITION
            Key(g, Ins); g.Perform(M.WM_MOUSEWHEEL, -120 << 16, 0); // the wheel drops an untouched new record
            Assert.Equal((TDataSetState.dsBrowse, 20), (Data(g).State, Data(g).RecordCount));
            // With the horizontal bar shown, ScrollBarHeight equals the system metric for it.
            g.ScrollBars = Borland.Vcl.StdCtrls.TScrollStyle.ssBoth; // a horizontal range shows the horizontal bar
            Borland.Vcl.FlatSB.Unit.FlatSB_SetScrollInfo(g.Handle, 0, new Borland.Vcl.Windows.tagSCROLLINFO { fMask = 1, nMax = 10 }, false);
            Assert.Equal(Borland.Vcl.Windows.Unit.GetSystemMetrics(3), g.ScrollBarHeight);
        }

        [Fact]
        public void G4_EditInPlacePostsWithEnterAndCancelsWithEsc()
        {
            var g = Grid();
            Key(g, Right); Key(g, Down);
            // F2 opens the editor holding the field's current text.
            Key(g, F2); Assert.Equal("N2", g.InplaceEditor.Text);
            // Enter with nothing typed posts the value unchanged.
            Type(g, "\r"); Assert.Equal("N2", Data(g).FieldByName("Name").AsString);
            Key(g, F2); Type(g, "x\r"); Assert.Equal("N2x", Data(g).FieldByName("Name").AsString);
            // RestoreContents reverts the editor to the field's value before Enter posts.
            Key(g, F2); Type(g, "y"); g.InplaceEditor.GetType().GetMethod("RestoreContents").Invoke(g.InplaceEditor, null);
            Type(g, "\r"); Assert.Equal("N2x", Data(g).FieldByName("Name").AsString); // the edit is undone
            // Leaving the record returns the dataset to browse.
            Key(g, Down); Assert.Equal(TDataSetState.dsBrowse, Data(g).State);
            Type(g, "New"); Assert.True(g.EditorMode); Assert.Equal("New", g.InplaceEditor.Text); // typing opens the editor
            // Esc works in two steps: the first resets the editor and keeps dsEdit, the second
            // cancels the record edit and closes the editor.
            Key(g, Esc); Assert.Equal(("N3", TDataSetState.dsEdit), (g.InplaceEditor.Text, Data(g).State)); // the editor is reset
            Key(g, Esc); Assert.Equal((false, "N3", TDataSetState.dsBrowse), (g.EditorMode, Data(g).FieldByName("Name").AsString, Data(g).State));
            // Record 2's posted change survives the cancel on record 3.
            Key(g, Up); Assert.Equal("N2x", Data(g).FieldByName("Name").AsString);
        }

        [Fact]
        public void G4_ReadOnlyColumnOrFieldDoesNotEdit()
        {
            var g = Grid();
            g.Columns[0].ReadOnly = true;
            Data(g).FieldByName("Name").ReadOnly = true;
            // The editor opens on a read-only column or field but ignores typing and leaves the
            // dataset in browse.
            Key(g, F2); Type(g, "9"); Assert.Equal(("1", TDataSetState.dsBrowse), (g.InplaceEditor.Text, Data(g).State)); // shown read-only
            Key(g, Right); Key(g, F2); Type(g, "z"); Assert.Equal(("N1", TDataSetState.dsBrowse), (g.InplaceEditor.Text, Data(g).State));
            Key(g, Right); Type(g, "5\r"); // typing replaces the text
            Assert.Equal(("1", "N1", "5"), (Data(g).FieldByName("ID").AsString, Data(g).FieldByName("Name").AsString, Data(g).FieldByName("Qty").AsString));
        }

        [Fact]
        public void G5_InsertAppendAndDeleteAfterConfirmation()
        {
            var g = Grid(5);
            Key(g, Down); Key(g, Ins); Assert.Equal(TDataSetState.dsInsert, Data(g).State);
            // The typed 77 goes to the ID column; Enter posts the inserted record.
            Type(g, "77\r"); Key(g, Down); Assert.Equal(6, Data(g).RecordCount);
            Key(g, Ins); Key(g, Down); Assert.Equal((TDataSetState.dsBrowse, 6), (Data(g).State, Data(g).RecordCount)); // untouched: cancelled
            // Down past the last record appends one, counted only once posted.
            Key(g, End, Ctrl); Key(g, Down); Assert.Equal((TDataSetState.dsInsert, 6), (Data(g).State, Data(g).RecordCount));
            Key(g, Down); Assert.Equal(TDataSetState.dsInsert, Data(g).State); // Down on it appends no second one
            Key(g, Up); Assert.Equal((TDataSetState.dsBrowse, 6, 5), (Data(g).State, Data(g).RecordCount, Id(g)));
            var form = (TForm)g.Owner;
            var edit = new Borland.Vcl.StdCtrls.TEdit(form) { Parent = form };
            Key(g, Down); form.SetFocusedControl(g); form.SetFocusedControl(edit); // dgCancelOnExit: leaving drops it too
            Assert.Equal((TDataSetState.dsBrowse, 6), (Data(g).State, Data(g).RecordCount));
            Assert.Equal("Confirm", Answering("Cancel", () => Key(g, Del, Ctrl)));
            Assert.Equal(6, Data(g).RecordCount);
            // Deletes the current record, ID 5, once OK is pressed.
            Answering("OK", () => Key(g, Del, Ctrl));
            Assert.Equal(5, Data(g).RecordCount);
            Assert.DoesNotContain(5, Ids(g));
        }

        [Fact]
        public void G5_OptionsAndReadOnlyStopInsertAndDelete()
        {
            // With insert and delete turned off, no key inserts, appends or deletes, and Ctrl+Del
            // shows no dialog.
            var g = Grid(3, TXDBGridOptions.dgAllowInsertOff | TXDBGridOptions.dgAllowDeleteOff);
            Key(g, Ins); Key(g, End, Ctrl); Key(g, Down);
            Assert.Null(Answering("OK", () => Key(g, Del, Ctrl)));
            Assert.Equal((TDataSetState.dsBrowse, 3), (Data(g).State, Data(g).RecordCount));
            g = Grid(3, Remove: TXDBGridOptions.dgConfirmDelete);
            // A read-only grid blocks both as well.
            g.ReadOnly = true;
            Key(g, Ins); Key(g, Del, Ctrl);
            Assert.Equal((TDataSetState.dsBrowse, 3), (Data(g).State, Data(g).RecordCount));
            g.ReadOnly = false;
            Key(g, Del, Ctrl); Assert.Equal(2, Data(g).RecordCount); // no confirmation asked
        }

        [Fact]
        public void G6_MultiSelectWithMouseKeysAndApi()
        {
            var g = Grid(10, TXDBGridOptions.dgMultiSelect);
            var events = new System.Collections.Generic.List<TSelectAction>();
            g.OnRowSelect += (s, a) => events.Add(a);
            // Raw column 1 is ID; the plain click selects record 2 and Ctrl+click adds 4.
            Click(g, 1, 2); Click(g, 1, 4, MK_CONTROL); Assert.Equal(new[] { 2, 4 }, Selected(g));
            Click(g, 1, 2, MK_CONTROL); Assert.Equal(new[] { 4 }, Selected(g)); // toggled off
            Click(g, 1, 6, MK_SHIFT); Assert.Equal(new[] { 2, 3, 4, 5, 6 }, Selected(g)); // range from the anchor (the last Ctrl+click)
            Assert.Equal(new[] { 2, 3, 4, 5, 6 }, Highlighted(g));
            // Shift+Down extends the range from 6 to 8.
            Key(g, Down, Shift); Key(g, Down, Shift); Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8 }, Selected(g));
            Key(g, Up, Shift); Assert.Equal(new[] { 2, 3, 4, 5, 6, 7 }, Selected(g)); // back toward the anchor
            Assert.Contains(TSelectAction.saSelect, events); Assert.Contains(TSelectAction.saUnselect, events);
            // Records 2 to 7 were selected, so inverting leaves 1 and 8 to 10.
            g.InvertAll(); Assert.Equal(new[] { 1, 8, 9, 10 }, Selected(g));
            Assert.Equal(7, Id(g)); // the API keeps the current record
            g.UnselectAll(); Assert.Empty(Selected(g));
            g.SelectAll(); Assert.Equal(10, g.SelectedRows.Count);
            Key(g, Down); Assert.Empty(Selected(g)); // a plain move clears the selection
            // SelectRows and UnselectRows act on the span between SelectionAnchor and the current
            // record in either direction: anchor 8 and current 6 select 6 to 8.
            g.SelectionAnchor = Data(g).Bookmark; Key(g, Up); Key(g, Up); g.SelectRows(); Assert.Equal(new[] { 6, 7, 8 }, Selected(g));
            // Anchor 6 and current 7 unselect 6 and 7, leaving 8.
            g.SelectionAnchor = Data(g).Bookmark; Data(g).Next(); g.UnselectRows(); Assert.Equal(new[] { 8 }, Selected(g));
            Data(g).Next(); g.SelectRows(); Assert.Equal(new[] { 6, 7, 8 }, Selected(g));
            Assert.Equal("Confirm", Answering("OK", () => Key(g, Del, Ctrl)));
            // Records 6, 7 and 8 are gone.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 9, 10 }, Ids(g)); // all selected rows deleted
        }

        [Fact]
        public void G22_AutoNumberColumnForcedSequenceAndScrollBar()
        {
            var g = Grid(Add: TXDBGridOptions.dgForceSequence);
            g.Columns.Add().AutoNumber = true;
            g.Columns.Add().FieldName = "Name";
            // PgDn then Down lands on record 11, so VisibleRowCount is 9; F2 targets the
            // auto-number column.
            Key(g, PgDn); Key(g, Down); Key(g, F2);
            Assert.False(g.EditorMode); // never edited
            Assert.Equal(new[] { "3.|N3", "4.|N4" }, Rows(g).Skip(1).Take(2).ToArray());
            Assert.Equal((20, 11), (g.RecCount, g.RecNumber));
            // The position is RecNumber and the maximum is RecCount + VisibleRowCount - 1, here 20
            // + 9 - 1 = 28.
            Assert.Equal((11, 20 + g.VisibleRowCount - 1), Bar(g));
            // Setting RecNumber moves the dataset to that record.
            g.RecNumber = 15; Assert.Equal(15, Id(g));
            Assert.Equal((15, 28), Bar(g));
            // One notch from 15 then Up gives 17, so the wheel moves 3 records here.
            g.Perform(M.WM_MOUSEWHEEL, -120 << 16, 0); Key(g, Up); Assert.Equal((17, 17), (g.RecNumber, Id(g)));
            Answering("OK", () => Key(g, Del, Ctrl));               // the sequence is recounted after a delete
            Key(g, End, Ctrl); Assert.Equal((19, 19), (g.RecCount, g.RecNumber));
        }

        [Fact]
        public void G31_PositionKeptWhileCodeWalksTheDataSet()
        {
            var g = Grid();
            Key(g, PgDn); Key(g, PgDn); Key(g, Up, Ctrl); Key(g, Down); Key(g, Down); // record 13 on screen row 3 (Position 2)
            // Position counts screen rows from 0, Row from 1.
            Assert.Equal((13, 2), (Id(g), g.Position));
            // DisablePosition and EnablePosition bracket the walk so the screen position survives
            // it.
            g.DisablePosition();
            int sum = 0;
            for (Data(g).First(); !Data(g).Eof; Data(g).Next()) sum += Data(g).FieldByName("Qty").AsInteger;
            g.EnablePosition();
            // Qty sums 10 times 1 to 20, which is 2100.
            Assert.Equal((2100, 13, 2, 3), (sum, Id(g), g.Position, g.Row));
            Assert.Equal(new[] { "11", "12", "13" }, Rows(g).Skip(1).Take(3).Select(r => r.Split('|')[0]).ToArray());
            // Position 5 puts record 13 on row 6, so the top record becomes 8.
            g.Position = 5; Assert.Equal((13, 6), (Id(g), g.Row)); // the same record, now on screen row 6
            Assert.Equal("8", Rows(g)[1].Split('|')[0]);
        }

        // A program's own grid class reaching the protected GetFieldValue (raw column in, display text out).
        class ValueGrid : TXDBGrid
        {
            public ValueGrid(System.ComponentModel.Component AOwner) : base(AOwner) { }
            public string Value(int RawCol) => GetFieldValue(RawCol);
        }

        [Fact]
        public void G32_LookUpColumnsAndFields()
        {
            var g = Grid(3);
            // FindColumn ignores case and returns null on no match; ColumnByName throws instead.
            Assert.Same(g.Columns[1], g.FindColumn("name"));
            Assert.Null(g.FindColumn("Nope"));
            Assert.Same(g.Columns[2], g.ColumnByName("Qty"));
            Assert.ThrowsAny<Exception>(() => g.ColumnByName("Nope"));
            Assert.Equal(3, g.FieldCount);
            Assert.Same(Data(g).FieldByName("Qty"), g.get_Fields(2));
            // SelectedIndex counts data columns from 0; Col counts raw ones with the indicator at
            // 0, so index 2 is Col 3.
            g.SelectedField = Data(g).FieldByName("Qty"); Assert.Equal((2, 3), (g.SelectedIndex, g.Col));
            g.SelectedIndex = 1; Assert.Equal("Name", g.SelectedField.FieldName);
            var v = new ValueGrid(g.Owner) { Parent = (TForm)g.Owner, DataSource = g.DataSource };
            Assert.Equal(("1", "N1"), (v.Value(1), v.Value(2))); // raw columns: the indicator is column 0
        }

        // A program's data action (as a data-set "Next" action does it): targets a data source with a dataset.
        class NextAction : Borland.Vcl.ActnList.TAction
        {
            public NextAction() : base(null) { }
            /// <summary>
            /// Only a data source with a dataset is handled, so both calls fail once DataSet is
            /// null.
            /// </summary>
            public override bool HandlesTarget(object Target) => Target is TDataSource s && s.DataSet != null;
            public override void ExecuteTarget(object Target) => ((TDataSource)Target).DataSet.Next();
            public override void UpdateTarget(object Target) => Enabled = !((TDataSource)Target).DataSet.Eof;
        }

        [Fact]
        public void G34_DataActionsGoThroughTheDataLink()
        {
            var g = Grid(2);
            var next = new NextAction();
            Assert.True(g.ExecuteAction(next)); Assert.Equal(2, Id(g));
            // The second Next reaches the end of the two records, so UpdateTarget disables the
            // action.
            Assert.True(g.ExecuteAction(next)); Assert.True(g.UpdateAction(next)); Assert.False(next.Enabled);
            g.DataSource.DataSet = null;
            Assert.False(g.ExecuteAction(next)); Assert.False(g.UpdateAction(next));
        }

        [Fact]
        public void G35_GridFollowsFieldsComponentsAndData()
        {
            var g = Grid(3);
            var data = (TClientDataSet)Data(g);
            data.FieldByName("Name").Visible = false;
            // Hiding a field drops its column.
            Assert.Equal("ID|Qty", Rows(g)[0]);
            data.FieldByName("Name").Visible = true;
            Assert.Equal("ID|Name|Qty", Rows(g)[0]);
            // Recreating the dataset with a new field def adds its column.
            data.Close(); data.FieldDefs.Add("Note", TFieldType.ftString, 10); data.CreateDataSet(); data.AppendRecord(new object[] { 7, "N7", 70, "x" });
            Assert.Equal(new[] { "ID|Name|Qty|Note", "7|N7|70|x" }, Rows(g));
            data.DisableControls(); data.FieldByName("Note").Free(); data.EnableControls();
            // Freeing a field while controls are disabled leaves the columns in place until the
            // deferred relayout.
            Assert.Equal(4, g.Columns.Count);
            Borland.Vcl.Forms.Unit.Application.ProcessMessages(); // the deferred relayout
            Assert.Equal((3, "ID|Name|Qty"), (g.Columns.Count, Rows(g)[0]));
            // Cleared so only the repaint caused by the post is checked.
            g.Canvas.Drawn.Clear();
            data.Edit(); data.FieldByName("Qty").AsInteger = 99; data.Post();
            Borland.Vcl.Forms.Unit.Application.ProcessMessages(); // the grid repaints what changed
            Assert.Contains(g.Canvas.Drawn, d => d.Text == "99");
            var form = (TForm)g.Owner;
            var menu = new Borland.Vcl.Menus.TPopupMenu(form);
            var images = new Borland.Vcl.Controls.TImageList(form);
            g.FillerPopupMenu = menu; g.Columns[0].PopupMenu = menu; g.Columns[0].Title.PopupMenu = menu; g.TitleImages = images;
            menu.Free(); images.Free();
            // Freeing the menu and image list clears every grid reference to them.
            Assert.Equal((null, null, null, null), (g.FillerPopupMenu, g.Columns[0].PopupMenu, g.Columns[0].Title.PopupMenu, g.TitleImages));
            g.DataSource.Free();
            // Freeing the data source clears the grid's reference, and the grid then paints
            // nothing.
            Assert.Null(g.DataSource);
            Assert.Equal(new string[0], Rows(g));
        }
    }
}
