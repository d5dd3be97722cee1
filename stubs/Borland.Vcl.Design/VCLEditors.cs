// Stand-in for the Delphi IDE's design-time unit Borland.Vcl.Design.VCLEditors: owner-drawn property
// editors and their default drawing.
using Borland.Vcl.Design.DesignEditors;
using Borland.Vcl.Graphics;
using Borland.Vcl.Types;

namespace Borland.Vcl.Design.VCLEditors
{
    public interface ICustomPropertyDrawing
    {
        void PropDrawName(TCanvas ACanvas, TRect ARect, bool ASelected);
        void PropDrawValue(TCanvas ACanvas, TRect ARect, bool ASelected);
    }

    public interface ICustomPropertyListDrawing
    {
        void ListMeasureHeight(string Value, TCanvas ACanvas, ref int AHeight);
        void ListMeasureWidth(string Value, TCanvas ACanvas, ref int AWidth);
        void ListDrawValue(string Value, TCanvas ACanvas, TRect ARect, bool ASelected);
    }

    public static class Unit
    {
        static Unit() { }
        public static void DefaultPropertyDrawName(TPropertyEditor Prop, TCanvas Canvas, TRect Rect) =>
            Canvas.TextRect(Rect, Rect.Left + 2, Rect.Top + 1, Prop.GetName());
        public static void DefaultPropertyDrawValue(TPropertyEditor Prop, TCanvas Canvas, TRect Rect) =>
            Canvas.TextRect(Rect, Rect.Left + 1, Rect.Top + 1, Prop.GetVisualValue());
        public static void DefaultPropertyListDrawValue(string Value, TCanvas Canvas, TRect Rect, bool Selected) =>
            Canvas.TextRect(Rect, Rect.Left + 1, Rect.Top + 1, Value);
    }
}

namespace Borland.Vcl.Design.ComponentDesigner
{
    // Stand-in for the IDE unit Borland.Vcl.Design.ComponentDesigner (its environment is DesignIntf.ComponentDesigner).
    public static class Unit
    {
        static Unit() { }
    }
}
