/*
 * Component editor for the XDBLists columns dialog. It offers an about entry, a separator and a
 * Test Dialog verb, and the default edit action also runs the test. TestDialog shows the dialog
 * live in the designer.
 */
using System;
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
using Borland.Vcl.StdCtrls;
using Borland.Vcl.ToolWin;
using System.ComponentModel;

namespace XDBListsReg {
public class TXDBColumnsDialogEditor : TDefaultEditor {
internal void About () => IDEAboutDlg.Unit.ShowAboutForm();
/// <summary>
/// Expects the edited component to be a TXDBColumnsDialog. It clears HelpContext while the dialog
/// runs and restores the saved value in the finally block, so the component's stored setting
/// survives even if Execute throws.
/// </summary>
internal void TestDialog () {
XDBLists.TXDBColumnsDialog dialog;
THelpContext helpContext;
dialog = base.Component as XDBLists.TXDBColumnsDialog;
helpContext = dialog.HelpContext;
dialog.HelpContext = 0;
try {
dialog.Execute();
}
finally {
dialog.HelpContext = helpContext;
}
}
/// <summary>
/// Makes the default edit action run the same test as verb 2.
/// </summary>
public override void Edit () => TestDialog();
public override void ExecuteVerb (int Index) {
switch (Index) {
case 0:
About();
break;
case 2:
TestDialog();
break;
}
}
/// <summary>
/// Indexes match ExecuteVerb. Index 1 is a separator with no action, and GetVerbCount returns 3 to
/// cover all three entries.
/// </summary>
public override string GetVerb (int Index) {
switch (Index) {
case 0:
return "X-DBGrid Component";
case 1:
return "-";
case 2:
return "Test Dialog";
}
return "";
}
public override int GetVerbCount () => 3;
static TXDBColumnsDialogEditor () => RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
public TXDBColumnsDialogEditor (Component AComponent, Borland.Vcl.Design.DesignIntf.IDesigner ADesigner) : base(AComponent,  ADesigner) { }
public class MetaTXDBColumnsDialogEditor : TComponentEditorClass {
public static new MetaTXDBColumnsDialogEditor Instance = new MetaTXDBColumnsDialogEditor();
public MetaTXDBColumnsDialogEditor () { FInstanceTypeHandle = typeof(TXDBColumnsDialogEditor).TypeHandle; FClassParent = Of(typeof(TDefaultEditor)); }
public override object CreateEditor (Component AComponent, Borland.Vcl.Design.DesignIntf.IDesigner ADesigner) => new TXDBColumnsDialogEditor(AComponent, ADesigner);
}
}
}
