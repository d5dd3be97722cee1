// Stand-in for the VCL.NET unit Borland.Vcl.Graphics: colours, fonts, brushes, pens, a canvas that records
// what is drawn on it, and graphics (bitmap, icon, metafile, picture) that keep their size and bytes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Borland.Delphi.System;
using Borland.Vcl.Classes;
using Borland.Vcl.Types;

namespace Borland.Vcl.Graphics
{
    public enum TColor
    {
        clBlack = 0, clMaroon = 0x80, clGreen = 0x8000, clOlive = 0x8080, clNavy = 0x800000, clPurple = 0x800080,
        clTeal = 0x808000, clGray = 0x808080, clSilver = 0xC0C0C0, clRed = 0xFF, clLime = 0xFF00, clYellow = 0xFFFF,
        clBlue = 0xFF0000, clFuchsia = 0xFF00FF, clAqua = 0xFFFF00, clWhite = 0xFFFFFF, clMoneyGreen = 0xC0DCC0,
        clSkyBlue = 0xF0CAA6, clCream = 0xF0FBFF, clMedGray = 0xA4A0A0, clNone = 0x1FFFFFFF, clDefault = 0x20000000,
        // System colours: 0xFF000000 + the Windows COLOR_* index.
        clScrollBar = -16777216, clBackground, clActiveCaption, clInactiveCaption, clMenu, clWindow, clWindowFrame,
        clMenuText, clWindowText, clCaptionText, clActiveBorder, clInactiveBorder, clAppWorkSpace, clHighlight,
        clHighlightText, clBtnFace, clBtnShadow, clGrayText, clBtnText, clInactiveCaptionText, clBtnHighlight,
        cl3DDkShadow, cl3DLight, clInfoText, clInfoBk, clHotLight = -16777190, clGradientActiveCaption,
        clGradientInactiveCaption, clMenuHighlight, clMenuBar
    }

    public enum TBrushStyle { bsSolid, bsClear, bsHorizontal, bsVertical, bsFDiagonal, bsBDiagonal, bsCross, bsDiagCross }
    public enum TPenStyle { psSolid, psDash, psDot, psDashDot, psDashDotDot, psClear, psInsideFrame }
    public enum TPenMode { pmBlack, pmWhite, pmNop, pmNot, pmCopy, pmNotCopy, pmMergePenNot, pmMaskPenNot, pmMergeNotPen, pmMaskNotPen, pmMerge, pmNotMerge, pmMask, pmNotMask, pmXor, pmNotXor }
    [Flags] public enum TFontStyles { fsBold = 1, fsItalic = 2, fsUnderline = 4, fsStrikeOut = 8 }
    public enum TFontPitch { fpDefault, fpVariable, fpFixed }
    public enum TCanvasOrientation { coLeftToRight, coRightToLeft }
    public enum TTransparentMode { tmAuto, tmFixed }

    /// <summary>Base of TFont, TBrush and TPen: Changed fires OnChange.</summary>
    public class TGraphicsObject : TPersistent
    {
        public TNotifyEvent OnChange { get; set; }
        protected internal virtual void Changed() => OnChange?.Invoke(this);
    }

    public class TFont : TGraphicsObject
    {
        static uint NextHandle = 0x40000000;
        private TColor FColor = TColor.clWindowText;
        private string FName = "MS Sans Serif";
        private int FHeight = -11;
        private TFontStyles FStyle;
        private uint FHandle;
        public TColor Color { get => FColor; set { if (FColor != value) { FColor = value; Changed(); } } }
        public string Name { get => FName; set { if (FName != value) { FName = value; Changed(); } } }
        public int Height { get => FHeight; set { if (FHeight != value) { FHeight = value; Changed(); } } }
        public int Size { get => (int)Math.Round(-FHeight * 72.0 / PixelsPerInch); set => Height = -(int)Math.Round(value * PixelsPerInch / 72.0); }
        public TFontStyles Style { get => FStyle; set { if (FStyle != value) { FStyle = value; Changed(); } } }
        public byte Charset { get; set; } = 1;
        public TFontPitch Pitch { get; set; }
        public int PixelsPerInch { get; set; } = 96;
        /// <summary>
        /// Handle here is a number from a counter, not a Windows font; VCL's TFont creates a GDI
        /// font for it.
        /// </summary>
        [System.ComponentModel.Browsable(false)] public uint Handle { get => FHandle != 0 ? FHandle : FHandle = NextHandle++; set { FHandle = value; Changed(); } }
        public override void Assign(MarshalByRefObject Source)
        {
            if (Source is TFont f)
            {
                FColor = f.FColor; FName = f.FName; FHeight = f.FHeight; FStyle = f.FStyle;
                Charset = f.Charset; Pitch = f.Pitch; Changed();
            }
            else base.Assign(Source);
        }
    }

    public class TBrush : TGraphicsObject
    {
        private TColor FColor = TColor.clWhite;
        private TBrushStyle FStyle;
        public TColor Color { get => FColor; set { if (FColor != value) { FColor = value; if (FStyle == TBrushStyle.bsClear) FStyle = TBrushStyle.bsSolid; Changed(); } } }
        public TBrushStyle Style { get => FStyle; set { if (FStyle != value) { FStyle = value; Changed(); } } }
        public uint Handle { get; set; }
        public override void Assign(MarshalByRefObject Source)
        {
            if (Source is TBrush b) { FColor = b.FColor; FStyle = b.FStyle; Changed(); }
            else base.Assign(Source);
        }
    }

    public class TPen : TGraphicsObject
    {
        private TColor FColor = TColor.clBlack;
        private TPenStyle FStyle;
        private int FWidth = 1;
        public TColor Color { get => FColor; set { if (FColor != value) { FColor = value; Changed(); } } }
        public TPenStyle Style { get => FStyle; set { if (FStyle != value) { FStyle = value; Changed(); } } }
        public int Width { get => FWidth; set { if (FWidth != value) { FWidth = value; Changed(); } } }
        public TPenMode Mode { get; set; } = TPenMode.pmCopy;
        public override void Assign(MarshalByRefObject Source)
        {
            if (Source is TPen p) { FColor = p.FColor; FStyle = p.FStyle; FWidth = p.FWidth; Mode = p.Mode; Changed(); }
            else base.Assign(Source);
        }
    }

    /// <summary>A canvas that records, in order, what is drawn on it (Drawn), so a program can read what was shown.</summary>
    public class TCanvas : TPersistent
    {
        public class TDrawItem
        {
            public string Kind; public TRect Rect; public string Text; public TColor Color; public object Image;
            /// <summary>The font style a text is drawn in.</summary>
            public TFontStyles Style;
            public override string ToString() => string.Format("{0} ({1},{2},{3},{4}) {5}", Kind, Rect.Left, Rect.Top, Rect.Right, Rect.Bottom, Text ?? Image?.GetType().Name ?? Color.ToString());
        }

        public const int CharWidth = 6, CharHeight = 13;
        static readonly Dictionary<uint, TCanvas> Handles = new Dictionary<uint, TCanvas>();
        static uint NextHandle = 0x1000;

        public readonly List<TDrawItem> Drawn = new List<TDrawItem>();
        private readonly TFont FFont = new TFont();
        private readonly TBrush FBrush = new TBrush();
        private readonly TPen FPen = new TPen();
        private readonly Dictionary<long, TColor> FPixels = new Dictionary<long, TColor>();
        private uint FHandle;
        private int FCopiedUpTo;
        internal TRect FClipRect;
        /// <summary>The mirrored window origin: when not 0, X is drawn at FOriginX - X.</summary>
        internal int FOriginX;
        public TPoint PenPos;

        public TFont Font { get => FFont; set => FFont.Assign(value); }
        public TBrush Brush { get => FBrush; set => FBrush.Assign(value); }
        public TPen Pen { get => FPen; set => FPen.Assign(value); }
        /// <summary>Right to left while a window origin is set (the grid's ChangeGridOrientation mirrors X about it).</summary>
        public TCanvasOrientation CanvasOrientation => FOriginX != 0 ? TCanvasOrientation.coRightToLeft : TCanvasOrientation.coLeftToRight;
        public TRect ClipRect => GetClipRect();
        protected internal virtual TRect GetClipRect() => FClipRect;
        public int TextFlags { get; set; }

        /// <summary>The device-context number; one is given on first use and maps back through FromHandle.</summary>
        public uint Handle
        {
            get { if (FHandle == 0) Handle = NextHandle++; return FHandle; }
            set
            {
                lock (Handles)
                {
                    if (FHandle != 0 && Handles.TryGetValue(FHandle, out var c) && c == this) Handles.Remove(FHandle);
                    FHandle = value;
                    if (value != 0) Handles[value] = this;
                }
            }
        }
        public bool HandleAllocated() => FHandle != 0;
        internal static TCanvas FromHandle(uint DC) { lock (Handles) return Handles.TryGetValue(DC, out var c) ? c : null; }

        internal void Record(string Kind, TRect R, string Text, TColor Color, object Image = null)
        {
            if (FOriginX != 0 && Kind == "Line") R = new TRect { Left = FOriginX - R.Left, Top = R.Top, Right = FOriginX - R.Right, Bottom = R.Bottom };
            else if (FOriginX != 0) R = new TRect { Left = FOriginX - R.Right, Top = R.Top, Right = FOriginX - R.Left, Bottom = R.Bottom };
            Drawn.Add(new TDrawItem { Kind = Kind, Rect = R, Text = Text, Color = Color, Image = Image, Style = Kind == "Text" ? FFont.Style : 0 });
        }
        internal void RecordText(TRect R, string Text) => Record("Text", R, Text, FFont.Color);
        static TRect Bounds(int X, int Y, int W, int H) => new TRect { Left = X, Top = Y, Right = X + W, Bottom = Y + H };

        /// <summary>
        /// Every character counts six pixels here, whatever the font; VCL measures the text with
        /// the canvas's font.
        /// </summary>
        public int TextWidth(string Text) => (Text?.Length ?? 0) * CharWidth;
        /// <summary>
        /// Always 13 here, whatever the text or font; VCL measures the height with the canvas's
        /// font.
        /// </summary>
        public int TextHeight(string Text) => CharHeight;
        public void TextOut(int X, int Y, string Text)
        {
            Record("Text", Bounds(X, Y, TextWidth(Text), CharHeight), Text, FFont.Color);
            PenPos = new TPoint { X = X + TextWidth(Text), Y = Y };
        }
        public void TextRect(TRect Rect, int X, int Y, string Text)
        {
            if (FBrush.Style != TBrushStyle.bsClear) Record("Fill", Rect, null, FBrush.Color);
            Record("Text", Rect, Text, FFont.Color);
        }
        public void FillRect(TRect Rect) { if (FBrush.Style != TBrushStyle.bsClear) Record("Fill", Rect, null, FBrush.Color); }
        public void FrameRect(TRect Rect) => Record("Frame", Rect, null, FBrush.Color);
        public void Rectangle(int X1, int Y1, int X2, int Y2)
        {
            TRect R = new TRect { Left = X1, Top = Y1, Right = X2, Bottom = Y2 };
            FillRect(R);
            if (FPen.Style != TPenStyle.psClear) Record("Frame", R, null, FPen.Color);
        }
        public void Rectangle(TRect R) => Rectangle(R.Left, R.Top, R.Right, R.Bottom);
        public void MoveTo(int X, int Y) => PenPos = new TPoint { X = X, Y = Y };
        public void LineTo(int X, int Y)
        {
            Record("Line", new TRect { Left = PenPos.X, Top = PenPos.Y, Right = X, Bottom = Y }, null, FPen.Color);
            MoveTo(X, Y);
        }
        public void Draw(int X, int Y, TGraphic Graphic)
        {
            if (Graphic != null && !Graphic.Empty) Record("Image", Bounds(X, Y, Graphic.Width, Graphic.Height), null, FBrush.Color, Graphic);
        }
        public void StretchDraw(TRect Rect, TGraphic Graphic) { if (Graphic != null) Record("Image", Rect, null, FBrush.Color, Graphic); }

        /// <summary>Copies what was drawn on a bitmap's canvas since its last copy, shifted into Dest; other sources record a copy.</summary>
        public void CopyRect(TRect Dest, TCanvas Canvas, TRect Source)
        {
            if (Canvas == null) return;
            if (Canvas is TBitmapCanvas && Canvas != this)
            {
                int dx = Dest.Left - Source.Left, dy = Dest.Top - Source.Top;
                for (int i = Canvas.FCopiedUpTo; i < Canvas.Drawn.Count; i++)
                {
                    TDrawItem d = Canvas.Drawn[i];
                    if (d.Rect.Right <= Source.Left || d.Rect.Left >= Source.Right || d.Rect.Bottom <= Source.Top || d.Rect.Top >= Source.Bottom) continue;
                    Record(d.Kind, new TRect { Left = d.Rect.Left + dx, Top = d.Rect.Top + dy, Right = d.Rect.Right + dx, Bottom = d.Rect.Bottom + dy }, d.Text, d.Color, d.Image);
                }
                Canvas.FCopiedUpTo = Canvas.Drawn.Count;
            }
            else Record("Copy", Dest, null, FBrush.Color, Canvas);
        }

        /// <summary>
        /// A pixel never set reads as clWhite here; VCL reads the pixel from the device context.
        /// </summary>
        public TColor get_Pixels(int X, int Y) => FPixels.TryGetValue(((long)X << 32) | (uint)Y, out TColor c) ? c : TColor.clWhite;
        public void set_Pixels(int X, int Y, TColor Value) => FPixels[((long)X << 32) | (uint)Y] = Value;
        /// <summary>
        /// Lock and Unlock do nothing in this stub; VCL's canvas Lock makes other threads wait
        /// until the matching Unlock.
        /// </summary>
        public void Lock() { }
        public void Unlock() { }
        public override void Destroy() { Handle = 0; }
    }

    /// <summary>The canvas of a bitmap: its clip rectangle is the bitmap's area.</summary>
    public class TBitmapCanvas : TCanvas
    {
        private readonly TBitmap FBitmap;
        public TBitmapCanvas(TBitmap Bitmap) { FBitmap = Bitmap; }
        protected internal override TRect GetClipRect() => new TRect { Right = FBitmap.Width, Bottom = FBitmap.Height };
    }

    /// <summary>"class of TGraphic": Create makes a new graphic of the class.</summary>
    public class TGraphicClass : _TClass
    {
        public TGraphicClass(Type AClass)
        {
            FInstanceTypeHandle = AClass.TypeHandle;
            FClassParent = _TClass.Instance;
        }
        public virtual object Create() => Activator.CreateInstance(InstanceType);
    }

    /// <summary>A graphic keeps its size and the bytes it was loaded from (or a blank image of its size).</summary>
    public class TGraphic : TPersistent
    {
        private int FWidth, FHeight;
        protected byte[] FData;
        public TNotifyEvent OnChange { get; set; }
        public bool Modified { get; set; }
        public bool Transparent { get; set; }
        public virtual int Width { get => FWidth; set { if (FWidth != value) { FWidth = value; FData = null; Changed(this); } } }
        public virtual int Height { get => FHeight; set { if (FHeight != value) { FHeight = value; FData = null; Changed(this); } } }
        public virtual bool Empty => FWidth == 0 || FHeight == 0;
        /// <summary>The bytes last loaded or saved (null for a blank image).</summary>
        public byte[] Data => FData;

        protected virtual void Changed(object Sender) { Modified = true; OnChange?.Invoke(this); }
        protected internal void SetSize(int W, int H) { FWidth = W; FHeight = H; }

        public virtual void LoadFromStream(TStream Stream)
        {
            var ms = new MemoryStream();
            byte[] buf = new byte[4096];
            int n;
            while ((n = Stream.Read(buf, 0, buf.Length)) > 0) ms.Write(buf, 0, n);
            LoadFromBytes(ms.ToArray());
        }
        public virtual void SaveToStream(TStream Stream)
        {
            byte[] b = FData ?? BlankBytes();
            Stream.Write(b, 0, b.Length);
        }
        public void LoadFromFile(string FileName) => LoadFromBytes(File.ReadAllBytes(FileName));
        public void SaveToFile(string FileName) => File.WriteAllBytes(FileName, FData ?? BlankBytes());

        internal void LoadFromBytes(byte[] Bytes)
        {
            ReadSize(Bytes);
            FData = Bytes;
            Changed(this);
        }
        /// <summary>Reads the width and height from the image header.</summary>
        protected virtual void ReadSize(byte[] B)
        {
            if (B.Length >= 26 && B[0] == 'B' && B[1] == 'M') SetSize(BitConverter.ToInt32(B, 18), Math.Abs(BitConverter.ToInt32(B, 22)));
            else if (B.Length >= 24 && B[0] == 0x89 && B[1] == 'P') SetSize(BE32(B, 16), BE32(B, 20));
            else if (B.Length >= 10 && B[0] == 'G' && B[1] == 'I') SetSize(BitConverter.ToUInt16(B, 6), BitConverter.ToUInt16(B, 8));
        }
        static int BE32(byte[] B, int I) => (B[I] << 24) | (B[I + 1] << 16) | (B[I + 2] << 8) | B[I + 3];
        protected virtual byte[] BlankBytes()
        {
            byte[] b = new byte[54];
            b[0] = (byte)'B'; b[1] = (byte)'M';
            BitConverter.GetBytes(54).CopyTo(b, 2); BitConverter.GetBytes(54).CopyTo(b, 10); BitConverter.GetBytes(40).CopyTo(b, 14);
            BitConverter.GetBytes(FWidth).CopyTo(b, 18); BitConverter.GetBytes(FHeight).CopyTo(b, 22);
            b[26] = 1; b[28] = 24;
            return b;
        }
        public override void Assign(MarshalByRefObject Source)
        {
            if (Source is TGraphic g && g.GetType() == GetType()) { FWidth = g.FWidth; FHeight = g.FHeight; FData = g.FData; Transparent = g.Transparent; Changed(this); }
            else if (Source == null) { FWidth = FHeight = 0; FData = null; Changed(this); }
            else base.Assign(Source);
        }
    }

    public class TBitmap : TGraphic
    {
        public static TGraphicClass TBitmapClass = new TGraphicClass(typeof(TBitmap));
        /// <summary>The same object as TBitmapClass (the grid compares them for identity).</summary>
        public static TGraphicClass StaticClass = TBitmapClass;
        private TBitmapCanvas FCanvas;
        public TCanvas Canvas => FCanvas ??= new TBitmapCanvas(this);
        public TColor TransparentColor { get; set; } = TColor.clDefault;
        public TTransparentMode TransparentMode { get; set; }

        /// <summary>Loads an embedded bitmap by name; a name the assembly doesn't hold raises EResNotFound.</summary>
        public void LoadFromResourceName(string ResName, string ResFile, Assembly AAssembly, CultureInfo Culture)
        {
            Stream s = null;
            if (AAssembly != null)
                foreach (string n in AAssembly.GetManifestResourceNames())
                    if (string.Equals(Path.GetFileNameWithoutExtension(n), ResName, StringComparison.OrdinalIgnoreCase) ||
                        n.EndsWith("." + ResName + ".bmp", StringComparison.OrdinalIgnoreCase)) { s = AAssembly.GetManifestResourceStream(n); break; }
            if (s == null) throw new EResNotFound("Resource " + ResName + " not found");
            using (s) { var ms = new MemoryStream(); s.CopyTo(ms); LoadFromBytes(ms.ToArray()); }
        }
        public override void Assign(MarshalByRefObject Source)
        {
            base.Assign(Source);
            if (Source is TBitmap b) { TransparentColor = b.TransparentColor; TransparentMode = b.TransparentMode; }
        }
    }

    public class TIcon : TGraphic
    {
        public static TGraphicClass TIconClass = new TGraphicClass(typeof(TIcon));
        public uint Handle { get; set; }
        protected override void ReadSize(byte[] B)
        {
            if (B.Length >= 8 && B[2] == 1 && B[3] == 0) SetSize(B[6] == 0 ? 256 : B[6], B[7] == 0 ? 256 : B[7]);
        }
    }

    public class TMetafile : TGraphic
    {
        public static TGraphicClass TMetafileClass = new TGraphicClass(typeof(TMetafile));
        /// <summary>A placeable metafile header holds its bounding box (in units of Inch per inch).</summary>
        protected override void ReadSize(byte[] B)
        {
            if (B.Length < 16) return;
            int inch = BitConverter.ToUInt16(B, 14);
            int w = BitConverter.ToInt16(B, 10) - BitConverter.ToInt16(B, 6), h = BitConverter.ToInt16(B, 12) - BitConverter.ToInt16(B, 8);
            if (inch > 0) SetSize(w * 96 / inch, h * 96 / inch);
        }
    }

    public class TPicture : TPersistent
    {
        private TGraphic FGraphic;
        public TNotifyEvent OnChange { get; set; }
        public TGraphic Graphic
        {
            get => FGraphic;
            set
            {
                if (value == null) FGraphic = null;
                else { FGraphic = (TGraphic)Activator.CreateInstance(value.GetType()); FGraphic.Assign(value); }
                OnChange?.Invoke(this);
            }
        }
        public TBitmap Bitmap
        {
            // Replacing the graphic here fires no OnChange, and the new graphic's own changes
            // never reach this picture; VCL's TPicture signals the replacement and hooks the
            // graphic's OnChange.
            get { if (!(FGraphic is TBitmap)) FGraphic = new TBitmap(); return (TBitmap)FGraphic; }
            set => Graphic = value;
        }
        public int Width => FGraphic?.Width ?? 0;
        public int Height => FGraphic?.Height ?? 0;
        public override void Assign(MarshalByRefObject Source)
        {
            if (Source is TPicture p) Graphic = p.Graphic;
            else if (Source is TGraphic || Source == null) Graphic = (TGraphic)Source;
            else base.Assign(Source);
        }
    }

    public static class Unit
    {
        public const TColor clNone = TColor.clNone, clDefault = TColor.clDefault, clBlack = TColor.clBlack, clWhite = TColor.clWhite,
            clAqua = TColor.clAqua, clBlue = TColor.clBlue, clLime = TColor.clLime, clNavy = TColor.clNavy, clOlive = TColor.clOlive,
            clTeal = TColor.clTeal, clRed = TColor.clRed, clYellow = TColor.clYellow, clGray = TColor.clGray, clSilver = TColor.clSilver,
            clMaroon = TColor.clMaroon, clGreen = TColor.clGreen, clPurple = TColor.clPurple, clFuchsia = TColor.clFuchsia,
            cl3DDkShadow = TColor.cl3DDkShadow, cl3DLight = TColor.cl3DLight, clBtnHighlight = TColor.clBtnHighlight,
            clBtnShadow = TColor.clBtnShadow, clBtnFace = TColor.clBtnFace, clBtnText = TColor.clBtnText,
            clGradientActiveCaption = TColor.clGradientActiveCaption, clGradientInactiveCaption = TColor.clGradientInactiveCaption,
            clHighlight = TColor.clHighlight, clHighlightText = TColor.clHighlightText, clInfoBk = TColor.clInfoBk,
            clInfoText = TColor.clInfoText, clWindow = TColor.clWindow, clWindowText = TColor.clWindowText, clGrayText = TColor.clGrayText;

        // Default Windows system colours (COLORREF, 0x00BBGGRR), by COLOR_* index.
        static readonly int[] SysColors = {
            0xC8C8C8, 0x000000, 0xD1B499, 0xDBCDBF, 0xF0F0F0, 0xFFFFFF, 0x646464, 0x000000, 0x000000, 0x000000, 0xB4B4B4,
            0xFCF7F4, 0xABABAB, 0xD77800, 0xFFFFFF, 0xF0F0F0, 0xA0A0A0, 0x6D6D6D, 0x000000, 0x000000, 0xFFFFFF, 0x696969,
            0xE3E3E3, 0x000000, 0xE1FFFF, 0x000000, 0xCC6600, 0xEAD1B9, 0xF2E4D7, 0xFF9933, 0xF0F0F0 };

        /// <summary>
        /// Gives the fixed table above, not the colours Windows currently has set, as the Windows
        /// GetSysColor does.
        /// </summary>
        public static int GetSysColor(int Index) => Index >= 0 && Index < SysColors.Length ? SysColors[Index] : 0;
        /// <summary>A system colour becomes its RGB value; others are returned as they are.</summary>
        public static int ColorToRGB(TColor Color) => (int)Color < 0 ? GetSysColor((int)Color & 0xFF) : (int)Color;

        static Unit() { }
    }
}
