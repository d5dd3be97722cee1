// The library's start: an application with a form, an in-memory dataset and a TXDBGrid; prints what the grid drew.
using System;
using System.Linq;
using Borland.Vcl.Db;
using Borland.Vcl.DBClient;
using Borland.Vcl.Forms;
using XDBGrids;

namespace GridDemo
{
    public static class Program
    {
        public static int Main()
        {
            TApplication app = Borland.Vcl.Forms.Unit.Application;
            app.Initialize();
            TForm form = new TForm(app, 0);
            form.SetBounds(0, 0, 400, 200);
            TClientDataSet data = new TClientDataSet(form);
            data.FieldDefs.Add("Name", TFieldType.ftString, 20);
            data.FieldDefs.Add("Qty", TFieldType.ftInteger);
            data.FieldDefs.Add("Since", TFieldType.ftDate);
            data.FieldDefs.Add("Paid", TFieldType.ftBoolean);
            data.CreateDataSet();
            data.AppendRecord(new object[] { "Anna", 12, new DateTime(2004, 3, 1), true });
            data.AppendRecord(new object[] { "Bert", 7, new DateTime(2005, 11, 20), false });
            data.AppendRecord(new object[] { "Carla", 30, new DateTime(2006, 6, 15), true });
            data.AppendRecord(new object[] { "Dieter", 1, new DateTime(2007, 1, 2), false });
            data.First();
            TDataSource source = new TDataSource(form) { DataSet = data };
            TXDBGrid grid = new TXDBGrid(form) { Parent = form, DataSource = source };
            grid.SetBounds(0, 0, 400, 200);

            form.Show();
            app.ProcessMessages();
            grid.Canvas.Drawn.Clear();
            form.Repaint();
            // The texts drawn, one line per row (by top edge), left to right: titles first, then the visible records.
            var rows = grid.Canvas.Drawn.Where(d => d.Kind == "Text" && !string.IsNullOrEmpty(d.Text)).GroupBy(d => d.Rect.Top).OrderBy(g => g.Key);
            foreach (var row in rows) Console.WriteLine(string.Join(" | ", row.OrderBy(d => d.Rect.Left).Select(d => d.Text)));
            return 0;
        }
    }
}
