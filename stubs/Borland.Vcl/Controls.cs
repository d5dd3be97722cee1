// Stand-in for the VCL.NET unit Borland.Vcl.Controls: the control tree (TControl, TWinControl, TCustomControl, TGraphicControl),
// message dispatch to [MessageMethod] handlers, key/mouse/paint/focus routing, bounds and alignment, window handle numbers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Borland.Delphi.System;
using Borland.Vcl.Classes;
using Borland.Vcl.Graphics;
using Borland.Vcl.Menus;
using Borland.Vcl.Messages;
using Borland.Vcl.Types;
using M = Borland.Vcl.Messages.Unit;
using W = Borland.Vcl.Windows.Unit;

namespace Borland.Vcl.Controls
{
    public enum TAlign { alNone, alTop, alBottom, alLeft, alRight, alClient, alCustom }
    [Flags] public enum TAnchors { akLeft = 1, akTop = 2, akRight = 4, akBottom = 8 }
    public enum TCursor { crDefault = 0, crNone = -1, crArrow = -2, crCross = -3, crIBeam = -4, crSizeWE = -9, crHourGlass = -11, crDrag = -12, crNoDrop = -13, crHSplit = -14, crVSplit = -15, crMultiDrag = -16 }
    public enum TMouseButton { mbLeft, mbRight, mbMiddle }
    public enum TDragKind { dkDrag, dkDock }
    public enum TDragMode { dmManual, dmAutomatic }
    public enum TDragState { dsDragEnter, dsDragLeave, dsDragMove }
    public enum TImeMode { imDisable, imClose, imOpen, imDontCare, imSAlpha, imAlpha, imHira, imSKata, imKata, imChinese, imSHanguel, imHanguel }
    /// <summary>Delphi's TTabOrder (-1..32767): values are ints cast to it.</summary>
    public enum TTabOrder { }

    public delegate void TKeyEvent(object Sender, ref ushort Key, TShiftState Shift);
    public delegate void TKeyPressEvent(object Sender, ref char Key);
    public delegate void TMouseEvent(object Sender, TMouseButton Button, TShiftState Shift, int X, int Y);
    public delegate void TMouseMoveEvent(object Sender, TShiftState Shift, int X, int Y);
    public delegate void TMouseWheelEvent(object Sender, TShiftState Shift, int WheelDelta, TPoint MousePos, ref bool Handled);
    public delegate void TMouseWheelUpDownEvent(object Sender, TShiftState Shift, TPoint MousePos, ref bool Handled);
    public delegate void TDragDropEvent(object Sender, object Source, int X, int Y);
    public delegate void TDragOverEvent(object Sender, object Source, int X, int Y, TDragState State, ref bool Accept);
    public delegate void TEndDragEvent(object Sender, object Target, int X, int Y);
    public delegate void TStartDragEvent(object Sender, ref TDragObject DragObject);
    public delegate void TStartDockEvent(object Sender, ref TDragDockObject DragObject);
    public delegate void TConstrainedResizeEvent(object Sender, ref int MinWidth, ref int MinHeight, ref int MaxWidth, ref int MaxHeight);

    public class TDragObject : TPersistent { public TControl Control; public TPoint DragPos; }
    public class TDragDockObject : TDragObject { }

    /// <summary>Imports the IME name editor attribute (design time only).</summary>
    public class TImeName : Attribute { }

    public struct TCreateParams
    {
        public string Caption, WinClassName;
        public int Style, X, Y, Width, Height;
        public uint WndParent;
    }

    public struct THintInfo
    {
        public TControl HintControl;
        public TPoint CursorPos;
        public int HintMaxWidth;
        public TColor HintColor;
        public TRect CursorRect;
        public string HintStr;
        public object HintData;
        /// <summary>The hint window class the hint is shown in (the application's THintWindow unless CM_HINTSHOW hands another).</summary>
        public THintWindow.MetaTHintWindow HintWindowClass;
    }

    /// <summary>CM_HINTSHOW: the control may change HintInfo (text, rectangle, data); a non-zero Result shows no hint.</summary>
    public class TCMHintShow : TMessage
    {
        public THintInfo HintInfo;
        public TCMHintShow() { Msg = Unit.CM_HINTSHOW; }
        public TCMHintShow(TMessage M) : base(M) { if (M is TCMHintShow C) HintInfo = C.HintInfo; }
    }

    /// <summary>CM_CANCELMODE: tells a control that Sender takes over the mouse/focus.</summary>
    public class TCMCancelMode : TMessage
    {
        public TControl Sender;
        public TCMCancelMode() { Msg = Unit.CM_CANCELMODE; }
        public TCMCancelMode(TMessage M) : base(M) { if (M is TCMCancelMode C) Sender = C.Sender; }
    }

    /// <summary>CM_PARENTFONTCHANGED: WParam 0 means "take the parent's font"; otherwise Font carries the new font.</summary>
    public class TCMParentFontChanged : TMessage
    {
        public TFont Font;
        public TCMParentFontChanged() { Msg = Unit.CM_PARENTFONTCHANGED; }
        public TCMParentFontChanged(TMessage M) : base(M) { if (M is TCMParentFontChanged C) Font = C.Font; }
    }

    /// <summary>
    /// Setting a limit here only stores it: it neither fires OnChange nor resizes the control. In
    /// VCL a change fires OnChange, and the control then adjusts its size to the new limits. Here
    /// the limits apply only on the next SetBounds.
    /// </summary>
    public class TSizeConstraints : TPersistent
    {
        public int MaxHeight { get; set; }
        public int MaxWidth { get; set; }
        public int MinHeight { get; set; }
        public int MinWidth { get; set; }
        public TNotifyEvent OnChange { get; set; }
    }

    public class TMouse
    {
        /// <summary>
        /// Always 3 in this stub. VCL's TMouse reads the user's wheel scroll lines setting from the
        /// system.
        /// </summary>
        public int WheelScrollLines => 3;
        /// <summary>
        /// In this stub this is only a stored point. Setting it does not move the system cursor,
        /// and reading it does not query it. VCL's TMouse.CursorPos gets and sets the real cursor
        /// position.
        /// </summary>
        public TPoint CursorPos { get; set; }
        public uint Capture { get => W.GetCapture(); set => W.SetCapture(value); }
    }

    public class TControl : TComponent
    {
        internal TWinControl FParent;
        int FLeft, FTop, FWidth, FHeight, FWheelAccumulator;
        bool FVisible = true, FEnabled = true, FParentFont = true, FParentColor, FShowHint, FParentShowHint = true, FParentBiDiMode = true;
        bool FClicked, FFontFromParent;
        internal bool FInvalid;
        TColor FColor = TColor.clWindow;
        readonly TFont FFont = new TFont();
        string FText = "", FHint = "";
        TPopupMenu FPopupMenu;
        TAlign FAlign;
        TBiDiMode FBiDiMode;
        TSizeConstraints FConstraints = new TSizeConstraints();

        public TControl(Component AOwner) : base(AOwner)
        {
            FFont.OnChange = FontChanged;
        }

        // ---- tree ----
        [System.ComponentModel.Browsable(false)] public TWinControl Parent { get => FParent; set => SetParent(value); }
        protected internal virtual void SetParent(TWinControl AParent)
        {
            if (FParent == AParent) return;
            if (AParent == this) throw new EInvalidOperation("A control cannot have itself as its parent");
            FParent?.RemoveControl(this);
            AParent?.InsertControl(this);
        }
        /// <summary>Visible here and in every parent up to a parentless (top-level) control.</summary>
        public bool Showing => FVisible && (FParent == null || FParent.Showing);

        // ---- bounds ----
        public int Left { get => FLeft; set => SetBounds(value, FTop, FWidth, FHeight); }
        public int Top { get => FTop; set => SetBounds(FLeft, value, FWidth, FHeight); }
        public int Width { get => FWidth; set => SetBounds(FLeft, FTop, value, FHeight); }
        public int Height { get => FHeight; set => SetBounds(FLeft, FTop, FWidth, value); }
        public TRect BoundsRect
        {
            get => new TRect(FLeft, FTop, FLeft + FWidth, FTop + FHeight);
            set => SetBounds(value.Left, value.Top, value.Right - value.Left, value.Bottom - value.Top);
        }
        public TRect ClientRect => GetClientRect();
        protected internal virtual TRect GetClientRect() => new TRect(0, 0, FWidth, FHeight);
        [System.ComponentModel.Browsable(false)] public int ClientWidth { get => ClientRect.Right - ClientRect.Left; set => SetBounds(FLeft, FTop, FWidth - ClientWidth + value, FHeight); }
        [System.ComponentModel.Browsable(false)] public int ClientHeight { get => ClientRect.Bottom - ClientRect.Top; set => SetBounds(FLeft, FTop, FWidth, FHeight - ClientHeight + value); }
        public TSizeConstraints Constraints { get => FConstraints; set => FConstraints = value ?? new TSizeConstraints(); }
        public TConstrainedResizeEvent OnConstrainedResize { get; set; }
        public TNotifyEvent OnResize { get; set; }

        public virtual void SetBounds(int ALeft, int ATop, int AWidth, int AHeight)
        {
            int minW = FConstraints.MinWidth, minH = FConstraints.MinHeight, maxW = FConstraints.MaxWidth, maxH = FConstraints.MaxHeight;
            bool loading = (ComponentState & TComponentState.csLoading) != 0;
            if (!loading) OnConstrainedResize?.Invoke(this, ref minW, ref minH, ref maxW, ref maxH);
            if (maxW > 0 && AWidth > maxW) AWidth = maxW;
            if (maxH > 0 && AHeight > maxH) AHeight = maxH;
            if (AWidth < minW) AWidth = minW;
            if (AHeight < minH) AHeight = minH;
            bool sized = AWidth != FWidth || AHeight != FHeight;
            if (!sized && ALeft == FLeft && ATop == FTop) return;
            int dw = AWidth - FWidth, dh = AHeight - FHeight;
            FLeft = ALeft; FTop = ATop; FWidth = AWidth; FHeight = AHeight;
            if (sized) { (this as TWinControl)?.ApplyAnchors(dw, dh); SizeChanged(); }
            if (FAlign != TAlign.alNone) FParent?.Realign();
            Invalidate();
        }
        /// <summary>A size change: a window gets WM_SIZE (its handler realigns and fires OnResize).</summary>
        internal virtual void SizeChanged() => Resize();
        protected internal virtual void Resize() { if ((ComponentState & TComponentState.csLoading) == 0) OnResize?.Invoke(this); }

        /// <summary>Screen position of the client area's origin (top-level controls and popup windows sit at their Left/Top).</summary>
        public TPoint ClientOrigin
        {
            get
            {
                if (FParent == null || this is TWinControl w && (w.WindowStyle & W.WS_POPUP) != 0) return new TPoint(FLeft, FTop);
                TPoint P = FParent.ClientOrigin;
                return new TPoint(P.X + FLeft, P.Y + FTop);
            }
        }
        public TPoint ClientToScreen(TPoint Point) { TPoint O = ClientOrigin; return new TPoint(Point.X + O.X, Point.Y + O.Y); }
        public TPoint ScreenToClient(TPoint Point) { TPoint O = ClientOrigin; return new TPoint(Point.X - O.X, Point.Y - O.Y); }

        public TAlign Align
        {
            get => FAlign;
            set { if (FAlign != value) { FAlign = value; FParent?.Realign(); } }
        }
        public TAnchors Anchors { get; set; } = TAnchors.akLeft | TAnchors.akTop;

        // ---- state ----
        public bool Visible { get => FVisible; set { if (FVisible != value) SetVisible(value); } }
        protected internal virtual void SetVisible(bool Value)
        {
            FVisible = Value;
            Perform(Unit.CM_VISIBLECHANGED, Value ? 1 : 0, 0);
            if (Value && this is TWinControl w && FParent != null && FParent.HandleAllocated()) w.HandleNeeded();
            if (FAlign != TAlign.alNone) FParent?.Realign();
            Invalidate();
        }
        public void Show() { Visible = true; }
        public void Hide() { Visible = false; }

        public bool Enabled { get => FEnabled; set { if (FEnabled != value) SetEnabled(value); } }
        protected internal virtual void SetEnabled(bool Value)
        {
            FEnabled = Value;
            Perform(Unit.CM_ENABLEDCHANGED, 0, 0);
            Invalidate();
        }

        public TColor Color
        {
            get => FColor;
            set { if (FColor != value) { FColor = value; FParentColor = false; ColorChanged(); } }
        }
        internal virtual void ColorChanged() => Invalidate();
        public bool ParentColor
        {
            get => FParentColor;
            set { FParentColor = value; if (value && FParent != null) { FColor = FParent.Color; ColorChanged(); } }
        }

        public TFont Font { get => FFont; set => FFont.Assign(value); }
        public bool ParentFont
        {
            get => FParentFont;
            set { if (FParentFont != value) { FParentFont = value; if (value && FParent != null) Perform(new TCMParentFontChanged()); } }
        }
        void FontChanged(object Sender)
        {
            if (!FFontFromParent) FParentFont = false;
            Perform(Unit.CM_FONTCHANGED, 0, 0);
        }
        /// <summary>Takes the parent's font while keeping ParentFont true.</summary>
        internal void TakeParentFont(TFont Source)
        {
            FFontFromParent = true;
            try { FFont.Assign(Source); } finally { FFontFromParent = false; }
        }

        public string Text { get => GetText(); set => SetText(value); }
        public string Caption { get => GetText(); set => SetText(value); }
        protected internal virtual string GetText() => FText;
        protected internal virtual void SetText(string Value)
        {
            Value ??= "";
            if (FText == Value) return;
            FText = Value;
            Perform(Unit.CM_TEXTCHANGED, 0, 0);
            Invalidate();
        }

        public string Hint { get => FHint; set => FHint = value ?? ""; }
        public bool ShowHint { get => FShowHint; set { FShowHint = value; FParentShowHint = false; } }
        public bool ParentShowHint
        {
            get => FParentShowHint;
            set { FParentShowHint = value; if (value && FParent != null) FShowHint = FParent.ShowHint; }
        }

        public TPopupMenu PopupMenu
        {
            get => FPopupMenu;
            set { FPopupMenu = value; value?.FreeNotification(this); }
        }
        protected internal override void Notification(Component AComponent, TOperation Operation)
        {
            base.Notification(AComponent, Operation);
            if (Operation == TOperation.opRemove && AComponent == FPopupMenu) FPopupMenu = null;
        }

        public TBiDiMode BiDiMode { get => FBiDiMode; set { FBiDiMode = value; FParentBiDiMode = false; Perform(Unit.CM_BIDIMODECHANGED, 0, 0); } }
        public bool ParentBiDiMode { get => FParentBiDiMode; set => FParentBiDiMode = value; }
        /// <summary>Right to left only on a Middle East locale with BiDiMode bdRightToLeft (left to right here unless a program sets SysLocale.MiddleEast).</summary>
        public bool IsRightToLeft() => Borland.Vcl.SysUtils.Unit.SysLocale.MiddleEast && FBiDiMode != TBiDiMode.bdLeftToRight;
        public virtual bool UseRightToLeftAlignment() => Borland.Vcl.SysUtils.Unit.SysLocale.MiddleEast && FBiDiMode == TBiDiMode.bdRightToLeft;

        // ---- dragging (VCL's drag manager) ----
        public TCursor DragCursor { get; set; } = TCursor.crDrag;
        public TDragKind DragKind { get; set; }
        public TDragMode DragMode { get; set; }
        /// <summary>Counts BeginDrag calls.</summary>
        public int DragStarts;
        /// <summary>The drag under way: its control, where it began, the threshold, whether the mouse has passed it, the control
        /// under the mouse, the point there and that control's last answer.</summary>
        static TControl DragControl, DragTarget;
        static TPoint DragStartPos, DragTargetPos;
        static int DragThreshold;
        static bool DragActive, DragAccepted;
        /// <summary>Begins a drag (OnStartDrag, or OnStartDock for dkDock); it starts at once when Immediate, else once the mouse has
        /// moved Threshold pixels (-1: Mouse.DragThreshold, 5) with the button held. The control takes the mouse until the release.</summary>
        public void BeginDrag(bool Immediate, int Threshold = -1)
        {
            DragStarts++;
            if (DragControl != null) return;
            DragControl = this;
            DragTarget = null;
            DragActive = Immediate;
            DragAccepted = false;
            DragThreshold = Threshold < 0 ? 5 : Threshold;
            DragStartPos = Borland.Vcl.Controls.Unit.Mouse.CursorPos;
            TDragObject obj = null;
            if (DragKind == TDragKind.dkDrag) OnStartDrag?.Invoke(this, ref obj);
            else { TDragDockObject dock = null; OnStartDock?.Invoke(this, ref dock); }
            if (DragControl != this) return;
            if (!MouseCapture) MouseCapture = true;
            if (Immediate) DragTo(DragStartPos);
        }
        public bool Dragging() => DragControl == this;
        public void EndDrag(bool Drop) { if (Dragging()) DragDone(Drop); }
        /// <summary>The mouse at screen point P: once past the threshold, the control under it gets DragOver (dsDragLeave for the one
        /// it left, dsDragEnter for a new one, then dsDragMove, whose answer is kept).</summary>
        static void DragTo(TPoint P)
        {
            TControl source = DragControl;
            if (source.DragKind != TDragKind.dkDrag) return;
            if (!DragActive && Math.Abs(P.X - DragStartPos.X) < DragThreshold && Math.Abs(P.Y - DragStartPos.Y) < DragThreshold) return;
            DragActive = true;
            TControl target = TWinControl.ControlAtScreen(P);
            if (target != DragTarget)
            {
                DragTarget?.DragOver(source, DragTarget.ScreenToClient(P).X, DragTarget.ScreenToClient(P).Y, TDragState.dsDragLeave);
                DragTarget = target;
                target?.DragOver(source, target.ScreenToClient(P).X, target.ScreenToClient(P).Y, TDragState.dsDragEnter);
            }
            DragTargetPos = target?.ScreenToClient(P) ?? P;
            DragAccepted = target != null && target.DragOver(source, DragTargetPos.X, DragTargetPos.Y, TDragState.dsDragMove);
        }
        /// <summary>Ends the drag: dropped on a target that accepted it, the target gets DragDrop; the control then gets its end
        /// (OnEndDrag/OnEndDock) with that target, or null and 0,0; the mouse is released; Dragging() is false afterwards.</summary>
        static void DragDone(bool Drop)
        {
            TControl source = DragControl, target = DragActive && DragAccepted && Drop ? DragTarget : null;
            TPoint at = target != null ? DragTargetPos : new TPoint(0, 0);
            DragTarget = null;
            if (source.MouseCapture) source.MouseCapture = false;
            try
            {
                target?.DragDrop(source, at.X, at.Y);
                if (source.DragKind == TDragKind.dkDrag) source.OnEndDrag?.Invoke(source, target, at.X, at.Y);
                else source.OnEndDock?.Invoke(source, target, at.X, at.Y);
            }
            finally { DragControl = null; }
        }
        public virtual void DragDrop(object Source, int X, int Y) => OnDragDrop?.Invoke(this, Source, X, Y);
        /// <summary>Asks OnDragOver whether Source may be dropped here.</summary>
        public bool DragOver(object Source, int X, int Y, TDragState State)
        {
            bool accept = OnDragOver != null;
            OnDragOver?.Invoke(this, Source, X, Y, State, ref accept);
            return accept;
        }

        /// <summary>The control holding the mouse capture (a window's capture also shows in Windows.GetCapture).</summary>
        internal static TControl CaptureControl;
        [System.ComponentModel.Browsable(false)] public bool MouseCapture
        {
            get => CaptureControl == this;
            set
            {
                if (value) { CaptureControl = this; W.SetCapture(this is TWinControl w && w.HandleAllocated() ? w.Handle : 0); }
                else if (CaptureControl == this) { CaptureControl = null; W.ReleaseCapture(); }
            }
        }

        // ---- events ----
        public TNotifyEvent OnClick { get; set; }
        public TNotifyEvent OnDblClick { get; set; }
        public TMouseEvent OnMouseDown { get; set; }
        public TMouseEvent OnMouseUp { get; set; }
        public TMouseMoveEvent OnMouseMove { get; set; }
        public TMouseWheelEvent OnMouseWheel { get; set; }
        public TMouseWheelUpDownEvent OnMouseWheelDown { get; set; }
        public TMouseWheelUpDownEvent OnMouseWheelUp { get; set; }
        public TDragDropEvent OnDragDrop { get; set; }
        public TDragOverEvent OnDragOver { get; set; }
        public TEndDragEvent OnEndDock { get; set; }
        public TEndDragEvent OnEndDrag { get; set; }
        public TStartDockEvent OnStartDock { get; set; }
        public TStartDragEvent OnStartDrag { get; set; }

        protected internal virtual void Click() => OnClick?.Invoke(this);
        protected internal virtual void DblClick() => OnDblClick?.Invoke(this);
        protected internal virtual void MouseDown(TMouseButton Button, TShiftState Shift, int X, int Y) => OnMouseDown?.Invoke(this, Button, Shift, X, Y);
        protected internal virtual void MouseMove(TShiftState Shift, int X, int Y) => OnMouseMove?.Invoke(this, Shift, X, Y);
        protected internal virtual void MouseUp(TMouseButton Button, TShiftState Shift, int X, int Y) => OnMouseUp?.Invoke(this, Button, Shift, X, Y);

        protected virtual bool DoMouseWheel(TShiftState Shift, int WheelDelta, TPoint MousePos)
        {
            bool handled = false;
            OnMouseWheel?.Invoke(this, Shift, WheelDelta, MousePos, ref handled);
            if (handled) return true;
            FWheelAccumulator += WheelDelta;
            // Every whole notch runs, as in VCL; the result is the last notch's.
            while (FWheelAccumulator >= 120) { FWheelAccumulator -= 120; handled = DoMouseWheelUp(Shift, MousePos); }
            while (FWheelAccumulator <= -120) { FWheelAccumulator += 120; handled = DoMouseWheelDown(Shift, MousePos); }
            return handled;
        }
        protected virtual bool DoMouseWheelDown(TShiftState Shift, TPoint MousePos)
        {
            bool result = false;
            OnMouseWheelDown?.Invoke(this, Shift, MousePos, ref result);
            return result;
        }
        protected virtual bool DoMouseWheelUp(TShiftState Shift, TPoint MousePos)
        {
            bool result = false;
            OnMouseWheelUp?.Invoke(this, Shift, MousePos, ref result);
            return result;
        }

        /// <summary>
        /// This and UpdateAction always give false here and never touch the action. VCL's
        /// TComponent lets the action run (or update) with this control as its target when
        /// Action.HandlesTarget accepts it, and then answers true.
        /// </summary>
        public virtual bool ExecuteAction(TBasicAction Action) => false;
        public virtual bool UpdateAction(TBasicAction Action) => false;

        // ---- messages ----
        /// <summary>Sends a message to this control at once (enabled or not) and returns its Result.</summary>
        public int Perform(int Msg, int WParam, int LParam) => Perform(new TMessage(Msg, WParam, LParam));
        /// <summary>WM_SETTEXT and the like with a string parameter.</summary>
        public int Perform(int Msg, int WParam, string LParam) => Perform(new TWMSetText { Msg = Msg, WParam = WParam, Text = LParam });
        /// <summary>
        /// Calls WndProc directly. VCL's Perform goes through the WindowProc property, which a
        /// program may replace, so such a replacement is never reached in this stub.
        /// </summary>
        public int Perform(TMessage Message)
        {
            WndProc(ref Message);
            return Message.Result;
        }

        protected internal virtual void WndProc(ref TMessage Message)
        {
            int msg = Message.Msg;
            if (msg >= M.WM_KEYDOWN && msg <= M.WM_SYSKEYUP) W.TrackKey(msg, Message.WParam);
            if (msg >= M.WM_MOUSEMOVE && msg <= M.WM_MBUTTONDBLCLK && CapturedOrDragged(ref Message)) return;
            Dispatch(ref Message);
        }
        /// <summary>As in Windows, the mouse goes to the control holding the capture (in its client coordinates). The dragged
        /// control's moves and button up drive the drag; a button up ending a drag that never passed the threshold reaches the
        /// control too. True when the message was taken here.</summary>
        bool CapturedOrDragged(ref TMessage Message)
        {
            TPoint P = ClientToScreen(new TPoint((short)(Message.LParam & 0xFFFF), (short)(Message.LParam >> 16)));
            if (CaptureControl != null && CaptureControl != this)
            {
                TPoint C = CaptureControl.ScreenToClient(P);
                Message.Result = CaptureControl.Perform(new TMessage(Message.Msg, Message.WParam, (C.X & 0xFFFF) | (C.Y << 16)));
                return true;
            }
            if (DragControl != this) return false;
            Borland.Vcl.Controls.Unit.Mouse.CursorPos = P;
            if (Message.Msg == M.WM_MOUSEMOVE) { DragTo(P); return true; }
            if (Message.Msg != M.WM_LBUTTONUP && Message.Msg != M.WM_RBUTTONUP) return false;
            bool active = DragActive;
            DragDone(true);
            return active;
        }

        /// <summary>Calls the most derived method marked [MessageMethod(Msg)], else DefaultHandler.</summary>
        public void Dispatch(ref TMessage Message)
        {
            if (!MessageDispatcher.Dispatch(this, Message))
            {
                object o = Message;
                DefaultHandler(ref o);
            }
        }

        public virtual void DefaultHandler(ref object Message)
        {
            TMessage Msg = M.UnwrapMessage(Message);
            if (Msg.Msg == M.WM_RBUTTONUP && FPopupMenu != null && FPopupMenu.AutoPopup
                && (ComponentState & TComponentState.csDesigning) == 0)
            {
                TWMMouse mm = new TWMMouse(Msg);
                TPoint P = ClientToScreen(new TPoint(mm.XPos, mm.YPos));
                FPopupMenu.PopupComponent = this;
                FPopupMenu.Popup(P.X, P.Y);
                Msg.Result = 1;
            }
            else if (Msg.Msg == M.WM_GETTEXT && Msg is TWMSetText t) t.Text = GetText();
        }

        [MessageMethod(M.WM_SETTEXT)]
        protected internal virtual void WMSetText(ref TWMSetText Message) { SetText(Message.Text); Message.Result = 1; }

        internal static TShiftState KeysToShiftState(int Keys)
        {
            TShiftState s = 0;
            if ((Keys & 4) != 0) s |= TShiftState.ssShift;
            if ((Keys & 8) != 0) s |= TShiftState.ssCtrl;
            if ((Keys & 1) != 0) s |= TShiftState.ssLeft;
            if ((Keys & 2) != 0) s |= TShiftState.ssRight;
            if ((Keys & 0x10) != 0) s |= TShiftState.ssMiddle;
            if (W.GetKeyState(W.VK_MENU) < 0) s |= TShiftState.ssAlt;
            return s;
        }
        static readonly TShiftState[] ButtonShift = { TShiftState.ssLeft, TShiftState.ssRight, TShiftState.ssMiddle };

        void DoMouseDown(TWMMouse Message, TMouseButton Button, TShiftState Shift)
        {
            Borland.Vcl.Controls.Unit.Mouse.CursorPos = ClientToScreen(new TPoint(Message.XPos, Message.YPos));
            if (!MouseCapture) MouseCapture = true;
            if (Button == TMouseButton.mbLeft && (Shift & TShiftState.ssDouble) == 0) FClicked = true;
            MouseDown(Button, KeysToShiftState(Message.Keys) | ButtonShift[(int)Button] | Shift, Message.XPos, Message.YPos);
        }
        void DoMouseUp(TWMMouse Message, TMouseButton Button)
        {
            if (MouseCapture) MouseCapture = false;
            if (Button == TMouseButton.mbLeft && FClicked)
            {
                FClicked = false;
                if (Borland.Vcl.Types.Unit.PtInRect(ClientRect, new TPoint(Message.XPos, Message.YPos))) Click();
            }
            MouseUp(Button, KeysToShiftState(Message.Keys), Message.XPos, Message.YPos);
        }

        /// <summary>The control the mouse is over: moving onto another sends CM_MOUSELEAVE to the old one, CM_MOUSEENTER to the new.</summary>
        internal static TControl MouseControl;
        /// <summary>The mouse moved: the application shows the hint on its next ProcessMessages.</summary>
        internal static bool HintPending;
        [MessageMethod(M.WM_MOUSEMOVE)]
        protected internal virtual void WMMouseMove(ref TWMMouse Message)
        {
            Borland.Vcl.Controls.Unit.Mouse.CursorPos = ClientToScreen(new TPoint(Message.XPos, Message.YPos));
            HintPending = true;
            if (MouseControl != this && CaptureControl == null)
            {
                TControl old = MouseControl;
                MouseControl = this;
                old?.Perform(Unit.CM_MOUSELEAVE, 0, 0);
                Perform(Unit.CM_MOUSEENTER, 0, 0);
            }
            MouseMove(KeysToShiftState(Message.Keys), Message.XPos, Message.YPos);
        }
        [MessageMethod(M.WM_LBUTTONDOWN)]
        protected internal virtual void WMLButtonDown(ref TWMMouse Message)
        {
            DoMouseDown(Message, TMouseButton.mbLeft, 0);
            if (DragMode == TDragMode.dmAutomatic && (ComponentState & TComponentState.csDesigning) == 0) BeginDrag(false);
        }
        [MessageMethod(M.WM_RBUTTONDOWN)]
        protected internal virtual void WMRButtonDown(ref TWMMouse Message) => DoMouseDown(Message, TMouseButton.mbRight, 0);
        [MessageMethod(M.WM_MBUTTONDOWN)]
        protected internal virtual void WMMButtonDown(ref TWMMouse Message) => DoMouseDown(Message, TMouseButton.mbMiddle, 0);
        [MessageMethod(M.WM_LBUTTONDBLCLK)]
        protected internal virtual void WMLButtonDblClk(ref TWMMouse Message)
        {
            DblClick();
            DoMouseDown(Message, TMouseButton.mbLeft, TShiftState.ssDouble);
        }
        [MessageMethod(M.WM_RBUTTONDBLCLK)]
        protected internal virtual void WMRButtonDblClk(ref TWMMouse Message) => DoMouseDown(Message, TMouseButton.mbRight, TShiftState.ssDouble);
        [MessageMethod(M.WM_MBUTTONDBLCLK)]
        protected internal virtual void WMMButtonDblClk(ref TWMMouse Message) => DoMouseDown(Message, TMouseButton.mbMiddle, TShiftState.ssDouble);
        [MessageMethod(M.WM_LBUTTONUP)]
        protected internal virtual void WMLButtonUp(ref TWMMouse Message) => DoMouseUp(Message, TMouseButton.mbLeft);
        /// <summary>The default handler runs first (context menu), then MouseUp.</summary>
        [MessageMethod(M.WM_RBUTTONUP)]
        protected internal virtual void WMRButtonUp(ref TWMMouse Message)
        {
            object o = Message;
            DefaultHandler(ref o);
            DoMouseUp(Message, TMouseButton.mbRight);
        }
        [MessageMethod(M.WM_MBUTTONUP)]
        protected internal virtual void WMMButtonUp(ref TWMMouse Message) => DoMouseUp(Message, TMouseButton.mbMiddle);
        [MessageMethod(M.WM_MOUSEWHEEL)]
        protected internal virtual void WMMouseWheel(ref TWMMouseWheel Message)
        {
            if (DoMouseWheel(KeysToShiftState(Message.Keys), Message.WheelDelta, new TPoint(Message.XPos, Message.YPos))) Message.Result = 1;
        }
        [MessageMethod(Unit.CM_FONTCHANGED)]
        protected internal virtual void CMFontChanged(ref TMessage Message) => Invalidate();
        [MessageMethod(Unit.CM_PARENTFONTCHANGED)]
        protected internal virtual void CMParentFontChanged(ref TCMParentFontChanged Message)
        {
            if (!FParentFont) return;
            TFont src = Message.WParam != 0 ? Message.Font : FParent?.Font;
            if (src != null) TakeParentFont(src);
        }

        /// <summary>Tells the form's active control that Sender takes over (CM_CANCELMODE).</summary>
        protected internal void SendCancelMode(TControl Sender)
        {
            TControl c = this;
            while (c.FParent != null) c = c.FParent;
            if (c is Borland.Vcl.Forms.TCustomForm f) f.SendCancelMode(Sender);
        }

        // ---- painting ----
        public virtual void Invalidate()
        {
            if ((ComponentState & TComponentState.csDestroying) != 0) return;
            FInvalid = true;
            if (this is TWinControl w) TWinControl.MarkInvalid(w); else FParent?.Invalidate();
        }
        public virtual void Update() => FParent?.Update();
        public virtual void Repaint() { Invalidate(); Update(); }

        // ---- stored specifiers ----
        protected bool stored_Anchors() => Anchors != (TAnchors.akLeft | TAnchors.akTop);
        protected bool stored_Color() => !FParentColor;
        protected bool stored_Enabled() => !FEnabled;
        protected bool stored_Font() => !FParentFont;
        protected bool stored_Hint() => FHint.Length > 0;
        protected bool stored_ShowHint() => !FParentShowHint;
        protected bool stored_Visible() => !FVisible;

        internal void InheritFromParent()
        {
            if (FParent == null) return;
            if (FParentFont) TakeParentFont(FParent.Font);
            if (FParentColor) FColor = FParent.Color;
            if (FParentShowHint) FShowHint = FParent.ShowHint;
        }

        public override void Destroy()
        {
            if ((ComponentState & TComponentState.csDestroying) != 0) return;
            base.Destroy();
            if (CaptureControl == this) CaptureControl = null;
            if (MouseControl == this) MouseControl = null;
            if (DragControl == this) DragControl = null;
            if (DragTarget == this) DragTarget = null;
            FParent?.RemoveControl(this);
        }
    }

    /// <summary>Finds [MessageMethod] handlers (most derived first) and calls them with the message wrapped in the parameter's class.</summary>
    internal static class MessageDispatcher
    {
        static readonly Dictionary<(Type, int), MethodInfo> Cache = new Dictionary<(Type, int), MethodInfo>();

        internal static MethodInfo Find(Type T, int Msg)
        {
            lock (Cache)
            {
                if (Cache.TryGetValue((T, Msg), out MethodInfo found)) return found;
                MethodInfo result = null;
                for (Type t = T; t != null && result == null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        MessageMethodAttribute a = m.GetCustomAttribute<MessageMethodAttribute>(false);
                        if (a != null && a.Message == Msg && m.GetParameters().Length == 1) { result = m; break; }
                    }
                Cache[(T, Msg)] = result;
                return result;
            }
        }

        internal static bool Dispatch(object Target, TMessage Message)
        {
            MethodInfo m = Find(Target.GetType(), Message.Msg);
            if (m == null) return false;
            Type p = m.GetParameters()[0].ParameterType;
            if (p.IsByRef) p = p.GetElementType();
            TMessage arg = Message;
            if (!p.IsInstanceOfType(Message))
            {
                ConstructorInfo ctor = p.GetConstructor(new[] { typeof(TMessage) });
                arg = ctor != null ? (TMessage)ctor.Invoke(new object[] { Message }) : new TMessage(Message);
            }
            object[] args = { arg };
            try { m.Invoke(Target, args); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            if (arg != Message) { Message.WParam = arg.WParam; Message.LParam = arg.LParam; Message.Result = arg.Result; }
            return true;
        }
    }

    public class TWinControl : TControl
    {
        static readonly Dictionary<uint, TWinControl> Windows = new Dictionary<uint, TWinControl>();
        static readonly List<TWinControl> InvalidWindows = new List<TWinControl>();
        static uint NextHandle = 0x10000;
        readonly List<TControl> FControls = new List<TControl>();
        uint FHandle;
        bool FAligning;

        public TWinControl(Component AOwner) : base(AOwner) { }

        // ---- handle ----
        /// <summary>The window handle number; reading it creates the window (and its parents').</summary>
        public uint Handle { get { HandleNeeded(); return FHandle; } }
        public bool HandleAllocated() => FHandle != 0;
        internal static TWinControl FindControl(uint Handle)
        {
            lock (Windows) return Windows.TryGetValue(Handle, out TWinControl c) ? c : null;
        }
        /// <summary>GWL_STYLE of the window, from CreateParams.</summary>
        protected internal int WindowStyle { get; set; }

        public void HandleNeeded()
        {
            if (FHandle != 0) return;
            FParent?.HandleNeeded();
            CreateHandle();
        }
        protected internal void CreateHandle()
        {
            if (FHandle != 0) return;
            CreateWnd();
            foreach (TControl c in FControls.ToArray())
                if (c is TWinControl w && w.Visible) w.CreateHandle();
            Perform(M.WM_SIZE, 0, (ClientWidth & 0xFFFF) | (ClientHeight << 16));
        }
        protected virtual void CreateParams(ref TCreateParams Params)
        {
            Params.Caption = Text;
            Params.Style = (FParent != null ? 0x40000000 : 0) | (Visible ? 0x10000000 : 0);
            Params.X = Left; Params.Y = Top; Params.Width = Width; Params.Height = Height;
            Params.WndParent = FParent != null && FParent.HandleAllocated() ? FParent.FHandle : 0;
            Params.WinClassName = GetType().Name;
        }
        protected virtual void CreateWnd()
        {
            TCreateParams P = new TCreateParams();
            CreateParams(ref P);
            WindowStyle = P.Style;
            lock (Windows) { FHandle = NextHandle++; Windows[FHandle] = this; }
        }
        protected virtual void DestroyWnd()
        {
            lock (Windows) Windows.Remove(FHandle);
            lock (InvalidWindows) InvalidWindows.Remove(this);
            W.ForgetWindow(FHandle);
            FHandle = 0;
        }
        protected internal void DestroyHandle()
        {
            if (FHandle == 0) return;
            foreach (TControl c in FControls.ToArray()) (c as TWinControl)?.DestroyHandle();
            DestroyWnd();
        }
        protected internal void RecreateWnd()
        {
            if (FHandle == 0) return;
            DestroyHandle();
            CreateHandle();
        }

        // ---- children ----
        public int ControlCount => FControls.Count;
        public TControl get_Controls(int Index) => FControls[Index];
        public void InsertControl(TControl AControl)
        {
            FControls.Add(AControl);
            AControl.FParent = this;
            AControl.InheritFromParent();
            if (AControl is TWinControl w && w.Visible && FHandle != 0) w.CreateHandle();
            if (AControl.Align != TAlign.alNone) Realign();
            AControl.Invalidate();
        }
        public void RemoveControl(TControl AControl)
        {
            if (!FControls.Remove(AControl)) return;
            if (AControl is TWinControl w) w.DestroyHandle();
            AControl.FParent = null;
            if (AControl.Align != TAlign.alNone) Realign();
            Invalidate();
        }

        // ---- alignment ----
        public void Realign()
        {
            TRect R = ClientRect;
            AlignControls(null, ref R);
        }
        /// <summary>Lays aligned children out: top, bottom, left, right, then client fills the rest.</summary>
        protected virtual void AlignControls(TControl AControl, ref TRect Rect)
        {
            if (FAligning) return;
            FAligning = true;
            try
            {
                foreach (TAlign a in new[] { TAlign.alTop, TAlign.alBottom, TAlign.alLeft, TAlign.alRight, TAlign.alClient })
                    foreach (TControl c in FControls)
                    {
                        if (c.Align != a || !c.Visible) continue;
                        int w = Math.Max(0, Rect.Right - Rect.Left), h = Math.Max(0, Rect.Bottom - Rect.Top);
                        switch (a)
                        {
                            case TAlign.alTop: c.SetBounds(Rect.Left, Rect.Top, w, c.Height); Rect.Top += c.Height; break;
                            case TAlign.alBottom: c.SetBounds(Rect.Left, Rect.Bottom - c.Height, w, c.Height); Rect.Bottom -= c.Height; break;
                            case TAlign.alLeft: c.SetBounds(Rect.Left, Rect.Top, c.Width, h); Rect.Left += c.Width; break;
                            case TAlign.alRight: c.SetBounds(Rect.Right - c.Width, Rect.Top, c.Width, h); Rect.Right -= c.Width; break;
                            default: c.SetBounds(Rect.Left, Rect.Top, w, h); break;
                        }
                    }
            }
            finally { FAligning = false; }
        }
        /// <summary>Once loaded, children anchored right (bottom) follow a size change by DW (DH): moved, or stretched when also
        /// anchored left (top).</summary>
        internal void ApplyAnchors(int DW, int DH)
        {
            if ((ComponentState & TComponentState.csLoading) != 0) return;
            foreach (TControl c in FControls.ToArray())
            {
                TAnchors a = c.Anchors;
                if (c.Align != TAlign.alNone || (a & (TAnchors.akRight | TAnchors.akBottom)) == 0) continue;
                int l = c.Left, t = c.Top, w = c.Width, h = c.Height;
                if ((a & TAnchors.akRight) != 0) { if ((a & TAnchors.akLeft) != 0) w += DW; else l += DW; }
                if ((a & TAnchors.akBottom) != 0) { if ((a & TAnchors.akTop) != 0) h += DH; else t += DH; }
                c.SetBounds(l, t, w, h);
            }
        }
        /// <summary>The control under screen point P: the showing form holding it (the active form first, else the newest), then
        /// its visible children from the top down.</summary>
        internal static TControl ControlAtScreen(TPoint P)
        {
            TWinControl w = Borland.Vcl.Forms.Unit.Screen.ActiveForm;
            if (w == null || !w.Showing || !Borland.Vcl.Types.Unit.PtInRect(w.BoundsRect, P))
            {
                w = null;
                lock (Windows)
                    foreach (TWinControl f in Windows.Values)
                        if (f is Borland.Vcl.Forms.TCustomForm && f.FParent == null && f.Showing && Borland.Vcl.Types.Unit.PtInRect(f.BoundsRect, P)
                            && (w == null || f.FHandle > w.FHandle)) w = f;
            }
            TControl result = w;
            while (w != null)
            {
                TPoint q = w.ScreenToClient(P);
                TControl child = null;
                for (int i = w.FControls.Count - 1; i >= 0 && child == null; i--)
                    if (w.FControls[i].Visible && Borland.Vcl.Types.Unit.PtInRect(w.FControls[i].BoundsRect, q)) child = w.FControls[i];
                if (child == null) break;
                result = child;
                w = child as TWinControl;
            }
            return result;
        }
        internal override void SizeChanged()
        {
            if (FHandle != 0) Perform(M.WM_SIZE, 0, (ClientWidth & 0xFFFF) | (ClientHeight << 16));
            else { Realign(); Resize(); }
        }
        [MessageMethod(M.WM_SIZE)]
        protected internal virtual void WMSize(ref TWMSize Message) { Realign(); Resize(); }

        internal override void ColorChanged()
        {
            base.ColorChanged();
            foreach (TControl c in FControls) if (c.ParentColor) c.ParentColor = true;
        }
        [MessageMethod(Unit.CM_FONTCHANGED)]
        protected internal override void CMFontChanged(ref TMessage Message)
        {
            base.CMFontChanged(ref Message);
            foreach (TControl c in FControls.ToArray()) c.Perform(new TCMParentFontChanged());
        }

        // ---- properties ----
        public bool Ctl3D { get; set; } = true;
        public bool ParentCtl3D { get; set; } = true;
        public TImeMode ImeMode { get; set; } = TImeMode.imDontCare;
        [TImeName] public string ImeName { get; set; } = "";
        public TTabOrder TabOrder { get; set; } = (TTabOrder)(-1);
        public bool TabStop { get; set; }
        public bool DoubleBuffered { get; set; }
        public int HelpContext { get; set; }
        public TNotifyEvent OnEnter { get; set; }
        public TNotifyEvent OnExit { get; set; }
        public TKeyEvent OnKeyDown { get; set; }
        public TKeyPressEvent OnKeyPress { get; set; }
        public TKeyEvent OnKeyUp { get; set; }
        /// <summary>
        /// Always false in this stub. In VCL the answer depends on SysLocale.MiddleEast and the
        /// control's BiDiMode.
        /// </summary>
        public virtual bool UseRightToLeftScrollBar() => false;
        /// <summary>
        /// Empty in this stub: the IME composition window is never moved. VCL positions it for the
        /// given font and point.
        /// </summary>
        protected void SetImeCompositionWindow(TFont Font, int XPos, int YPos) { }

        // ---- focus ----
        public virtual bool CanFocus()
        {
            for (TControl c = this; c != null; c = c.FParent)
                if (!c.Visible || !c.Enabled) return false;
            return true;
        }
        public virtual bool Focused() => FHandle != 0 && W.GetFocus() == FHandle;
        public virtual void SetFocus()
        {
            Borland.Vcl.Forms.TCustomForm f = Borland.Vcl.Forms.Unit.GetParentForm(this);
            if (f != null && f != this) f.FocusControl(this);
            else W.SetFocus(Handle);
        }
        [MessageMethod(Unit.CM_ENTER)]
        protected internal virtual void CMEnter(ref TMessage Message) => DoEnter();
        [MessageMethod(Unit.CM_EXIT)]
        protected internal virtual void CMExit(ref TMessage Message) => DoExit();
        protected internal virtual void DoEnter() => OnEnter?.Invoke(this);
        protected internal virtual void DoExit() => OnExit?.Invoke(this);
        [MessageMethod(M.WM_SETFOCUS)]
        protected internal virtual void WMSetFocus(ref TWMSetFocus Message) { }
        [MessageMethod(M.WM_KILLFOCUS)]
        protected internal virtual void WMKillFocus(ref TWMKillFocus Message) { }

        protected internal override void WndProc(ref TMessage Message)
        {
            if (Message.Msg == M.WM_SETFOCUS)
            {
                Borland.Vcl.Forms.TCustomForm f = Borland.Vcl.Forms.Unit.GetParentForm(this);
                if (f != null && f != this) f.SetFocusedControl(this);
            }
            base.WndProc(ref Message);
        }

        // ---- keyboard ----
        protected internal virtual void KeyDown(ref ushort Key, TShiftState Shift) => OnKeyDown?.Invoke(this, ref Key, Shift);
        protected internal virtual void KeyUp(ref ushort Key, TShiftState Shift) => OnKeyUp?.Invoke(this, ref Key, Shift);
        protected internal virtual void KeyPress(ref char Key) => OnKeyPress?.Invoke(this, ref Key);

        Borland.Vcl.Forms.TCustomForm PreviewForm()
        {
            Borland.Vcl.Forms.TCustomForm f = Borland.Vcl.Forms.Unit.GetParentForm(this);
            return f != null && f != this && f.KeyPreview ? f : null;
        }
        [MessageMethod(M.WM_KEYDOWN)]
        protected internal virtual void WMKeyDown(ref TWMKey Message)
        {
            ushort key = Message.CharCode;
            TShiftState shift = Borland.Vcl.Forms.Unit.KeyDataToShiftState(Message.KeyData);
            PreviewForm()?.KeyDown(ref key, shift);
            if (key != 0) KeyDown(ref key, shift);
            Message.CharCode = key;
            if (key == 0) Message.Result = 1;
        }
        [MessageMethod(M.WM_SYSKEYDOWN)]
        protected internal virtual void WMSysKeyDown(ref TWMKey Message) => WMKeyDown(ref Message);
        [MessageMethod(M.WM_KEYUP)]
        protected internal virtual void WMKeyUp(ref TWMKey Message)
        {
            ushort key = Message.CharCode;
            TShiftState shift = Borland.Vcl.Forms.Unit.KeyDataToShiftState(Message.KeyData);
            PreviewForm()?.KeyUp(ref key, shift);
            if (key != 0) KeyUp(ref key, shift);
            Message.CharCode = key;
        }
        [MessageMethod(M.WM_SYSKEYUP)]
        protected internal virtual void WMSysKeyUp(ref TWMKey Message) => WMKeyUp(ref Message);
        [MessageMethod(M.WM_CHAR)]
        protected internal virtual void WMChar(ref TWMKey Message)
        {
            char ch = (char)Message.CharCode;
            PreviewForm()?.KeyPress(ref ch);
            if (ch != '\0') KeyPress(ref ch);
            Message.CharCode = ch;
            if (ch == '\0') Message.Result = 1;
        }

        // ---- painting ----
        internal static void MarkInvalid(TWinControl Control) { lock (InvalidWindows) if (!InvalidWindows.Contains(Control)) InvalidWindows.Add(Control); }
        /// <summary>Paints every invalid window that is showing (Application.ProcessMessages does this when the queue is empty).</summary>
        internal static void PaintInvalidWindows()
        {
            TWinControl[] list;
            lock (InvalidWindows) { list = InvalidWindows.ToArray(); InvalidWindows.Clear(); }
            foreach (TWinControl c in list)
                if (c.FInvalid && c.FHandle != 0 && c.Showing) c.Perform(M.WM_PAINT, 0, 0);
        }
        /// <summary>Paints this window now if it is invalid, then its invalid child windows.</summary>
        public override void Update()
        {
            if (FInvalid && FHandle != 0 && Showing) Perform(M.WM_PAINT, 0, 0);
            foreach (TControl c in FControls.ToArray()) if (c is TWinControl w) w.Update();
        }
        /// <summary>Repaints this window and every child window.</summary>
        public override void Repaint()
        {
            InvalidateAll(this);
            Update();
        }
        static void InvalidateAll(TWinControl W)
        {
            W.Invalidate();
            foreach (TControl c in W.FControls) if (c is TWinControl w) InvalidateAll(w);
        }

        [MessageMethod(M.WM_PAINT)]
        protected internal virtual void WMPaint(ref TWMPaint Message) => PaintHandler(ref Message);
        protected internal void PaintHandler(ref TWMPaint Message)
        {
            FInvalid = false;
            uint DC = Message.DC != 0 ? Message.DC : W.GetDC(FHandle);
            PaintWindow(DC);
            foreach (TControl c in FControls.ToArray())
                if (c is TGraphicControl g && g.Visible) { g.FInvalid = false; g.Paint(); }
        }
        protected internal virtual void PaintWindow(uint DC) { }

        public override void Destroy()
        {
            if ((ComponentState & TComponentState.csDestroying) != 0) return;
            base.Destroy();
            foreach (TControl c in FControls.ToArray()) c.Free();
            DestroyHandle();
        }
    }

    public class TCustomControl : TWinControl
    {
        readonly TCanvas FCanvas = new TCanvas();
        public TCustomControl(Component AOwner) : base(AOwner) { }
        public TCanvas Canvas => FCanvas;
        protected internal virtual void Paint() { }
        /// <summary>Paints on the canvas (drawing on the DC is recorded on it).</summary>
        protected internal override void PaintWindow(uint DC)
        {
            uint own = FCanvas.Handle;
            if (DC != 0 && DC != own) FCanvas.Handle = DC;
            FCanvas.Lock();
            try { Paint(); }
            finally { FCanvas.Unlock(); if (FCanvas.Handle != own) FCanvas.Handle = own; }
        }
    }

    public class TGraphicControl : TControl
    {
        readonly TCanvas FCanvas = new TCanvas();
        public TGraphicControl(Component AOwner) : base(AOwner) { }
        public TCanvas Canvas => FCanvas;
        protected internal virtual void Paint() { }
    }

    /// <summary>A hint window: ActivateHint shows the text at the rectangle (recorded as Caption and bounds).</summary>
    public class THintWindow : TCustomControl
    {
        public THintWindow(Component AOwner) : base(AOwner) { Visible = false; Color = TColor.clInfoBk; }
        public virtual void ActivateHint(TRect Rect, string AHint)
        {
            Caption = AHint;
            BoundsRect = Rect;
            Visible = true;
        }
        public virtual void ActivateHintData(TRect Rect, string AHint, object AData) => ActivateHint(Rect, AHint);
        public virtual TRect CalcHintRect(int MaxWidth, string AHint, object AData)
        {
            int w = Math.Min(Canvas.TextWidth(AHint) + 6, MaxWidth > 0 ? MaxWidth : int.MaxValue);
            return new TRect(0, 0, w, Canvas.TextHeight(AHint) + 2);
        }
        protected internal override void Paint()
        {
            Canvas.Font.Color = TColor.clInfoText;
            Canvas.TextRect(ClientRect, 2, 1, Caption);
        }
        public class MetaTHintWindow : TComponentClass
        {
            public static new MetaTHintWindow Instance = new MetaTHintWindow();
            public MetaTHintWindow()
            {
                FInstanceTypeHandle = typeof(THintWindow).TypeHandle;
                FClassParent = TComponentClass.Instance;
            }
        }
    }

    public class EInvalidOperation : Exception { public EInvalidOperation(string Msg) : base(Msg) { } }

    public static class Unit
    {
        static Unit() { }
        public const int CM_BASE = 0xB000;
        public const int CM_ENABLEDCHANGED = CM_BASE + 3, CM_FONTCHANGED = 45065, CM_VISIBLECHANGED = CM_BASE + 11,
            CM_TEXTCHANGED = CM_BASE + 18, CM_MOUSEENTER = CM_BASE + 19, CM_MOUSELEAVE = CM_BASE + 20, CM_DESIGNHITTEST = 45084,
            CM_BIDIMODECHANGED = 45116, CM_HINTSHOW = CM_BASE + 48, CM_CANCELMODE = 45316, CM_PARENTFONTCHANGED = 45320, CM_ENTER = 45330, CM_EXIT = 45331;
        public const TCursor crDefault = TCursor.crDefault, crArrow = TCursor.crArrow, crHourGlass = TCursor.crHourGlass, crDrag = TCursor.crDrag,
            crNoDrop = TCursor.crNoDrop, crHSplit = TCursor.crHSplit, crVSplit = TCursor.crVSplit, crMultiDrag = TCursor.crMultiDrag;
        public const int mrNone = 0, mrOk = 1, mrCancel = 2, mrAbort = 3, mrRetry = 4, mrIgnore = 5, mrYes = 6, mrNo = 7, mrAll = 8,
            mrNoToAll = 9, mrYesToAll = 10;

        public static TMouse Mouse = new TMouse();

        /// <summary>Swaps left and right justification (for right-to-left reading).</summary>
        public static void ChangeBiDiModeAlignment(ref TAlignment Alignment)
        {
            if (Alignment == TAlignment.taLeftJustify) Alignment = TAlignment.taRightJustify;
            else if (Alignment == TAlignment.taRightJustify) Alignment = TAlignment.taLeftJustify;
        }
        /// <summary>
        /// Empty in this stub: the window's IME state never changes. VCL opens, closes or switches
        /// the IME for the window by Mode.
        /// </summary>
        public static void SetImeMode(uint hWnd, TImeMode Mode) { }
        /// <summary>
        /// Empty in this stub: no input method is selected. VCL activates the keyboard layout with
        /// this IME name.
        /// </summary>
        public static void SetImeName(string Name) { }
    }
}
