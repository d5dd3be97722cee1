// The IDE's part: loads the design packages, prints the palette, puts the grid components on a design form
// and lists and runs their component editors' verbs (a user hook answers the modal forms they show); the grid's
// "Columns Editor..." opens the Columns editor window, where the user adds all fields.
using System;
using System.ComponentModel;
using System.Linq;
using Borland.Delphi.System;
using Borland.Vcl.CheckLst;
using Borland.Vcl.Controls;
using Borland.Vcl.Db;
using Borland.Vcl.DBClient;
using Borland.Vcl.Design;
using Borland.Vcl.Design.DesignEditors;
using Borland.Vcl.Design.DesignWindows;
using Borland.Vcl.Forms;
using Borland.Vcl.StdCtrls;
using XDBGrids;
using XDBLists;

namespace IdeHost
{
    public static class Program
    {
        public static int Main()
        {
            // Loading a package runs its registrations, which fill the palette pages listed below.
            Ide.LoadPackage(typeof(BdeRtlReg.Unit));
            Ide.LoadPackage(typeof(XDBGridsReg.Unit));
            Ide.LoadPackage(typeof(XDBListsReg.Unit));
            foreach (var page in Ide.Palette)
            {
                Console.WriteLine("Page " + page.Key + ":");
                foreach (_TClass c in page.Value)
                    Console.WriteLine("  " + TObjectHelper.ClassName(c));
            }

            // A design form with a dataset, and the two grid components created from their palette classes.
            TForm form = new TForm(Borland.Vcl.Forms.Unit.Application, 0) { Name = "Form1" };
            TFormDesigner designer = new TFormDesigner(form);
            TClientDataSet data = new TClientDataSet(form) { Name = "ClientDataSet1" };
            data.FieldDefs.Add("Name", TFieldType.ftString, 20);
            data.FieldDefs.Add("Qty", TFieldType.ftInteger);
            data.FieldDefs.Add("Paid", TFieldType.ftBoolean);
            // The field definitions must be added before CreateDataSet, which builds the dataset
            // from them.
            data.CreateDataSet();
            TDataSource source = new TDataSource(form) { Name = "DataSource1", DataSet = data };
            var palette = Ide.PalettePage("Data Controls");
            // First throws if the loaded packages put no TXDBGrid class on the Data Controls page.
            TXDBGrid grid = (TXDBGrid)designer.CreateComponent(palette.First(c => c.InstanceType == typeof(TXDBGrid)));
            grid.Parent = form;
            grid.DataSource = source;
            TXDBColumnsDialog dialog = (TXDBColumnsDialog)designer.CreateComponent(palette.First(c => c.InstanceType == typeof(TXDBColumnsDialog)));
            dialog.DBGrid = grid;
            Console.WriteLine("Design form " + form.Name + ": " + string.Join(", ", designer.GetComponents().Select(c => ((Borland.Vcl.Classes.TComponent)c).Name)));

            // The user: reads each modal form, unchecks "Qty" in the columns dialog, then presses the default button.
            TCustomForm.ModalUser = f =>
            {
                Console.WriteLine("    shows " + f.GetType().Name + " '" + f.Caption + "'");
                foreach (Component c in f.ComponentsOf())
                {
                    if (c is TLabel l) Console.WriteLine("      label: " + l.Caption);
                    if (c is TCheckListBox list)
                        for (int i = 0; i < list.Items.Count; i++)
                        {
                            // set_Checked only changes the state, so OnClickCheck is invoked by
                            // hand, as a real click on the box would.
                            if (list.Items[i] == "Qty") { list.set_Checked(i, false); list.OnClickCheck?.Invoke(list); }
                            Console.WriteLine("      [" + (list.get_Checked(i) ? "x" : " ") + "] " + list.Items[i]);
                        }
                }
                // First throws if the modal form has no default button.
                f.ComponentsOf().OfType<TButton>().First(b => b.Default).PerformClick();
            };

            foreach (Component c in new Component[] { grid, dialog })
            {
                TComponentEditor editor = designer.GetComponentEditor(c);
                Console.WriteLine(((Borland.Vcl.Classes.TComponent)c).Name + ": " + editor.GetType().Name);
                // Runs one pass past the last verb; that extra pass, with a null verb, stands for
                // a double-click and calls Edit.
                for (int i = 0; i <= editor.GetVerbCount(); i++)
                {
                    string verb = i < editor.GetVerbCount() ? editor.GetVerb(i) : null;
                    Console.WriteLine(verb == null ? "  double-click" : "  verb " + i + ": " + verb);
                    // A verb of "-" is a menu separator and is not executed.
                    if (verb == "-") continue;
                    // Taken before the verb runs, to tell whether it opened a new design window or
                    // showed an existing one again.
                    int windows = TDesignWindow.Windows.Count;
                    if (verb == null) editor.Edit(); else editor.ExecuteVerb(i);
                    if (c == grid && i > 0)
                        Console.WriteLine("    Columns property editor: " + designer.GetPropertyEditor(grid, "Columns").GetType().Name
                            + (TDesignWindow.Windows.Count > windows ? ", opened '" : ", showed again '") + TDesignWindow.Windows.Last().Caption + "'");
                }
                if (c != grid) continue;
                // The Columns editor window: the user adds all fields, then closes it.
                TDesignWindow window = TDesignWindow.Windows.Last();
                window.ComponentsOf().OfType<Borland.Vcl.ActnList.TAction>().First(a => a.Name == "AddAll").Execute();
                Borland.Vcl.ComCtrls.TListView list = window.ComponentsOf().OfType<Borland.Vcl.ComCtrls.TListView>().First();
                Console.WriteLine("  Add All Fields lists: " + string.Join(", ", Enumerable.Range(0, list.Items.Count).Select(i => list.Items[i].Caption)));
                window.Close();
            }
            Console.WriteLine("Grid columns after the test: " + string.Join(", ",
                Enumerable.Range(0, grid.Columns.Count).Select(i => grid.Columns[i].FieldName + (grid.Columns[i].Visible ? "" : " (hidden)"))));
            Console.WriteLine("Designer modified " + designer.ModifiedCount + " times");
            return 0;
        }

        static System.Collections.Generic.IEnumerable<Component> ComponentsOf(this Borland.Vcl.Classes.TComponent Owner) =>
            Enumerable.Range(0, Owner.ComponentCount).Select(i => Owner.get_Components(i));
    }
}
