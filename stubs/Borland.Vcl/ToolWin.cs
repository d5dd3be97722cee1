// Stand-in for the VCL.NET unit Borland.Vcl.ToolWin: the base of tool bars.
using System.ComponentModel;
using Borland.Vcl.Controls;

namespace Borland.Vcl.ToolWin
{
    public enum TEdgeBorder { ebLeft, ebTop, ebRight, ebBottom }
    [System.Flags] public enum TEdgeBorders { ebLeft = 1, ebTop = 2, ebRight = 4, ebBottom = 8 }

    public class TToolWindow : TCustomControl
    {
        public TToolWindow(Component AOwner) : base(AOwner) { }
        public TEdgeBorders EdgeBorders { get; set; } = TEdgeBorders.ebTop;
    }

    public static class Unit
    {
        static Unit() { }
    }
}
