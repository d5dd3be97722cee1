using Borland.Vcl.Design.DesignEditors;
using Borland.Vcl.Design.DesignIntf;

namespace IDEGridsDlg {
/// <summary>
/// Editor of a grid's Columns property: a dialog-kind property (its Edit, opening the Columns
/// editor window, is still to be written).
/// </summary>
public class TXDBGridColumnsProperty : TClassProperty {
public override TPropertyAttributes GetAttributes () => (TPropertyAttributes)((1 << (int)TPropertyAttribute.paDialog) | (1 << (int)TPropertyAttribute.paReadOnly));
public TXDBGridColumnsProperty (IDesigner ADesigner, int APropCount) : base(ADesigner, APropCount) { }
public class g : TPropertyEditorClass {
public static g t = new g();
public g () { FInstanceTypeHandle = typeof(TXDBGridColumnsProperty).TypeHandle; FClassParent = Of(typeof(TClassProperty)); }
public override object CreateEditor (IDesigner ADesigner, int APropCount) => new TXDBGridColumnsProperty(ADesigner, APropCount);
}
}
}
