// Stand-in for the VCL.NET unit Borland.Vcl.Themes: theme services with themes switched off (ThemesEnabled is false).
using Borland.Vcl.Types;

namespace Borland.Vcl.Themes
{
    public enum TThemedElement { teButton, teComboBox, teHeader, teScrollBar, teTab }
    public enum TThemedButton
    {
        tbButtonDontCare, tbButtonRoot, tbPushButtonNormal, tbPushButtonHot, tbPushButtonPressed, tbPushButtonDisabled, tbPushButtonDefaulted,
        tbCheckBoxUncheckedNormal, tbCheckBoxUncheckedHot, tbCheckBoxUncheckedPressed, tbCheckBoxUncheckedDisabled,
        tbCheckBoxCheckedNormal, tbCheckBoxCheckedHot, tbCheckBoxCheckedPressed, tbCheckBoxCheckedDisabled,
        tbCheckBoxMixedNormal, tbCheckBoxMixedHot, tbCheckBoxMixedPressed, tbCheckBoxMixedDisabled
    }
    public enum TThemedComboBox { tcComboBoxDontCare, tcComboBoxRoot, tcDropDownButtonNormal, tcDropDownButtonHot, tcDropDownButtonPressed, tcDropDownButtonDisabled }
    public enum TThemedHeader
    {
        thHeaderDontCare, thHeaderRoot, thHeaderItemNormal, thHeaderItemHot, thHeaderItemPressed,
        thHeaderItemLeftNormal, thHeaderItemLeftHot, thHeaderItemLeftPressed, thHeaderItemRightNormal, thHeaderItemRightHot, thHeaderItemRightPressed,
        thHeaderSortArrowSortedUp, thHeaderSortArrowSortedDown
    }
    public enum TThemedScrollBar
    {
        tsScrollBarDontCare, tsScrollBarRoot, tsArrowBtnUpNormal, tsArrowBtnUpHot, tsArrowBtnUpPressed, tsArrowBtnUpDisabled,
        tsArrowBtnDownNormal, tsArrowBtnDownHot, tsArrowBtnDownPressed, tsArrowBtnDownDisabled,
        tsArrowBtnLeftNormal, tsArrowBtnLeftHot, tsArrowBtnLeftPressed, tsArrowBtnLeftDisabled,
        tsArrowBtnRightNormal, tsArrowBtnRightHot, tsArrowBtnRightPressed, tsArrowBtnRightDisabled
    }
    public enum TThemedTab { ttTabDontCare, ttTabRoot, ttTabItemNormal, ttTabItemHot, ttTabItemSelected, ttTabItemDisabled, ttTabItemFocused }

    public struct TThemedElementDetails
    {
        public TThemedElement Element;
        public int Part, State;
    }

    public class TThemeServices
    {
        public bool ThemesEnabled => false;
        /// <summary>
        /// Part is always 0 here and State is the enum value's ordinal, while the VCL maps each
        /// value to its own theme part and state.
        /// </summary>
        static TThemedElementDetails Details(TThemedElement E, int Value) => new TThemedElementDetails { Element = E, State = Value };
        public TThemedElementDetails GetElementDetails(TThemedButton Detail) => Details(TThemedElement.teButton, (int)Detail);
        public TThemedElementDetails GetElementDetails(TThemedComboBox Detail) => Details(TThemedElement.teComboBox, (int)Detail);
        public TThemedElementDetails GetElementDetails(TThemedHeader Detail) => Details(TThemedElement.teHeader, (int)Detail);
        public TThemedElementDetails GetElementDetails(TThemedScrollBar Detail) => Details(TThemedElement.teScrollBar, (int)Detail);
        public TThemedElementDetails GetElementDetails(TThemedTab Detail) => Details(TThemedElement.teTab, (int)Detail);
        /// <summary>Themes are off: nothing is drawn.</summary>
        public void DrawElement(uint DC, TThemedElementDetails Details, TRect R) { }
    }

    public static class Unit
    {
        static readonly TThemeServices Services = new TThemeServices();
        public static TThemeServices ThemeServices() => Services;
        static Unit() { }
    }
}
