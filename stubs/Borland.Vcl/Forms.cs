// Stand-in for the VCL.NET unit Borland.Vcl.Forms: TCustomForm/TForm (layout from an embedded text .dfm, Show/Close/ShowModal with
// the ModalUser hook), TApplication (ProcessMessages over the posted-message queue, hints after a mouse move), TScreen, GetParentForm/ValidParentForm.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Delphi.System;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.Graphics;
using Borland.Vcl.Messages;
using W = Borland.Vcl.Windows.Unit;

namespace Borland.Vcl.Forms
{
    public enum TCloseAction { caNone, caHide, caFree, caMinimize }
    public enum TModalResult { mrNone, mrOk, mrCancel, mrAbort, mrRetry, mrIgnore, mrYes, mrNo, mrAll, mrNoToAll, mrYesToAll }
    public enum TBorderStyle { bsNone, bsSingle }
    public enum TFormBorderStyle { bsNone, bsSingle, bsSizeable, bsDialog, bsToolWindow, bsSizeToolWin }
    public enum TScrollBarStyle { ssRegular, ssFlat, ssHotTrack }
    public enum TPosition { poDesigned, poDefault, poDefaultPosOnly, poDefaultSizeOnly, poScreenCenter, poDesktopCenter, poMainFormCenter, poOwnerFormCenter }
    /// <summary>The tag parameter of the CreateNew factory (no values are used).</summary>
    public enum TCreateNewTag { }

    public delegate void TCloseEvent(object Sender, ref TCloseAction Action);
    public delegate void TCloseQueryEvent(object Sender, ref bool CanClose);

    public class TScrollingWinControl : TWinControl
    {
        public TScrollingWinControl(Component AOwner) : base(AOwner) { }
    }

    public class TCustomForm : TScrollingWinControl
    {
        /// <summary>A program or test acting as the user: ShowModal calls it once the form is shown.</summary>
        public static Action<TCustomForm> ModalUser;

        TWinControl FActiveControl, FFocusedControl;
        bool FModal;

        /// <summary>Creates the form, reads its layout (each class's .dfm embedded as "ClassName.dfm", from TForm down), then fires OnCreate.</summary>
        public TCustomForm(Component AOwner) : this(AOwner, 0)
        {
            var chain = new List<Type>();
            for (Type t = GetType(); t != typeof(TCustomForm); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                using (System.IO.Stream s = t.Assembly.GetManifestResourceStream(t.Name + ".dfm"))
                    if (s != null) new TReader(new System.IO.StreamReader(s).ReadToEnd()) { Lenient = true }.ReadRootComponent(this);
            DoCreate();
        }
        /// <summary>CreateNew: an empty form, no layout.</summary>
        public TCustomForm(Component AOwner, int Dummy) : base(AOwner)
        {
            base.Visible = false;
            Color = TColor.clBtnFace;
            SetBounds(0, 0, 320, 240);
        }

        public TNotifyEvent OnCreate { get; set; }
        public TNotifyEvent OnDestroy { get; set; }
        public TNotifyEvent OnShow { get; set; }
        public TNotifyEvent OnHide { get; set; }
        public TCloseEvent OnClose { get; set; }
        public TCloseQueryEvent OnCloseQuery { get; set; }

        public TFormBorderStyle BorderStyle { get; set; } = TFormBorderStyle.bsSizeable;
        public TPosition Position { get; set; }
        public bool KeyPreview { get; set; }
        public bool Scaled { get; set; } = true;
        public int PixelsPerInch { get; set; } = 96;
        public TModalResult ModalResult { get; set; }
        /// <summary>The designer designing the form (it attaches itself), or null.</summary>
        public IDesignerNotify Designer { get; set; }
        public bool Active => Unit.Screen.ActiveForm == this;

        public TWinControl ActiveControl
        {
            get => FActiveControl;
            set
            {
                FActiveControl = value;
                if (value != null && HandleAllocated() && Visible) FocusControl(value);
            }
        }

        protected internal virtual void DoCreate() => OnCreate?.Invoke(this);
        protected internal virtual void DoShow() => OnShow?.Invoke(this);
        protected internal virtual void DoHide() => OnHide?.Invoke(this);
        protected internal virtual void DoClose(ref TCloseAction Action) => OnClose?.Invoke(this, ref Action);

        protected internal override void SetVisible(bool Value)
        {
            base.SetVisible(Value);
            if (Value)
            {
                HandleNeeded();
                Unit.Screen.ActiveForm = this;
                DoShow();
                if (FActiveControl != null && FActiveControl.CanFocus()) FocusControl(FActiveControl);
            }
            else
            {
                if (Unit.Screen.ActiveForm == this) Unit.Screen.ActiveForm = null;
                DoHide();
            }
        }
        public new void Show() { Visible = true; }
        public new void Hide() { Visible = false; }
        public void Release() => this.Free();

        public virtual bool CloseQuery()
        {
            bool can = true;
            OnCloseQuery?.Invoke(this, ref can);
            return can;
        }
        /// <summary>A modal form just gets mrCancel; otherwise OnCloseQuery/OnClose decide between hiding and freeing.</summary>
        public void Close()
        {
            if (FModal) { ModalResult = TModalResult.mrCancel; return; }
            if (!CloseQuery()) return;
            TCloseAction action = TCloseAction.caHide;
            DoClose(ref action);
            if (action == TCloseAction.caHide || action == TCloseAction.caMinimize) Hide();
            else if (action == TCloseAction.caFree) { Hide(); Release(); }
        }

        /// <summary>Shows the form, fires OnShow, lets ModalUser act, closes it through OnClose, gives the activation back to the
        /// form that had it and returns ModalResult (mrCancel when unset).</summary>
        public virtual TModalResult ShowModal()
        {
            if (Visible || FModal) throw new EInvalidOperation("Cannot make a visible window modal");
            TCustomForm active = Unit.Screen.ActiveForm;
            ModalResult = TModalResult.mrNone;
            FModal = true;
            try
            {
                Show();
                ModalUser?.Invoke(this);
                if (ModalResult == TModalResult.mrNone) ModalResult = TModalResult.mrCancel;
                TCloseAction action = TCloseAction.caHide;
                DoClose(ref action);
                if (ModalResult == TModalResult.mrNone) ModalResult = TModalResult.mrCancel;
                Hide();
                if (active != null && active.Visible) Unit.Screen.ActiveForm = active;
            }
            finally { FModal = false; }
            return ModalResult;
        }

        /// <summary>Makes Control the active control and gives it the focus when the form has a window.</summary>
        public void FocusControl(TWinControl Control)
        {
            FActiveControl = Control;
            if (Control.HandleAllocated() || HandleAllocated()) W.SetFocus(Control.Handle);
            else SetFocusedControl(Control);
        }
        /// <summary>Records the focused control: CM_EXIT to the one losing it, CM_ENTER to the new one.</summary>
        public virtual bool SetFocusedControl(TWinControl Control)
        {
            if (FFocusedControl == Control) return true;
            TWinControl old = FFocusedControl;
            FFocusedControl = Control;
            if (Control != this) FActiveControl = Control;
            old?.Perform(Borland.Vcl.Controls.Unit.CM_EXIT, 0, 0);
            Control?.Perform(Borland.Vcl.Controls.Unit.CM_ENTER, 0, 0);
            return true;
        }
        internal void SendCancelMode(TControl Sender)
        {
            TWinControl c = FActiveControl ?? FFocusedControl;
            c?.Perform(new TCMCancelMode { Sender = Sender });
        }

        public override void Destroy()
        {
            if ((ComponentState & TComponentState.csDestroying) != 0) return;
            OnDestroy?.Invoke(this);
            if (Unit.Screen.ActiveForm == this) Unit.Screen.ActiveForm = null;
            base.Destroy();
        }
    }

    public class TForm : TCustomForm
    {
        public TForm(Component AOwner) : base(AOwner) { }
        public TForm(Component AOwner, int Dummy) : base(AOwner, Dummy) { }

        public class MetaTForm : TComponentClass
        {
            public static new MetaTForm Instance = new MetaTForm();
            public MetaTForm()
            {
                FInstanceTypeHandle = typeof(TForm).TypeHandle;
                FClassParent = TComponentClass.Instance;
            }
            /// <summary>CreateNew: the form class's (Component, int) constructor, without a layout.</summary>
            public virtual object CreateNew(Component AOwner, int Dummy = 0, TCreateNewTag AConstructing = 0) =>
                Activator.CreateInstance(InstanceType, new object[] { AOwner, Dummy });
        }
    }

    public class TApplication : TComponent
    {
        public TApplication(Component AOwner) : base(AOwner) { }
        public uint Handle { get; set; } = 1;
        public string Title { get; set; } = "";
        public TCustomForm MainForm { get; set; }
        public bool Terminated { get; private set; }
        public bool ShowHint { get; set; } = true;
        /// <summary>Every help context asked for, in order.</summary>
        public readonly List<int> HelpRequests = new List<int>();

        public bool HelpContext(int Context) { HelpRequests.Add(Context); return true; }
        /// <summary>The hint window ActivateHint showed last (its Caption the hint, Visible while shown).</summary>
        public THintWindow HintWindow;
        /// <summary>Shows the hint of the control the mouse last moved over, or of its nearest parent with ShowHint on: CM_HINTSHOW
        /// lets it fill the hint, then a hint window of the class it names shows it.</summary>
        public void ActivateHint(Borland.Vcl.Types.TPoint CursorPos)
        {
            TControl c = TControl.MouseControl;
            while (c != null && !c.ShowHint) c = c.Parent;
            if (HintWindow != null) HintWindow.Visible = false;
            if (c == null || !ShowHint) return;
            TCMHintShow m = new TCMHintShow();
            m.HintInfo = new THintInfo { HintControl = c, CursorPos = c.ScreenToClient(CursorPos), HintStr = c.Hint, CursorRect = c.ClientRect, HintMaxWidth = 300, HintColor = TColor.clInfoBk,
                HintWindowClass = THintWindow.MetaTHintWindow.Instance };
            c.Perform(m);
            if (m.Result != 0 || string.IsNullOrEmpty(m.HintInfo.HintStr)) return;
            if (HintWindow != null && HintWindow.GetType() != m.HintInfo.HintWindowClass.InstanceType) { HintWindow.Free(); HintWindow = null; }
            if (HintWindow == null) HintWindow = (THintWindow)m.HintInfo.HintWindowClass.Create(this);
            Borland.Vcl.Types.TRect r = HintWindow.CalcHintRect(m.HintInfo.HintMaxWidth, m.HintInfo.HintStr, m.HintInfo.HintData);
            Borland.Vcl.Types.Unit.OffsetRect(ref r, CursorPos.X, CursorPos.Y + 16);
            HintWindow.ActivateHintData(r, m.HintInfo.HintStr, m.HintInfo.HintData);
        }
        public void Initialize() { }

        /// <summary>Delivers the posted messages until the queue is empty, then paints the invalid windows.</summary>
        public void ProcessMessages()
        {
            while (W.TakeMessage(out Borland.Vcl.Windows.tagMSG msg))
            {
                if (msg.message == Borland.Vcl.Messages.Unit.WM_QUIT) { Terminated = true; continue; }
                W.DispatchMessage(msg);
            }
            if (TControl.HintPending) { TControl.HintPending = false; ActivateHint(Borland.Vcl.Controls.Unit.Mouse.CursorPos); }
            TWinControl.PaintInvalidWindows();
        }
        public void Run()
        {
            MainForm?.Show();
            ProcessMessages();
        }
    }

    public class TScreen : TComponent
    {
        public TScreen(Component AOwner) : base(AOwner) { }
        public string DefaultIme => "";
        public uint DefaultKbLayout => 0;
        public int Width => 1024;
        public int Height => 768;
        public int PixelsPerInch => 96;
        public TCustomForm ActiveForm { get; internal set; }
        public TWinControl ActiveControl => ActiveForm?.ActiveControl;
    }

    public static class Unit
    {
        static Unit() { }
        public static TApplication Application = new TApplication(null);
        public static TScreen Screen = new TScreen(null);

        /// <summary>Shift state from a key message's KeyData (Alt: bit 29) and the tracked Shift/Ctrl keys.</summary>
        public static TShiftState KeyDataToShiftState(int KeyData)
        {
            TShiftState s = 0;
            if (W.GetKeyState(W.VK_SHIFT) < 0) s |= TShiftState.ssShift;
            if (W.GetKeyState(W.VK_CONTROL) < 0) s |= TShiftState.ssCtrl;
            if ((KeyData & 0x20000000) != 0 || W.GetKeyState(W.VK_MENU) < 0) s |= TShiftState.ssAlt;
            return s;
        }

        public static TCustomForm GetParentForm(TControl Control, bool TopForm = true)
        {
            TControl c = Control;
            while (c.Parent != null && (TopForm || !(c is TCustomForm))) c = c.Parent;
            return c as TCustomForm;
        }
        public static TCustomForm ValidParentForm(TControl Control, bool TopForm = true) =>
            GetParentForm(Control, TopForm) ?? throw new EInvalidOperation(string.Format("Control '{0}' has no parent window", Control.Name));
    }
}
