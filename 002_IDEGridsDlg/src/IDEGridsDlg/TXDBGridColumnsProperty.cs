using Borland.Vcl.Design.DesignEditors;
using Borland.Vcl.Design.DesignIntf;

namespace IDEGridsDlg {
/// <summary>
/// Editor of a grid's Columns property: a dialog-kind property whose Edit opens the Columns editor
/// window for the grid (the window's only creator).
/// </summary>
public class TXDBGridColumnsProperty : TClassProperty {
public override TPropertyAttributes GetAttributes () => TPropertyAttributes.paDialog | TPropertyAttributes.paReadOnly;
public override void Edit () {
XDBGrids.TXDBGrid grid = (XDBGrids.TXDBGrid)GetComponent(0);
// A window already open for this grid is shown again rather than opened twice; the window frees
// itself when closed.
for (int i = 0; i < Borland.Vcl.Forms.Unit.Application.ComponentCount; i++)
if (Borland.Vcl.Forms.Unit.Application.get_Components(i) is TXDBGridColumnsEditor editor && editor.DBGrid == grid) { editor.Show(); return; }
new TXDBGridColumnsEditor(Designer, grid).Show();
}
public TXDBGridColumnsProperty (IDesigner ADesigner, int APropCount) : base(ADesigner, APropCount) { }
public class MetaTXDBGridColumnsProperty : TPropertyEditorClass {
public static new MetaTXDBGridColumnsProperty Instance = new MetaTXDBGridColumnsProperty();
public MetaTXDBGridColumnsProperty () { FInstanceTypeHandle = typeof(TXDBGridColumnsProperty).TypeHandle; FClassParent = Of(typeof(TClassProperty)); }
public override object CreateEditor (IDesigner ADesigner, int APropCount) => new TXDBGridColumnsProperty(ADesigner, APropCount);
}
}
}
