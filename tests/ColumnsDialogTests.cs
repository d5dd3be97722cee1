using System.Linq;
using Borland.Vcl.Forms;
using XDBGrids;
using XDBLists;
using Xunit;
using M = Borland.Vcl.Messages.Unit;

namespace Tests
{
    // G30: the end-user columns dialog shows and hides and reorders the grid's columns.
    public class ColumnsDialogTests
    {
        static TXDBColumnsDialog Dialog(out TXDBGrid Grid)
        {
            Grid = Demo.Grid("Name:ftString:20,Qty:ftInteger,Paid:ftBoolean", new[] { new object[] { "A", 1, true } }, 300, 100);
            return new TXDBColumnsDialog(Grid.Owner) { DBGrid = Grid };
        }

        static string Titles(TXDBGrid Grid)
        {
            // Cleared first so that only the draw calls of this repaint are read.
            Grid.Canvas.Drawn.Clear();
            Grid.Repaint();
            // The title row is the topmost drawn text. Hidden columns draw no title there, so they
            // drop out of the result.
            var top = Grid.Canvas.Drawn.Where(d => d.Kind == "Text" && !string.IsNullOrEmpty(d.Text)).Min(d => d.Rect.Top);
            return string.Join("|", Grid.Canvas.Drawn.Where(d => d.Kind == "Text" && d.Rect.Top == top && d.Text != "")
                .OrderBy(d => d.Rect.Left).Select(d => d.Text));
        }

        static void Key(Borland.Vcl.Controls.TWinControl C, int Key, int Held = 0)
        {
            // Shift goes down before the key and comes up after it, so the list sees the key while
            // Shift is held. 0x28 and 0x10 are the Windows virtual-key codes for Down and Shift.
            if (Held != 0) C.Perform(M.WM_KEYDOWN, Held, 0);
            C.Perform(M.WM_KEYDOWN, Key, 0);
            C.Perform(M.WM_KEYUP, Key, 0);
            if (Held != 0) C.Perform(M.WM_KEYUP, Held, 0);
        }

        // The user moves "Name" down with Shift+Down, unchecks "Paid" with Space, then presses the button.
        static string[] Use(TXDBColumnsForm Form, bool Ok)
        {
            var list = Form.ColumnsList;
            // Read before any key is sent, so it records the dialog as it opened: each title,
            // prefixed with "+" when checked.
            string[] shown = Enumerable.Range(0, list.Items.Count).Select(i => (list.get_Checked(i) ? "+" : "-") + list.Items[i]).ToArray();
            Key(list, 0x28, 0x10);
            Key(list, 0x28);
            list.Perform(M.WM_CHAR, ' ', 0);
            (Ok ? Form.OKButton : Form.CancelButton).PerformClick();
            return shown;
        }

        [Fact]
        public void Ok_AppliesTheNewVisibilityAndOrder()
        {
            TXDBColumnsDialog dialog = Dialog(out TXDBGrid grid);
            string[] shown = null;
            TCustomForm.ModalUser = f => shown = Use((TXDBColumnsForm)f, true);
            Assert.True(dialog.Execute());
            Assert.Equal(new[] { "+Name", "+Qty", "+Paid" }, shown);
            // Name went below Qty and the unchecked Paid is hidden, so only two titles show. Paid
            // is still third in Columns.
            Assert.Equal("Qty|Name", Titles(grid));
            Assert.False(grid.Columns[2].Visible);
        }

        // The user drags "Paid" with the mouse (pressed on its text, moved past the drag threshold) and drops it on "Name".
        [Fact]
        public void MouseDrag_MovesTheColumn()
        {
            TXDBColumnsDialog dialog = Dialog(out TXDBGrid grid);
            TCustomForm.ModalUser = f =>
            {
                var form = (TXDBColumnsForm)f;
                var list = form.ColumnsList;
                int from = list.ItemRect(2).Top + 4, to = list.ItemRect(0).Top + 4;
                // The lParam packs y into the high word and x (40) into the low word. A wParam of
                // 1 means the left button is held; 0 on the release means it is up.
                list.Perform(M.WM_LBUTTONDOWN, 1, (from << 16) | 40);
                list.Perform(M.WM_MOUSEMOVE, 1, (to << 16) | 40);
                list.Perform(M.WM_LBUTTONUP, 0, (to << 16) | 40);
                // The button-up has ended the drag before OK is pressed.
                Assert.False(list.Dragging());
                form.OKButton.PerformClick();
            };
            Assert.True(dialog.Execute());
            // Dropped on Name, Paid lands in front of it.
            Assert.Equal("Paid|Name|Qty", Titles(grid));
        }

        [Fact]
        public void Cancel_ChangesNothing()
        {
            TXDBColumnsDialog dialog = Dialog(out TXDBGrid grid);
            TCustomForm.ModalUser = f => Use((TXDBColumnsForm)f, false);
            // Cancel makes Execute return false and keeps the old order and visibility, though the
            // user changed both.
            Assert.False(dialog.Execute());
            Assert.Equal("Name|Qty|Paid", Titles(grid));
        }
    }
}
