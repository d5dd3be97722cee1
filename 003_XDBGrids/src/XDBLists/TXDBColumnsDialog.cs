using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Borland.Vcl.Classes;
using Borland.Vcl.Forms;
using Borland.Vcl.StdCtrls;
using XDBGrids;

namespace XDBLists
{
    //*********************************************************************************************
    // Non-visual component that shows TXDBColumnsForm for a grid.
    //*********************************************************************************************

    public class TXDBColumnsDialog : TComponent
    {
        internal TXDBGrid FDBGrid;
        internal TStrings FButtonsTitles = new TStringList();

        public TXDBGrid DBGrid
        {
            get { return FDBGrid; }
            set { FDBGrid = value; if (value != null) value.FreeNotification(this); }
        }
        public TXDBColumnsOptions Options { get; set; } = TXDBColumnsOptions.coAllowMoving |
            TXDBColumnsOptions.coCancelButton | TXDBColumnsOptions.coMarkVisibleCols;
        public int DefaultCount { get; set; } = 20;
        public int DefaultWidth { get; set; }
        public int MinimumCount { get; set; } = 4;
        public int MinimumWidth { get; set; }
        /// <summary>Form caption; empty keeps the form's own.</summary>
        public string Title { get; set; } = "";
        /// <summary>Group box caption; empty keeps the form's own.</summary>
        public string ColumnsTitle { get; set; } = "";
        /// <summary>Captions of OK, Cancel, Apply and Help, one per line; an empty line keeps the form's own.</summary>
        public TStrings ButtonsTitles
        {
            get { return FButtonsTitles; }
            set { FButtonsTitles.Assign(value); }
        }
        public TFormBorderStyle BorderStyle { get; set; } = TFormBorderStyle.bsSizeable;
        public Borland.Vcl.Classes.THelpContext HelpContext { get; set; }
        // The events get the columns form as Sender.
        public TNotifyEvent OnApply { get; set; }
        public TNotifyEvent OnClose { get; set; }
        public TNotifyEvent OnCreate { get; set; }
        public TNotifyEvent OnShow { get; set; }

        /// <summary>
        /// Shows the form modally and returns true on OK. The form's FormCreate sets its own
        /// defaults, so the dialog's values are handed over after the form is created.
        /// </summary>
        public virtual bool Execute()
        {
            TXDBColumnsForm Form = new TXDBColumnsForm(Borland.Vcl.Forms.Unit.Application);
            try
            {
                Form.DBGrid = DBGrid;
                Form.Options = Options;
                Form.DefaultCount = DefaultCount;
                Form.DefaultWidth = DefaultWidth;
                Form.MinimumCount = MinimumCount;
                Form.MinimumWidth = MinimumWidth;
                Form.HelpContext = (int)HelpContext;
                Form.BorderStyle = BorderStyle;
                if (Title != "") Form.Caption = Title;
                if (ColumnsTitle != "") Form.ColumnsGroupBox.Caption = ColumnsTitle;
                TButton[] Buttons = { Form.OKButton, Form.CancelButton, Form.ApplyButton, Form.HelpButton };
                for (int I = 0; I < Buttons.Length && I < ButtonsTitles.Count; I++)
                    if (ButtonsTitles[I] != "") Buttons[I].Caption = ButtonsTitles[I];
                Form.set_OnApply(OnApply);
                Form.OnShow = OnShow;
                TCloseEvent FormClose = Form.OnClose;
                Form.OnClose = (object Sender, ref TCloseAction Action) =>
                {
                    if (FormClose != null) FormClose(Sender, ref Action);
                    if (OnClose != null) OnClose(Sender);
                };
                if (OnCreate != null) OnCreate(Form);
                return Form.Execute();
            }
            finally
            {
                Form.Free();
            }
        }

        protected internal override void Notification(Component AComponent, TOperation Operation)
        {
            base.Notification(AComponent, Operation);
            if (Operation == TOperation.opRemove && AComponent == FDBGrid) FDBGrid = null;
        }

        public TXDBColumnsDialog(Component AOwner) : base(AOwner)
        {
        }

        static TXDBColumnsDialog()
        {
            RuntimeHelpers.RunClassConstructor(typeof(XDBLists.Unit).TypeHandle);
        }

        [System.CLSCompliantAttribute(false)]
        public class __n482e46092100bd6196ceb36a : TComponentClass
        {
            public static new __n482e46092100bd6196ceb36a __nb235c1e93c71e7796b98d39c = new __n482e46092100bd6196ceb36a();
            public __n482e46092100bd6196ceb36a()
            {
                FInstanceTypeHandle = typeof(XDBLists.TXDBColumnsDialog).TypeHandle;
                FClassParent = TComponentClass.__nb235c1e93c71e7796b98d39c;
            }
            public override object __n44d8890f883820620ec58307(Component AOwner) => new TXDBColumnsDialog(AOwner);
        }
    }
}
