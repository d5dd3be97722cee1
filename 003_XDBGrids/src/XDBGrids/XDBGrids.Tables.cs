// The unit's typed constants (lookup tables indexed by the grid's enums) and the Win32 values the
// in-place editor names.

namespace XDBGrids
{
    using Borland.Vcl.Graphics;
    using Borland.Vcl.Themes;
    using Borland.Vcl.Forms;

    /// <summary>
    /// Delphi's "class of TXColumn"; it only names the alias of a TXColumn meta parameter.
    /// </summary>
    public class TXColumnClass
    {
    }

    internal enum TActiveControl
    {
        acUpdateData = 0,
    }

    /// <summary>
    /// HotButtons hbAuto by FixedStyle: every style has its own raised look (DrawFixedFrame).
    /// </summary>
    internal static class GridDefaults
    {
        internal static readonly THotButtons[] AutoHotButtons = { THotButtons.hbRaised, THotButtons.hbRaised, THotButtons.hbRaised, THotButtons.hbRaised, THotButtons.hbRaised, THotButtons.hbRaised };
    }

    /// <summary>
    /// Themed title elements by state: 0 normal, 1 pressed, 2 hot, 3 disabled.
    /// </summary>
    internal static class FixedThemeElements
    {
        internal static readonly TThemedHeader[] Default = { TThemedHeader.thHeaderItemNormal, TThemedHeader.thHeaderItemPressed, TThemedHeader.thHeaderItemHot, TThemedHeader.thHeaderItemNormal };
        internal static readonly TThemedButton[] Buttons = { TThemedButton.tbPushButtonNormal, TThemedButton.tbPushButtonPressed, TThemedButton.tbPushButtonHot, TThemedButton.tbPushButtonDisabled };
        internal static readonly TThemedTab[] Tabs = { TThemedTab.ttTabItemNormal, TThemedTab.ttTabItemSelected, TThemedTab.ttTabItemHot, TThemedTab.ttTabItemDisabled };
    }

    /// <summary>
    /// Themed expand buttons by state (as above); the arrows point right [state, 0] or left
    /// [state, 1], the second index being right-to-left xor expanded.
    /// </summary>
    internal static class ExpandButtonElements
    {
        internal static readonly TThemedComboBox[] ThemedDropDown = { TThemedComboBox.tcDropDownButtonNormal, TThemedComboBox.tcDropDownButtonPressed, TThemedComboBox.tcDropDownButtonHot, TThemedComboBox.tcDropDownButtonDisabled };
        internal static readonly TThemedScrollBar[,] ThemedArrows = {
            { TThemedScrollBar.tsArrowBtnRightNormal, TThemedScrollBar.tsArrowBtnLeftNormal },
            { TThemedScrollBar.tsArrowBtnRightPressed, TThemedScrollBar.tsArrowBtnLeftPressed },
            { TThemedScrollBar.tsArrowBtnRightHot, TThemedScrollBar.tsArrowBtnLeftHot },
            { TThemedScrollBar.tsArrowBtnRightDisabled, TThemedScrollBar.tsArrowBtnLeftDisabled } };
    }

    /// <summary>
    /// The colour of the outer bottom-right edge each FixedStyle draws (DrawFixedFrame): plain
    /// black lines for fsDefault, the dark shadow for fsSoft, the button shadow for the others.
    /// </summary>
    internal static class FixedStyleColors
    {
        internal static readonly TColor[] Colors = { TColor.clBlack, TColor.cl3DDkShadow, TColor.clBtnShadow, TColor.clBtnShadow, TColor.clBtnShadow, TColor.clBtnShadow };
    }

    /// <summary>
    /// MarkerStyle msAuto and msAutoGray by FixedStyle.
    /// </summary>
    internal static class MarkerStyleTable
    {
        internal static readonly TMarkerStyle[] AutoMarkerStyle = { TMarkerStyle.msDefault, TMarkerStyle.msSoft, TMarkerStyle.msRaisedDark, TMarkerStyle.msFlat, TMarkerStyle.msRaisedMild, TMarkerStyle.msMild };
        internal static readonly TMarkerStyle[] AutoGrayMarkerStyle = { TMarkerStyle.msRaisedGray, TMarkerStyle.msRaisedGray, TMarkerStyle.msRaisedGray, TMarkerStyle.msGray, TMarkerStyle.msRaisedGray, TMarkerStyle.msGray };
    }

    /// <summary>
    /// CheckBoxStyle cbAuto and cbAutoGray by FixedStyle.
    /// </summary>
    internal static class CheckBoxDefaults
    {
        internal static readonly TCheckBoxStyle[] AutoCheckBoxes = { TCheckBoxStyle.cbDefault, TCheckBoxStyle.cbSoft, TCheckBoxStyle.cbLoweredDark, TCheckBoxStyle.cbFlat, TCheckBoxStyle.cbLoweredMild, TCheckBoxStyle.cbMild };
        internal static readonly TCheckBoxStyle[] AutoGrayCheckBoxes = { TCheckBoxStyle.cbLoweredGray, TCheckBoxStyle.cbLoweredGray, TCheckBoxStyle.cbLoweredGray, TCheckBoxStyle.cbGray, TCheckBoxStyle.cbLoweredGray, TCheckBoxStyle.cbGray };
    }

    /// <summary>
    /// Themed check boxes by state (as above) and image index: unchecked, checked, grayed, once
    /// for each CheckBoxKind.
    /// </summary>
    internal static class ThemedCheckBoxes
    {
        private static readonly TThemedButton[] N = { TThemedButton.tbCheckBoxUncheckedNormal, TThemedButton.tbCheckBoxCheckedNormal, TThemedButton.tbCheckBoxMixedNormal };
        private static readonly TThemedButton[] P = { TThemedButton.tbCheckBoxUncheckedPressed, TThemedButton.tbCheckBoxCheckedPressed, TThemedButton.tbCheckBoxMixedPressed };
        private static readonly TThemedButton[] H = { TThemedButton.tbCheckBoxUncheckedHot, TThemedButton.tbCheckBoxCheckedHot, TThemedButton.tbCheckBoxMixedHot };
        private static readonly TThemedButton[] D = { TThemedButton.tbCheckBoxUncheckedDisabled, TThemedButton.tbCheckBoxCheckedDisabled, TThemedButton.tbCheckBoxMixedDisabled };
        internal static readonly TThemedButton[,] Elements = {
            { N[0], N[1], N[2], N[0], N[1], N[2], N[0], N[1], N[2] },
            { P[0], P[1], P[2], P[0], P[1], P[2], P[0], P[1], P[2] },
            { H[0], H[1], H[2], H[0], H[1], H[2], H[0], H[1], H[2] },
            { D[0], D[1], D[2], D[0], D[1], D[2], D[0], D[1], D[2] } };
    }

    /// <summary>
    /// Where the current column moves when expanding [1] or collapsing [0] hides it: expanding
    /// goes on to the first child, collapsing back towards the master column.
    /// </summary>
    internal static class ExpandMoves
    {
        internal static readonly int[] Direction = { -1, 1 };
    }

    public partial class TXScrollProp
    {
        /// <summary>
        /// The scroll bar style by FixedStyle: regular for the 3D styles, flat for the flat ones.
        /// </summary>
        internal static class StyleDefaults
        {
            internal static readonly TScrollBarStyle[] DefaultStyle = { TScrollBarStyle.ssRegular, TScrollBarStyle.ssRegular, TScrollBarStyle.ssRegular, TScrollBarStyle.ssFlat, TScrollBarStyle.ssFlat, TScrollBarStyle.ssHotTrack };
        }

        /// <summary>
        /// The flat scroll bar mode by scroll bar style: regular 0, flat 2, hot track (encarta) 1.
        /// </summary>
        internal static class FlatSBModes
        {
            internal static readonly int[] Styles = { 0, 2, 1 };
        }
    }

    internal partial class TXInplaceEditList
    {
        /// <summary>
        /// Themed editor buttons by state (as above): the drop-down button and the ellipsis face.
        /// </summary>
        internal static class d
        {
            internal static readonly TThemedComboBox[] DropDown = { TThemedComboBox.tcDropDownButtonNormal, TThemedComboBox.tcDropDownButtonPressed, TThemedComboBox.tcDropDownButtonHot, TThemedComboBox.tcDropDownButtonDisabled };
            internal static readonly TThemedButton[] ThumbBtn = { TThemedButton.tbPushButtonNormal, TThemedButton.tbPushButtonPressed, TThemedButton.tbPushButtonHot, TThemedButton.tbPushButtonDisabled };
        }
    }

    /// <summary>
    /// Win32 values under the names the in-place editor uses.
    /// </summary>
    internal static class Consts
    {
        internal const int Wm_KillFocus = 0x8, Wm_SetText = 0xC, Wm_Paint = 0xF, Wm_CancelMode = 0x1F, Wm_SetCursor = 0x20;
        internal const int Wm_KeyDown = 0x100, Wm_Char = 0x102, Wm_SysKeyDown = 0x104, Wm_Lbuttondown = 0x201, Wm_LButtonDblClk = 0x203;
        internal const int Em_SetRectNp = 0xB4, Em_SetMargins = 0xD3;
        internal const int Vk_Return = 0xD, Vk_Escape = 0x1B, Vk_Up = 0x26, Vk_Down = 0x28, Vk_F2 = 0x71;
        internal const int Swp_Nosize = 0x1, Swp_Nomove = 0x2, Swp_Nozorder = 0x4, Swp_Noactivate = 0x10, Swp_Showwindow = 0x40, Swp_Hidewindow = 0x80;
        internal const int Dfc_Scroll = 3, Dfcs_ScrollComboBox = 0x5, Dfcs_Inactive = 0x100, Dfcs_Pushed = 0x200, Dfcs_Flat = 0x4000;
        internal const int Bdr_RaisedInner = 0x4, Bdr_SunkenInner = 0x8, Edge_Raised = 0x5, Bf_Rect = 0xF, Bf_Middle = 0x800, Bf_Flat = 0x4000;
        internal const int SPI_GetWorkArea = 0x30, Sm_CxVScroll = 2, Klf_Activate = 1, Idc_Arrow = 32512, Blackness = 0x42;
    }

    /// <summary>
    /// The VCL control messages the in-place editor handles.
    /// </summary>
    internal static class CM
    {
        internal const int Mouseenter = Borland.Vcl.Controls.Unit.CM_MOUSEENTER, Mouseleave = Borland.Vcl.Controls.Unit.CM_MOUSELEAVE;
    }
}
