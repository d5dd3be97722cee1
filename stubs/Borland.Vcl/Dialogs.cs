// Stand-in for the VCL.NET unit Borland.Vcl.Dialogs: MessageDlg builds a message form with its buttons and shows it through
// the modal path (TCustomForm.ShowModal and its ModalUser hook).
using System;
using Borland.Vcl.Controls;
using Borland.Vcl.Forms;
using Borland.Vcl.StdCtrls;

namespace Borland.Vcl.Dialogs
{
    public enum TMsgDlgType { mtWarning, mtError, mtInformation, mtConfirmation, mtCustom }
    public enum TMsgDlgBtn { mbYes, mbNo, mbOK, mbCancel, mbAbort, mbRetry, mbIgnore, mbAll, mbNoToAll, mbYesToAll, mbHelp }
    /// <summary>Set of TMsgDlgBtn: bit = 1 shl ordinal (Delphi order).</summary>
    [Flags]
    public enum TMsgDlgButtons
    {
        mbYes = 1, mbNo = 2, mbOK = 4, mbCancel = 8, mbAbort = 16, mbRetry = 32, mbIgnore = 64, mbAll = 128, mbNoToAll = 256,
        mbYesToAll = 512, mbHelp = 1024
    }

    /// <summary>The message form: a label named "Message" and one TButton per button, named after it ("Yes", "No", "OK", ...).</summary>
    public class TMessageForm : TForm
    {
        public TMsgDlgType DlgType;
        public TMessageForm(System.ComponentModel.Component AOwner) : base(AOwner, 0) { }
    }

    public static class Unit
    {
        static Unit() { }
        static readonly string[] Names = { "Yes", "No", "OK", "Cancel", "Abort", "Retry", "Ignore", "All", "NoToAll", "YesToAll", "Help" };
        static readonly string[] Captions = { "&Yes", "&No", "OK", "Cancel", "&Abort", "&Retry", "&Ignore", "&All", "N&o to All", "Yes to &All", "&Help" };
        static readonly TModalResult[] Results = { TModalResult.mrYes, TModalResult.mrNo, TModalResult.mrOk, TModalResult.mrCancel, TModalResult.mrAbort,
            TModalResult.mrRetry, TModalResult.mrIgnore, TModalResult.mrAll, TModalResult.mrNoToAll, TModalResult.mrYesToAll, TModalResult.mrNone };
        static readonly string[] Titles = { "Warning", "Error", "Information", "Confirm", "" };

        public static TMessageForm CreateMessageDialog(string Msg, TMsgDlgType DlgType, TMsgDlgButtons Buttons)
        {
            var form = new TMessageForm(Borland.Vcl.Forms.Unit.Application) { DlgType = DlgType, Caption = Titles[(int)DlgType], Name = "MessageDlg" };
            var label = new TLabel(form) { Name = "Message", Parent = form, Caption = Msg };
            label.SetBounds(8, 8, Math.Max(8, (Msg ?? "").Length * 6), 13);
            int x = 8, count = 0;
            for (int i = 0; i < Names.Length; i++)
            {
                if (((int)Buttons & (1 << i)) == 0) continue;
                var b = new TButton(form) { Name = Names[i], Parent = form, Caption = Captions[i], ModalResult = Results[i] };
                b.SetBounds(x, 32, 75, 25);
                b.Default = count++ == 0;
                b.Cancel = i == (int)TMsgDlgBtn.mbCancel || i == (int)TMsgDlgBtn.mbNo && (Buttons & TMsgDlgButtons.mbCancel) == 0;
                x += 83;
            }
            form.SetBounds(0, 0, Math.Max(x, label.Width + 16), 90);
            return form;
        }

        /// <summary>Shows the message form modally and returns its modal result (mrCancel when the user chose nothing).</summary>
        public static int MessageDlg(string Msg, TMsgDlgType DlgType, TMsgDlgButtons Buttons, int HelpCtx)
        {
            TMessageForm form = CreateMessageDialog(Msg, DlgType, Buttons);
            try
            {
                form.HelpContext = HelpCtx;
                return (int)form.ShowModal();
            }
            finally { form.Free(); }
        }
    }
}
