// Stand-in for the VCL.NET unit Borland.Vcl.ToolWin: the base of tool bars.
using System.ComponentModel;
using Borland.Vcl.Controls;

namespace Borland.Vcl.ToolWin
{
    public class TToolWindow : TCustomControl
    {
        public TToolWindow(Component AOwner) : base(AOwner) { }
    }

    public static class Unit
    {
        static Unit() { }
    }
}
