// Stand-in for the VCL.NET unit Borland.Vcl.ExtCtrls: panels, shapes and splitters; they paint onto their canvas
// and keep their state.
using System;
using System.ComponentModel;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.Graphics;
using Borland.Vcl.Types;

namespace Borland.Vcl.ExtCtrls
{
    public enum TBevelCut { bvNone, bvLowered, bvRaised, bvSpace }
    public delegate void TCanResizeEvent(object Sender, ref int NewSize, ref bool Accept);

    public class TCustomPanel : TCustomControl
    {
        public TCustomPanel(Component AOwner) : base(AOwner) { SetBounds(0, 0, 185, 41); Color = TColor.clBtnFace; }
        public TAlignment Alignment { get; set; } = TAlignment.taCenter;
        public TBevelCut BevelInner { get; set; }
        public TBevelCut BevelOuter { get; set; } = TBevelCut.bvRaised;
        public int BevelWidth { get; set; } = 1;
        public Borland.Vcl.Forms.TBorderStyle BorderStyle { get; set; }
        /// <summary>Fills the panel, frames its bevels and centres the caption.</summary>
        protected internal override void Paint()
        {
            TRect R = ClientRect;
            Canvas.Brush.Color = Color;
            Canvas.FillRect(R);
            if (BevelOuter != TBevelCut.bvNone) Canvas.FrameRect(R);
            if (BevelInner != TBevelCut.bvNone) Canvas.FrameRect(new TRect(R.Left + BevelWidth, R.Top + BevelWidth, R.Right - BevelWidth, R.Bottom - BevelWidth));
            if (Caption.Length == 0) return;
            Canvas.Font = Font;
            int w = Canvas.TextWidth(Caption);
            int x = Alignment == TAlignment.taLeftJustify ? R.Left + BevelWidth : Alignment == TAlignment.taRightJustify ? R.Right - BevelWidth - w : (R.Left + R.Right - w) / 2;
            Canvas.TextRect(R, x, (R.Top + R.Bottom - Canvas.TextHeight(Caption)) / 2, Caption);
        }
    }

    public class TPanel : TCustomPanel
    {
        public TPanel(Component AOwner) : base(AOwner) { }
        public class MetaTPanel : TComponentClass
        {
            public static new MetaTPanel Instance = new MetaTPanel();
            public MetaTPanel()
            {
                FInstanceTypeHandle = typeof(TPanel).TypeHandle;
                FClassParent = TComponentClass.Instance;
            }
        }
    }

    public class TShape : TGraphicControl
    {
        private readonly TBrush FBrush = new TBrush();
        private readonly TPen FPen = new TPen();
        public TShape(Component AOwner) : base(AOwner)
        {
            SetBounds(0, 0, 65, 65);
            FBrush.OnChange = StyleChanged; FPen.OnChange = StyleChanged;
        }
        void StyleChanged(object Sender) => Invalidate();
        public TBrush Brush { get => FBrush; set => FBrush.Assign(value); }
        public TPen Pen { get => FPen; set => FPen.Assign(value); }
        protected internal override void Paint()
        {
            Canvas.Pen = FPen;
            Canvas.Brush = FBrush;
            Canvas.Rectangle(0, 0, Width, Height);
        }
        public class MetaTShape : TComponentClass
        {
            public static new MetaTShape Instance = new MetaTShape();
            public MetaTShape()
            {
                FInstanceTypeHandle = typeof(TShape).TypeHandle;
                FClassParent = TComponentClass.Instance;
            }
        }
    }

    /// <summary>Dragging the splitter resizes the control aligned just before it (OnCanResize may refuse or change the size).</summary>
    public class TSplitter : TGraphicControl
    {
        private TPoint FDownPos;
        private bool FDown;
        public TSplitter(Component AOwner) : base(AOwner) { Align = TAlign.alLeft; SetBounds(0, 0, 3, 100); }
        public int MinSize { get; set; } = 30;
        public bool AutoSnap { get; set; } = true;
        public TCanResizeEvent OnCanResize { get; set; }
        public TNotifyEvent OnMoved { get; set; }

        bool Vertical => Align == TAlign.alLeft || Align == TAlign.alRight;
        /// <summary>The sibling on the splitter's aligned side that touches it.</summary>
        TControl FindControl()
        {
            if (Parent == null) return null;
            for (int i = 0; i < Parent.ControlCount; i++)
            {
                TControl c = Parent.get_Controls(i);
                if (c == this || !c.Visible || c.Align != Align) continue;
                if (Align == TAlign.alLeft && c.Left + c.Width == Left || Align == TAlign.alRight && c.Left == Left + Width
                    || Align == TAlign.alTop && c.Top + c.Height == Top || Align == TAlign.alBottom && c.Top == Top + Height) return c;
            }
            return null;
        }
        /// <summary>Resizes the neighbour by Delta pixels (as a drag of that length would).</summary>
        public void MoveSplitter(int Delta)
        {
            TControl c = FindControl();
            if (c == null) return;
            if (Align == TAlign.alRight || Align == TAlign.alBottom) Delta = -Delta;
            int NewSize = (Vertical ? c.Width : c.Height) + Delta;
            if (NewSize < MinSize) NewSize = AutoSnap && NewSize < MinSize / 2 ? 0 : MinSize;
            bool Accept = true;
            OnCanResize?.Invoke(this, ref NewSize, ref Accept);
            if (!Accept) return;
            if (Vertical) c.Width = NewSize; else c.Height = NewSize;
            OnMoved?.Invoke(this);
        }
        protected internal override void MouseDown(TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            base.MouseDown(Button, Shift, X, Y);
            if (Button == TMouseButton.mbLeft) { FDown = true; FDownPos = new TPoint(X, Y); }
        }
        protected internal override void MouseUp(TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            if (FDown) { FDown = false; MoveSplitter(Vertical ? X - FDownPos.X : Y - FDownPos.Y); }
            base.MouseUp(Button, Shift, X, Y);
        }
        protected internal override void Paint()
        {
            Canvas.Brush.Color = Color;
            Canvas.FillRect(ClientRect);
        }
    }

    public static class Unit
    {
        static Unit() { }
    }
}
