/*
 * Component editor for the XDBGrids grid. It adds three context-menu verbs: an about entry, a
 * separator and a Columns editor. It also routes the default edit action to the Columns property.
 * ExecuteVerb and GetVerb use the same indexes, and GetVerbCount must stay in step with them.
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
using Borland.Vcl.StdCtrls;
using Borland.Vcl.ToolWin;
using System.ComponentModel;

namespace XDBGridsReg {
public class TXDBGridEditor : TDefaultEditor {
internal void About () => IDEAboutDlg.Unit.ShowAboutForm();
/// <summary>
/// Called for each property during the default Edit. A case-insensitive match on Columns opens that
/// property's editor and sets Continue to false, so no further properties are edited.
/// </summary>
protected internal override void EditProperty ([In] Borland.Vcl.Design.DesignIntf.IProperty Prop, ref bool Continue) {
if ((Borland.Vcl.SysUtils.Unit.CompareText(Prop.GetName(), "Columns") == 0))
{
Prop.Edit();
Continue = false;
}
}
public override void ExecuteVerb (int Index) {
switch (Index) {
case 0:
About();
break;
// Index 1 is the separator, so it matches no case and does nothing.
case 2:
Edit();
break;
}
}
public override string GetVerb (int Index) {
switch (Index) {
case 0:
return "X-DBGrid Component";
case 1:
return "-";
case 2:
return "Co&lumns Editor...";
}
return "";
}
public override int GetVerbCount () => 3;
static TXDBGridEditor () => RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
public TXDBGridEditor (Component AComponent, Borland.Vcl.Design.DesignIntf.IDesigner ADesigner) : base(AComponent,  ADesigner) { }
public class MetaTXDBGridEditor : TComponentEditorClass {
public static new MetaTXDBGridEditor Instance = new MetaTXDBGridEditor();
public MetaTXDBGridEditor () { FInstanceTypeHandle = typeof(TXDBGridEditor).TypeHandle; FClassParent = Of(typeof(TDefaultEditor)); }
public override object CreateEditor (Component AComponent, Borland.Vcl.Design.DesignIntf.IDesigner ADesigner) => new TXDBGridEditor(AComponent, ADesigner);
}
}
}
