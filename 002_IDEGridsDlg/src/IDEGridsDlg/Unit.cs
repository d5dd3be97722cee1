/*
 * Initialization unit for the IDEGridsDlg namespace. Its static constructor forces the class
 * constructors of the Delphi system, VCL, designer, database and XDBGrids units to run in the
 * listed order, and then calls IDEGridsDlg. Types in this namespace, such as
 * TXDBGridImageIndexProperty, run this class constructor from their own static constructors. As a
 * result, all those units are initialized before any editor instance is created.
 */
using Borland.Delphi;
using System.Runtime.CompilerServices;
using Borland.Vcl;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.Types;
using Borland.Vcl.Graphics;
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
using Borland.Vcl.Menus;
using Borland.Vcl.SysUtils;
using Borland.Vcl.StdCtrls;
using Borland.Vcl.Registry;
using Borland.Vcl.ToolWin;

namespace IDEGridsDlg {
public class Unit {
/// <summary>
/// RuntimeHelpers.RunClassConstructor runs each type's static constructor at most once, so units
/// that were already initialized elsewhere are not run again. When none has run yet, the listed
/// order decides which dependencies initialize first.
/// </summary>
static Unit () { RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Windows.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Classes.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Graphics.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Controls.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Design.DesignIntf.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Design.DesignEditors.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Design.DesignWindows.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Design.VCLEditors.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.SysUtils.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Forms.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Dialogs.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.ComCtrls.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.ExtCtrls.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Menus.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.ActnList.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.ImgList.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.ToolWin.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Registry.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Db.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Types.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Design.ComponentDesigner.Unit).TypeHandle);IDEGridsDlg(); }
/// <summary>
/// Called last, after every dependency listed above has been initialized.
/// </summary>
public static void IDEGridsDlg () {
}
}
}
