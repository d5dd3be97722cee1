/*
 * Holds one TGetStrProc callback in a struct; copying the struct copies the delegate reference,
 * and LayoutKind.Auto gives it no fixed field layout.
 */
using Borland.Vcl.Classes;
using Borland.Vcl.DB;
using Borland.Vcl.Db;
using Borland.Vcl.Dialogs;
using Borland.Vcl.Forms;
using Borland.Vcl.Graphics;
using Borland.Vcl.ImgList;
using Borland.Vcl.Menus;
using Borland.Vcl.StdCtrls;
using Borland.Vcl.SysUtils;
using Borland.Vcl.Types;
using Borland.Vcl.VDBConsts;
using Borland.Delphi.System;
using System.Runtime.InteropServices;

namespace IDEGridsDlg {
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  internal struct GetStrProcHolder {
    public Borland.Vcl.Classes.TGetStrProc Proc;
  }
}
