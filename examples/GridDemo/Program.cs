// The library's start: an application with a form, an in-memory dataset and a TXDBGrid; prints what the grid drew.
using System;
using System.Linq;
using Borland.Vcl.Db;
using Borland.Vcl.DBClient;
using Borland.Vcl.Forms;
using Borland.Vcl.Graphics;
using XDBGrids;

namespace GridDemo
{
    public static class Program
    {
        public static TXDBGrid CreateGrid(out TForm Form, out TClientDataSet Data)
        {
            TApplication app = Borland.Vcl.Forms.Unit.Application;
            app.Initialize();
            Form = new TForm(app, 0);
            Form.SetBounds(0, 0, 400, 200);
            Data = new TClientDataSet(Form);
            Data.FieldDefs.Add("Name", TFieldType.ftString, 20);
            Data.FieldDefs.Add("Qty", TFieldType.ftInteger);
            Data.FieldDefs.Add("Since", TFieldType.ftDate);
            Data.FieldDefs.Add("Paid", TFieldType.ftBoolean);
            Data.CreateDataSet();
            TDataSource source = new TDataSource(Form) { DataSet = Data };
            TXDBGrid grid = new TXDBGrid(Form) { Parent = Form, DataSource = source };
            grid.SetBounds(0, 0, 400, 200);
            return grid;
        }

        /// <summary>The grid's drawn texts, one line per row (by top edge), left to right.</summary>
        public static string[] DrawnRows(TCanvas Canvas) =>
            Canvas.Drawn.Where(d => d.Kind == "Text" && !string.IsNullOrEmpty(d.Text))
                .GroupBy(d => d.Rect.Top).OrderBy(g => g.Key)
                .Select(g => string.Join(" | ", g.OrderBy(d => d.Rect.Left).Select(d => d.Text))).ToArray();

        public static int Main()
        {
            TXDBGrid grid = CreateGrid(out TForm form, out TClientDataSet data);
            data.AppendRecord(new object[] { "Anna", 12, new DateTime(2004, 3, 1), true });
            data.AppendRecord(new object[] { "Bert", 7, new DateTime(2005, 11, 20), false });
            data.AppendRecord(new object[] { "Carla", 30, new DateTime(2006, 6, 15), true });
            data.AppendRecord(new object[] { "Dieter", 1, new DateTime(2007, 1, 2), false });
            data.First();
            form.Show();
            Borland.Vcl.Forms.Unit.Application.ProcessMessages();
            grid.Canvas.Drawn.Clear();
            form.Repaint();
            foreach (string row in DrawnRows(grid.Canvas)) Console.WriteLine(row);
            if (Environment.GetEnvironmentVariable("DUMP") != null) foreach (var d in grid.Canvas.Drawn) Console.WriteLine(d.Kind + " " + d.Rect.Left + "," + d.Rect.Top + "," + d.Rect.Right + "," + d.Rect.Bottom + " " + d.Text + " " + d.Color + " " + d.Image);
            return 0;
        }
    }
}
