// Stand-in for the VCL.NET unit Borland.Vcl.ImgList (and TImageList of Borland.Vcl.Controls): image lists that keep
// their images as blank bitmaps of the list's size; Draw records the image on the canvas.
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Vcl.Classes;
using Borland.Vcl.Graphics;
using Borland.Vcl.Types;

namespace Borland.Vcl.ImgList
{
    /// <summary>Tag of TImageList's (Width, Height) constructor.</summary>
    public enum TCreateSizeTag { }

    public enum TDrawingStyle { dsFocus, dsSelected, dsNormal, dsTransparent }

    public class TCustomImageList : TComponent
    {
        private readonly List<TBitmap> FImages = new List<TBitmap>();
        private int FWidth = 16, FHeight = 16;
        public TCustomImageList(Component AOwner) : base(AOwner) { }
        public TCustomImageList(int AWidth, int AHeight) : base(null) { FWidth = AWidth; FHeight = AHeight; }

        public TColor BkColor { get; set; } = TColor.clNone;
        public TColor BlendColor { get; set; } = TColor.clNone;
        public TDrawingStyle DrawingStyle { get; set; } = TDrawingStyle.dsNormal;
        public TNotifyEvent OnChange { get; set; }
        public int Count => FImages.Count;
        /// <summary>Changing the size clears the list, as in VCL.</summary>
        public int Width { get => FWidth; set { if (FWidth != value) { FWidth = value; Clear(); } } }
        public int Height { get => FHeight; set { if (FHeight != value) { FHeight = value; Clear(); } } }

        void Change() => OnChange?.Invoke(this);
        /// <summary>Adds the images of a strip: one per Width pixels of the bitmap (at least one).</summary>
        public int Add(TBitmap Image, TBitmap Mask)
        {
            int first = FImages.Count, n = Image == null || FWidth <= 0 ? 1 : System.Math.Max(1, Image.Width / FWidth);
            for (int i = 0; i < n; i++)
            {
                var b = new TBitmap();
                if (n == 1 && Image != null && Image.Width == FWidth && Image.Height == FHeight) b.Assign(Image);
                else { b.Width = FWidth; b.Height = FHeight; }
                FImages.Add(b);
            }
            Change();
            return first;
        }
        public int AddMasked(TBitmap Image, TColor MaskColor) => Add(Image, null);
        public void Delete(int Index) { FImages.RemoveAt(Index); Change(); }
        public void Clear() { FImages.Clear(); Change(); }
        /// <summary>Gives Image the picture at Index (size and bytes).</summary>
        public void GetBitmap(int Index, TBitmap Image)
        {
            if (Image == null || Index < 0 || Index >= FImages.Count) return;
            Image.Assign(FImages[Index]);
        }
        /// <summary>Records an "Image" item on the canvas: Text is the index, Image this list, Color the blend colour
        /// (dsSelected/dsFocus), clGrayText when disabled, else clNone.</summary>
        public void Draw(TCanvas Canvas, int X, int Y, int Index, bool Enabled = true)
        {
            if (Canvas == null || Index < 0 || Index >= FImages.Count) return;
            TColor c = !Enabled ? TColor.clGrayText : DrawingStyle == TDrawingStyle.dsSelected || DrawingStyle == TDrawingStyle.dsFocus ? BlendColor : TColor.clNone;
            Canvas.Record("Image", new TRect(X, Y, X + FWidth, Y + FHeight), Index.ToString(), c, this);
        }
        public void Assign(TCustomImageList Source)
        {
            FWidth = Source.FWidth; FHeight = Source.FHeight; FImages.Clear();
            foreach (TBitmap b in Source.FImages) { var c = new TBitmap(); c.Assign(b); FImages.Add(c); }
            Change();
        }
    }

    public static class Unit
    {
        static Unit() { }
    }
}

namespace Borland.Vcl.Controls
{
    public class TImageList : Borland.Vcl.ImgList.TCustomImageList
    {
        public TImageList(Component AOwner) : base(AOwner) { }
        public TImageList(int AWidth, int AHeight, Borland.Vcl.ImgList.TCreateSizeTag Tag = default) : base(AWidth, AHeight) { }
    }
}
