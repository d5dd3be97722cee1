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
    public class GridRecordsTests
    {
        // A form with a 20-record dataset (ID, Name, Qty) shown in a grid, as examples/GridDemo joins it.
        static TXDBGrid Grid(int Records = 20, TXDBGridOptions Add = 0)
        {
            var form = new TForm(null, 0);
            var data = new TClientDataSet(form);
            data.FieldDefs.Add("ID", TFieldType.ftInteger);
            data.FieldDefs.Add("Name", TFieldType.ftString, 20);
            data.FieldDefs.Add("Qty", TFieldType.ftInteger);
            data.CreateDataSet();
            for (int i = 1; i <= Records; i++) data.AppendRecord(new object[] { i, "N" + i, i * 10 });
            data.First();
            var source = new TDataSource(form) { DataSet = data };
            var grid = new TXDBGrid(form) { Parent = form };
            grid.SetBounds(0, 0, 300, 200);
            grid.DataSource = source;
            if (Add != 0) grid.Options |= Add;
            form.Show();
            Borland.Vcl.Forms.Unit.Application.ProcessMessages();
            return grid;
        }
        static TDataSet Data(TXDBGrid g) => g.DataSource.DataSet;
        static int Id(TXDBGrid g) => Data(g).FieldByName("ID").AsInteger;
        static void Key(TXDBGrid g, int Key, params int[] Held)
        {
            foreach (int h in Held) g.Perform(M.WM_KEYDOWN, h, 0);
            g.Perform(M.WM_KEYDOWN, Key, 0);
            g.Perform(M.WM_KEYUP, Key, 0);
            foreach (int h in Held) g.Perform(M.WM_KEYUP, h, 0);
        }

        [Fact]
        public void Keyboard_MovesRecordAndColumn()
        {
            var g = Grid();
            Assert.Equal(1, Id(g));
            Key(g, 0x28);
            Assert.Equal(2, Id(g));
        }

        [Fact]
        public void Scratch()
        {
            var o = new System.Text.StringBuilder();
            var g = Grid();
            void P(string w) => o.AppendLine($"{w}: id={Id(g)} col={g.Col} row={g.Row} sel={g.SelectedIndex} vis={g.VisibleRowCount} rc={g.RowCount} cc={g.ColCount} state={Data(g).State} em={g.EditorMode}");
            P("start");
            Key(g, 0x22); P("pgdn");
            Key(g, 0x21); P("pgup");
            Key(g, 0x27); P("right");
            Key(g, 0x23); P("end");
            Key(g, 0x24); P("home");
            Key(g, 0x23, 0x11); P("ctrl end");
            Key(g, 0x24, 0x11); P("ctrl home");
            Key(g, 0x28, 0x11); P("ctrl down");
            Key(g, 0x26, 0x11); P("ctrl up");
            Key(g, 9); P("tab");
            Key(g, 9, 0x10); P("shift tab");
            Key(g, 9, 0x10); P("shift tab");
            Key(g, 0x71); P("f2");
            System.IO.File.WriteAllText("/tmp/pr/out.txt", o.ToString());
        }
    }
}
