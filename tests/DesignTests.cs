using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Borland.Delphi.System;
using Borland.Vcl.DBClient;
using Borland.Vcl.Db;
using Borland.Vcl.Design;
using Borland.Vcl.Design.DesignEditors;
using Borland.Vcl.Forms;
using Borland.Vcl.StdCtrls;
using IDEGridsDlg;
using IDELinesDlg;
using XDBGrids;
using XDBLists;
using Xunit;
using DI = Borland.Vcl.Design.DesignIntf.Unit;

namespace Tests
{
    // D2-D5, D12: the design-time package as examples/IdeHost runs it (the IDE's part).
    public class DesignTests
    {
        /// <summary>
        /// The palette and the designer take metaclass instances rather than System.Type, so
        /// lookups below compare against these.
        /// </summary>
        static _TClass GridClass => TXDBGrid.MetaTXDBGrid.Instance;
        static _TClass DialogClass => TXDBColumnsDialog.MetaTXDBColumnsDialog.Instance;

        // A design form with a dataset, a grid and a columns dialog created from their palette classes.
        static TFormDesigner Designer(out TXDBGrid Grid, out TXDBColumnsDialog Dialog)
        {
            // Both registration units are loaded before anything is created, so the palette,
            // editor and category lookups in every test see their registrations.
            Ide.LoadPackage(typeof(XDBGridsReg.Unit));
            Ide.LoadPackage(typeof(XDBListsReg.Unit));
            var designer = new TFormDesigner(new TForm(Borland.Vcl.Forms.Unit.Application, 0));
            var data = new TClientDataSet(designer.Root);
            data.FieldDefs.Add("Name", TFieldType.ftString, 20);
            data.FieldDefs.Add("Qty", TFieldType.ftInteger);
            // The fields are defined before CreateDataSet, so the grid has Name and Qty to build
            // columns from.
            data.CreateDataSet();
            // Created through the designer from the palette class, the way the IDE drops a
            // component.
            Grid = (TXDBGrid)designer.CreateComponent(GridClass);
            Grid.Parent = (TForm)designer.Root;
            Grid.DataSource = new TDataSource(designer.Root) { DataSet = data };
            Dialog = (TXDBColumnsDialog)designer.CreateComponent(DialogClass);
            // The dialog needs its grid before "Test Dialog" can show the grid's columns.
            Dialog.DBGrid = Grid;
            return designer;
        }

        /// <summary>
        /// Captions in index order, so a position here is the index ExecuteVerb takes.
        /// </summary>
        static string[] Verbs(TComponentEditor Editor) => Enumerable.Range(0, Editor.GetVerbCount()).Select(Editor.GetVerb).ToArray();

        // The user presses the named button of each modal form shown; returns the forms' class names.
        static List<string> Answering(string Button, Action<TCustomForm> Look = null)
        {
            var shown = new List<string>();
            // The hook is global, so each call replaces the one before. Single fails the test when
            // the form has no button of that name or more than one. Look runs before the click, so
            // it sees the form as shown.
            TCustomForm.ModalUser = f =>
            {
                shown.Add(f.GetType().Name);
                Look?.Invoke(f);
                Enumerable.Range(0, f.ComponentCount).Select(f.get_Components).OfType<TButton>().Single(b => b.Name == Button).PerformClick();
            };
            return shown;
        }

        /// <summary>
        /// IgnoreCase lets a category name match a member whose case differs; only public instance
        /// members count.
        /// </summary>
        static bool Has(Type T, string Name) =>
            T.GetMember(Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).Length > 0;

        [Fact]
        public void D2_GridRegisteredWithItsEditorsAndCategories()
        {
            Designer(out _, out _);
            Assert.Contains(GridClass, Ide.PalettePage("Data Controls"));
            Assert.Same(XDBGridsReg.TXDBGridEditor.MetaTXDBGridEditor.Instance, DI.FindComponentEditor(typeof(TXDBGrid)));
            Type grid = typeof(TXDBGrid), column = typeof(TXColumn), title = typeof(TXColumnTitle), s = typeof(string), i = typeof(int);
            var expected = new (Type, Type, string, Type)[] {
                (typeof(TXDBGridColumns), grid, "Columns", typeof(TXDBGridColumnsProperty)),
                (typeof(TXCustomDBGrid), grid, "MasterGrid", typeof(TXDBGridMasterGridProperty)),
                (s, column, "FieldName", typeof(TXDBGridFieldNameProperty)), (i, grid, "FillerIndex", typeof(TXDBGridImageIndexProperty)),
                (i, title, "ImageIndex", typeof(TXDBGridImageIndexProperty)), (i, title, "MarkerIndex", typeof(TXDBGridImageIndexProperty)),
                (s, grid, "Hint", typeof(TXStringProperty)), (s, grid, "FillerHint", typeof(TXStringProperty)),
                (s, grid, "IndicatorHint", typeof(TXStringProperty)), (s, column, "EditorHint", typeof(TXStringProperty)),
                (s, column, "Hint", typeof(TXStringProperty)), (s, title, "Hint", typeof(TXStringProperty)),
                (s, title, "Caption", typeof(TXStringProperty)), (s, title, "Header", typeof(TXHeaderProperty)),
                (s, title, "HeaderHint", typeof(TXHeaderProperty)) };
            foreach (var (type, cls, name, editor) in expected)
                Assert.Equal(editor, DI.FindPropertyEditor(type, cls, name)?.InstanceType);
            // Only editors from the grid package's assembly are counted, so 15, the size of the
            // list above, means none is registered beyond it.
            Assert.Equal(15, DI.PropertyEditors.Count(r => r.EditorClass.InstanceType.Assembly == typeof(TXDBGridColumnsProperty).Assembly));
            // 17 category lists (8 for the column, 9 for the grid); each name is a published member but "Report", which the
            // registration names in the column's list though TXColumn has no such member (a leftover of the registration code).
            var categories = DI.PropertyCategories.Where(c => c.Value.Key.InstanceType == column || c.Value.Key.InstanceType == typeof(TXCustomDBGrid)).ToList();
            Assert.Equal(17, categories.Count);
            Assert.Equal(new[] { "TXColumn.Report" }, categories.SelectMany(c => c.Value.Value
                .Where(n => !Has(c.Value.Key.InstanceType == column ? column : grid, n)).Select(n => c.Value.Key.InstanceType.Name + "." + n)).ToArray());
        }

        [Fact]
        public void D3_ColumnsDialogRegisteredWithItsEditorAndCategories()
        {
            Designer(out _, out _);
            Assert.Contains(DialogClass, Ide.PalettePage("Data Controls"));
            Assert.Same(XDBListsReg.TXDBColumnsDialogEditor.MetaTXDBColumnsDialogEditor.Instance, DI.FindComponentEditor(typeof(TXDBColumnsDialog)));
            var categories = DI.PropertyCategories.Where(c => c.Value.Key == DialogClass).ToList();
            // The keys are category names; "XDBColumnsDialog" appears twice because two lists
            // share that name, and the array comparison also fixes their order.
            Assert.Equal(new[] { "Linkage", "Localizable", "Visual", "XDBColumnsDialog", "XDBColumnsDialog" }, categories.Select(c => c.Key).ToArray());
            // Passing n as the message reports which name has no member.
            Assert.All(categories.SelectMany(c => c.Value.Value), n => Assert.True(Has(typeof(TXDBColumnsDialog), n), n));
        }

        [Fact]
        public void D4_GridEditor_AboutAndColumnsEditorVerbs()
        {
            TFormDesigner designer = Designer(out TXDBGrid grid, out _);
            TComponentEditor editor = designer.GetComponentEditor(grid);
            // Verb 0 is the about entry and verb 1 a separator.
            Assert.Equal(new[] { IDEAboutDlg.Unit.ProductName, "-", "Co&lumns Editor..." }, Verbs(editor));
            var shown = Answering("OKButton");
            editor.ExecuteVerb(0);
            Assert.Equal(new[] { "TXFCAboutForm" }, shown);
        }

        [Fact]
        public void D5_DialogEditor_TestDialogRunsItWithoutHelpContext()
        {
            TFormDesigner designer = Designer(out TXDBGrid grid, out TXDBColumnsDialog dialog);
            TComponentEditor editor = designer.GetComponentEditor(dialog);
            Assert.Equal(new[] { IDEAboutDlg.Unit.ProductName, "-", "Test Dialog" }, Verbs(editor));
            dialog.HelpContext = (Borland.Vcl.Classes.THelpContext)7;
            var help = new List<int>();
            // Taken before the verb runs, so a later rise can only come from the dialog's OK.
            int modified = designer.ModifiedCount;
            var shown = Answering("OKButton", f => help.Add(f.HelpContext));
            editor.ExecuteVerb(2);
            Assert.True(designer.ModifiedCount > modified);   // OK told the designer of the grid's change
            // Edit runs the same as the "Test Dialog" verb, so the columns form shows a second
            // time.
            editor.Edit();
            Assert.Equal(new[] { "TXDBColumnsForm", "TXDBColumnsForm" }, shown);
            // The shown forms get help context 0 while the dialog's own value of 7 stays
            // unchanged.
            Assert.Equal(new[] { 0, 0 }, help);
            Assert.Equal(7, (int)dialog.HelpContext);
        }

        [Fact]
        public void D12_AboutFormShowsTheProductName()
        {
            var labels = new List<string>();
            var shown = Answering("OKButton", f => labels.AddRange(Enumerable.Range(0, f.ComponentCount).Select(f.get_Components).OfType<TLabel>().Select(l => l.Caption)));
            IDEAboutDlg.Unit.ShowAboutForm();
            Assert.Equal(new[] { "TXFCAboutForm" }, shown);
            Assert.Equal(new[] { IDEAboutDlg.Unit.ProductName }, labels);
        }
    }
}
