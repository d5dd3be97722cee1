// Grid jobs on columns and titles (G7, G8, G16-G21, G28, G29), driven as a user or a program would.
using System.Collections.Generic;
using System.Linq;
using Borland.Vcl.Db;
using Borland.Vcl.Controls;
using Borland.Vcl.Types;
using Borland.Vcl.Classes;
using XDBGrids;
using Xunit;
using M = Borland.Vcl.Messages.Unit;

namespace Tests
{
    public class GridColumnsTests
    {
        // ---- setup: a form with a grid over a small in-memory dataset ----
        static TXDBGrid NewGrid(int Width = 400) =>
            Demo.Grid("Name:ftString:10,Qty:ftInteger,City:ftString:8", new[] { new object[] { "Anna", 12, "Bonn" }, new object[] { "Bert", 7, "Kiel" } }, Width);
        /// <summary>
        /// The Ctrl and Shift bits of a Win32 mouse message's wParam (MK_CONTROL 8, MK_SHIFT 4).
        /// </summary>
        static int Keys(TShiftState S) => ((S & TShiftState.ssCtrl) != 0 ? 8 : 0) | ((S & TShiftState.ssShift) != 0 ? 4 : 0);
        /// <summary>
        /// Packs lParam as Win32 mouse messages do, X in the low word and Y in the high word;
        /// XY(10, 5) = 10 | 5 &lt;&lt; 16 = 327690.
        /// </summary>
        static int XY(int X, int Y) => (X & 0xFFFF) | (Y << 16);
        static void Click(TXDBGrid G, int X, int Y, TShiftState S = 0)
        {
            // The 1 marks the left button as held during the press.
            G.Perform(M.WM_LBUTTONDOWN, Keys(S) | 1, XY(X, Y));
            G.Perform(M.WM_LBUTTONUP, Keys(S), XY(X, Y));
        }
        static void Drag(TXDBGrid G, int X1, int Y1, int X2, int Y2)
        {
            G.Perform(M.WM_LBUTTONDOWN, 1, XY(X1, Y1));
            // The midpoint move gives the grid a drag step before the target is reached; no
            // modifier keys are sent.
            G.Perform(M.WM_MOUSEMOVE, 1, XY((X1 + X2) / 2, (Y1 + Y2) / 2));
            G.Perform(M.WM_MOUSEMOVE, 1, XY(X2, Y2));
            G.Perform(M.WM_LBUTTONUP, 0, XY(X2, Y2));
        }
        /// <summary>
        /// Grid column 0 is the indicator and row 0 the title row, so data column n is grid column
        /// n + 1.
        /// </summary>
        static TRect Title(TXDBGrid G, int DataCol) => G.CellRect(DataCol + 1, 0);
        static TPoint Mid(TRect R) => new TPoint((R.Left + R.Right) / 2, (R.Top + R.Bottom) / 2);
        static void ClickTitle(TXDBGrid G, int DataCol, TShiftState S = 0) { TPoint P = Mid(Title(G, DataCol)); Click(G, P.X, P.Y, S); }
        static string Names(TXDBGrid G) => string.Join(",", Enumerable.Range(0, G.Columns.Count).Select(i => G.Columns[i].FieldName));

        /// <summary>
        /// The grid's columns are Name, Addr, Addr.Street and Addr.Zip, while the dataset has only
        /// the top-level fields Name and Addr.
        /// </summary>
        static TXDBGrid AdtGrid() => Demo.Grid("Name:ftString:10", new[] { new object[] { "Anna", new object[] { "Main", 5300 } } },   // Name | Addr (Street, Zip)
            Define: d => { TFieldDef adt = d.Add("Addr", TFieldType.ftADT); adt.ChildDefs.Add("Street", TFieldType.ftString, 10); adt.ChildDefs.Add("Zip", TFieldType.ftInteger); });
        static string Fields(TXDBGrid G) { TDataSet d = G.DataSource.DataSet; return string.Join(",", Enumerable.Range(0, d.Fields.Count).Select(i => d.Fields[i].FieldName)); }
        /// <summary>
        /// Recorded draw items are cleared first, so only this repaint's text items come back.
        /// </summary>
        static List<Borland.Vcl.Graphics.TCanvas.TDrawItem> Paint(TXDBGrid G) { G.Canvas.Drawn.Clear(); G.Repaint(); return G.Canvas.Drawn.Where(d => d.Kind == "Text").ToList(); }
        /// <summary>
        /// First throws when the text was not drawn at all.
        /// </summary>
        static TRect TextAt(TXDBGrid G, string Text) => Paint(G).First(d => d.Text == Text).Rect;

        // ---- G7 sort markers ----
        [Fact]
        public void G7_TitleClicksToggleSortMarkers_CtrlAddsAColumn()
        {
            TXDBGrid g = NewGrid();
            g.Options &= ~TXDBGridOptions.dgTitleButtons;         // with it, only titles with Title.Button click
            int changed = 0;
            g.set_OnOrderChanged(s => changed++);
            // A plain click on an unsorted title sorts ascending; a second click on it turns the
            // order descending.
            ClickTitle(g, 1);
            Assert.Equal("Qty", g.OrderFields);
            ClickTitle(g, 1);
            Assert.Equal("Qty DESC", g.OrderFields);
            ClickTitle(g, 0, TShiftState.ssCtrl);
            Assert.Equal("Qty DESC,Name", g.OrderFields);
            // One OnOrderChanged per click.
            Assert.Equal(3, changed);
            Assert.Equal(new[] { 4, 3, -1 }, Enumerable.Range(0, 3).Select(i => g.Columns[i].Title.MarkerIndex)); // numbered markers
            // A plain click replaces the whole order, including columns added with Ctrl.
            ClickTitle(g, 2);
            Assert.Equal("City", g.OrderFields);
            // The setter drops the space after the comma and fires OnOrderChanged like a click,
            // taking the count from 4 to 5.
            g.OrderFields = "City DESC, Name";
            Assert.Equal("City DESC,Name", g.OrderFields);
            Assert.Equal(TMarker.tmDescend, g.Columns[2].Title.Marker);
            Assert.Equal(5, changed);
        }
    
        [Fact]
        public void G7_SqlOrderHelpersRewriteTheClause()
        {
            TStringList sql = new TStringList();
            sql.Add("SELECT * FROM T");
            sql.Add("ORDER BY Name;");
            // The existing ORDER BY line is rewritten in place and keeps its trailing semicolon.
            XDBGrids.Unit.ModifyOrderFields(sql, "Qty DESC");
            Assert.Equal("ORDER BY Qty DESC;", sql.get_Strings(1));
            Assert.Equal("Qty DESC", XDBGrids.Unit.ExtractOrderFields(sql));
            // A direction with no field leaves no order fields to extract.
            XDBGrids.Unit.ModifyOrderFields(sql, "DESC");
            Assert.Equal("", XDBGrids.Unit.ExtractOrderFields(sql));
            sql.Clear();
            sql.Add("SELECT * FROM T");
            // With no ORDER BY clause, one is added as a new last line.
            XDBGrids.Unit.ModifyOrderFields(sql, "Qty");
            Assert.Equal("SELECT * FROM T|ORDER BY Qty", string.Join("|", Enumerable.Range(0, sql.Count).Select(sql.get_Strings)));
            Assert.Equal("A;B DESC", XDBGrids.Unit.CommaToSemicolon("A,B DESC"));
        }

        // ---- G8 title, header, filler and indicator clicks ----
        [Fact]
        public void G8_ClicksOnTitleHeaderFillerAndIndicatorFireTheirEvents()
        {
            TXDBGrid g = NewGrid();
            string log = "";
            g.set_OnTitleClick(c => log += "T:" + c.FieldName + ";");
            g.set_OnHeaderClick((c, r) => log += "H:" + c.FieldName + r + ";");
            g.set_OnFillerClick(s => log += "F;");
            g.set_OnIndicatorClick(s => log += "I;");
            g.Columns[1].Title.Button = true;
            g.FillerButton = true;
            // The unpressed position, to compare with while the button is held.
            TRect r0 = TextAt(g, "Qty");
            TPoint p = Mid(Title(g, 1));
            g.Perform(M.WM_LBUTTONDOWN, 1, XY(p.X, p.Y));
            Assert.Equal(r0.Left + 1, TextAt(g, "Qty").Left);   // drawn pressed while held
            g.Perform(M.WM_LBUTTONUP, 0, XY(p.X, p.Y));
            Assert.Equal(r0.Left, TextAt(g, "Qty").Left);
            ClickTitle(g, 0);                                     // no button: no click with dgTitleButtons
            // The top-left cell, above the indicator, fires the filler click.
            Click(g, 5, 5);
            TRect row = g.CellRect(0, 1);
            // The indicator cell of the first data row fires the indicator click.
            Click(g, 5, row.Top + 2);
            Assert.Equal("T:Qty;F;I;", log);
            g.Options |= TXDBGridOptions.dgTitleHeaders;
            g.Options &= ~TXDBGridOptions.dgTitleButtons;
            g.Columns[0].Title.Header = "Person|Who";
            g.Columns[1].Title.Header = "Person";
            log = "";
            // Near the top hits the header band: the header click reports Name with row 0. Near
            // the bottom of the title cell, the title click fires. With dgTitleButtons off, any
            // title clicks.
            Click(g, Mid(Title(g, 0)).X, 3);
            Click(g, Mid(Title(g, 0)).X, Title(g, 0).Bottom - 3);
            Assert.Equal("H:Name0;T:Name;", log);
        }

        // ---- G16 column resizing ----
        [Fact]
        public void G16_DividerDragResizesAndDoubleOrMiddleClickSetsOptimalOrDefaultWidth()
        {
            TXDBGrid g = NewGrid();
            int resized = 0;
            g.set_OnColumnResize(s => resized++);
            int x = Title(g, 0).Right;
            // 30 pixels wider than Name's starting 64, giving 94.
            Drag(g, x, 10, x + 30, 10);
            Assert.Equal(94, g.Columns[0].Width);
            // Grid column 1, past the indicator, carries the same width.
            Assert.Equal(94, g.get_ColWidths(1));
            Assert.Equal(1, resized);
            x = Title(g, 0).Right;
            g.ResizeOptions |= TXResizeOptions.roOptimalWidth | TXResizeOptions.roDefaultWidth;
            // Windows sends a press and release before the double-click message, so the sequence
            // is replayed in full.
            g.Perform(M.WM_LBUTTONDOWN, 1, XY(x, 10));
            g.Perform(M.WM_LBUTTONUP, 0, XY(x, 10));
            g.Perform(M.WM_LBUTTONDBLCLK, 1, XY(x, 10));
            g.Perform(M.WM_LBUTTONUP, 0, XY(x, 10));
            Assert.Equal(g.Columns[0].OptimalWidth(), g.Columns[0].Width);
            Assert.Equal(28, g.Columns[0].Width);                 // "Anna"/"Name": 4 chars of 6 px + margins
            x = Title(g, 0).Right;
            // A middle-button press on the divider (0x10 is MK_MBUTTON) applies DefaultWidth,
            // which roDefaultWidth above allows.
            g.Perform(M.WM_MBUTTONDOWN, 0x10, XY(x, 10));
            g.Perform(M.WM_MBUTTONUP, 0, XY(x, 10));
            Assert.Equal(g.Columns[0].DefaultWidth(), g.Columns[0].Width);
        }

        // ---- G17 column moving ----
        [Fact]
        public void G17_DraggingATitleMovesTheColumnAndTheFieldOrder()
        {
            TXDBGrid g = NewGrid();
            string log = "";
            bool allow = false;
            g.set_OnColumnMoving((object s, int f, int t, ref bool a) => { log += $"moving {f}>{t};"; a = allow; });
            g.set_OnColumnMoved((s, f, t) => log += $"moved {f}>{t};");
            TPoint a = Mid(Title(g, 0)), b = Mid(Title(g, 2));
            // A vetoed drag still fires OnColumnMoving once but never OnColumnMoved.
            Drag(g, a.X, a.Y, b.X, b.Y);
            Assert.Equal("Name,Qty,City", Names(g));              // vetoed
            allow = true;
            Drag(g, a.X, a.Y, b.X, b.Y);
            Assert.Equal("Qty,City,Name", Names(g));
            // Moving a column also moves its dataset field.
            Assert.Equal("Qty,City,Name", Fields(g));
            Assert.Equal("moving 0>2;moving 0>2;moved 0>2;", log);
        }

        [Fact]
        public void G17_GroupsMoveWholeAndNeverTakeAnOutsideColumn()
        {
            TXDBGrid g = AdtGrid();
            Drag(g, 100, 10, 50, 10);                             // the Addr title drags its group
            Assert.Equal("Addr,Addr.Street,Addr.Zip,Name", Names(g));
            // Only top-level fields move; sub-fields travel with their ADT field.
            Assert.Equal("Addr,Name", Fields(g));
            Drag(g, 180, 30, 100, 30);                            // Name dropped inside the group lands before it
            Assert.Equal("Name,Addr,Addr.Street,Addr.Zip", Names(g));
            Drag(g, 160, 30, 100, 30);                            // Zip moves within its group
            Assert.Equal("Name,Addr,Addr.Zip,Addr.Street", Names(g));
        }

        // ---- G20 expand and collapse ----
        [Fact]
        public void G20_TitleButtonCollapsesAndExpandsAnAdtColumn()
        {
            TXDBGrid g = AdtGrid();
            string log = "";
            g.set_OnColExpand(c => log += "CE:" + c.FieldName + ";");
            g.set_OnExpandClick(c => log += "EC:" + c.FieldName + ";");
            Assert.Contains(Paint(g), d => d.Text == "Street");     // nested titles under Addr
            Click(g, 200, 10);
            Assert.False(g.Columns[1].Expanded);
            Assert.DoesNotContain(Paint(g), d => d.Text == "Street");
            Click(g, 145, 10);
            Assert.True(g.Columns[1].Expanded);
            // With cesDropDown the title button fires OnExpandClick and leaves Expanded as it is.
            g.Columns[1].ExpandStyle = TXColumnExpandStyle.cesDropDown;
            Click(g, 200, 10);
            Assert.True(g.Columns[1].Expanded);
            // OnColExpand fires for both the collapse and the expand.
            Assert.Equal("CE:Addr;CE:Addr;EC:Addr;", log);
        }

        [Fact]
        public void G20_ExpandColsGroupsFollowingColumns()
        {
            TXDBGrid g = NewGrid();
            g.Columns.State = TDBGridColumnsState.csCustomized;
            // ExpandCols = 1 makes the next column, Qty, a child of Name.
            g.Columns[0].ExpandCols = 1;
            Assert.Equal("Name", g.Columns[1].ParentColumn.FieldName);
            Assert.True(g.Columns[0].Expanded);
            Click(g, 80, 10);
            Assert.False(g.Columns[0].Expanded);
            Assert.Equal(0, g.get_ColWidths(2));                  // Qty hidden under its master
        }
    
        // ---- G18 stretch ----
        [Fact]
        public void G18_StretchModeSharesTheClientWidthWithinTheBounds()
        {
            TXDBGrid g = NewGrid();
            g.Columns[0].WidthMax = 80;
            g.StretchWidthMin = 100;
            g.StretchMode = true;
            // Grid columns 1 to 3, skipping the indicator.
            int[] w = Enumerable.Range(1, 3).Select(g.get_ColWidths).ToArray();
            Assert.Equal(80, w[0]);
            Assert.True(w[2] >= 100 && w[1] > w[2]);              // the rest shared by base width (64:52)
            Assert.Equal(g.ClientWidth, g.get_ColWidths(0) + w.Sum() + 4);   // indicator + 4 grid lines
            g.SetBounds(0, 0, 300, 200);                          // narrower: the minimums hold
            // The minimums hold even when their sum is wider than the client area.
            Assert.Equal(new[] { 80, 100, 100 }, Enumerable.Range(1, 3).Select(g.get_ColWidths));
            // Stretching changes the shown widths, not WidthBase.
            Assert.Equal(64, g.Columns[1].WidthBase);
            g.SetBounds(0, 0, 400, 200);
            int x = Title(g, 1).Right, qty = g.get_ColWidths(2);
            Drag(g, x, 10, x + 20, 10);                           // Qty's divider while stretched: only Qty is rebased
            Assert.Equal(new[] { 64, qty + 20, 52 }, Enumerable.Range(0, 3).Select(i => g.Columns[i].WidthBase));
        }

        // ---- G19 frozen columns ----
        [Fact]
        public void G19_FixedColsKeepLeadingColumnsWhileScrolling()
        {
            TXDBGrid g = NewGrid(Width: 150);
            g.FixedCols = 1;
            Assert.Equal(2, ((Borland.Vcl.Grids.TCustomGrid)g).FixedCols); // indicator + one data column
            g.Perform(M.WM_HSCROLL, 1, 0);                        // line right
            // Columns 0 and 1 are fixed, so the first scrollable column is 2 and one line right
            // makes it 3.
            Assert.Equal(3, g.LeftCol);
            string[] shown = Paint(g).Where(d => d.Rect.Top < 20).Select(d => d.Text).ToArray();
            // Qty has scrolled out of view while the frozen Name stays.
            Assert.Equal(new[] { "Name", "City" }, shown);
        }

        // ---- G21 multi-line rows and titles ----
        [Fact]
        public void G21_LinesCountGivesWrappedMultiLineRowsAndRowDragChangesIt()
        {
            TXDBGrid g = Demo.Grid("Name:ftString:30", new[] { new object[] { "Anna Maria Schmidt Bonn" } });
            int resized = 0;
            g.set_OnRowResize(s => resized++);
            int one = g.get_RowHeights(1);
            g.LinesCount = 2;
            g.TitleLinesCount = 2;
            g.Columns[0].Width = 70;
            g.Columns[0].WordWrap = true;
            g.Columns[0].Title.WordWrap = true;
            g.Columns[0].Title.Caption = "Full name of person";
            // Each text line adds 13 pixels to the row height.
            Assert.Equal(one + 13, g.get_RowHeights(1));          // one more text line
            Assert.True(g.get_RowHeights(0) > g.get_RowHeights(1));
            string[] texts = Paint(g).Select(d => d.Text).ToArray();
            // Only two lines fit, so the rest of the second line is cut to "Schmidt ...".
            Assert.Equal(new[] { "Full name", "of person", "Anna Maria", "Schmidt ..." }, texts);
            resized = 0;
            TRect r = g.CellRect(0, 1);
            // 40 more pixels at 13 per line add 3 lines (40 / 13 = 3), so the row goes from 2
            // lines to 5.
            Drag(g, 5, r.Bottom, 5, r.Bottom + 40);
            Assert.Equal(5, g.LinesCount);
            Assert.Equal(1, resized);
            Assert.Contains("Bonn", Paint(g).Select(d => d.Text));
            g.Options |= TXDBGridOptions.dgTitleHeaders;
            g.Columns[0].Title.Header = "Person|Who";             // two header rows above the title
            var drawn = Paint(g);
            Assert.True(TextAt(g, "Person").Top < TextAt(g, "Who").Top && TextAt(g, "Who").Top < drawn.First(d => d.Text == "Full name").Rect.Top);
        }

        // ---- G28 master grid ----
        [Fact]
        public void G28_ManagedGridFollowsItsMaster()
        {
            TXDBGrid m = NewGrid(Width: 150), s = NewGrid(Width: 150);
            s.MasterGrid = m;
            // Setting MasterGrid also sets the master's ManageGrid link back to the managed grid.
            Assert.Same(s, m.ManageGrid);
            int x = Title(m, 0).Right;
            Drag(m, x, 10, x + 10, 10);
            // The master's 64 plus 10.
            Assert.Equal(74, s.Columns[0].Width);
            m.Columns[1].Visible = false;
            Assert.False(s.Columns[1].Visible);
            m.Columns[1].Visible = true;
            m.FixedCols = 1;
            Assert.Equal(1, s.FixedCols);
            m.Perform(M.WM_HSCROLL, 1, 0);
            Assert.Equal(m.LeftCol, s.LeftCol);
            s.Columns[0].Width = 30;
            // Synchronize pushes the master's widths again, overriding the managed grid's own
            // change.
            m.Synchronize();
            Assert.Equal(74, s.Columns[0].Width);
            TXDBGrid am = AdtGrid(), asl = AdtGrid();
            asl.MasterGrid = am;
            am.Columns[1].Expanded = false;
            Assert.False(asl.Columns[1].Expanded);
        }
    
        // ---- G29 column persistence ----
        static string State(TXDBGrid G) => $"{G.Columns.State} {Names(G)} " + string.Join(",", Enumerable.Range(0, G.Columns.Count)
            .Select(i => G.Columns[i].Title.Caption + ":" + G.Columns[i].Width)) + " " + G.OrderFields;
        static TXDBGrid Customized()
        {
            TXDBGrid g = NewGrid();
            g.Columns.State = TDBGridColumnsState.csCustomized;
            // After the move Columns[0] is Qty and Columns[2] is City, so the width 40 goes to Qty
            // and the caption to City.
            g.Columns[1].Index = 0;
            g.Columns[0].Width = 40;
            g.Columns[2].Title.Caption = "Town";
            g.OrderFields = "City DESC";
            return g;
        }
        const string Saved = "csCustomized Qty,Name,City Qty:40,Name:64,Town:52 City DESC";

        [Fact]
        public void G29_ColumnsSurviveFormStreamAndColumnsStream()
        {
            TXDBGrid a = Customized(), other = NewGrid();
            Assert.Equal(Saved, State(a));
            // Both forms get the same names, so the reader resolves the grid's DataSource by name
            // to the other form's source.
            foreach (TXDBGrid g in new[] { a, other }) { g.DataSource.Name = "Source"; g.DataSource.DataSet.Name = "Data"; }
            a.Name = "Grid";
            TMemoryStream form = new TMemoryStream();
            form.WriteComponent((TComponent)a.Owner);
            form.Position = 0;
            // The form's text read into a new form holding its data set and source: the reader makes the grid of the registered class.
            Borland.Vcl.Classes.Unit.RegisterClass(TXDBGrid.MetaTXDBGrid.Instance);
            TComponent newForm = (TComponent)other.Owner;
            form.ReadComponent(newForm);
            TXDBGrid b = Enumerable.Range(0, newForm.ComponentCount).Select(newForm.get_Components).OfType<TXDBGrid>().Single(g => g.Name == "Grid");
            Assert.True(b.Parent == newForm && b.DataSource == other.DataSource);
            Assert.Equal(Saved, State(b));
            TMemoryStream cols = new TMemoryStream();
            a.Columns.SaveToStream(cols);
            cols.Position = 0;
            TXDBGrid d = NewGrid();
            // The columns stream alone carries the order fields as well as the columns.
            d.Columns.LoadFromStream(cols);
            Assert.Equal(Saved, State(d));
        }

        [Fact]
        public void G29_DefaultColumnsStreamOnlyTheOrder_AssignRestoreAndRebuild()
        {
            TXDBGrid a = NewGrid();
            a.OrderFields = "Qty DESC";
            TMemoryStream form = new TMemoryStream();
            // With csDefault columns only the order is streamed; b rebuilds its columns from its
            // dataset.
            form.WriteComponent(a);
            form.Position = 0;
            TXDBGrid b = NewGrid();
            form.ReadComponent(b);
            Assert.Equal("csDefault Name,Qty,City Name:64,Qty:64,City:52 Qty DESC", State(b));
            TXDBGrid c = NewGrid();
            // The assignment copies the columns but not the source grid's order fields, so State
            // ends with an empty order.
            c.Columns = Customized().Columns;
            Assert.Equal("csCustomized Qty,Name,City Qty:40,Name:64,Town:52", State(c).TrimEnd());
            // RestoreDefaults resets widths and captions but keeps the column order and the
            // csCustomized state.
            c.Columns.RestoreDefaults();
            Assert.Equal("csCustomized Qty,Name,City Qty:64,Name:64,City:52", State(c).TrimEnd());
            // RebuildColumns goes back to the dataset's field order while the state stays
            // csCustomized.
            c.Columns.RebuildColumns();
            Assert.Equal("csCustomized Name,Qty,City Name:64,Qty:64,City:52", State(c).TrimEnd());
        }
    }
}
