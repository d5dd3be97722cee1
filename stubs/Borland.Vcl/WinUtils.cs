// Stand-in for the VCL.NET unit Borland.Vcl.WinUtils: the message-parameter helper the project calls.
using Borland.Vcl.Types;

namespace Borland.Vcl.WinUtils
{
    public static class Unit
    {
        /// <summary>Packs a point into an LPARAM: X in the low word, Y in the high word.</summary>
        public static int PointToLParam(TPoint P) => (P.Y << 16) | (P.X & 0xFFFF);
        static Unit() { }
    }
}
