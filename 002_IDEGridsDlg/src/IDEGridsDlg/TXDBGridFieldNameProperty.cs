using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Borland.Vcl.Classes;
using Borland.Vcl.Design.DesignIntf;
using Borland.Vcl.Design.DesignEditors;
using Borland.Vcl.Db;

namespace IDEGridsDlg {
/// <summary>
/// Property editor for a column's field name: offers every field of the grid's dataset, nested
/// object fields included, as a sorted drop-down list.
/// </summary>
public class TXDBGridFieldNameProperty : TStringProperty {
public override TPropertyAttributes GetAttributes () => TPropertyAttributes.paValueList | TPropertyAttributes.paMultiSelect | TPropertyAttributes.paSortList | TPropertyAttributes.paRevertable;
public override void GetValues (TGetStrProc Proc) {
GetStrProcHolder callback;
callback.Proc = Proc;
TDataSet dataSet;
int index;
XDBGrids.TXDBGrid grid;
// Only the first selected component is consulted, so with multi-select all columns are assumed to
// share one grid.
grid = (GetComponent(0) as XDBGrids.TXColumn).Grid as XDBGrids.TXDBGrid;
// Without a data source or dataset the list stays empty rather than failing.
if (grid.DataSource != null && grid.DataSource.DataSet != null) {
dataSet = grid.DataSource.DataSet;
if (dataSet.Active) {
int last = dataSet.FieldCount - 1;
index = 0;
if (last >= index) {
// The end bound is bumped by one so the do-while stops after the last field; zero fields skip the
// loop entirely.
last++;
do {
AddFieldName(ref callback, dataSet.Fields[index]);
index++;
} while (index != last);
}
}
else {
// A closed dataset is opened just long enough to read its fields; controls are disabled so bound
// controls do not repaint during the open.
dataSet.DisableControls();
try {
dataSet.Open();
int last = dataSet.FieldCount - 1;
index = 0;
if (last >= index) {
last++;
do {
AddFieldName(ref callback, dataSet.Fields[index]);
index++;
} while (index != last);
}
// Close runs only when reading succeeds; EnableControls in finally runs either way, keeping
// DisableControls balanced.
dataSet.Close();
}
finally {
dataSet.EnableControls();
}
}
}
}
static TXDBGridFieldNameProperty () => RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
public TXDBGridFieldNameProperty ([In] IDesigner ADesigner, int APropCount) : base(ADesigner,  APropCount) { }
public class MetaTXDBGridFieldNameProperty : TPropertyEditorClass {
public static new MetaTXDBGridFieldNameProperty Instance = new MetaTXDBGridFieldNameProperty();
public MetaTXDBGridFieldNameProperty () { FInstanceTypeHandle = typeof(TXDBGridFieldNameProperty).TypeHandle; FClassParent = Of(typeof(TStringProperty)); }
public override object CreateEditor (IDesigner ADesigner, int APropCount) => new TXDBGridFieldNameProperty(ADesigner, APropCount);
}

/// <summary>
/// Emits a field's full name, then recurses into child fields of object-typed fields so nested
/// names are listed too.
/// </summary>
static void AddFieldName ([In] ref GetStrProcHolder callback, TField Field) {
callback.Proc(Field.FullName);
int last, index;
TObjectField objectField;
TFieldType fieldType = Field.DataType;
// Types from ftADT up to but excluding ftReference are treated as object fields that own child
// fields.
if ((fieldType >= TFieldType.ftADT) && (fieldType < TFieldType.ftReference)) {
objectField = Field as TObjectField;
last = objectField.FieldCount - 1;
index = 0;
if (last >= index) {
last++;
do {
AddFieldName(ref callback, objectField.Fields[index]);
index++;
} while (index != last);
}
}
}
}
}
