/*
 * Integer property editor for image indexes on an XDBGrids grid and its column titles. It offers
 * the valid indexes as a drop-down list and paints each entry with its image beside the number.
 * GetImageList and GetIndicators pick the image lists that match the edited property, and
 * GetValues builds the list strings from both. The drawing and measuring methods decode those same
 * strings back to a list and a position. Indicator images are encoded as values from -2 downward,
 * so any value below -1 refers to the indicator list.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.Design.DesignIntf;
using Borland.Vcl.Design.ComponentDesigner;
using Borland.Vcl.Design.DesignEditors;
using Borland.Vcl.Design.DesignWindows;
using Borland.Vcl.Design.VCLEditors;
using Borland.Vcl.Windows;
using Borland.Vcl.Forms;
using Borland.Vcl.Dialogs;
using Borland.Vcl.ComCtrls;
using Borland.Vcl.ExtCtrls;
using Borland.Vcl.ActnList;
using Borland.Vcl.ImgList;
using Borland.Vcl.Db;
using Borland.Vcl.Graphics;
using Borland.Vcl.Menus;
using Borland.Vcl.SysUtils;
using Borland.Vcl.Registry;
using Borland.Vcl.ToolWin;

namespace IDEGridsDlg {
public class TXDBGridImageIndexProperty : TIntegerProperty, ICustomPropertyDrawing, ICustomPropertyListDrawing {
/// <summary>
/// Resolves the list from the first selected component and the property name. FillerIndex on a grid
/// uses TitleImages, MarkerIndex on a column title uses its grid's Markers, and ImageIndex on a
/// column title uses TitleImages. Any other combination returns null.
/// </summary>
protected internal virtual Borland.Vcl.Controls.TImageList GetImageList () {
object component;
Borland.Vcl.Controls.TImageList images = null;
component = GetComponent(0);
if (component is XDBGrids.TXDBGrid) {
if (GetPropInfo().Name == "FillerIndex")
images = (component as XDBGrids.TXDBGrid).TitleImages;
}
else if (component is XDBGrids.TXColumnTitle) if (GetPropInfo().Name == "MarkerIndex")
images = ((component as XDBGrids.TXColumnTitle).Column.Grid as XDBGrids.TXDBGrid).Markers;
else if (GetPropInfo().Name == "ImageIndex")
images = ((component as XDBGrids.TXColumnTitle).Column.Grid as XDBGrids.TXDBGrid).TitleImages;
return images;
}
/// <summary>
/// Only FillerIndex on a grid also draws from the grid's Indicators. Every other property gets
/// null, so no negative values are offered for it.
/// </summary>
protected internal virtual Borland.Vcl.Controls.TImageList GetIndicators () {
object component;
Borland.Vcl.Controls.TImageList images = null;
component = GetComponent(0);
if (component is XDBGrids.TXDBGrid &&
GetPropInfo().Name == "FillerIndex")
images = (component as XDBGrids.TXDBGrid).Indicators;
return images;
}
public override TPropertyAttributes GetAttributes () => TPropertyAttributes.paValueList | TPropertyAttributes.paMultiSelect | TPropertyAttributes.paRevertable;
public override void GetValues (TGetStrProc Proc) {
int index;
Borland.Vcl.Controls.TImageList images = GetImageList();
if (images != null) {
// With Count 3 this emits "0", "1", "2"; an empty list emits nothing.
int last = images.Count - 1;
index = 0;
if (last >= index) {
last++;
do {
Proc(Borland.Vcl.SysUtils.Unit.IntToStr(index));
index++;
} while (index != last);
}
}
images = GetIndicators();
if (images != null) {
int last = images.Count - 1;
index = 0;
if (last >= index) {
last++;
do {
// Indicator i is listed as -i-2, so indicators 0 and 1 become "-2" and "-3", leaving -1 unused by
// either list.
Proc(Borland.Vcl.SysUtils.Unit.IntToStr(- index - 2));
index++;
} while (index != last);
}
}
}
public void ListDrawValue ([In] string Value, Borland.Vcl.Graphics.TCanvas ACanvas, [In] Borland.Vcl.Types.TRect ARect, bool ASelected) {
Borland.Vcl.Controls.TImageList images;
// Non-numeric text parses as -1, which takes the image-list branch and then falls back to plain
// text drawing.
int index = Borland.Vcl.SysUtils.Unit.StrToIntDef(Value, - 1);
if (index < - 1) {
images = GetIndicators();
index = - index - 2;
}
else images = GetImageList();
// Falls back to plain text when there is no list, the index is out of range, or the row cannot fit
// the image plus a 2-pixel margin on each side.
if ((images == null) || (index < 0) || (index >= images.Count) || (images.Height + 4 > ARect.Bottom - ARect.Top) || (images.Width + 4 > ARect.Right - ARect.Left)) {
Borland.Vcl.Design.VCLEditors.Unit.DefaultPropertyListDrawValue(Value, ACanvas, ARect, ASelected);
}
else {
int offset, textLeft;
textLeft = ARect.Left + images.Width + 4;

// Centres the image vertically: a 24-pixel row and a 16-pixel image give (24-16-4)/2 = 2.
offset = (ARect.Bottom - ARect.Top - images.Height - 4) / 2;
if (offset < 0) offset = 0;
try {
Borland.Vcl.Graphics.TColor savedColor;
savedColor = ACanvas.Pen.Color;
// Drawing the rectangle with the pen matching the brush fills the image cell with the background
// and leaves no visible border.
ACanvas.Pen.Color = ACanvas.Brush.Color;
ACanvas.Rectangle(ARect.Left, ARect.Top, textLeft, ARect.Bottom);
images.Draw(ACanvas, ARect.Left + 2, ARect.Top + 2 + offset, index, true);
ACanvas.Pen.Color = savedColor;
}
finally {
// The value text is drawn to the right of the image cell even if drawing the image throws.
Borland.Vcl.Design.VCLEditors.Unit.DefaultPropertyListDrawValue(Value, ACanvas,
Borland.Vcl.Types.Unit.Rect(textLeft, ARect.Top, ARect.Right, ARect.Bottom), ASelected);
}
}
}
public void ListMeasureHeight ([In] string Value, Borland.Vcl.Graphics.TCanvas ACanvas, ref int AHeight) {
Borland.Vcl.Controls.TImageList images;
images = GetImageList();
// Rows grow to the taller list's image height plus 4, the same margin ListDrawValue requires
// before it draws an image.
if ((images != null) && (images.Height + 4 > AHeight)) AHeight = images.Height + 4;
images = GetIndicators();
if ((images != null) && (images.Height + 4 > AHeight)) AHeight = images.Height + 4;
}
public void ListMeasureWidth ([In] string Value, Borland.Vcl.Graphics.TCanvas ACanvas, ref int AWidth) {
Borland.Vcl.Controls.TImageList images;
int width;
images = GetIndicators();
if (images != null) width = images.Width; else width = 0;
images = GetImageList();
if ((images != null) && (images.Width > width)) width = images.Width;
if (width > 0) AWidth = AWidth + width + 4;
}
public void PropDrawName (Borland.Vcl.Graphics.TCanvas ACanvas, [In] Borland.Vcl.Types.TRect ARect, bool ASelected) => Borland.Vcl.Design.VCLEditors.Unit.DefaultPropertyDrawName(this, ACanvas, ARect);
public void PropDrawValue (Borland.Vcl.Graphics.TCanvas ACanvas, [In] Borland.Vcl.Types.TRect ARect, bool ASelected) {
// A non-empty visual value is painted with its image in the inspector row, the same way as in the
// drop-down.
if (!string.IsNullOrEmpty(GetVisualValue())) ListDrawValue(GetVisualValue(), ACanvas, ARect, ASelected);
else Borland.Vcl.Design.VCLEditors.Unit.DefaultPropertyDrawValue(this, ACanvas, ARect);
}
static TXDBGridImageIndexProperty () => RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
public TXDBGridImageIndexProperty ([In] IDesigner ADesigner, int APropCount) : base(ADesigner,  APropCount) { }
public class MetaTXDBGridImageIndexProperty : TPropertyEditorClass {
public static new MetaTXDBGridImageIndexProperty Instance = new MetaTXDBGridImageIndexProperty();
public MetaTXDBGridImageIndexProperty () { FInstanceTypeHandle = typeof(TXDBGridImageIndexProperty).TypeHandle; FClassParent = Of(typeof(TIntegerProperty)); }
public override object CreateEditor (IDesigner ADesigner, int APropCount) => new TXDBGridImageIndexProperty(ADesigner, APropCount);
}
}
}
