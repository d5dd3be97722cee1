using System;
using Borland.Vcl.Db;
using Borland.Vcl.DBClient;
using Borland.Vcl.Forms;
using XDBGrids;

namespace Tests
{
    // The grid as examples/GridDemo joins it: a shown form of the application with a client dataset, its data source and a TXDBGrid.
    static class Demo
    {
        // Fields as "Name:ftString:20,Qty:ftInteger"; Define adds the ones a string cannot give (ADT children).
        public static TXDBGrid Grid(string Fields, object[][] Rows, int Width = 400, int Height = 200, Action<TFieldDefs> Define = null)
        {
            TApplication app = Borland.Vcl.Forms.Unit.Application;
            app.Initialize();
            TForm form = new TForm(app, 0);
            form.SetBounds(0, 0, Width, Height);
            TClientDataSet data = new TClientDataSet(form);
            foreach (string[] p in Array.ConvertAll(Fields.Split(','), f => f.Split(':')))
                data.FieldDefs.Add(p[0], Enum.Parse<TFieldType>(p[1]), p.Length > 2 ? int.Parse(p[2]) : 0);
            Define?.Invoke(data.FieldDefs);
            data.CreateDataSet();
            foreach (object[] r in Rows) data.AppendRecord(r);
            data.First();
            TXDBGrid grid = new TXDBGrid(form) { Parent = form, DataSource = new TDataSource(form) { DataSet = data } };
            grid.SetBounds(0, 0, Width, Height);
            form.Show();
            app.ProcessMessages();
            return grid;
        }
    }
}
