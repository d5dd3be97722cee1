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

namespace IDELinesDlg {
public class Unit {
/// <summary>
/// Forces the class constructors of the used units to run first, keeping the unit initialization
/// order before this unit's own initializer.
/// </summary>
static Unit () { RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Design.DesignIntf.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Design.DesignEditors.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Windows.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.SysUtils.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Classes.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Controls.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Forms.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Dialogs.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Menus.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.StdCtrls.Unit).TypeHandle);RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.ExtCtrls.Unit).TypeHandle);IDELinesDlg(); }

    /// <summary>Replaces every occurrence of a given substring with another substring.</summary>
    /// <param name="S"> The original string</param>
    /// <param name="Old"> The substring to replace</param>
    /// <param name="New"> The substring that replaces the original substrings</param>
    /// <returns> A string which is composed as the original string except that every
    /// substring specified by Old is replaced by the New substring.
    /// Example: StrReplace('hello', 'l', '_') --> he__o</returns>
    internal static string StrReplace (string S, [In] string Old, [In] string New) {
        int PosFound;
        string Result = "";
        // Pos is 1-based and returns 0 when not found, so a string without Old is returned as it
        // is.
        PosFound = Borland.Delphi.System.Unit.Pos(Old, S);
        if (PosFound > 0) do {
            // Takes the text before the match (PosFound - 1 characters, Pos being 1-based), then
            // New.
            Result += S.Substring(0, PosFound - 1) + New;
            // Continues after the match so replaced text is never searched again; "aaa" with "a"
            // to "aa" gives "aaaaaa".
            S = S.Substring(PosFound + (Old?.Length ?? 0) - 1);
            PosFound = Borland.Delphi.System.Unit.Pos(Old, S);
        } while (!(PosFound <= 0));
        Result += S;
        return Result;
    }

public static void IDELinesDlg () {
}
}
}
