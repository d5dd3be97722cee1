/*
 * An in-place cell editor for a TXCustomDBGrid that adds a button at the right edge of the cell,
 * or the left edge in right-to-left layout, beside the normal text box. UpdateContents asks the
 * grid for the current cell's edit style, and that style decides everything else. Pick-list cells
 * fill a lazily created popup list through OnGetPickListItems and show it below or above the
 * editor. Ellipsis and drop-down cells raise OnEditButtonClick instead. The mouse, key and
 * cancel-mode handlers all share FListVisible, FTracking, FPressed and FMouseInControl, and
 * PaintWindow reads them to draw the button in its current state.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.Grids;
using Borland.Vcl.Forms;
using Borland.Vcl.Messages;
using Borland.Vcl.StdCtrls;
using Borland.Vcl.Types;
using Borland.Delphi.System;

namespace XDBGrids
{
    internal partial class TXInplaceEditList : TInplaceEdit
    {
        /// <summary>
        /// Width in pixels of the button area; ButtonRect, BoundsChanged and the ellipsis dot size
        /// all derive from it.
        /// </summary>
        internal int FButtonWidth;
        /// <summary>
        /// Backing field for PickList, created on first use by GetPickList and kept for the
        /// editor's lifetime.
        /// </summary>
        internal TCustomListBox FPickList;
        /// <summary>
        /// The popup shown by DropDown; UpdateContents sets it to the pick list only for esPickList
        /// cells and leaves it null otherwise.
        /// </summary>
        internal TWinControl FActiveList;
        internal TXEditStyle FEditStyle;
        internal int FDropDownRows;
        /// <summary>
        /// True while the popup is shown; set by DropDown and cleared by CloseUp.
        /// </summary>
        internal bool FListVisible;
        /// <summary>
        /// True between a button press in MouseDown and StopTracking, while the editor holds mouse
        /// capture.
        /// </summary>
        internal bool FTracking;
        /// <summary>
        /// Drawn pressed state of the button, changed only by TrackButton.
        /// </summary>
        internal bool FPressed;
        /// <summary>
        /// Set once the pick list has items for the current cell; UpdateContents clears it so the
        /// next cell asks for items again.
        /// </summary>
        internal bool FPickListLoaded;
        internal TOnGetPickListItems FOnGetPickListItems;
        internal TNotifyEvent FOnEditButtonClick;
        /// <summary>
        /// Hover flag that decides the hot look of the button when themed or in flat scroll mode.
        /// </summary>
        internal bool FMouseInControl;

        /// <summary>
        /// Creates the popup list on first access, parents it to this editor, hides it and routes
        /// its mouse-up to ListMouseUp, so a release inside the list accepts the item.
        /// </summary>
        internal TCustomListBox GetPickList()
        {
            if (FPickList == null)
            {
                TXPopupListBox p = new TXPopupListBox(this);
                p.Grid = Grid as TXCustomDBGrid;
                p.Visible = false;
                p.Parent = this;
                p.OnMouseUp = ListMouseUp;
                p.IntegralHeight = true;
                p.ItemHeight = 11;
                FPickList = p;
            }
            return FPickList;
        }

        /// <summary>
        /// Another control entering cancel mode closes the list without accepting. Senders that are
        /// this editor, the active list, a child of that list, or null leave it open.
        /// </summary>
        [MessageMethod(Borland.Vcl.Controls.Unit.CM_CANCELMODE)]
        public virtual void CMCancelMode(ref TCMCancelMode Message)
        {
            if (!(Message.Sender == this) && (Message.Sender != ActiveList) &&
              (Message.Sender != null) && !(Message.Sender.Parent == ActiveList))
                CloseUp(false);
        }

        /// <summary>
        /// Ends any button drag and releases capture before the base handling runs.
        /// </summary>
        [MessageMethod(Borland.Vcl.Messages.Unit.WM_CANCELMODE)]
        public virtual void WMCancelMode(ref TWMNoParams Message)
        {
            StopTracking();
            base.WMCancelMode(ref Message);
        }

        /// <summary>
        /// On far-east locales the IME settings are reset. The default keyboard layout is activated
        /// only when the window getting focus, carried in WParam, is not the grid. In every case,
        /// losing focus closes the list without accepting.
        /// </summary>
        [MessageMethod(Borland.Vcl.Messages.Unit.WM_KILLFOCUS)]
        public virtual void WMKillFocus(ref TWMKillFocus Message)
        {
            if (!Borland.Vcl.SysUtils.Unit.SysLocale.FarEast)
                base.WMKillFocus(ref Message);
            else
            {
                ImeName = Borland.Vcl.Forms.Unit.Screen.DefaultIme;
                ImeMode = TImeMode.imDontCare;
                base.WMKillFocus(ref Message);
                if (Message.OriginalMessage.WParam != (int)Grid.Handle)
                    Borland.Vcl.Windows.Unit.ActivateKeyboardLayout(Borland.Vcl.Forms.Unit.Screen.DefaultKbLayout, Consts.Klf_Activate);
            }
            CloseUp(false);
        }

        /// <summary>
        /// A double-click on the button is swallowed here, so only text-area double-clicks reach
        /// the base edit.
        /// </summary>
        [MessageMethod(Borland.Vcl.Messages.Unit.WM_LBUTTONDBLCLK)]
        public virtual void WMLButtonDblClk(ref TWMMouse Message)
        {
            if ((EditStyle == TXEditStyle.esSimple) || !OverButton(Borland.Vcl.Types.Unit.Point(Message.XPos, Message.YPos)))
                base.WMLButtonDblClk(ref Message);
        }

        /// <summary>
        /// Routes painting through PaintHandler, which lets PaintWindow below draw the button
        /// before the edit content.
        /// </summary>
        [MessageMethod(Borland.Vcl.Messages.Unit.WM_PAINT)]
        public virtual void WMPaint(ref TWMPaint Message)
        {
            PaintHandler(ref Message);
        }

        /// <summary>
        /// Shows the arrow cursor over the button of non-simple styles; elsewhere the default
        /// cursor handling applies.
        /// </summary>
        [MessageMethod(Borland.Vcl.Messages.Unit.WM_SETCURSOR)]
        public virtual void WMSetCursor(ref TWMSetCursor Message)
        {
            TPoint P;
            Borland.Vcl.Windows.Unit.GetCursorPos(out P);
            P = ScreenToClient(P);
            if ((EditStyle != TXEditStyle.esSimple) && OverButton(P))
                Borland.Vcl.Windows.Unit.SetCursor(Borland.Vcl.Windows.Unit.LoadCursor(0, Consts.Idc_Arrow));
            else
                base.WMSetCursor(ref Message);
        }

        /// <summary>
        /// Repaints only when the hover flag really changes, which avoids a redraw on every
        /// repeated enter message.
        /// </summary>
        [MessageMethod(Borland.Vcl.Controls.Unit.CM_MOUSEENTER)]
        public virtual void CMMouseEnter(ref TMessage Message)
        {
            base.CMMouseEnter(ref Message);
            if (!FMouseInControl)
            {
                FMouseInControl = true;
                Invalidate();
            }
        }

        [MessageMethod(Borland.Vcl.Controls.Unit.CM_MOUSELEAVE)]
        public virtual void CMMouseLeave(ref TMessage Message)
        {
            base.CMMouseLeave(ref Message);
            if (FMouseInControl)
            {
                FMouseInControl = false;
                Invalidate();
            }
        }

        /// <summary>
        /// Shrinks the edit's formatting rectangle so typed text never runs under the button. Take
        /// Width 100 and ButtonWidth 17: left-to-right gives 2..81, and right-to-left gives 17..98.
        /// The rectangle is copied into unmanaged memory because EM_SETRECTNP takes a pointer in
        /// lParam, and it is freed in finally even if the send fails.
        /// </summary>
        protected internal override void BoundsChanged()
        {
            TRect R;
            Borland.Vcl.Windows.Unit.SetRect(out R, 2, 2, Width - 2, Height);
            if (EditStyle != TXEditStyle.esSimple)
                if (!Grid.UseRightToLeftAlignment())
                    R.Right = R.Right - ButtonWidth;
                else
                    R.Left = R.Left + (ButtonWidth - 2);
            IntPtr RectPointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TRect)));
            try
            {
                Marshal.StructureToPtr(R, RectPointer, false);
                Borland.Vcl.Windows.Unit.SendMessage(this.Handle, Consts.Em_SetRectNp, 0, unchecked((int)RectPointer.ToInt64()));
            }
            finally
            {
                Marshal.FreeHGlobal(RectPointer);
            }
            Borland.Vcl.Windows.Unit.SendMessage(Handle, Consts.Em_SetMargins, 0, 0);
            if (Borland.Vcl.SysUtils.Unit.SysLocale.FarEast)
                SetImeCompositionWindow(Font, R.Left, R.Top);
        }

        /// <summary>
        /// Button area in client coordinates. With Width 100 and ButtonWidth 17 it spans x 83..100,
        /// or 0..17 when right-to-left; the full height is used in both cases.
        /// </summary>
        protected internal TRect ButtonRect()
        {
            if (!Grid.UseRightToLeftAlignment())
                return Borland.Vcl.Types.Unit.Rect(this.Width - ButtonWidth, 0, this.Width, this.Height);
            else
                return Borland.Vcl.Types.Unit.Rect(0, 0, ButtonWidth, this.Height);
        }

        /// <summary>
        /// Acts only when the pick list is the open popup. Mouse capture is cancelled first, and
        /// the selected string is read before the list is hidden. With Accept, the text and the
        /// grid cell change only when that string differs from the current Text. With ItemIndex -1
        /// the value stays Unassigned and nothing is written.
        /// </summary>
        protected internal virtual void CloseUp(bool Accept)
        {
            if (ListVisible && (ActiveList == FPickList))
            {
                if (Borland.Vcl.Windows.Unit.GetCapture() != 0)
                {
                    Borland.Vcl.Windows.Unit.SendMessage(Borland.Vcl.Windows.Unit.GetCapture(), Borland.Vcl.Messages.Unit.WM_CANCELMODE, 0, 0);
                }
                object PickValue;
                if (PickList.ItemIndex != -1)
                    PickValue = PickList.Items.get_Strings(PickList.ItemIndex);
                else
                    PickValue = Borland.Vcl.Variants.Unit.Unassigned();

                // Hides the popup without activating or moving any window, so focus stays in the
                // editor.
                Borland.Vcl.Windows.Unit.SetWindowPos(ActiveList.Handle, 0, 0, 0, 0, 0,
                  Consts.Swp_Nozorder | Consts.Swp_Nosize | Consts.Swp_Nomove | Consts.Swp_Noactivate |
                  Consts.Swp_Hidewindow);

                FListVisible = false;
                Invalidate();

                if (Accept)
                    if (!Borland.Vcl.Variants.Unit.VarIsEmpty(PickValue) || Borland.Vcl.Variants.Unit.VarIsNull(PickValue))
                        if (Borland.Vcl.Variants.Unit.VarToStr(PickValue) != Text)
                        {
                            // Sets the editor text, marks it modified and then writes the same
                            // string into the grid's current cell; the grid therefore updates
                            // without waiting for the edit to end.
                            Perform(Borland.Vcl.Messages.Unit.WM_SETTEXT, 0, Borland.Vcl.Variants.Unit.VarToStr(PickValue));
                            Modified = true;
                            TXCustomDBGrid DBGrid = Grid as TXCustomDBGrid;
                            DBGrid.SetEditText(DBGrid.Col, DBGrid.Row, Borland.Vcl.Variants.Unit.VarToStr(PickValue));
                        }
            }
        }

        /// <summary>
        /// A grid OnDblClick handler takes precedence for every style. Otherwise a pick-list cell
        /// steps to the next item and wraps, while ellipsis and drop-down cells act as a button
        /// click.
        /// </summary>
        protected internal override void DblClick()
        {
            if ((EditStyle == TXEditStyle.esSimple) || ((Grid as TXCustomDBGrid).OnDblClick != null))
                base.DblClick();
            else
                if ((EditStyle == TXEditStyle.esPickList) && (ActiveList == PickList))
                {
                    DoGetPickListItems();
                    if (PickList.Items.Count > 0)
                    {
                        // Steps forward and wraps: with 3 items, index 2 becomes 3 and wraps to 0,
                        // and index -1 (no selection) becomes 0.
                        int I = PickList.ItemIndex + 1;
                        if (I >= PickList.Items.Count)
                            I = 0;
                        PickList.ItemIndex = I;
                        string S = PickList.Items.get_Strings(PickList.ItemIndex);
                        Perform(Borland.Vcl.Messages.Unit.WM_SETTEXT, 0, S);
                        Modified = true;
                        TXCustomDBGrid DBGrid = Grid as TXCustomDBGrid;
                        DBGrid.SetEditText(DBGrid.Col, DBGrid.Row, S);
                        SelectAll();
                    }
                }
                else
                    switch (EditStyle)
                    {
                        case TXEditStyle.esEllipsis:
                        case TXEditStyle.esDropDown:
                            DoEditButtonClick();
                            break;
                    }
        }

        /// <summary>
        /// Handles keys that open or close the pick list and sets Key to 0 when it uses one;
        /// WndProc then does not forward that key to the list.
        /// </summary>
        protected internal virtual void DoDropDownKeys(ref ushort Key, TShiftState Shift)
        {
            switch (Key)
            {
                case Consts.Vk_Down:
                case Consts.Vk_Up:
                    // Up and down toggle the list only with Alt held; plain arrows return with Key
                    // unchanged, so WndProc can pass them to an open list.
                    if ((Shift & TShiftState.ssAlt) == 0)
                        return;
                    if (ListVisible)
                        CloseUp(true);
                    else
                        DropDown();
                    Key = 0;
                    break;
                case Consts.Vk_Return:
                case Consts.Vk_Escape:
                    // The comparison with ssCtrl is exact: Ctrl+Return toggles the list only when
                    // no other modifier is held. Closing this way accepts the selection and calls
                    // KillMessage for WM_CHAR.
                    if ((Key == Consts.Vk_Return) && (Shift == TShiftState.ssCtrl))
                    {
                        if (!ListVisible)
                            DropDown();
                        else
                        {
                            CloseUp(true);
                            Unit.KillMessage(Handle, Borland.Vcl.Messages.Unit.WM_CHAR);
                        }
                        Key = 0;
                    }
                    else
                        if (ListVisible && ((Shift & TShiftState.ssAlt) == 0))
                        {
                            CloseUp(Key == Consts.Vk_Return);
                            Key = 0;
                        }
                    break;
                case Consts.Vk_F2:
                    // F2 with Alt or Ctrl is left alone; plain or shifted F2 toggles the list.
                    if ((Shift & (TShiftState.ssAlt | TShiftState.ssCtrl)) != 0)
                        return;
                    if (ListVisible)
                        CloseUp(true);
                    else
                        DropDown();
                    Key = 0;
                    break;
            }
        }

        /// <summary>
        /// Passes the grid, not this editor, as the sender to the handler.
        /// </summary>
        protected internal virtual void DoEditButtonClick()
        {
            if (FOnEditButtonClick != null)
                FOnEditButtonClick(Grid);
        }

        /// <summary>
        /// Asks for items at most once per cell. The loaded flag is set only when the list ends up
        /// non-empty, so an empty result makes the next drop-down ask again.
        /// </summary>
        protected internal virtual void DoGetPickListItems()
        {
            if (!PickListLoaded)
            {
                if (FOnGetPickListItems != null)
                    FOnGetPickListItems((Grid as TXCustomDBGrid).Col, (Grid as TXCustomDBGrid).Row, PickList.Items);
                FPickListLoaded = PickList.Items.Count > 0;
            }
        }

        /// <summary>
        /// Does nothing if the popup is already open. For the pick list it loads items, copies
        /// colour and font, and sizes height and width before the shared positioning step. The list
        /// is shown without taking activation, and focus goes back to the editor so keys keep
        /// arriving here.
        /// </summary>
        protected internal virtual void DropDown()
        {
            int J;
            int I;
            int Size;
            TPoint P;
            TRect WorkArea = default(TRect);
            if (!ListVisible)
            {
                if (ActiveList == FPickList)
                {
                    DoGetPickListItems();
                    (PickList as TXPopupListBox).Color = this.Color;
                    (PickList as TXPopupListBox).Font = this.Font;
                    // Height is capped at DropDownRows rows once there are that many items. With
                    // ItemHeight 11, DropDownRows 8 and 20 items the height is 8*11+4=92; with 3
                    // items it is 3*11+4=37.
                    if ((DropDownRows > 0) && (PickList.Items.Count >= DropDownRows))
                        PickList.Height = (DropDownRows * (PickList as TXPopupListBox).ItemHeight) + 4;
                    else
                        PickList.Height = (PickList.Items.Count * (PickList as TXPopupListBox).ItemHeight) + 4;
                    if (Text == "")
                        PickList.ItemIndex = -1;
                    else
                        PickList.ItemIndex = PickList.Items.IndexOf(Text);
                    // Widens the list to its widest item: width starts at the current client width
                    // and becomes the largest TextWidth+5 when that is bigger.
                    I = PickList.ClientWidth;
                    for (J = 0; J <= PickList.Items.Count - 1; J++)
                    {
                        Size = PickList.Canvas.TextWidth(PickList.Items.get_Strings(J)) + 5;
                        if (Size > I)
                            I = Size;
                    }
                    PickList.ClientWidth = I;
                }
                // Positions the list just under the editor, aligned at Left-1 in the parent
                // converted to screen coordinates. In right-to-left mode it is right-aligned with
                // the editor instead.
                P = Parent.ClientToScreen(Borland.Vcl.Types.Unit.Point(Left - 1, Top));
                if (ActiveList.UseRightToLeftAlignment())
                    P.X = P.X + Width + 2 - ActiveList.Width;
                J = P.Y + Height;
                Borland.Vcl.Windows.Unit.SystemParametersInfo(Consts.SPI_GetWorkArea, 0, ref WorkArea, 0);
                // First caps the list height at the work-area height. If the list does not fit
                // below, it goes above the editor when there is room, otherwise it is pushed up
                // against the bottom edge. Example: work area 0..768, J = 700+20 = 720, height 100
                // > 48, and 100 <= 700, so J = 720-20-100 = 600.
                ActiveList.Height = Unit.Min(ActiveList.Height, WorkArea.Bottom - WorkArea.Top);
                if (ActiveList.Height > (WorkArea.Bottom - J))
                    if (ActiveList.Height <= (J - Height - WorkArea.Top))
                        J = J - Height - ActiveList.Height;
                    else
                        J = WorkArea.Bottom - ActiveList.Height;

                Borland.Vcl.Windows.Unit.SetWindowPos(ActiveList.Handle, 0, P.X, J, 0, 0,
                  Consts.Swp_Noactivate | Consts.Swp_Nosize | Consts.Swp_Showwindow);
                FListVisible = true;
                Invalidate();
                Borland.Vcl.Windows.Unit.SetFocus(Handle);
            }
        }

        /// <summary>
        /// For ellipsis and drop-down styles, Ctrl+Return (exactly Ctrl) and F2 without Alt or Ctrl
        /// raise the button click and return without base handling. Pick-list keys are handled in
        /// WndProc instead.
        /// </summary>
        protected internal override void KeyDown(ref ushort Key, TShiftState Shift)
        {
            switch (EditStyle)
            {
                case TXEditStyle.esDropDown:
                case TXEditStyle.esEllipsis:
                    if ((Key == Consts.Vk_Return) && (Shift == TShiftState.ssCtrl) || (Key == Consts.Vk_F2) && ((Shift & (TShiftState.ssAlt | TShiftState.ssCtrl)) == 0))
                    {
                        Unit.KillMessage(Handle, Borland.Vcl.Messages.Unit.WM_CHAR);
                        DoEditButtonClick();
                        return;
                    }
                    else
                        base.KeyDown(ref Key, Shift);
                    break;
                default:
                    base.KeyDown(ref Key, Shift);
                    break;
            }
        }

        /// <summary>
        /// A left release inside the list's client area accepts the item under it; a release
        /// outside closes the list without a change.
        /// </summary>
        protected internal void ListMouseUp(object Sender, TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            if (Button == TMouseButton.mbLeft)
                CloseUp(Borland.Vcl.Types.Unit.PtInRect(ActiveList.ClientRect, Borland.Vcl.Types.Unit.Point(X, Y)));
        }

        /// <summary>
        /// A left press on the button closes an open list without accepting. Otherwise it captures
        /// the mouse, starts tracking and shows the button pressed, and it drops the list only when
        /// a list exists. The base handler runs in every case.
        /// </summary>
        protected internal override void MouseDown(TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            if ((Button == TMouseButton.mbLeft) && (EditStyle != TXEditStyle.esSimple) && OverButton(Borland.Vcl.Types.Unit.Point(X, Y)))
                if (ListVisible)
                    CloseUp(false);
                else
                {
                    MouseCapture = true;
                    FTracking = true;
                    TrackButton(X, Y);
                    if (ActiveList != null)
                        DropDown();
                }
            base.MouseDown(Button, Shift, X, Y);
        }

        /// <summary>
        /// While tracking with the list open, moving into the list ends the drag. A
        /// left-button-down is then sent to the list at the pointer's list coordinates, so dragging
        /// from the button into the list selects there; this path returns before the hover update
        /// and base handling.
        /// </summary>
        protected internal override void MouseMove(TShiftState Shift, int X, int Y)
        {
            if (FTracking)
            {
                TrackButton(X, Y);
                if (ListVisible)
                {
                    TPoint P = ActiveList.ScreenToClient(ClientToScreen(Borland.Vcl.Types.Unit.Point(X, Y)));
                    if (Borland.Vcl.Types.Unit.PtInRect(ActiveList.ClientRect, P))
                    {
                        StopTracking();
                        Borland.Vcl.Windows.Unit.SendMessage(ActiveList.Handle, Borland.Vcl.Messages.Unit.WM_LBUTTONDOWN, 0, Borland.Vcl.WinUtils.Unit.PointToLParam(P));
                        return;
                    }
                }
            }
            // Hover is tested against the button rectangle only, so moving over the text area
            // clears the hot state.
            if (!FMouseInControl && OverButton(Borland.Vcl.Types.Unit.Point(X, Y)))
            {
                FMouseInControl = true;
                Invalidate();
            }
            else if (FMouseInControl && !OverButton(Borland.Vcl.Types.Unit.Point(X, Y)))
            {
                FMouseInControl = false;
                Invalidate();
            }
            base.MouseMove(Shift, X, Y);
        }

        protected internal override void MouseUp(TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            // Pressed is read before StopTracking because StopTracking resets it. A click fires
            // only if the release happens while the button is still drawn pressed, and only for
            // ellipsis and drop-down styles.
            bool DoClick = Pressed;
            StopTracking();
            if (Button == TMouseButton.mbLeft)
                switch (EditStyle)
                {
                    case TXEditStyle.esEllipsis:
                    case TXEditStyle.esDropDown:
                        if (DoClick)
                            DoEditButtonClick();
                        break;
                }
            base.MouseUp(Button, Shift, X, Y);
        }

        protected internal bool OverButton(TPoint P)
        {
            return Borland.Vcl.Types.Unit.PtInRect(ButtonRect(), P);
        }

        /// <summary>
        /// Draws the button by one of three paths: themed, flat scroll mode, or regular frame
        /// controls. It then excludes the button rectangle from clipping so the base edit painting
        /// cannot draw over it.
        /// </summary>
        protected internal override void PaintWindow(uint DC)
        {
            if (EditStyle != TXEditStyle.esSimple)
            {
                int State;
                TXCustomDBGrid DBGrid = Grid as TXCustomDBGrid;
                TScrollBarStyle ScrollStyle;
                if (DBGrid.FlatSBMode)
                    ScrollStyle = DBGrid.ScrollProp.Style;
                else
                    ScrollStyle = TScrollBarStyle.ssRegular;
                TRect R = ButtonRect();
                int Flags = 0;
                int X, Y;
                if (EditStyle != TXEditStyle.esEllipsis)
                {
                    if ((EditStyle == TXEditStyle.esPickList) || (EditStyle == TXEditStyle.esDropDown))
                        if (DBGrid.IsGridThemed())
                        {
                            // Theme state index: 3 when a pick-list cell has no list, 1 when
                            // pressed, 2 when hovered, 0 otherwise. The order of the tests decides
                            // which state wins.
                            if ((EditStyle == TXEditStyle.esPickList) && (ActiveList == null))
                                State = 3;
                            else if (Pressed)
                                State = 1;
                            else if (FMouseInControl)
                                State = 2;
                            else
                                State = 0;
                            Borland.Vcl.Themes.Unit.ThemeServices().DrawElement(DC,
                              Borland.Vcl.Themes.Unit.ThemeServices().GetElementDetails(ButtonElements.DropDown[State]), R);
                        }
                        else if (ScrollStyle != TScrollBarStyle.ssRegular)
                        {
                            if ((EditStyle == TXEditStyle.esPickList) && (ActiveList == null))
                                Flags = Consts.Dfcs_Flat | Consts.Dfcs_Inactive;
                            else
                                Flags = Consts.Dfcs_Flat;
                            Borland.Vcl.Windows.Unit.DrawFrameControl(DC, ref R, Consts.Dfc_Scroll, (uint)(Flags | Consts.Dfcs_ScrollComboBox));
                        }
                        else
                        {
                            // In the regular style, Flags stays 0 when neither inactive nor
                            // pressed, which gives the plain combo-box arrow.
                            if ((EditStyle == TXEditStyle.esPickList) && (ActiveList == null))
                                Flags = Consts.Dfcs_Inactive;
                            else if (Pressed)
                                Flags = Consts.Dfcs_Flat | Consts.Dfcs_Pushed;
                            Borland.Vcl.Windows.Unit.DrawFrameControl(DC, ref R, Consts.Dfc_Scroll, (uint)(Flags | Consts.Dfcs_ScrollComboBox));
                        }
                }
                else
                {
                    // Ellipsis when themed: the drop-down element is drawn as the background, then
                    // the thumb element is drawn clipped 3 pixels inside it. SelectClipRgn with 0
                    // removes that clip before the dots are drawn.
                    if (DBGrid.IsGridThemed())
                    {
                        if (Pressed)
                            State = 1;
                        else if (FMouseInControl)
                            State = 2;
                        else
                            State = 0;
                        Borland.Vcl.Themes.Unit.ThemeServices().DrawElement(DC,
                          Borland.Vcl.Themes.Unit.ThemeServices().GetElementDetails(ButtonElements.DropDown[State]), R);
                        Borland.Vcl.Windows.Unit.IntersectClipRect(DC, R.Left + 3, R.Top + 3, R.Right - 3, R.Bottom - 3);
                        Borland.Vcl.Themes.Unit.ThemeServices().DrawElement(DC,
                          Borland.Vcl.Themes.Unit.ThemeServices().GetElementDetails(ButtonElements.ThumbBtn[State]), R);
                        Borland.Vcl.Windows.Unit.SelectClipRgn(DC, 0);
                        X = R.Left + ((R.Right - R.Left) >> 1) - 1;
                        Y = R.Top + ((R.Bottom - R.Top) >> 1) - 1;
                    }
                    else if (ScrollStyle != TScrollBarStyle.ssRegular)
                    {
                        Flags = Consts.Bf_Flat;
                        Borland.Vcl.Windows.Unit.DrawEdge(DC, ref R, Consts.Edge_Raised, (uint)(Consts.Bf_Rect | Consts.Bf_Middle | Flags));
                        X = R.Left + ((R.Right - R.Left) >> 1);
                        Y = R.Top + ((R.Bottom - R.Top) >> 1);
                    }
                    else
                    {
                        if (Pressed)
                            Flags = Consts.Bf_Flat;
                        Borland.Vcl.Windows.Unit.DrawEdge(DC, ref R, Consts.Edge_Raised, (uint)(Consts.Bf_Rect | Consts.Bf_Middle | Flags));
                        // In the regular style the dot centre shifts by one pixel right and down
                        // while pressed, in step with the flat pushed frame.
                        X = R.Left + ((R.Right - R.Left) >> 1) - 1 + (Pressed ? 1 : 0);
                        Y = R.Top + ((R.Bottom - R.Top) >> 1) - 1 + (Pressed ? 1 : 0);
                    }
                    // Three dots DotSize square, spaced 2*DotSize apart around the centre.
                    // ButtonWidth 17 gives DotSize 2 and dots at X-4, X and X+4; widths under 8
                    // give 0, which is raised to 1.
                    int DotSize = ButtonWidth >> 3;
                    if (DotSize == 0)
                        DotSize = 1;
                    Borland.Vcl.Windows.Unit.PatBlt(DC, X, Y, DotSize, DotSize, Consts.Blackness);
                    Borland.Vcl.Windows.Unit.PatBlt(DC, X - (DotSize << 1), Y, DotSize, DotSize, Consts.Blackness);
                    Borland.Vcl.Windows.Unit.PatBlt(DC, X + (DotSize << 1), Y, DotSize, DotSize, Consts.Blackness);
                }
                // In flat scroll mode an extra inner edge shows the pressed (sunken) or hovered
                // (raised) state over what was drawn above.
                if (ScrollStyle != TScrollBarStyle.ssRegular)
                    if (Pressed)
                        Borland.Vcl.Windows.Unit.DrawEdge(DC, ref R, Consts.Bdr_SunkenInner, Consts.Bf_Rect);
                    else if (FMouseInControl)
                        Borland.Vcl.Windows.Unit.DrawEdge(DC, ref R, Consts.Bdr_RaisedInner, Consts.Bf_Rect);
                Borland.Vcl.Windows.Unit.ExcludeClipRect(DC, R.Left, R.Top, R.Right, R.Bottom);
            }
            base.PaintWindow(DC);
        }

        /// <summary>
        /// TrackButton(-1,-1) passes a point outside the button rectangle, which clears Pressed and
        /// repaints before capture is released.
        /// </summary>
        protected internal void StopTracking()
        {
            if (FTracking)
            {
                TrackButton(-1, -1);
                FTracking = false;
                MouseCapture = false;
            }
        }

        /// <summary>
        /// Repaints only the button rectangle, and only when the pressed state flips, without
        /// erasing the background.
        /// </summary>
        protected internal void TrackButton(int X, int Y)
        {
            TRect R = ButtonRect();
            bool NewState = Borland.Vcl.Types.Unit.PtInRect(R, Borland.Vcl.Types.Unit.Point(X, Y));
            if (Pressed != NewState)
            {
                FPressed = NewState;
                Borland.Vcl.Windows.Unit.InvalidateRect(Handle, ref R, (LongBool)0);
            }
        }

        /// <summary>
        /// Runs for each cell the editor moves to: clears the list and the loaded flag, reads the
        /// cell's edit style from the grid, and gives only pick-list cells an active list, all
        /// before the base refreshes the text.
        /// </summary>
        protected internal override void UpdateContents()
        {
            ActiveList = null;
            PickListLoaded = false;
            TXCustomDBGrid DBGrid = Grid as TXCustomDBGrid;
            FEditStyle = DBGrid.GetEditStyle(DBGrid.Col, DBGrid.Row);
            if (EditStyle == TXEditStyle.esPickList)
                ActiveList = PickList;
            base.UpdateContents();
        }

        protected internal override void WndProc(ref TMessage Message)
        {
            // In pick-list style, key-down messages go through the drop-down key handling first
            // (a character code is no key code: 'q' is VK_F2); any key it did not use is sent
            // straight to the open list so arrows and typing move its selection.
            if ((Message.Msg == Borland.Vcl.Messages.Unit.WM_KEYDOWN) || (Message.Msg == Borland.Vcl.Messages.Unit.WM_SYSKEYDOWN) || (Message.Msg == Borland.Vcl.Messages.Unit.WM_CHAR))
            {
                if (EditStyle == TXEditStyle.esPickList)
                {
                    TWMKey Msg = new TWMKey(Message);
                    ushort Key = Msg.CharCode;
                    // Character messages skip the drop-down key handling, but they still reach the
                    // forwarding check below.
                    if (Message.Msg != Borland.Vcl.Messages.Unit.WM_CHAR)
                        DoDropDownKeys(ref Key, Borland.Vcl.Forms.Unit.KeyDataToShiftState(Msg.KeyData));
                    Msg.CharCode = Key;
                    if ((Msg.CharCode != 0) && ListVisible)
                    {
                        Borland.Vcl.Windows.Unit.SendMessage(ActiveList.Handle, (uint)Message.Msg, Message.WParam, Message.LParam);
                        return;
                    }
                }
            }
            base.WndProc(ref Message);
        }

        /// <summary>
        /// Button width starts at the system vertical scroll-bar width, and the style stays simple
        /// until UpdateContents reads it from the grid.
        /// </summary>
        public TXInplaceEditList(Component Owner) :
            base(Owner)
        {
            FButtonWidth = Borland.Vcl.Windows.Unit.GetSystemMetrics(Borland.Vcl.Windows.Unit.SM_CXVSCROLL);
            FEditStyle = TXEditStyle.esSimple;
        }

        public void RestoreContents()
        {
            // Resets the editor text, then pushes it back into the current cell.
            Reset();
            TXCustomDBGrid DBGrid = Grid as TXCustomDBGrid;
            DBGrid.SetEditText(DBGrid.Col, DBGrid.Row, Text);
        }

        /// <summary>
        /// Null except for pick-list cells; DropDown, CloseUp and the mouse handlers dereference it
        /// once a list is shown.
        /// </summary>
        [BrowsableAttribute(false)]
        public TWinControl ActiveList
        {
            get { return FActiveList; }
            set { FActiveList = value; }
        }

        [BrowsableAttribute(false)]
        public int ButtonWidth
        {
            get { return FButtonWidth; }
            set { FButtonWidth = value; }
        }

        [BrowsableAttribute(false)]
        public int DropDownRows
        {
            get { return FDropDownRows; }
            set { FDropDownRows = value; }
        }

        /// <summary>
        /// Read-only; it changes only through UpdateContents.
        /// </summary>
        [BrowsableAttribute(false)]
        public TXEditStyle EditStyle
        {
            get { return FEditStyle; }
        }

        [BrowsableAttribute(false)]
        public bool ListVisible
        {
            get { return FListVisible; }
            set { FListVisible = value; }
        }

        /// <summary>
        /// Creates the list on first read through GetPickList, so every access yields the same
        /// instance.
        /// </summary>
        [BrowsableAttribute(false)]
        public TCustomListBox PickList
        {
            get { return GetPickList(); }
        }

        [BrowsableAttribute(false)]
        public bool PickListLoaded
        {
            get { return FPickListLoaded; }
            set { FPickListLoaded = value; }
        }

        /// <summary>
        /// Read-only; it changes only through TrackButton.
        /// </summary>
        [BrowsableAttribute(false)]
        public bool Pressed
        {
            get { return FPressed; }
        }

        public TNotifyEvent get_OnEditButtonClick()
        {
            return FOnEditButtonClick;
        }

        public void set_OnEditButtonClick(TNotifyEvent Value)
        {
            FOnEditButtonClick = Value;
        }

        /// <summary>
        /// Holds one handler only: add replaces any earlier one, and remove clears it only when the
        /// same delegate is passed.
        /// </summary>
        [BrowsableAttribute(false)]
        public event TNotifyEvent OnEditButtonClick
        {
            add { set_OnEditButtonClick(value); }
            remove
            {
                if (get_OnEditButtonClick() == value)
                    set_OnEditButtonClick(null);
            }
        }

        public TOnGetPickListItems get_OnGetPickListItems()
        {
            return FOnGetPickListItems;
        }

        public void set_OnGetPickListItems(TOnGetPickListItems Value)
        {
            FOnGetPickListItems = Value;
        }

        /// <summary>
        /// Holds one handler only: add replaces any earlier one, and remove clears it only when the
        /// same delegate is passed.
        /// </summary>
        [BrowsableAttribute(false)]
        public event TOnGetPickListItems OnGetPickListItems
        {
            add { set_OnGetPickListItems(value); }
            remove
            {
                if (get_OnGetPickListItems() == value)
                    set_OnGetPickListItems(null);
            }
        }

    }
}
