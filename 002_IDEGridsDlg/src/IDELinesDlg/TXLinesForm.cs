using Borland.Vcl.Classes;
using Borland.Vcl.Forms;
using Borland.Vcl.Graphics;
using Borland.Vcl.Menus;
using Borland.Vcl.Range;
using Borland.Vcl.StdCtrls;
using Borland.Vcl.SysUtils;
using Borland.Vcl.Types;
using Borland.Delphi.System;
using System.Runtime.InteropServices;

namespace IDELinesDlg {
/// <summary>
/// The lines dialog: a memo holding one text line per line, with OK and Cancel.
/// </summary>
internal class TXLinesForm : TForm {
public TMemo LinesMemo;
public TButton OKButton;
public TButton CancelButton;
public TXLinesForm (System.ComponentModel.Component AOwner) : base(AOwner) { }
/// <summary>
/// Shows Value split at Separator as lines (a "\r\n" in it counts as one "\r") and, on OK, gives
/// them back joined by Separator (the memo's last line break is no line of its own).
/// </summary>
internal static bool Execute (string Caption, ref string Value, string Separator) {
TXLinesForm Form = new TXLinesForm(Borland.Vcl.Forms.Unit.Application);
try {
Form.Caption = Caption;
Form.LinesMemo.Lines.Text = Unit.StrReplace(Unit.StrReplace(Value ?? "", "\r\n", "\r"), Separator, "\r\n");
if (Form.ShowModal() != TModalResult.mrOk) return false;
string S = Form.LinesMemo.Lines.Text;
if (S.EndsWith("\r\n")) S = S.Substring(0, S.Length - 2);
Value = Unit.StrReplace(S, "\r\n", Separator);
return true;
}
finally {
Form.Free();
}
}
}
}
