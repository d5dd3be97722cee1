// Stand-in for the VCL.NET unit Borland.Vcl.Types: points and rectangles.
namespace Borland.Vcl.Types
{
    public struct TPoint
    {
        public int X, Y;
        public TPoint(int AX, int AY) { X = AX; Y = AY; }
        public override string ToString() => "(" + X + "," + Y + ")";
    }

    public struct TSmallPoint
    {
        public short x, y;
        public TSmallPoint(short AX, short AY) { x = AX; y = AY; }
    }

    public struct TRect
    {
        public int Left, Top, Right, Bottom;
        public TRect(int ALeft, int ATop, int ARight, int ABottom) { Left = ALeft; Top = ATop; Right = ARight; Bottom = ABottom; }
        public override string ToString() => "(" + Left + "," + Top + "," + Right + "," + Bottom + ")";
    }

    public static class Unit
    {
        static Unit() { }
        public static TRect Rect(int Left, int Top, int Right, int Bottom) => new TRect(Left, Top, Right, Bottom);
        public static TPoint Point(int X, int Y) => new TPoint(X, Y);
        public static bool PtInRect(TRect R, TPoint P) => P.X >= R.Left && P.X < R.Right && P.Y >= R.Top && P.Y < R.Bottom;
        public static bool OffsetRect(ref TRect R, int DX, int DY)
        {
            R.Left += DX; R.Right += DX; R.Top += DY; R.Bottom += DY;
            return true;
        }
    }
}
