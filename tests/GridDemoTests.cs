using System.Linq;
using Borland.Vcl.DBClient;
using XDBGrids;
using Xunit;

namespace Tests
{
    // G1: a dataset's records shown in default columns with titles (as examples/GridDemo joins them).
    public class GridDemoTests
    {
        static TXDBGrid Grid(out TClientDataSet Data)
        {
            // 120 is the height that fits the titles and five records.
            TXDBGrid grid = Demo.Grid("Name:ftString:20,Qty:ftInteger,Paid:ftBoolean", new object[0][], 300, 120);
            Data = (TClientDataSet)grid.DataSource.DataSet;
            return grid;
        }

        static string[] Rows(TXDBGrid Grid)
        {
            // Cleared first so only this repaint's draws are read.
            Grid.Canvas.Drawn.Clear();
            Grid.Repaint();
            // Empty texts are skipped, then draws sharing a top edge form one screen row, with
            // cells joined left to right by "|".
            return Grid.Canvas.Drawn.Where(d => d.Kind == "Text" && !string.IsNullOrEmpty(d.Text))
                .GroupBy(d => d.Rect.Top).OrderBy(g => g.Key)
                .Select(g => string.Join("|", g.OrderBy(d => d.Rect.Left).Select(d => d.Text))).ToArray();
        }

        [Fact]
        public void Paint_DrawsTitlesThenTheVisibleRecords()
        {
            TXDBGrid grid = Grid(out TClientDataSet data);
            for (int i = 1; i <= 9; i++) data.AppendRecord(new object[] { "N" + i, i * 10, i % 2 == 0 });
            // Starts the painted window at record 1.
            data.First();
            Assert.Equal(3, grid.Columns.Count);
            string[] rows = Rows(grid);
            Assert.Equal("Name|Qty|Paid", rows[0]);
            Assert.Equal(new[] { "N1|10|False", "N2|20|True", "N3|30|False" }, rows.Skip(1).Take(3).ToArray());
            Assert.Equal(1 + 5, rows.Length); // titles and the 5 records that fit in 120 px
        }

        [Fact]
        public void Paint_EmptyDataSetDrawsTitlesOnly_ClosedOneNothing()
        {
            TXDBGrid grid = Grid(out TClientDataSet data);
            Assert.Equal(new[] { "Name|Qty|Paid" }, Rows(grid));
            data.Close();
            // A closed dataset paints nothing, not even titles.
            Assert.Empty(Rows(grid));
            Assert.Equal(1, grid.Columns.Count); // one blank column
        }
    }
}
