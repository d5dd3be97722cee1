using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Borland.Delphi.System;
using Borland.Vcl.ActnList;
using Borland.Vcl.ComCtrls;
using Borland.Vcl.DBClient;
using Borland.Vcl.Db;
using Borland.Vcl.Design;
using Borland.Vcl.Design.DesignEditors;
using Borland.Vcl.Design.DesignIntf;
using Borland.Vcl.Design.DesignWindows;
using Borland.Vcl.Forms;
using Borland.Vcl.Graphics;
using Borland.Vcl.StdCtrls;
using Borland.Vcl.Types;
using IDEGridsDlg;
using IDELinesDlg;
using XDBGrids;
using Xunit;

namespace Tests
{
    // D6-D11: 002's property editors, the Columns editor window and the lines dialog, through the designer as examples/IdeHost runs it.
    public class DesignEditorsTests : IDisposable
    {
        /// <summary>
        /// The metaclass that Designer.CreateComponent takes, so grids are made the way the
        /// designer makes them.
        /// </summary>
        static _TClass GridClass => TXDBGrid.MetaTXDBGrid.Instance;

        readonly TFormDesigner Designer;
        readonly TClientDataSet Data;
        readonly TXDBGrid Grid;

        // A design form with a dataset (Name, Qty, an ADT field Addr with Town) and a grid on it.
        public DesignEditorsTests()
        {
            // Registers the grid package's property and component editors, whose types the tests
            // assert.
            Ide.LoadPackage(typeof(XDBGridsReg.Unit));
            Designer = new TFormDesigner(new TForm(Borland.Vcl.Forms.Unit.Application, 0));
            Data = new TClientDataSet(Designer.Root);
            Data.FieldDefs.Add("Name", TFieldType.ftString, 20);
            Data.FieldDefs.Add("Qty", TFieldType.ftInteger);
            // The ADT field yields both "Addr" and its child "Addr.Town", so field lists hold one
            // entry more than the top-level defs.
            Data.FieldDefs.Add("Addr", TFieldType.ftADT).ChildDefs.Add("Town", TFieldType.ftString, 20);
            Data.CreateDataSet();
            Grid = NewGrid();
            Grid.DataSource = new TDataSource(Designer.Root) { DataSet = Data };
        }

        public void Dispose()
        {
            // Copied first, because closing a window removes it from Windows, as D9 asserts.
            foreach (TDesignWindow w in TDesignWindow.Windows.ToArray()) w.Close();
            // ModalUser is static, and the tests do not run in parallel. Resetting it keeps one
            // test's dialog answers out of the next test.
            TCustomForm.ModalUser = null;
            // Deletes the environment's registry key, where the Columns editor keeps its size and
            // toolbar settings between openings, so no test starts from another test's settings.
            new Borland.Vcl.Registry.TRegistry().DeleteKey(ComponentDesigner.Environment.GetBaseRegKey());
        }

        TXDBGrid NewGrid()
        {
            var grid = (TXDBGrid)Designer.CreateComponent(GridClass);
            grid.Parent = (TForm)Designer.Root;
            return grid;
        }

        List<string> Values(TPropertyEditor Editor)
        {
            var values = new List<string>();
            // GetValues calls the callback once per value, and the list keeps them in that order.
            Editor.GetValues(values.Add);
            return values;
        }

        static IEnumerable<Component> Parts(Borland.Vcl.Classes.TComponent Owner) => Enumerable.Range(0, Owner.ComponentCount).Select(Owner.get_Components);
        static T Part<T>(Borland.Vcl.Classes.TComponent Owner, string Name) where T : Borland.Vcl.Classes.TComponent =>
            Parts(Owner).OfType<T>().Single(c => c.Name == Name);

        // Opens the Columns editor as the grid's "Columns Editor..." verb does; returns the window and its list.
        TDesignWindow OpenColumnsEditor(out TListView List)
        {
            // Verb 2 is the grid's "Columns Editor..." verb. The window it opens is the newest, so
            // it is the last in Windows.
            Designer.GetComponentEditor(Grid).ExecuteVerb(2);
            TDesignWindow window = TDesignWindow.Windows.Last();
            List = Part<TListView>(window, "FormListView");
            return window;
        }
        static void Run(TDesignWindow Window, string Action) => Part<TAction>(Window, Action).Execute();
        static string[] Captions(TListView List) => Enumerable.Range(0, List.Items.Count).Select(i => List.Items[i].Caption).ToArray();
        string[] FieldNames() => Enumerable.Range(0, Grid.Columns.Count).Select(i => Grid.Columns[i].FieldName).ToArray();

        [Fact]
        public void D6_FieldNameEditor_ListsFieldsOfTheGridsDatasetOpeningAClosedOne()
        {
            TXColumn column = Grid.Columns.Add();
            // Closed on purpose: the editor has to open the dataset to read its fields.
            Data.Close();
            TPropertyEditor editor = Designer.GetPropertyEditor(column, "FieldName");
            Assert.IsType<TXDBGridFieldNameProperty>(editor);
            Assert.Equal(new[] { "Name", "Qty", "Addr", "Addr.Town" }, Values(editor));
            // The editor must leave the dataset closed, as it found it, and with its controls
            // enabled again.
            Assert.False(Data.Active);
            Assert.False(Data.ControlsDisabled());
            // With no data source there is no dataset, so nothing is listed.
            Grid.DataSource = null;
            Assert.Empty(Values(editor));
        }

        [Fact]
        public void D7_ImageIndexEditor_ListsImagesAndIndicatorsAndDrawsThem()
        {
            var images = new Borland.Vcl.Controls.TImageList(Designer.Root);
            // Three empty images give title image indexes 0, 1 and 2.
            for (int i = 0; i < 3; i++) images.Add(null, null);
            Grid.TitleImages = images;
            Grid.FillerIndex = 2;
            TPropertyEditor filler = Designer.GetPropertyEditor(Grid, "FillerIndex");
            int indicators = Grid.Indicators.Count;
            Assert.True(indicators > 11);
            // Images 0..2, then the indicators encoded as -i-2.
            Assert.Equal(new[] { "0", "1", "2" }.Concat(Enumerable.Range(0, indicators).Select(i => (-i - 2).ToString())), Values(filler));
            var list = (Borland.Vcl.Design.VCLEditors.ICustomPropertyListDrawing)filler;
            int height = 10, width = 50;
            list.ListMeasureHeight("0", null, ref height);
            list.ListMeasureWidth("0", null, ref width);
            // The measured item is 20 high, and 20 is added to the width. The drawn text below
            // starts at left 20, after the image at left 2.
            Assert.Equal((20, 70), (height, width));
            var canvas = new TCanvas();
            // "-3" is indicator 1 (-1 - 2), so image 1 of Indicators is drawn. PropDrawValue then
            // draws the current value 2 from the title images.
            list.ListDrawValue("-3", canvas, new TRect(0, 0, 100, 20), false);
            ((Borland.Vcl.Design.VCLEditors.ICustomPropertyDrawing)filler).PropDrawValue(canvas, new TRect(0, 20, 100, 40), false);
            var drawn = canvas.Drawn.Where(d => d.Kind == "Image" || d.Kind == "Text").Select(d => (d.Kind, d.Text, d.Image, d.Rect.Left)).ToArray();
            Assert.Equal(new (string, string, object, int)[] { ("Image", "1", Grid.Indicators, 2), ("Text", "-3", null, 20), ("Image", "2", images, 2), ("Text", "2", null, 20) }, drawn);
            // A title's MarkerIndex lists the grid's markers, its ImageIndex the title images; neither lists indicators.
            TXColumnTitle title = Grid.Columns.Add().Title;
            TPropertyEditor marker = Designer.GetPropertyEditor(title, "MarkerIndex");
            Assert.IsType<TXDBGridImageIndexProperty>(marker);
            Assert.Equal(Enumerable.Range(0, Grid.Markers.Count).Select(i => i.ToString()), Values(marker));
            Assert.Equal(new[] { "0", "1", "2" }, Values(Designer.GetPropertyEditor(title, "ImageIndex")));
            marker.SetValue("1");
            Assert.Equal(1, title.MarkerIndex);
        }

        [Fact]
        public void D8_MasterGridEditor_OffersOnlyGridsMakingNoCycle()
        {
            TXDBGrid grid2 = NewGrid(), grid3 = NewGrid(), grid4 = NewGrid(), grid5 = NewGrid();
            grid2.MasterGrid = Grid;
            grid3.MasterGrid = grid2;
            TPropertyEditor editor = Designer.GetPropertyEditor(Grid, "MasterGrid");
            Assert.IsType<TXDBGridMasterGridProperty>(editor);
            // Grid is master of grid2, and grid2 is master of grid3, so choosing either for Grid
            // would close a cycle. A grid is never offered for itself.
            Assert.Equal(new[] { grid4.Name, grid5.Name }, Values(editor));
            // grid3 ends the chain, so every other grid is offered to it.
            Assert.Equal(new[] { Grid.Name, grid2.Name, grid4.Name, grid5.Name }, Values(Designer.GetPropertyEditor(grid3, "MasterGrid")));
            // A cycle that does not pass the edited grid is withheld, and the walk along it ends.
            grid4.MasterGrid = grid5;
            grid5.MasterGrid = grid4;
            // grid4 and grid5 now point at each other, so following either from grid3 runs into a
            // cycle.
            Assert.Equal(new[] { Grid.Name, grid2.Name }, Values(Designer.GetPropertyEditor(grid3, "MasterGrid")));
        }

        [Fact]
        public void D9_ColumnsProperty_OpensTheColumnsEditorWindowForItsGrid()
        {
            TPropertyEditor editor = Designer.GetPropertyEditor(Grid, "Columns");
            Assert.IsType<TXDBGridColumnsProperty>(editor);
            int before = TDesignWindow.Windows.Count;
            TDesignWindow window = OpenColumnsEditor(out _);
            // Editing the property while the window is already open adds no second window.
            editor.Edit();
            Assert.Equal(before + 1, TDesignWindow.Windows.Count);
            Assert.Equal("Editing " + Grid.Name + ".Columns", window.Caption);
            Assert.True(window.Visible);
            window.Close();
            Assert.Equal(before, TDesignWindow.Windows.Count);
        }

        [Fact]
        public void D10_ColumnsEditorWindow_AddsDeletesSelectsAndReordersColumns()
        {
            TDesignWindow window = OpenColumnsEditor(out TListView list);
            Assert.Empty(Captions(list));
            Run(window, "AddAll");
            // Take(3), because AddAll also adds "Addr.Town" as a fourth column.
            Assert.Equal(new[] { "0 - Name", "1 - Qty", "2 - Addr" }, Captions(list).Take(3));
            int count = list.Items.Count, modified = Designer.ModifiedCount;
            Run(window, "AddNew");
            Assert.Equal(count + 1, Grid.Columns.Count);
            // The new column becomes the designer's only selection.
            Assert.Same(Grid.Columns[count], Assert.Single(Designer.Selection));
            Assert.True(Designer.ModifiedCount > modified);
            // Select item 1 ("Qty") and delete it: the captions are renumbered and the same place stays selected.
            list.Selected = list.Items[1];
            Assert.Same(Grid.Columns[1], Assert.Single(Designer.Selection));
            Run(window, "Delete");
            Assert.Equal(new[] { "0 - Name", "1 - Addr" }, Captions(list).Take(2));
            Assert.DoesNotContain("Qty", FieldNames());
            // Index 1 now holds "Addr", which becomes the selection.
            Assert.Same(Grid.Columns[1], Assert.Single(Designer.Selection));
            // Drag "Name" down onto the last item: it moves behind it.
            list.Selected = list.Items[0];
            TRect last = list.Items[list.Items.Count - 1].DisplayRect(0);
            // A drop on the dragged item itself is refused, and one on the last item is accepted.
            Assert.False(list.DragOver(list, 2, list.Items[0].DisplayRect(0).Top + 1, Borland.Vcl.Controls.TDragState.dsDragMove));
            Assert.True(list.DragOver(list, 2, last.Top + 1, Borland.Vcl.Controls.TDragState.dsDragMove));
            list.DragDrop(list, 2, last.Top + 1);
            Assert.Equal("Name", FieldNames().Last());
            Assert.Equal(Enumerable.Range(0, list.Items.Count).Select(i => i + " - " + Grid.Columns[i].DisplayName), Captions(list));
            // Select all: every column is selected in the designer.
            Run(window, "Select");
            // Cast so that the expected sequence has the element type of Selection.
            Assert.Equal(Enumerable.Range(0, Grid.Columns.Count).Select(i => (MarshalByRefObject)Grid.Columns[i]), Designer.Selection);
        }
        [Fact]
        public void D10_AddAllFields_AsksWhetherToDeleteTheExistingColumns()
        {
            TDesignWindow window = OpenColumnsEditor(out TListView list);
            Run(window, "AddAll");
            list.Selected = list.Items[0];
            Run(window, "Delete");
            string[] kept = FieldNames();
            string answer = null;
            var asked = new List<string>();
            // Each confirmation records its message, then clicks the button named by answer.
            TCustomForm.ModalUser = f => { asked.Add(Part<TLabel>(f, "Message").Caption); Part<TButton>(f, answer).PerformClick(); };
            answer = "Cancel";
            // Cancel leaves the columns alone, No keeps them and appends every field, and Yes
            // replaces them.
            Run(window, "AddAll");
            Assert.Equal(kept, FieldNames());
            answer = "No";
            Run(window, "AddAll");
            Assert.Equal(kept.Concat(new[] { "Name", "Qty", "Addr" }), FieldNames());
            answer = "Yes";
            Run(window, "AddAll");
            Assert.Equal(new[] { "Name", "Qty", "Addr" }, FieldNames());
            Assert.Equal(new[] { "0 - Name", "1 - Qty", "2 - Addr" }, Captions(list));
            Assert.Equal(Enumerable.Repeat("Delete existing columns?", 3), asked);
        }

        [Fact]
        public void D10_DesignerNotificationsKeysAndClipboard()
        {
            TDesignWindow window = OpenColumnsEditor(out TListView list);
            // Closing the designer also closes its Columns editor.
            Designer.Close();
            Assert.DoesNotContain(window, TDesignWindow.Windows);
            window = OpenColumnsEditor(out list);
            Run(window, "AddAll");
            Grid.Columns[1].FieldName = "Name";
            // Modified is the notification on which the window re-reads its captions.
            Designer.Modified();
            Assert.Equal("1 - " + Grid.Columns[1].DisplayName, list.Items[1].Caption);
            // Typed characters and Enter hand editing to the Object Inspector.
            ComponentDesigner.Environment.ModalEdits.Clear();
            list.Perform(Borland.Vcl.Messages.Unit.WM_CHAR, 'F', 0);
            // Enter (13) reaches the Object Inspector as '\0'.
            list.Perform(Borland.Vcl.Messages.Unit.WM_CHAR, 13, 0);
            Assert.Equal(new[] { 'F', '\0' }, ComponentDesigner.Environment.ModalEdits);
            // Clipboard: cut, copy and delete always; paste once something was copied.
            list.Selected = list.Items[0];
            // The clipboard is static, so it is emptied to make esCanPaste start unset.
            TFormDesigner.Clipboard.Clear();
            Assert.Equal(TEditState.esCanCut | TEditState.esCanCopy | TEditState.esCanDelete, window.GetEditState());
            Assert.True(window.EditAction(TEditAction.eaCopy));
            Assert.Same(Grid.Columns[0], Assert.Single(TFormDesigner.Clipboard));
            Assert.True((window.GetEditState() & TEditState.esCanPaste) != 0);
            // Deleting the grid closes its window.
            Designer.SelectComponent(Grid);
            Designer.DeleteSelection(false);
            Assert.DoesNotContain(window, TDesignWindow.Windows);
        }

        [Fact]
        public void D10_CutAndPasteMoveAColumnWithItsProperties()
        {
            TDesignWindow window = OpenColumnsEditor(out TListView list);
            Run(window, "AddAll");
            Grid.Columns[0].Title.Caption = "Who";
            list.Selected = list.Items[0];
            Assert.True(window.EditAction(TEditAction.eaCut));
            // Name is gone. "Addr.Town" is the column AddAll added for the ADT child.
            Assert.Equal(new[] { "Qty", "Addr", "Addr.Town" }, FieldNames());
            Assert.Equal(Enumerable.Range(0, Grid.Columns.Count).Select(i => i + " - " + Grid.Columns[i].DisplayName), Captions(list));
            // Pasted into the collection of the selected column: "Name" comes back at the end, its title with it.
            list.Selected = list.Items[0];
            Assert.True((window.GetEditState() & TEditState.esCanPaste) != 0);
            Assert.True(window.EditAction(TEditAction.eaPaste));
            Assert.Equal(new[] { "Qty", "Addr", "Addr.Town", "Name" }, FieldNames());
            // The title caption set before the cut comes back with the pasted column.
            Assert.Equal("Who", Grid.Columns[3].Title.Caption);
            Assert.Equal(Enumerable.Range(0, Grid.Columns.Count).Select(i => i + " - " + Grid.Columns[i].DisplayName), Captions(list));
        }

        [Fact]
        public void D10_StretchLabelsToolbarRestoreAndSynchroFollowTheirRules()
        {
            TDesignWindow window = OpenColumnsEditor(out _);
            TAction stretch = Part<TAction>(window, "Stretch");
            TToolButton button = Part<TToolButton>(window, "StretchToolButton");
            TToolBar toolbar = Part<TToolBar>(window, "FormToolBar");
            Assert.False(Part<TAction>(window, "Synchro").Enabled);
            Run(window, "Stretch");
            // When checked, the action shows image 0 and the toolbar button shows image 7. When
            // unchecked, they show -1 and 6.
            Assert.Equal((true, true, 0, 7), (Grid.StretchMode, stretch.Checked, stretch.ImageIndex, button.ImageIndex));
            // The grid's StretchMode changed elsewhere: the action follows at the next designer notification.
            Grid.StretchMode = false;
            Designer.Modified();
            Assert.Equal((false, -1, 6), (stretch.Checked, stretch.ImageIndex, button.ImageIndex));
            // The splitter refuses toolbar heights 31-43; past them it turns the labels on or off.
            var splitter = Part<Borland.Vcl.ExtCtrls.TSplitter>(window, "FormSplitter");
            var sizes = new List<(int, bool, bool, int)>();
            foreach (int size in new[] { 40, 50, 20 })
            {
                int newSize = size;
                bool accept = true;
                splitter.OnCanResize(splitter, ref newSize, ref accept);
                sizes.Add((size, accept, toolbar.ShowCaptions, toolbar.Height));
            }
            // 40 is refused, and the toolbar keeps height 30 without captions. 50 turns captions
            // on at height 44. 20 turns them off again at height 30.
            Assert.Equal(new[] { (40, false, false, 30), (50, true, true, 44), (20, true, false, 30) }, sizes);
            Run(window, "Toolbar");
            // The Toolbar action hides the splitter together with the toolbar.
            Assert.False(toolbar.Visible || splitter.Visible);
            // Restore defaults acts on the selected columns; Synchronize is offered once the grid manages another.
            Run(window, "AddAll");
            Grid.Columns[0].Title.Caption = "Changed";
            Grid.Columns[1].Title.Caption = "Kept";
            TListView list = Part<TListView>(window, "FormListView");
            list.Selected = list.Items[0];
            Run(window, "Restore");
            // Only column 0 was selected, so only its caption returns to the field name. Column 1
            // keeps "Kept".
            Assert.Equal(("Name", "Kept"), (Grid.Columns[0].Title.Caption, Grid.Columns[1].Title.Caption));
            NewGrid().MasterGrid = Grid;
            // Synchro becomes enabled only at the notification that follows setting the new grid's
            // MasterGrid.
            Designer.Modified();
            Assert.True(Part<TAction>(window, "Synchro").Enabled);
        }

        [Fact]
        public void D10_SizeAndToolbarSettingsAreKeptBetweenOpenings()
        {
            TDesignWindow window = OpenColumnsEditor(out _);
            Run(window, "Labels");
            Run(window, "Toolbar");
            window.Width = 300;
            window.Height = 250;
            // Closing stores the size and toolbar state that the next opening restores.
            window.Close();
            window = OpenColumnsEditor(out _);
            Assert.Equal((300, 250, true, false), (window.Width, window.Height, Part<TAction>(window, "Labels").Checked, Part<TAction>(window, "Toolbar").Checked));
            // With labels on, the toolbar is 44 high even while it is hidden.
            Assert.Equal((44, false), (Part<TToolBar>(window, "FormToolBar").Height, Part<TToolBar>(window, "FormToolBar").Visible));
        }

        [Fact]
        public void D11_LinesEditors_EditMultiLineStringsAndHeaderLevels()
        {
            string[] shown = null, typed = null;
            string button = "OKButton";
            TCustomForm.ModalUser = f =>
            {
                TMemo memo = Part<TMemo>(f, "LinesMemo");
                shown = Enumerable.Range(0, memo.Lines.Count).Select(i => memo.Lines[i]).ToArray();
                // The typed lines are joined with CR LF for the memo, and the editor writes them
                // back with its own separator.
                memo.Lines.Text = string.Join("\r\n", typed);
                Part<TButton>(f, button).PerformClick();
            };
            Grid.Hint = "One\rTwo";
            TPropertyEditor hint = Designer.GetPropertyEditor(Grid, "Hint");
            Assert.IsType<TXStringProperty>(hint);
            typed = new[] { "A", "B", "C" };
            hint.Edit();
            Assert.Equal(new[] { "One", "Two" }, shown);
            // The hint keeps its lines separated by CR, as they were when read.
            Assert.Equal("A\rB\rC", Grid.Hint);
            TXColumnTitle title = Grid.Columns.Add().Title;
            title.Header = "Top|Mid";
            TPropertyEditor header = Designer.GetPropertyEditor(title, "Header");
            Assert.IsType<TXHeaderProperty>(header);
            typed = new[] { "Top", "Mid", "Low" };
            header.Edit();
            Assert.Equal(new[] { "Top", "Mid" }, shown);
            // Header levels are separated by "|", one level per memo line.
            Assert.Equal("Top|Mid|Low", title.Header);
            button = "CancelButton";
            header.Edit();
            // Cancel leaves the header as it was.
            Assert.Equal("Top|Mid|Low", title.Header);
        }
    }
}
