/*
 * Holds the product name and a helper that shows the about form modally, owned by the global
 * Application object. The static constructor forces the Delphi system and VCL units to initialize
 * before it calls this unit's own initialization method.
 */
using Borland.Delphi;
using System.Runtime.CompilerServices;

namespace IDEAboutDlg {
public class Unit {
public const string ProductName = "X-DBGrid Component";
static Unit () { RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Windows.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.SysUtils.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Classes.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Graphics.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Controls.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Forms.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.StdCtrls.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.ExtCtrls.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.ShellAPI.Unit).TypeHandle);IDEAboutDlg(); }
/// <summary>
/// Each call constructs a new form instance, and ShowModal blocks until that form closes.
/// </summary>
public static void ShowAboutForm () => new TXFCAboutForm(Borland.Vcl.Forms.Unit.Application).ShowModal();
public static void IDEAboutDlg () {
}
}
}
