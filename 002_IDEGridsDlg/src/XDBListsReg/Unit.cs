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
    /// <summary>
    /// Registers TXDBColumnsDialog on the "Data Controls" palette page, attaches its design-time
    /// component editor, and files its properties into Object Inspector categories. A property may
    /// sit in several categories, as ButtonsTitles and Title do here.
    /// </summary>
    public static void Register() {
      Borland.Delphi.System._TClass[] componentClasses = new Borland.Delphi.System._TClass[1];
      componentClasses[0] = XDBLists.TXDBColumnsDialog.MetaTXDBColumnsDialog.Instance;
      Borland.Vcl.Classes.Unit.RegisterComponents("Data Controls", componentClasses);
      Borland.Vcl.Design.DesignIntf.Unit.RegisterComponentEditor(XDBLists.TXDBColumnsDialog.MetaTXDBColumnsDialog.Instance, TXDBColumnsDialogEditor.MetaTXDBColumnsDialogEditor.Instance);
      string[] linkageProperties = new string[1];
      linkageProperties[0] = "DBGrid";
      Borland.Vcl.Design.DesignIntf.Unit.RegisterPropertiesInCategory("Linkage", XDBLists.TXDBColumnsDialog.MetaTXDBColumnsDialog.Instance, linkageProperties);
      string[] localizableProperties = new string[3];
      localizableProperties[0] = "ButtonsTitles";
      localizableProperties[1] = "ColumnsTitle";
      localizableProperties[2] = "Title";
      Borland.Vcl.Design.DesignIntf.Unit.RegisterPropertiesInCategory("Localizable", XDBLists.TXDBColumnsDialog.MetaTXDBColumnsDialog.Instance, localizableProperties);
      string[] visualProperties = new string[7];
      visualProperties[0] = "ButtonsTitles";
      visualProperties[1] = "ColumnsTitle";
      visualProperties[2] = "DefaultCount";
      visualProperties[3] = "DefaultWidth";
      visualProperties[4] = "MinimumCount";
      visualProperties[5] = "MinimumWidth";
      visualProperties[6] = "Title";
      Borland.Vcl.Design.DesignIntf.Unit.RegisterPropertiesInCategory("Visual", XDBLists.TXDBColumnsDialog.MetaTXDBColumnsDialog.Instance, visualProperties);
      string[] dialogProperties = new string[11];
      dialogProperties[0] = "BorderStyle";
      dialogProperties[1] = "ButtonsTitles";
      dialogProperties[2] = "ColumnsTitle";
      dialogProperties[3] = "DBGrid";
      dialogProperties[4] = "DefaultCount";
      dialogProperties[5] = "DefaultWidth";
      dialogProperties[6] = "HelpContext";
      dialogProperties[7] = "MinimumCount";
      dialogProperties[8] = "MinimumWidth";
      dialogProperties[9] = "Options";
      dialogProperties[10] = "Title";
      Borland.Vcl.Design.DesignIntf.Unit.RegisterPropertiesInCategory("XDBColumnsDialog", XDBLists.TXDBColumnsDialog.MetaTXDBColumnsDialog.Instance, dialogProperties);
      string[] dialogEvents = new string[4];
      dialogEvents[0] = "OnApply";
      dialogEvents[1] = "OnClose";
      dialogEvents[2] = "OnCreate";
      dialogEvents[3] = "onShow";
      // Events are filed into the same "XDBColumnsDialog" category as the properties, through the
      // same call.
      Borland.Vcl.Design.DesignIntf.Unit.RegisterPropertiesInCategory("XDBColumnsDialog", XDBLists.TXDBColumnsDialog.MetaTXDBColumnsDialog.Instance, dialogEvents);
    }

    public static void XDBListsReg() {
    }

    // Initialization
      static Unit() {
        // Forces the units this one depends on to initialize first, in this order, before this
        // unit's own initialization runs.
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Design.DesignIntf.Unit).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Design.DesignEditors.Unit).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Classes.Unit).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBLists.Unit).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(IDEAboutDlg.Unit).TypeHandle);
        // The unit's own initialization body runs last, once every dependency above has been
        // initialized.
        XDBListsReg();
      }
  }
}
