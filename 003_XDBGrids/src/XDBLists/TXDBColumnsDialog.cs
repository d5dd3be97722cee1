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
        /// <summary>
        /// Owned by the dialog for its whole life; the ButtonsTitles setter copies lines into it
        /// with Assign rather than taking the caller's list.
        /// </summary>
        internal TStrings FButtonsTitles = new TStringList();
        internal TXDBColumnsOptions FOptions;
        internal int FDefaultCount;
        internal int FDefaultWidth;
        internal int FMinimumCount;
        internal int FMinimumWidth;
        internal string FTitle;
        internal string FColumnsTitle;
        internal TFormBorderStyle FBorderStyle;
        internal Borland.Vcl.Classes.THelpContext FHelpContext;
        internal TNotifyEvent FOnApply;
        internal TNotifyEvent FOnClose;
        internal TNotifyEvent FOnCreate;
        internal TNotifyEvent FOnShow;

        public TXDBGrid DBGrid
        {
            get { return FDBGrid; }
            // Asks the grid to report its destruction, so Notification can drop the reference
            // before it points at a freed grid.
            set { FDBGrid = value; if (value != null) value.FreeNotification(this); }
        }
        public TXDBColumnsOptions Options
        {
            get { return FOptions; }
            set { FOptions = value; }
        }
        public int DefaultCount
        {
            get { return FDefaultCount; }
            set { FDefaultCount = value; }
        }
        public int DefaultWidth
        {
            get { return FDefaultWidth; }
            set { FDefaultWidth = value; }
        }
        public int MinimumCount
        {
            get { return FMinimumCount; }
            set { FMinimumCount = value; }
        }
        public int MinimumWidth
        {
            get { return FMinimumWidth; }
            set { FMinimumWidth = value; }
        }
        /// <summary>Form caption; empty keeps the form's own.</summary>
        public string Title
        {
            get { return FTitle; }
            set { FTitle = value; }
        }
        /// <summary>Group box caption; empty keeps the form's own.</summary>
        public string ColumnsTitle
        {
            get { return FColumnsTitle; }
            set { FColumnsTitle = value; }
        }
        /// <summary>Captions of OK, Cancel, Apply and Help, one per line; an empty line keeps the form's own.</summary>
        public TStrings ButtonsTitles
        {
            get { return FButtonsTitles; }
            set { FButtonsTitles.Assign(value); }
        }
        public TFormBorderStyle BorderStyle
        {
            get { return FBorderStyle; }
            set { FBorderStyle = value; }
        }
        public Borland.Vcl.Classes.THelpContext HelpContext
        {
            get { return FHelpContext; }
            set { FHelpContext = value; }
        }
        // The events get the columns form as Sender.
        public TNotifyEvent OnApply
        {
            get { return FOnApply; }
            set { FOnApply = value; }
        }
        public TNotifyEvent OnClose
        {
            get { return FOnClose; }
            set { FOnClose = value; }
        }
        public TNotifyEvent OnCreate
        {
            get { return FOnCreate; }
            set { FOnCreate = value; }
        }
        public TNotifyEvent OnShow
        {
            get { return FOnShow; }
            set { FOnShow = value; }
        }

        /// <summary>
        /// Shows the form modally and returns true on OK. The form's FormCreate sets its own
        /// defaults, so the dialog's values are handed over after the form is created.
        /// </summary>
        public virtual bool Execute()
        {
            // Created afresh for every call and freed in the finally block, whatever Execute
            // returns or throws.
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
                // Bounded by both counts: lines past the fourth are ignored, and buttons without a
                // line keep their captions.
                for (int I = 0; I < Buttons.Length && I < ButtonsTitles.Count; I++)
                    if (ButtonsTitles[I] != "") Buttons[I].Caption = ButtonsTitles[I];
                Form.set_OnApply(OnApply);
                Form.OnShow = OnShow;
                // The form's own close handler is captured before being replaced, so it still runs
                // first and can set Action; the dialog's OnClose runs after it with the form as
                // Sender.
                TCloseEvent FormClose = Form.OnClose;
                Form.OnClose = (object Sender, ref TCloseAction Action) =>
                {
                    if (FormClose != null) FormClose(Sender, ref Action);
                    if (OnClose != null) OnClose(Sender);
                };
                // Runs after every setting has been handed over and just before the form is shown,
                // so a handler sees and can adjust the configured form.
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
            // Without this, a removed grid would stay referenced and the next Execute would hand
            // it to the form.
            if (Operation == TOperation.opRemove && AComponent == FDBGrid) FDBGrid = null;
        }

        public TXDBColumnsDialog(Component AOwner) : base(AOwner)
        {
            // DefaultWidth and MinimumWidth are left at 0.
            FOptions = TXDBColumnsOptions.coAllowMoving | TXDBColumnsOptions.coCancelButton | TXDBColumnsOptions.coMarkVisibleCols;
            FDefaultCount = 20;
            FMinimumCount = 4;
            FTitle = "";
            FColumnsTitle = "";
            FBorderStyle = TFormBorderStyle.bsSizeable;
        }

        static TXDBColumnsDialog()
        {
            // Runs the class constructor of XDBLists.Unit before this type is first used, so that
            // unit is set up ahead of any dialog.
            RuntimeHelpers.RunClassConstructor(typeof(XDBLists.Unit).TypeHandle);
        }

        [System.CLSCompliantAttribute(false)]
        public class MetaTXDBColumnsDialog : TComponentClass
        {
            /// <summary>
            /// Lets code that holds only this class reference, such as a palette or a designer,
            /// create dialogs through Create.
            /// </summary>
            public static new MetaTXDBColumnsDialog Instance = new MetaTXDBColumnsDialog();
            public MetaTXDBColumnsDialog()
            {
                FInstanceTypeHandle = typeof(XDBLists.TXDBColumnsDialog).TypeHandle;
                FClassParent = TComponentClass.Instance;
            }
            public override object Create(Component AOwner) => new TXDBColumnsDialog(AOwner);
        }
    }
}
