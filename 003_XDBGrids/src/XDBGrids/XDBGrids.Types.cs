using System;

namespace XDBGrids
{

    using Borland.Vcl.Db;

    using Borland.Vcl.Grids;

    using Borland.Vcl.Graphics;

    using Borland.Vcl.Controls;

    using Borland.Vcl.Classes;

    using Borland.Vcl.Types;

    /// <summary>
    /// This groups the values that fixed-cell drawing passes between steps, so they are carried
    /// together instead of as many separate parameters.
    /// </summary>
    internal struct DrawFixedCellContext
    {

        internal bool IsThemed;
        internal int ARow;
        internal int ACol;
        internal bool FirstRow;
        internal TGridDrawState AState;
        internal bool BR_Shift;
        internal int BR_Flags;
        internal int TL_Flags;
        internal TRect ARect;
        internal bool FixFrame;
        internal byte FrameOffs;
    }

    /// <summary>
    /// This holds one image placement: the target rectangle, the offsets, the alignment and the
    /// TImageDraw mode.
    /// </summary>
    internal struct DrawImageContext {

        internal TImageDraw ImageDraw;
        internal TRect ARect;
        internal int ImageOffsetX;
        internal int ImageOffsetY;
        internal TPicture Picture;
        internal TAlignment Alignment;
        internal TVAlignment VAlignment;
    }

    internal struct ShiftStateContext
    {

        internal TShiftState Shift;
    }

    internal struct BitmapResourceContext
    {

        internal TBitmap Bmp;
        internal System.Reflection.Assembly BaseAssembly;
    }

    /// <summary>
    /// Each bit here is 1 shifted left by the ordinal of the matching TColumnValue member, so
    /// cvImeName (ordinal 10) is 1 &lt;&lt; 10 = 1024. Adding a TColumnValue member means adding
    /// the next power of two here and in TColumnValues, and keeping both in the same order.
    /// </summary>
    [System.FlagsAttribute()]
    [System.SerializableAttribute()]
    [Borland.Delphi.System.TSetElementTypeAttribute(typeof(XDBGrids.TColumnValue))]
    public enum TColumnValueSet : ushort
    {

        cvColor = 1,
        cvWidth = 2,
        cvFont = 4,
        cvAlignment = 8,
        cvReadOnly = 16,
        cvTitleColor = 32,
        cvTitleCaption = 64,
        cvTitleAlignment = 128,
        cvTitleFont = 256,
        cvImeMode = 512,
        cvImeName = 1024,
    }

    /// <summary>
    /// Heights is an array reference, so copying this struct still shares the same array.
    /// </summary>
    internal struct RowHeightsContext
    {

        internal int[] Heights;
    }

    /// <summary>
    /// HintInfo is a copy-by-value field, so changes made to a copy of this struct do not reach the
    /// original.
    /// </summary>
    internal struct HintInfoContext
    {

        internal bool Continue;
        internal THintInfo HintInfo;
    }

    /// <summary>
    /// BoldDay is by ref, so the handler sets it to mark the given date bold.
    /// </summary>
    public delegate void TCalcBoldDaysEvent(object Sender, Borland.Delphi.System.TDateTime Date, ref bool BoldDay);

    /// <summary>
    /// The handler writes the chosen image number back through Index.
    /// </summary>
    public delegate void TCalcImageIndexEvent(object Sender, XDBGrids.TXColumn Column, ref int Index);

    /// <summary>
    /// HintStr is by ref, so the handler can replace or clear the hint text for the cell kind given
    /// in HintCell.
    /// </summary>
    public delegate void TCellHintEvent(object Sender, XDBGrids.TXColumn Column, int Index, XDBGrids.THintCell HintCell, ref string HintStr);

    public enum TCheckBoxKind : byte
    {

        ckCheck = 0,
        ckCross = 1,
        cbBox = 2,
    }

    public enum TCheckBoxStyle : byte
    {

        cbAuto = 0,
        cbAutoGray = 1,
        cbDefault = 2,
        cbSoft = 3,
        cbLoweredDark = 4,
        cbLoweredGray = 5,
        cbLoweredMild = 6,
        cbFlat = 7,
        cbGray = 8,
        cbMild = 9,
    }

    public enum TCheckBoxToggle : byte
    {

        ctCustomToggle = 0,
        ctKeyPressOnly = 1,
        ctOnCellClick = 2,
        ctSelectClick = 3,
    }

    /// <summary>
    /// Text is by ref, so the handler rewrites it. TextKind says whether the text is for editing,
    /// display or a report.
    /// </summary>
    public delegate void TColGetTextEvent(XDBGrids.TXColumn Column, ref string Text, XDBGrids.TTextKind TextKind);

    public delegate void TColSetTextEvent(XDBGrids.TXColumn Column, ref string Text);

    /// <summary>
    /// Setting Accept to false through the ref parameter lets the handler refuse the move from
    /// FromIndex to ToIndex.
    /// </summary>
    public delegate void TColumnMovingEvent(object Sender, int FromIndex, int ToIndex, ref bool Accept);

    public delegate void TColumnScrollEvent(object Sender, int LeftIndex);

    public enum TColumnValue : byte
    {

        cvColor = 0,
        cvWidth = 1,
        cvFont = 2,
        cvAlignment = 3,
        cvReadOnly = 4,
        cvTitleColor = 5,
        cvTitleCaption = 6,
        cvTitleAlignment = 7,
        cvTitleFont = 8,
        cvImeMode = 9,
        cvImeName = 10,
    }

    /// <summary>
    /// This carries the same bit layout as TColumnValueSet, so the two convert by a plain cast. A
    /// change to one has to be made to the other.
    /// </summary>
    [System.FlagsAttribute()]
    [System.SerializableAttribute()]
    [Borland.Delphi.System.TSetElementTypeAttribute(typeof(XDBGrids.TColumnValue))]
    public enum TColumnValues : ushort
    {

        cvColor = 1,
        cvWidth = 2,
        cvFont = 4,
        cvAlignment = 8,
        cvReadOnly = 16,
        cvTitleColor = 32,
        cvTitleCaption = 64,
        cvTitleAlignment = 128,
        cvTitleFont = 256,
        cvImeMode = 512,
        cvImeName = 1024,
    }

    public delegate void TDBGridClickEvent(XDBGrids.TXColumn Column);

    public enum TDBGridColumnsState : byte
    {

        csDefault = 0,
        csCustomized = 1,
    }

    public enum TDialogOption : byte
    {

        doShowColumn = 0,
        doItemEnabled = 1,
    }

    /// <summary>
    /// Bit = 1 &lt;&lt; TDialogOption ordinal, so doItemEnabled (1) becomes 2.
    /// </summary>
    [System.FlagsAttribute()]
    [System.SerializableAttribute()]
    [Borland.Delphi.System.TSetElementTypeAttribute(typeof(XDBGrids.TDialogOption))]
    public enum TDialogOptions : byte
    {

        doShowColumn = 1,
        doItemEnabled = 2,
    }

    public delegate void TDrawColumnCellEvent(object Sender, TRect Rect, int DataCol, XDBGrids.TXColumn Column, TGridDrawState State);

    public delegate void TDrawDataCellEvent(object Sender, TRect Rect, TField Field, TGridDrawState State);

    public enum TFixedStyle : byte
    {

        fsDefault = 0,
        fsSoft = 1,
        fsNice = 2,
        fsFlat = 3,
        fsFine = 4,
        fsMild = 5,
    }

    public enum TFixedTheme : byte
    {

        ftNone = 0,
        ftDefault = 1,
        ftButtons = 2,
        ftTabs = 3,
    }

    public enum TFocusRect : byte
    {

        frAuto = 0,
        frDefault = 1,
        frGray = 2,
        frMild = 3,
        frNone = 4,
    }

    public delegate void THeaderClickEvent(XDBGrids.TXColumn Column, int Index);

    /// <summary>
    /// This tells a hint handler which region of the grid the pointer is over.
    /// </summary>
    public enum THintCell : byte
    {

        hcTitle = 0,
        hcHeader = 1,
        hcFiller = 2,
        hcEditor = 3,
        hcData = 4,
        hcIndicator = 5,
    }

    public enum THotButtons : byte
    {

        hbAuto = 0,
        hbNone = 1,
        hbBump = 2,
        hbTile = 3,
        hbLowered = 4,
        hbRaised = 5,
    }

    public enum TImageDraw : byte
    {

        idAlignment = 0,
        idOpposite = 1,
        idCenter = 2,
        idScaled = 3,
        idStretch = 4,
        idTileCell = 5,
        idTileGrid = 6,
        idTileCol = 7,
        idTileRow = 8,
    }

    public enum TListBorder : byte
    {

        lbAuto = 0,
        lbDefault = 1,
        lbGray = 2,
        lbMild = 3,
    }

    public enum TMarker : byte
    {

        tmNone = 0,
        tmAscend = 1,
        tmDescend = 2,
    }

    public enum TMarkerStyle : byte
    {

        msAuto = 0,
        msAutoGray = 1,
        msDefault = 2,
        msSoft = 3,
        msRaisedDark = 4,
        msRaisedGray = 5,
        msRaisedMild = 6,
        msLoweredDark = 7,
        msLoweredGray = 8,
        msLoweredMild = 9,
        msFlat = 10,
        msGray = 11,
        msMild = 12,
    }

    public enum TMarkerTransparent : byte
    {

        mtAuto = 0,
        mtFalse = 1,
        mtTrue = 2,
    }

    internal delegate void TOnGetPickListItems(int ACol, int ARow, TStrings Items);

    /// <summary>
    /// Color and Image are passed by ref so the handler can replace the colour or picture used for
    /// this cell. Font is an object, so changes to it happen in place.
    /// </summary>
    public delegate void TPaintColumnCellEvent(object Sender, TRect Rect, int DataCol, XDBGrids.TXColumn Column, bool Highlight, XDBGrids.TSelections Selections, ref TColor Color, TFont Font, ref MarshalByRefObject Image);

    public delegate void TRowSelectEvent(object Sender, XDBGrids.TSelectAction Action);

    public enum TSelectAction : byte
    {

        saUnselect = 0,
        saSelect = 1,
        saClear = 2,
        saDelete = 3,
        saRefresh = 4,
    }

    public enum TSelection : byte
    {

        slCellSelected = 0,
        slRowSelected = 1,
        slMultiSelected = 2,
        slCellFixed = 3,
        slRowStriped = 4,
    }

    /// <summary>
    /// Bit = 1 &lt;&lt; TSelection ordinal, for example slRowStriped (4) becomes 16. Several flags
    /// can be set at once, such as a selected cell in a striped row.
    /// </summary>
    [System.FlagsAttribute()]
    [System.SerializableAttribute()]
    [Borland.Delphi.System.TSetElementTypeAttribute(typeof(XDBGrids.TSelection))]
    public enum TSelections : byte
    {

        slCellSelected = 1,
        slRowSelected = 2,
        slMultiSelected = 4,
        slCellFixed = 8,
        slRowStriped = 16,
    }

    public enum TTextKind : byte
    {

        tkEdit = 0,
        tkDisplay = 1,
        tkReport = 2,
    }

    public enum TToolTipsWidth : byte
    {

        ttAutoWidth = 0,
        ttFixedWidth = 1,
    }

    public enum TVAlignment : byte
    {

        tvTopJustify = 0,
        tvBottomJustify = 1,
        tvCenter = 2,
    }

    public enum TVisualStyle : byte
    {

        vsCustom = 0,
        vsDefault = 1,
        vsStandard = 2,
        vsXPStyle = 3,
    }

    public enum TXColumnButtonStyle : byte
    {

        cbsAuto = 0,
        cbsEllipsis = 1,
        cbsNone = 2,
        cbsDropDown = 3,
        cbsDropDownMenu = 4,
        cbsCalendar = 5,
        cbsCalculator = 6,
    }

    public enum TXColumnExpandStyle : byte
    {

        cesAuto = 0,
        cesNone = 1,
        cesDropDown = 2,
        cesDropDownMenu = 3,
    }

    /// <summary>
    /// Ordinals must stay in step with the bit values in TXDBGridOptions, where bit = 1 &lt;&lt;
    /// ordinal. Reordering members here silently changes which flag a stored set selects.
    /// </summary>
    public enum TXDBGridOption : byte
    {

        dgEditing = 0,
        dgAlwaysShowEditor = 1,
        dgTitles = 2,
        dgIndicator = 3,
        dgColumnResize = 4,
        dgColLines = 5,
        dgRowLines = 6,
        dgTabs = 7,
        dgRowSelect = 8,
        dgAlwaysShowSelection = 9,
        dgConfirmDelete = 10,
        dgCancelOnExit = 11,
        dgMultiSelect = 12,
        dgExtendedSelect = 13,
        dgInternalSelect = 14,
        dgRowResize = 15,
        dgRowScroll = 16,
        dgHotButtons = 17,
        dgTitleButtons = 18,
        dgTitleHeaders = 19,
        dgTitleWidthOff = 20,
        dgAllowDeleteOff = 21,
        dgAllowInsertOff = 22,
        dgAutoUnselectOff = 23,
        dgIndicatorMarkOff = 24,
        dgMarkerAutoAlign = 25,
        dgMarkerAutoSwitch = 26,
        dgMarkerAutoToggle = 27,
        dgMarkerAscendOnly = 28,
        dgForceSequence = 29,
        dgThumbTracking = 30,
        dgRightMoving = 31,
    }

    /// <summary>
    /// The underlying type is uint because TXDBGridOption has 32 members and dgRightMoving (ordinal
    /// 31) needs bit 2147483648, which does not fit in int. The set is now full, so a 33rd option
    /// would need a wider type.
    /// </summary>
    [System.FlagsAttribute()]
    [System.SerializableAttribute()]
    [Borland.Delphi.System.TSetElementTypeAttribute(typeof(XDBGrids.TXDBGridOption))]
    public enum TXDBGridOptions : uint
    {

        dgEditing = 1u,
        dgAlwaysShowEditor = 2u,
        dgTitles = 4u,
        dgIndicator = 8u,
        dgColumnResize = 16u,
        dgColLines = 32u,
        dgRowLines = 64u,
        dgTabs = 128u,
        dgRowSelect = 256u,
        dgAlwaysShowSelection = 512u,
        dgConfirmDelete = 1024u,
        dgCancelOnExit = 2048u,
        dgMultiSelect = 4096u,
        dgExtendedSelect = 8192u,
        dgInternalSelect = 16384u,
        dgRowResize = 32768u,
        dgRowScroll = 65536u,
        dgHotButtons = 131072u,
        dgTitleButtons = 262144u,
        dgTitleHeaders = 524288u,
        dgTitleWidthOff = 1048576u,
        dgAllowDeleteOff = 2097152u,
        dgAllowInsertOff = 4194304u,
        dgAutoUnselectOff = 8388608u,
        dgIndicatorMarkOff = 16777216u,
        dgMarkerAutoAlign = 33554432u,
        dgMarkerAutoSwitch = 67108864u,
        dgMarkerAutoToggle = 134217728u,
        dgMarkerAscendOnly = 268435456u,
        dgForceSequence = 536870912u,
        dgThumbTracking = 1073741824u,
        dgRightMoving = 2147483648u,
    }

    public enum TXDataEditor : byte
    {

        dePickList = 0,
        deDataList = 1,
        deCalendar = 2,
        deCalculator = 3,
    }

    public enum TXEditStyle : byte
    {

        esSimple = 0,
        esEllipsis = 1,
        esPickList = 2,
        esDropDown = 3,
    }

    public enum TXHintOption : byte
    {

        hoTitleHints = 0,
        hoShowTitleHints = 1,
        hoEditorHints = 2,
        hoShowEditorHints = 3,
        hoShowToolTips = 4,
        hoKeepShowToolTips = 5,
        hoAlwaysShowToolTips = 6,
        hoDataHints = 7,
        hoShowDataHints = 8,
    }

    /// <summary>
    /// Bit = 1 &lt;&lt; TXHintOption ordinal. It is ushort because the highest bit,
    /// hoShowDataHints, is 256 and does not fit in a byte.
    /// </summary>
    [System.FlagsAttribute()]
    [System.SerializableAttribute()]
    [Borland.Delphi.System.TSetElementTypeAttribute(typeof(XDBGrids.TXHintOption))]
    public enum TXHintOptions : ushort
    {

        hoTitleHints = 1,
        hoShowTitleHints = 2,
        hoEditorHints = 4,
        hoShowEditorHints = 8,
        hoShowToolTips = 16,
        hoKeepShowToolTips = 32,
        hoAlwaysShowToolTips = 64,
        hoDataHints = 128,
        hoShowDataHints = 256,
    }

    public enum TXListOption : byte
    {

        loAutoDropDown = 0,
        loSelectNextValue = 1,
        loAllowClearValue = 2,
        loShowToday = 3,
        loShowTodayCircle = 4,
        loShowWeekNumbers = 5,
    }

    /// <summary>
    /// Bit = 1 &lt;&lt; TXListOption ordinal. The largest bit is 32, so byte still has room for two
    /// more options.
    /// </summary>
    [System.FlagsAttribute()]
    [System.SerializableAttribute()]
    [Borland.Delphi.System.TSetElementTypeAttribute(typeof(XDBGrids.TXListOption))]
    public enum TXListOptions : byte
    {

        loAutoDropDown = 1,
        loSelectNextValue = 2,
        loAllowClearValue = 4,
        loShowToday = 8,
        loShowTodayCircle = 16,
        loShowWeekNumbers = 32,
    }

    public enum TXPickOption : byte
    {

        poDropDownList = 0,
        poListItemsOnly = 1,
        poSelectPickText = 2,
        poStoreItemIndex = 3,
        poAcceptPickList = 4,
        poAcceptItemIndex = 5,
    }

    /// <summary>
    /// Bit = 1 &lt;&lt; TXPickOption ordinal, with 32 as the highest bit so far.
    /// </summary>
    [System.FlagsAttribute()]
    [System.SerializableAttribute()]
    [Borland.Delphi.System.TSetElementTypeAttribute(typeof(XDBGrids.TXPickOption))]
    public enum TXPickOptions : byte
    {

        poDropDownList = 1,
        poListItemsOnly = 2,
        poSelectPickText = 4,
        poStoreItemIndex = 8,
        poAcceptPickList = 16,
        poAcceptItemIndex = 32,
    }

    public enum TXResizeOption : byte
    {

        roColumnResize = 0,
        roOptimalWidth = 1,
        roDefaultWidth = 2,
        roColumnMoving = 3,
    }

    /// <summary>
    /// Bit = 1 &lt;&lt; TXResizeOption ordinal, so roColumnMoving (3) becomes 8.
    /// </summary>
    [System.FlagsAttribute()]
    [System.SerializableAttribute()]
    [Borland.Delphi.System.TSetElementTypeAttribute(typeof(XDBGrids.TXResizeOption))]
    public enum TXResizeOptions : byte
    {

        roColumnResize = 1,
        roOptimalWidth = 2,
        roDefaultWidth = 4,
        roColumnMoving = 8,
    }
}
