using System;
using System.Linq;
using Borland.Vcl.Db;
using Borland.Vcl.DBClient;
using Borland.Vcl.Forms;
using Borland.Vcl.Graphics;
using Borland.Vcl.Menus;
using Borland.Vcl.Controls;
using XDBGrids;
using Xunit;
using M = Borland.Vcl.Messages.Unit;

namespace Tests
{
    /// <summary>Grid jobs in cells: check boxes, lists, popups, editor buttons, menus, images, blobs, painting, style, hints, drag, BiDi.</summary>
    public class GridCellsTests
    {
        // A grid over a client dataset ("Name:ftString:20,Qty:ftInteger") with these records.
        static TXDBGrid Grid(string Fields, params object[][] Rows) => Demo.Grid(Fields, Rows);
        static TDataSet Data(TXDBGrid g) => g.DataSource.DataSet;
        static string Text(TXDBGrid g, string Field) => Data(g).FieldByName(Field).AsString;
        static void Key(TWinControl g, int Key, params int[] Held)
        {
            foreach (int h in Held) g.Perform(M.WM_KEYDOWN, h, 0);
            g.Perform(M.WM_KEYDOWN, Key, 0);
            g.Perform(M.WM_KEYUP, Key, 0);
            foreach (int h in Held) g.Perform(M.WM_KEYUP, h, 0);
        }
        static void Char(TWinControl c, char Ch) => c.Perform(M.WM_CHAR, Ch, 0);
        static int At(int X, int Y) => (X & 0xFFFF) | (Y << 16);
        // Presses and releases a mouse button in the middle of the grid cell (raw column, raw row).
        static void Click(TXDBGrid g, int Col, int Row, bool Right = false)
        {
            var r = g.CellRect(Col, Row);
            int p = At((r.Left + r.Right) / 2, (r.Top + r.Bottom) / 2);
            g.Perform(M.WM_MOUSEMOVE, 0, p);
            g.Perform(Right ? M.WM_RBUTTONDOWN : M.WM_LBUTTONDOWN, Right ? 2 : 1, p);
            g.Perform(Right ? M.WM_RBUTTONUP : M.WM_LBUTTONUP, 0, p);
        }
        static TCanvas Repaint(TXDBGrid g)
        {
            g.Canvas.Drawn.Clear();
            g.Repaint();
            return g.Canvas;
        }
        static string[] Texts(TXDBGrid g) => Repaint(g).Drawn.Where(d => d.Kind == "Text").Select(d => d.Text).ToArray();
        // The in-place editor's public member (the editor class is internal to the grid's assembly).
        static object Ed(TXDBGrid g, string Name) => g.InplaceEditor.GetType().GetProperty(Name).GetValue(g.InplaceEditor);
        // The open drop-down shows on the screen right below the editor, from its left edge minus one.
        static void AssertDropsBelow(TXDBGrid g)
        {
            var ed = g.InplaceEditor;
            var list = (TWinControl)Ed(g, "ActiveList");
            Assert.Equal(ed.ClientToScreen(new Borland.Vcl.Types.TPoint(-1, ed.Height)), list.ClientToScreen(new Borland.Vcl.Types.TPoint(0, 0)));
        }
        const int VK_RETURN = 13, VK_DOWN = 0x28, VK_F2 = 0x71, VK_LEFT = 0x25, VK_RIGHT = 0x27, VK_CONTROL = 0x11, VK_MENU = 0x12;
        static TApplication Application => Borland.Vcl.Forms.Unit.Application;
        // Moves the mouse to a client point of the control, lets the application run and returns the hint it shows (or null).
        static string HintAt(TWinControl c, int X, int Y)
        {
            c.Perform(M.WM_MOUSEMOVE, 0, At(X, Y));
            Application.ProcessMessages();
            return Application.HintWindow != null && Application.HintWindow.Visible ? Application.HintWindow.Caption : null;
        }
        static string Hover(TXDBGrid g, int Col, int Row) => HintAt(g, g.CellRect(Col, Row).Left + 3, g.CellRect(Col, Row).Top + 3);
        // A bitmap's bytes as a graphic blob holds them (a 54-byte BMP header).
        static byte[] Bmp(int Width, int Height)
        {
            byte[] b = new byte[54];
            b[0] = (byte)'B'; b[1] = (byte)'M';
            BitConverter.GetBytes(54).CopyTo(b, 2); BitConverter.GetBytes(54).CopyTo(b, 10); BitConverter.GetBytes(40).CopyTo(b, 14);
            BitConverter.GetBytes(Width).CopyTo(b, 18); BitConverter.GetBytes(Height).CopyTo(b, 22);
            b[26] = 1; b[28] = 24;
            return b;
        }

        // G9: a check-box column flips its field by click and Space (Enter takes Space's branch).
        [Fact]
        public void CheckBoxColumn_TogglesByClickAndSpace()
        {
            var g = Grid("Name:ftString:20,Done:ftString:5", new object[] { "A", "Yes" }, new object[] { "B", "No" });
            g.Options |= TXDBGridOptions.dgEditing;
            TXColumn c = g.Columns[1];
            c.CheckBox = true;
            c.CheckBoxValues = "Yes;No";
            Assert.DoesNotContain("Yes", Texts(g));
            Assert.Contains(g.Canvas.Drawn, d => d.Kind == "Image" && d.Rect.Left >= g.CellRect(2, 1).Left && d.Rect.Top >= g.CellRect(2, 1).Top);
            Click(g, 2, 1);
            Assert.Equal("No", Text(g, "Done"));
            Char(g, ' ');
            Assert.Equal("Yes", Text(g, "Done"));
        }

        // G9 rules: an unbound check-box column toggles the row's selection; ctSelectClick toggles only a cell already selected.
        [Fact]
        public void CheckBoxColumn_UnboundSelectsRowAndSelectClickNeedsSelection()
        {
            var g = Grid("Name:ftString:20,Done:ftBoolean", new object[] { "A", true }, new object[] { "B", false });
            g.Options |= TXDBGridOptions.dgEditing;
            g.Columns.State = TDBGridColumnsState.csCustomized;
            TXColumn mark = g.Columns.Add();
            mark.CheckBox = true;
            Key(g, VK_RIGHT);
            Key(g, VK_RIGHT);
            Char(g, ' ');
            Assert.Equal(1, g.SelectedRows.Count);
            TXColumn done = g.Columns[1];
            done.CheckBox = true;
            done.CheckBoxToggle = TCheckBoxToggle.ctSelectClick;
            Click(g, 2, 2);
            Assert.False(Data(g).FieldByName("Done").AsBoolean);
            Click(g, 2, 2);
            Assert.True(Data(g).FieldByName("Done").AsBoolean);
        }

        // G10: a pick list drops down (F2 then Alt+Down), the picked item is stored; PickText shows captions for stored codes.
        [Fact]
        public void PickList_DropsDownAndStoresThePickedItem()
        {
            var g = Grid("Name:ftString:20,Code:ftString:5", new object[] { "A", "R" }, new object[] { "B", "G" });
            g.Options |= TXDBGridOptions.dgEditing;
            TXColumn c = g.Columns[1];
            c.PickList.Text = "R\r\nG\r\nB";
            c.PickText.Text = "Red\r\nGreen\r\nBlue";
            c.PickOptions |= TXPickOptions.poSelectPickText;
            Assert.Contains("Red", Texts(g));
            Assert.Contains("Green", Texts(g));
            Key(g, VK_RIGHT);
            Key(g, VK_F2);
            Assert.Equal("Red", g.InplaceEditor.Text);
            Key(g.InplaceEditor, VK_DOWN, VK_MENU);
            Assert.Equal(true, Ed(g, "ListVisible"));
            AssertDropsBelow(g);
            Key(g.InplaceEditor, VK_DOWN);
            Key(g.InplaceEditor, VK_RETURN);
            Assert.Equal(false, Ed(g, "ListVisible"));
            Assert.Equal("G", Text(g, "Code"));
        }

        // G10 rules: poDropDownList makes the editor read-only; poListItemsOnly shows and stores unknown values as blank.
        [Fact]
        public void PickOptions_DropDownListAndListItemsOnly()
        {
            var g = Grid("Name:ftString:20,Code:ftString:5", new object[] { "A", "X" });
            g.Options |= TXDBGridOptions.dgEditing;
            TXColumn c = g.Columns[1];
            c.PickList.Text = "R\r\nG";
            Assert.Contains("X", Texts(g));
            c.PickOptions = TXPickOptions.poListItemsOnly;
            Assert.DoesNotContain("X", Texts(g));
            Key(g, VK_RIGHT);
            Key(g, VK_F2);
            Assert.False(g.InplaceEditor.ReadOnly);
            Char(g.InplaceEditor, 'Q');
            Char(g.InplaceEditor, 'q'); // a typed 'q' is no F2: the list stays closed and the letter is typed
            Assert.Equal((false, "Qq"), ((bool)Ed(g, "ListVisible"), g.InplaceEditor.Text));
            Key(g.InplaceEditor, VK_RETURN);
            Char(g.InplaceEditor, '\r');
            Assert.Equal("", Text(g, "Code"));
            g.EditorMode = false;
            c.PickOptions = TXPickOptions.poDropDownList;
            Key(g, VK_F2);
            Assert.True(g.InplaceEditor.ReadOnly);
        }

        // G11: a column with LookupDataSet drops a lookup list; the picked row's key goes to the field; the closed lookup set is opened and closed again.
        [Fact]
        public void LookupList_WritesThePickedKey()
        {
            var g = Grid("Name:ftString:20,Country:ftString:3", new object[] { "A", "DE" });
            g.Options |= TXDBGridOptions.dgEditing;
            var countries = new TClientDataSet(g.Owner);
            countries.FieldDefs.Add("Code", TFieldType.ftString, 3);
            countries.FieldDefs.Add("Title", TFieldType.ftString, 20);
            countries.CreateDataSet();
            countries.AppendRecord(new object[] { "DE", "Germany" });
            countries.AppendRecord(new object[] { "FR", "France" });
            countries.Close();
            TXColumn c = g.Columns[1];
            c.LookupDataSet = countries;
            c.LookupKeyField = "Code";
            c.LookupListFields = "Title";
            Key(g, VK_RIGHT);
            Key(g, VK_F2);
            Key(g.InplaceEditor, VK_DOWN, VK_MENU);
            Assert.True(countries.Active);
            AssertDropsBelow(g);
            Key(g.InplaceEditor, VK_DOWN);
            Key(g.InplaceEditor, VK_RETURN);
            Assert.False(countries.Active);
            Assert.Equal("FR", Text(g, "Country"));
            // A lookup field drops the same list over its lookup dataset and writes the key field.
            countries.Open();
            Data(g).Post();
            Data(g).Close();
            new TStringField(g.Owner) { FieldName = "CountryName", FieldKind = TFieldKind.fkLookup, KeyFields = "Country", LookupDataSet = countries,
                LookupKeyFields = "Code", LookupResultField = "Title", Size = 20, DataSet = Data(g) };
            Data(g).Open();
            Assert.Contains("France", Texts(g));
            g.SelectedIndex = 2;
            Key(g, VK_F2);
            Key(g.InplaceEditor, VK_DOWN, VK_MENU);
            Key(g.InplaceEditor, 0x26);
            Key(g.InplaceEditor, VK_RETURN);
            Assert.Equal("DE", Text(g, "Country"));
        }

        // G12: the calendar picks a date into a date field, the calculator computes a number into a numeric field.
        [Fact]
        public void CalendarAndCalculator_WriteTheirResult()
        {
            var g = Grid("Since:ftDate,Qty:ftFloat", new object[] { new DateTime(2004, 3, 1), 12.0 });
            g.Options |= TXDBGridOptions.dgEditing;
            g.Columns[0].ButtonStyle = TXColumnButtonStyle.cbsCalendar;
            g.Columns[1].ButtonStyle = TXColumnButtonStyle.cbsCalculator;
            Key(g, VK_F2);
            Key(g.InplaceEditor, VK_DOWN, VK_MENU);
            Key(g.InplaceEditor, VK_RIGHT);
            Key(g.InplaceEditor, VK_RETURN);
            Assert.Equal(new DateTime(2004, 3, 2), Data(g).FieldByName("Since").AsDateTime);
            // A click on a day where the calendar draws it picks that day and closes the calendar.
            Key(g.InplaceEditor, VK_DOWN, VK_MENU);
            AssertDropsBelow(g);
            var cal = (Borland.Vcl.ComCtrls.TMonthCalendar)Ed(g, "ActiveList");
            cal.Canvas.Drawn.Clear();
            cal.Repaint();
            var day = cal.Canvas.Drawn.First(d => d.Kind == "Text" && d.Text == "15").Rect;
            int p = At((day.Left + day.Right) / 2, (day.Top + day.Bottom) / 2);
            cal.Perform(M.WM_LBUTTONDOWN, 1, p);
            cal.Perform(M.WM_LBUTTONUP, 0, p);
            Assert.Equal(false, Ed(g, "ListVisible"));
            Assert.Equal(new DateTime(2004, 3, 15), Data(g).FieldByName("Since").AsDateTime);
            Key(g, VK_RIGHT);
            Key(g, VK_F2);
            Key(g.InplaceEditor, VK_DOWN, VK_MENU);
            AssertDropsBelow(g);
            foreach (char ch in "*3") Char(g.InplaceEditor, ch);
            Key(g.InplaceEditor, VK_RETURN);
            Assert.Equal(36.0, Data(g).FieldByName("Qty").AsFloat);
        }

        // G13: numpad + and - pick the next and previous value, Delete on all text clears it (loAllowClearValue), loAutoDropDown drops the list.
        [Fact]
        public void ListValues_CycleClearAndAutoDropDown()
        {
            var g = Grid("Name:ftString:20,Code:ftString:5", new object[] { "A", "R" }, new object[] { "B", "G" });
            g.Options |= TXDBGridOptions.dgEditing;
            TXColumn c = g.Columns[1];
            c.PickList.Text = "R\r\nG\r\nB";
            c.PickOptions |= TXPickOptions.poDropDownList;
            c.ListOptions |= TXListOptions.loAllowClearValue;
            Key(g, VK_RIGHT);
            Key(g, VK_F2);
            Key(g.InplaceEditor, 107);
            Assert.Equal("G", Text(g, "Code"));
            Key(g.InplaceEditor, 109);
            Key(g.InplaceEditor, 109);
            Assert.Equal("B", Text(g, "Code"));
            g.InplaceEditor.SelectAll();
            Key(g.InplaceEditor, 46);
            Assert.Equal("", Text(g, "Code"));
            c.ListOptions |= TXListOptions.loAutoDropDown;
            Key(g, VK_DOWN);
            Key(g, VK_F2);
            Borland.Vcl.Forms.Unit.Application.ProcessMessages();
            Assert.Equal(true, Ed(g, "ListVisible"));
        }

        // G14: an ellipsis button fires OnEditButtonClick on Ctrl+Enter; a drop-down-menu button pops Column.DropDownMenu.
        [Fact]
        public void EditorButtons_FireEditButtonClickAndDropDownMenu()
        {
            var g = Grid("Name:ftString:20,Code:ftString:5", new object[] { "A", "R" });
            g.Options |= TXDBGridOptions.dgEditing;
            int clicks = 0;
            g.OnEditButtonClick += s => clicks++;
            g.Columns[0].ButtonStyle = TXColumnButtonStyle.cbsEllipsis;
            Key(g, VK_F2);
            Key(g.InplaceEditor, VK_RETURN, VK_CONTROL);
            Assert.Equal(1, clicks);
            var ed = g.InplaceEditor;
            ed.Perform(M.WM_LBUTTONDOWN, 1, At(ed.Width - 3, 3));
            ed.Perform(M.WM_LBUTTONUP, 0, At(ed.Width - 3, 3));
            Assert.Equal(2, clicks);
            var menu = new TPopupMenu(g.Owner);
            g.Columns[1].DropDownMenu = menu;
            g.Columns[1].ButtonStyle = TXColumnButtonStyle.cbsDropDownMenu;
            Key(g, VK_RIGHT);
            Key(g, VK_F2);
            Key(g.InplaceEditor, VK_RETURN, VK_CONTROL);
            var shown = TPopupMenu.Shown.Last();
            Assert.Same(menu, shown.Menu);
            Assert.Equal(g.ClientToScreen(new Borland.Vcl.Types.TPoint(0, g.CellRect(2, 1).Bottom)).Y, shown.Point.Y);
        }

        // G14: without OnEditButtonClick, the ellipsis of a nested-dataset column shows the current record's nested records in a popup grid.
        [Fact]
        public void NestedDataSetEllipsis_ShowsTheNestedRecordsInAPopupGrid()
        {
            var g = Demo.Grid("Name:ftString:20", new object[0][], Define: d => d.Add("Items", TFieldType.ftDataSet).ChildDefs.Add("Item", TFieldType.ftString, 10));
            var data = Data(g);
            var items = ((TDataSetField)data.FieldByName("Items")).NestedDataSet;
            foreach (var (name, list) in new[] { ("A", new[] { "a1", "a2" }), ("B", new[] { "b1" }) })
            {
                data.AppendRecord(new object[] { name });
                foreach (string i in list) items.AppendRecord(new object[] { i });
            }
            data.First();
            g.Options |= TXDBGridOptions.dgEditing;
            Key(g, VK_RIGHT);
            Key(g, VK_F2);
            Key(g.InplaceEditor, VK_RETURN, VK_CONTROL);
            var popup = (TXDBGrid)Enumerable.Range(0, g.ComponentCount).Select(g.get_Components).Single(c => c is TXDBGrid);
            Assert.True(popup.Parent is TForm { Visible: true });
            Assert.Equal(new[] { "Item", "a1", "a2" }, Texts(popup).Where(t => t != "").ToArray());
        }

        // G15: a right click pops the menu of the area clicked, with the grid as PopupComponent.
        [Fact]
        public void RightClick_PopsTheMenuOfTheArea()
        {
            var g = Grid("Name:ftString:20,Code:ftString:5", new object[] { "A", "R" });
            TPopupMenu Menu() => new TPopupMenu(g.Owner);
            TPopupMenu grid = Menu(), filler = Menu(), indicator = Menu(), column = Menu(), title = Menu();
            g.PopupMenu = grid; g.FillerPopupMenu = filler; g.IndicatorPopupMenu = indicator;
            g.Columns[1].PopupMenu = column; g.Columns[1].Title.PopupMenu = title;
            foreach (var (col, row, menu) in new[] { (0, 0, filler), (0, 1, indicator), (2, 1, column), (2, 0, title) })
            {
                Click(g, col, row, true);
                Assert.Same(menu, TPopupMenu.Shown.Last().Menu);
                Assert.Same(g, TPopupMenu.Shown.Last().PopupComponent);
            }
            g.Perform(M.WM_RBUTTONUP, 0, At(390, 190));
            Assert.Same(grid, TPopupMenu.Shown.Last().Menu);
        }

        // G23: a column with Images shows the image whose index the field holds (or OnCalcImageIndex gives); titles, filler and indicator images.
        [Fact]
        public void Images_ShowInCellsTitlesFillerAndIndicator()
        {
            var g = Grid("Name:ftString:20,State:ftInteger", new object[] { "A", 1 }, new object[] { "B", 7 });
            var images = new TImageList(g.Owner) { Width = 16, Height = 16 };
            for (int i = 0; i < 3; i++) images.Add(new TBitmap { Width = 16, Height = 16 }, null);
            g.Columns[1].Images = images;
            g.TitleImages = images;
            g.Columns[0].Title.ImageIndex = 2;
            g.FillerIndex = 0;
            bool ImageIn(TXDBGrid grid, int col, int row) { var r = grid.CellRect(col, row); return grid.Canvas.Drawn.Any(d => d.Kind == "Image" && d.Rect.Left >= r.Left && d.Rect.Top >= r.Top && d.Rect.Right <= r.Right + 1 && d.Rect.Bottom <= r.Bottom + 1); }
            var texts = Texts(g);
            Assert.True(ImageIn(g, 2, 1));
            Assert.DoesNotContain("1", texts);
            Assert.Contains("7", texts);
            Assert.True(ImageIn(g, 1, 0));
            Assert.True(ImageIn(g, 0, 0));
            g.OnCalcImageIndex += (object s, TXColumn col, ref int index) => { if (col != null && index > 2) index = 0; };
            Assert.DoesNotContain("7", Texts(g));
            Assert.True(ImageIn(g, 2, 2));
            g.Columns[1].Wallpaper = true;
            Assert.Contains("7", Texts(g));
            g.IndicatorImages = images;
            Assert.Contains(Repaint(g).Drawn, d => d.Kind == "Image" && d.Image == images && d.Rect.Top >= g.CellRect(0, 1).Top && d.Rect.Right <= g.CellRect(0, 1).Right);
        }

        // G24: memo fields show their text, blob fields their marker, graphic fields their picture.
        [Fact]
        public void Blobs_ShowMemoTextMarkerAndPicture()
        {
            var g = Grid("Notes:ftMemo,Data:ftBlob,Pic:ftGraphic", new object[] { "Some notes", new byte[] { 1, 2, 3 }, Bmp(8, 6) });
            var texts = Texts(g);
            Assert.Contains("Some notes", texts);
            Assert.Contains("(BLOB)", texts);
            Assert.Contains(g.Canvas.Drawn, d => d.Kind == "Image" && d.Image is TGraphic p && p.Width == 8 && p.Height == 6);
            g.Columns[2].ShowBlob = false;
            Assert.Contains("(GRAPHIC)", Texts(g));
        }

        // G25: DefaultDrawing off leaves the cells to OnDrawColumnCell; OnDrawDataCell fires for default columns; OnPaintColumnCell
        // changes the colour and the image before default drawing; StripeColor colours odd rows, SelectRowColor the current row.
        [Fact]
        public void CustomPainting_AndSelectionColours()
        {
            var g = Grid("Name:ftString:20", new object[] { "A" }, new object[] { "B" }, new object[] { "C" });
            TColor Fill(string text) { var d = g.Canvas.Drawn; int i = d.FindIndex(x => x.Kind == "Text" && x.Text == text); return d.Take(i).Last(x => x.Kind == "Fill").Color; }
            int dataCells = 0;
            g.OnDrawDataCell += (s, r, f, st) => dataCells++;
            g.OnDrawColumnCell += (s, r, dc, c, st) => g.Canvas.TextRect(r, r.Left, r.Top, "<" + c.Field.AsString + ">");
            g.DefaultDrawing = false;
            var texts = Texts(g);
            Assert.Contains("<B>", texts);
            Assert.DoesNotContain("B", texts);
            Assert.Equal(3, dataCells);
            g.DefaultDrawing = true;
            g.StripeColor = TColor.clYellow;
            g.SelectRowColor = TColor.clAqua;
            Texts(g);
            Assert.Equal(TColor.clAqua, Fill("A"));
            Assert.Equal(TColor.clYellow, Fill("B"));
            Assert.Equal(TColor.clWindow, Fill("C"));
            // An image cell gets its colour under the image.
            g.OnPaintColumnCell += (object s, Borland.Vcl.Types.TRect r, int dc, TXColumn c, bool h, TSelections sel, ref TColor color, TFont font, ref MarshalByRefObject image) =>
            { if (c.Field.AsString == "C") { color = TColor.clLime; image = new TBitmap { Width = 8, Height = 8 }; } };
            var drawn = Repaint(g).Drawn;
            Assert.Equal(TColor.clLime, drawn.Take(drawn.FindIndex(d => d.Kind == "Image" && d.Rect.Top >= g.CellRect(1, 3).Top)).Last(d => d.Kind == "Fill").Color);
        }

        // G26: appearance properties reach what the grid draws: FillerColor, TitleFont, FixedStyle, GridStyle row spacing, HeaderColor.
        [Fact]
        public void Appearance_ReachesThePainting()
        {
            var g = Grid("Name:ftString:20", new object[] { "A" }, new object[] { "B" });
            int height = g.CellRect(1, 1).Bottom - g.CellRect(1, 1).Top;
            g.FillerColor = TColor.clRed;
            g.TitleFont.Color = TColor.clBlue;
            var drawn = Repaint(g).Drawn;
            var filler = g.CellRect(0, 0);
            Assert.Contains(drawn, d => d.Kind == "Fill" && d.Color == TColor.clRed && d.Rect.Left >= filler.Left && d.Rect.Right <= filler.Right);
            Assert.Contains(drawn, d => d.Kind == "Text" && d.Text == "Name" && d.Color == TColor.clBlue);
            int TitleLines() => Repaint(g).Drawn.Count(d => d.Kind == "Line" && d.Rect.Top < g.CellRect(1, 0).Bottom && d.Color == TColor.clBlack);
            int lines = TitleLines();
            g.FixedStyle = TFixedStyle.fsSoft;
            Assert.True(TitleLines() < lines);
            g.GridStyle.DataRowSpace += 6;
            Assert.Equal(height + 6, g.CellRect(1, 1).Bottom - g.CellRect(1, 1).Top);
            g.Options |= TXDBGridOptions.dgTitleHeaders;
            g.Columns[0].Title.Header = "Top";
            g.HeaderColor = TColor.clLime;
            drawn = Repaint(g).Drawn;
            Assert.Equal(TColor.clLime, drawn.Take(drawn.FindIndex(d => d.Text == "Top")).Last(d => d.Kind == "Fill").Color);
        }

        // G27: with ShowHint on, the mouse over a cut-off cell shows its text as a tooltip in the grid's hint window, in the
        // column's font; OnCellHint may change it; a column Hint shows with hoDataHints; below the rows the grid's own Hint.
        [Fact]
        public void CellHints_ShowToolTipsAndColumnHints()
        {
            var g = Grid("Name:ftString:40,Code:ftString:5", new object[] { "A rather long name that is cut off", "R" });
            g.Columns[0].Width = 40;
            g.Columns[0].Font.Color = TColor.clMaroon;
            Assert.Null(Hover(g, 1, 1));
            g.ShowHint = true;
            Assert.Equal("A rather long name that is cut off", Hover(g, 1, 1));
            Assert.Equal("TXHintWindow", Application.HintWindow.GetType().Name);
            Assert.Equal(TColor.clMaroon, Application.HintWindow.Canvas.Font.Color);
            Assert.Null(Hover(g, 2, 1));
            g.Hint = "Customers";
            Assert.Equal("Customers", HintAt(g, 5, 150));
            g.Columns[1].Hint = "The colour code";
            g.HintOptions |= TXHintOptions.hoDataHints;
            g.OnCellHint += (object s, TXColumn c, int i, THintCell h, ref string text) => text += " (" + h + ")";
            Assert.Equal("The colour code (hcData)", Hover(g, 2, 1));
        }

        // G27 rule: the editor shows hints (its column's EditorHint) only with hoEditorHints or hoShowEditorHints.
        [Fact]
        public void EditorHints_FollowHintOptions()
        {
            var g = Grid("Name:ftString:20", new object[] { "A" });
            g.Options |= TXDBGridOptions.dgEditing;
            g.ShowHint = true;
            g.Columns[0].EditorHint = "Type the name";
            g.HintOptions &= ~(TXHintOptions.hoEditorHints | TXHintOptions.hoShowEditorHints);
            Key(g, VK_F2);
            Assert.False(g.InplaceEditor.ShowHint);
            g.EditorMode = false;
            g.HintOptions |= TXHintOptions.hoEditorHints;
            Key(g, VK_F2);
            Assert.True(g.InplaceEditor.ShowHint);
            Assert.Equal("Type the name", HintAt(g.InplaceEditor, 2, 2));
        }

        // G33: DragRows starts a row drag from a data cell; DragKind dkDock drags the grid from the filler cell.
        [Fact]
        public void DragRows_StartsADragFromADataCell()
        {
            var g = Grid("Name:ftString:20", new object[] { "A" }, new object[] { "B" });
            g.DragRows = true;
            Click(g, 1, 2);
            Assert.Equal(1, g.DragStarts);
            Assert.Equal(TCursor.crDrag, g.DragCursor);
            g.EndDrag(false);
            g.DragKind = TDragKind.dkDock;
            Click(g, 0, 0);
            Assert.Equal(2, g.DragStarts);
        }

        // G33 rule: dragging several selected rows shows the multi-drag cursor.
        [Fact]
        public void DragRows_SeveralSelectedRowsUseTheMultiCursor()
        {
            var g = Grid("Name:ftString:20", new object[] { "A" }, new object[] { "B" });
            g.Options |= TXDBGridOptions.dgMultiSelect | TXDBGridOptions.dgAutoUnselectOff;
            g.DragRows = true;
            g.SelectAll();
            Click(g, 1, 2);
            Assert.Equal(TCursor.crMultiDrag, g.DragCursor);
        }

        // G36: with a right-to-left BiDiMode (on a Middle East locale) Left and Right swap, the grid draws mirrored and clicks
        // find the mirrored cells.
        [Fact]
        public void RightToLeft_SwapsTheArrowKeys()
        {
            var g = Grid("Name:ftString:20,Code:ftString:5", new object[] { "A", "R" });
            var locale = Borland.Vcl.SysUtils.Unit.SysLocale;
            locale.MiddleEast = true;
            try
            {
                g.BiDiMode = Borland.Vcl.Classes.TBiDiMode.bdRightToLeft;
                Key(g, VK_LEFT);
                Assert.Equal(1, g.SelectedIndex);
                Key(g, VK_RIGHT);
                Assert.Equal(0, g.SelectedIndex);
                var drawn = Repaint(g).Drawn;
                Assert.True(drawn.First(d => d.Text == "A").Rect.Left > drawn.First(d => d.Text == "R").Rect.Left);
                Click(g, 2, 1);
                Assert.Equal(1, g.SelectedIndex);
            }
            finally { locale.MiddleEast = false; }
        }
    }
}
