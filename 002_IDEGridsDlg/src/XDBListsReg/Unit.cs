using Borland.Vcl.Classes;
using Borland.Vcl.DB;
using Borland.Vcl.Db;
using Borland.Vcl.Forms;
using Borland.Vcl.Graphics;
using Borland.Vcl.Menus;
using Borland.Vcl.Range;
using Borland.Vcl.StdCtrls;
using Borland.Vcl.SysUtils;
using Borland.Vcl.Types;
using Borland.Delphi.System;

namespace XDBListsReg {
  public class Unit {
    public static void Register() {
      Borland.Delphi.System._TClass[] componentClasses = new Borland.Delphi.System._TClass[1];
      componentClasses[0] = XDBLists.TXDBColumnsDialog.MetaTXDBColumnsDialog.Instance;
      Borland.Vcl.Classes.Unit.RegisterComponents("Data Controls", componentClasses);
      Borland.Vcl.Design.DesignIntf.Unit.RegisterComponentEditor(XDBLists.TXDBColumnsDialog.MetaTXDBColumnsDialog.Instance, TXDBColumnsDialogEditor.MetaTXDBColumnsDialogEditor.Instance);
      string[] _76 = new string[1];
      _76[0] = "DBGrid";
      Borland.Vcl.Design.DesignIntf.Unit.RegisterPropertiesInCategory("Linkage", XDBLists.TXDBColumnsDialog.MetaTXDBColumnsDialog.Instance, _76);
      string[] _77 = new string[3];
      _77[0] = "ButtonsTitles";
      _77[1] = "ColumnsTitle";
      _77[2] = "Title";
      Borland.Vcl.Design.DesignIntf.Unit.RegisterPropertiesInCategory("Localizable", XDBLists.TXDBColumnsDialog.MetaTXDBColumnsDialog.Instance, _77);
      string[] _78 = new string[7];
      _78[0] = "ButtonsTitles";
      _78[1] = "ColumnsTitle";
      _78[2] = "DefaultCount";
      _78[3] = "DefaultWidth";
      _78[4] = "MinimumCount";
      _78[5] = "MinimumWidth";
      _78[6] = "Title";
      Borland.Vcl.Design.DesignIntf.Unit.RegisterPropertiesInCategory("Visual", XDBLists.TXDBColumnsDialog.MetaTXDBColumnsDialog.Instance, _78);
      string[] _79 = new string[11];
      _79[0] = "BorderStyle";
      _79[1] = "ButtonsTitles";
      _79[2] = "ColumnsTitle";
      _79[3] = "DBGrid";
      _79[4] = "DefaultCount";
      _79[5] = "DefaultWidth";
      _79[6] = "HelpContext";
      _79[7] = "MinimumCount";
      _79[8] = "MinimumWidth";
      _79[9] = "Options";
      _79[10] = "Title";
      Borland.Vcl.Design.DesignIntf.Unit.RegisterPropertiesInCategory("XDBColumnsDialog", XDBLists.TXDBColumnsDialog.MetaTXDBColumnsDialog.Instance, _79);
      string[] _80 = new string[4];
      _80[0] = "OnApply";
      _80[1] = "OnClose";
      _80[2] = "OnCreate";
      _80[3] = "onShow";
      Borland.Vcl.Design.DesignIntf.Unit.RegisterPropertiesInCategory("XDBColumnsDialog", XDBLists.TXDBColumnsDialog.MetaTXDBColumnsDialog.Instance, _80);
    }

    public static void XDBListsReg() {
    }

    // Initialization
      static Unit() {
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Design.DesignIntf.Unit).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Design.DesignEditors.Unit).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Classes.Unit).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBLists.Unit).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(IDEAboutDlg.Unit).TypeHandle);
        XDBListsReg();
      }
  }
}
