/*
 * Gives a grid column its public behaviour: releasing the objects it owns, copying settings from
 * another column, working out defaults from the grid and the bound field, measuring widths from
 * text, reading and toggling check box values, and copying layout to a managed grid. Properties
 * such as Color, Font, Width and ReadOnly check FAssignedValues. A value that was never set comes
 * from the Default* methods, which ask the grid or the field. Changes are reported through
 * Changed, with true when the whole column set may need laying out again. Width measurement
 * borrows the grid canvas; if the grid has no window handle yet, it uses a screen device context
 * and releases it afterwards.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.Db;
using Borland.Vcl.Graphics;
using Borland.Vcl.Menus;

namespace XDBGrids {
    public partial class TXColumn : TCollectionItem {
        /// <summary>
        /// Tears the column down once; Disposed_ makes any later call a no-op, so the owned objects
        /// are never freed twice.
        /// </summary>
        public override void Destroy() {
            TXDBGridColumns vColumns = null;
            // The column is first taken out of the grid's Order list, so that list keeps no
            // reference to an item that is going away.
            if (!Disposed_) {
                if (Collection is TXDBGridColumns) {
                    vColumns = Collection as TXDBGridColumns;
                    if (!Object.Equals(vColumns.Order, null))
                        vColumns.Order.Remove(this);
                }
                // FreeAndNil takes an object by reference, so each typed field goes through an
                // object temporary and is then written back; afterwards the field is null.
                object vTitle = FTitle;
                Borland.Vcl.SysUtils.Unit.FreeAndNil(ref vTitle);
                FTitle = vTitle as TXColumnTitle;
                object vFont = FFont;
                Borland.Vcl.SysUtils.Unit.FreeAndNil(ref vFont);
                FFont = vFont as TFont;
                object vPickList = FPickList;
                Borland.Vcl.SysUtils.Unit.FreeAndNil(ref vPickList);
                FPickList = vPickList as TStrings;
                object vPickText = FPickText;
                Borland.Vcl.SysUtils.Unit.FreeAndNil(ref vPickText);
                FPickText = vPickText as TStrings;
                // The base teardown runs only after the owned title, font and string lists are
                // released. The flag is set last.
                base.Destroy();
                Disposed_ = true;
            }
        }
        /// <summary>
        /// Copies every setting from another TXColumn. Any other source goes to the base Assign.
        /// </summary>
        public override void Assign(System.MarshalByRefObject Source) {
            if (Source is TXColumn) {
                // Holding the collection in update means the many property writes below produce
                // one layout change when EndUpdate runs, not one per property.
                if (Collection != null)
                    Collection.BeginUpdate();
                try {
                    // Resetting first clears FAssignedValues. Color, width, font, IME and
                    // alignment values are then copied only where the source had assigned them, so
                    // values the source took from its defaults keep following this column's own
                    // grid and field.
                    RestoreDefaults();
                    FieldName = (Source as TXColumn).FieldName;
                    if (((Source as TXColumn).AssignedValues & TColumnValues.cvColor
                        ) != 0)
                        Color =
                            (Source as TXColumn).Color;
                    // Width goes through SetWidth, which limits it to WidthMin and WidthMax.
                    // RestoreDefaults has just set both limits to -1, and the source limits are
                    // copied further down, so the copied width is not cut here.
                    if (((Source as TXColumn).AssignedValues & TColumnValues.cvWidth
                        ) != 0)
                        Width =
                            (Source as TXColumn).Width;
                    if (((Source as TXColumn).AssignedValues & TColumnValues.cvFont
                        ) != 0)
                        Font =
                            (Source as TXColumn).Font;
                    if (((Source as TXColumn).AssignedValues &
                        TColumnValues.cvImeMode
                        ) != 0)
                        ImeMode =
                            (Source as TXColumn).ImeMode;
                    if (((Source as TXColumn).AssignedValues &
                        TColumnValues.cvImeName
                        ) != 0)
                        ImeName =
                            (Source as TXColumn).ImeName;
                    if (((Source as TXColumn).AssignedValues &
                        TColumnValues.cvAlignment
                        ) != 0)
                        Alignment =
                            (Source as TXColumn).Alignment;
                    if (((Source as TXColumn).AssignedValues &
                        TColumnValues.cvReadOnly
                        ) != 0)
                        ReadOnly =
                            (Source as TXColumn).ReadOnly;
                    // Title, ButtonStyle, PickList, PopupMenu, Images, PickText, DropDownMenu and
                    // LookupDataSet go through their setters, which copy list contents, register
                    // free notifications or fire Changed. The plain fields in between are copied
                    // directly, without any notification.
                    Title =
                        (Source as TXColumn).Title;
                    ButtonStyle =
                        (Source as TXColumn).ButtonStyle;
                    PickList =
                        (Source as TXColumn).PickList;
                    PopupMenu =
                        (Source as TXColumn).PopupMenu;
                    // Visibility and expansion are copied as raw flags, which bypasses SetVisible
                    // and SetExpanded. No synchronisation or grid restretch happens here; only the
                    // EndUpdate below reports the change.
                    FVisible =
                        (Source as TXColumn).FVisible;
                    FExpanded =
                        (Source as TXColumn).FExpanded;
                    FEllipsis =
                        (Source as TXColumn).FEllipsis;
                    FShowBlob =
                        (Source as TXColumn).FShowBlob;
                    FShowEdit =
                        (Source as TXColumn).FShowEdit;
                    FWordWrap =
                        (Source as TXColumn).FWordWrap;
                    FVAlignment =
                        (Source as TXColumn).FVAlignment;
                    FImageDraw =
                        (Source as TXColumn).FImageDraw;
                    FQuickDraw =
                        (Source as TXColumn).FQuickDraw;
                    FTransparent =
                        (Source as TXColumn).FTransparent;
                    FWallpaper =
                        (Source as TXColumn).FWallpaper;
                    FWidthMax =
                        (Source as TXColumn).FWidthMax;
                    FWidthMin =
                        (Source as TXColumn).FWidthMin;
                    FImageOffsetX =
                        (Source as TXColumn).FImageOffsetX;
                    FImageOffsetY =
                        (Source as TXColumn).FImageOffsetY;
                    FCheckBox =
                        (Source as TXColumn).FCheckBox;
                    FCheckBoxKind =
                        (Source as TXColumn).FCheckBoxKind;
                    FCheckBoxStyle =
                        (Source as TXColumn).FCheckBoxStyle;
                    FCheckBoxToggle =
                        (Source as TXColumn).FCheckBoxToggle;
                    FCheckBoxValues =
                        (Source as TXColumn).FCheckBoxValues;
                    FHint =
                        (Source as TXColumn).FHint;
                    FEditorHint =
                        (Source as TXColumn).FEditorHint;
                    FToolTips =
                        (Source as TXColumn).FToolTips;
                    FToolTipsWidth =
                        (Source as TXColumn).FToolTipsWidth;
                    // Images goes through SetImages, which may also turn on FTransparent when
                    // designing. FTransparent was already copied above, so the later call can
                    // override the source value.
                    Images =
                        (Source as TXColumn).Images;
                    FTransparentColor =
                        (Source as TXColumn).FTransparentColor;
                    PickText =
                        (Source as TXColumn).PickText;
                    FPickOptions =
                        (Source as TXColumn).FPickOptions;
                    FListOptions =
                        (Source as TXColumn).FListOptions;
                    FSuppressRTL =
                        (Source as TXColumn).FSuppressRTL;
                    FAutoNumber =
                        (Source as TXColumn).FAutoNumber;
                    DropDownMenu =
                        (Source as TXColumn).DropDownMenu;
                    FDropDownRows =
                        (Source as TXColumn).FDropDownRows;
                    FDropDownWidth =
                        (Source as TXColumn).FDropDownWidth;
                    FExpandCols =
                        (Source as TXColumn).FExpandCols;
                    FExpandStyle =
                        (Source as TXColumn).FExpandStyle;
                    FDialogOptions =
                        (Source as TXColumn).FDialogOptions;
                    // SetLookupDataSet registers the grid for free notification when the dataset
                    // is not null.
                    LookupDataSet =
                        (Source as TXColumn).LookupDataSet;
                    FLookupKeyField =
                        (Source as TXColumn).FLookupKeyField;
                    FLookupListFields =
                        (Source as TXColumn).FLookupListFields;
                }                   
                finally { 
                    // The finally block releases the update even if a setter throws, so the
                    // collection is never left locked.
                    if (Collection != null)
                        Collection.EndUpdate();
                }
            }
            else base.Assign(Source);
        }
        /// <summary>
        /// The alignment used when none was assigned is the bound field's alignment, or left
        /// justified when the column has no field.
        /// </summary>
        public TAlignment DefaultAlignment() {
            if (Field != null)
                return FField.Alignment;
            else
                return TAlignment.taLeftJustify;
        }
        /// <summary>
        /// The colour used when none was assigned is the grid colour, or clWindow for a column that
        /// is not in a grid.
        /// </summary>
        public TColor DefaultColor() {
            TXCustomDBGrid vGrid = null;
            vGrid = GetGrid();
            if (!Object.Equals(vGrid, null))
                return vGrid.Color;
            else
                return TColor.clWindow;
        }
        /// <summary>
        /// Without a grid this returns the column's own font object, so GetFont and
        /// RefreshDefaultFont then assign the font to itself.
        /// </summary>
        public TFont DefaultFont() {
            TXCustomDBGrid vGrid = null;
            vGrid = GetGrid();
            if (!Object.Equals(vGrid, null))
                return vGrid.Font;
            else
                return FFont;
        }
        /// <summary>
        /// Returns the grid's IME mode, or the stored FImeMode when there is no grid.
        /// </summary>
        public TImeMode DefaultImeMode() {
            TXCustomDBGrid vGrid = null;
            vGrid = GetGrid();
            if (!Object.Equals(vGrid, null))
                return vGrid.ImeMode;
            else
                return FImeMode;
        }
        [return: TImeName]
        public string DefaultImeName() {
            TXCustomDBGrid vGrid = null;
            vGrid = GetGrid();
            if (!Object.Equals(vGrid, null))
                return vGrid.ImeName;
            else
                return FImeName;
        }
        /// <summary>
        /// The column is read-only by default when the grid is read-only or the bound field is
        /// read-only. With neither a grid nor a field the result is false.
        /// </summary>
        public bool DefaultReadOnly() {
            TXCustomDBGrid vGrid = null;
            vGrid = GetGrid();
            return (Object.Equals(vGrid, null)
                || !vGrid.ReadOnly)
                && (Object.Equals(Field, null)
                || !FField.ReadOnly)
                    ? false
                    : true;
        }
        /// <summary>
        /// Estimates a width from the field's DisplayWidth in digit widths. For example,
        /// DisplayWidth 10 with a digit width of 7 and overhang 0 gives 10*7+0+4 = 74 pixels. The
        /// result is widened to the title text when titles are shown.
        /// </summary>
        public int DefaultWidth() {
            int result = 0;
            TXCustomDBGrid vGrid = null;
            bool vIsReleaseDC = false;
            uint vDC = 0;
            TXDBGridOptions vOptions = 0;
            Borland.Vcl.Windows.tagTEXTMETRIC vTextMetric = default(Borland.Vcl.Windows.tagTEXTMETRIC);
            int vWidth = 0;
            // A column with no grid falls back to 64 pixels. IsWidthStored treats that value
            // specially.
            if (Object.Equals(GetGrid(), null))
                result = 64;
            else {
                vGrid = GetGrid();
                if (!Object.Equals(Field, null)) {
                    // Before the grid has a window its canvas has no device context, so a screen
                    // DC is attached for measuring and detached in the finally block.
                    vIsReleaseDC = !vGrid.HandleAllocated();
                    if (vIsReleaseDC)
                        vGrid.Canvas.Handle = Borland.Vcl.Windows.Unit.GetDC(0);
                    try {
                        // The canvas must carry the column font before GetTextMetrics and
                        // TextWidth run, or the measurements would use whatever font was last
                        // selected.
                        vGrid.Canvas.Font = Font;
                        Borland.Vcl.Windows.Unit.GetTextMetrics(vGrid.Canvas.Handle,
                            out vTextMetric);
                        // The overhang is taken off each character and added once, so italic or
                        // bold fonts do not count their overhang DisplayWidth times.
                        result = Field.DisplayWidth *
                            (vGrid.Canvas.TextWidth("0") - vTextMetric.tmOverhang)
                            + vTextMetric.tmOverhang + 4;
                        vOptions = vGrid.Options;
                        // The title width counts only when titles are on and dgTitleWidthOff is
                        // clear. TextLinesWidth measures the caption with the title font, plus 4
                        // pixels.
                        if ((vOptions & TXDBGridOptions.dgTitles
                            ) != 0 &&
                            (vOptions & TXDBGridOptions.dgTitleWidthOff
                            ) == 0) {
                            vGrid.Canvas.Font = Title.Font;
                            vWidth = Unit.TextLinesWidth(Title.
                                Caption,
                                vGrid.Canvas) + 4;
                            if (result < vWidth)
                                result = vWidth;
                        }
                    }
                    finally {
                        // Only a DC this method acquired is released. The canvas handle is reset
                        // to 0 first, so the canvas keeps no reference to a released DC.
                        if (vIsReleaseDC) {
                            vDC = vGrid.Canvas.Handle;
                            vGrid.Canvas.Handle = 0;
                            Borland.Vcl.Windows.Unit.ReleaseDC(0,
                                vDC);
                        }
                    }
                }
                else
                    result = vGrid.DefaultColWidth;
            }
            return result;
        }
        /// <summary>
        /// Nesting level in the expand tree: 0 for a top-level column, and 1 more per ParentColumn
        /// above it, found by recursion.
        /// </summary>
        public int Depth() {
            int result;
            TXColumn vColumn = null;
            result = 0;
            vColumn = ParentColumn;
            if (!Object.Equals(vColumn, null))
                result = vColumn.Depth() + 1;
            return result;
        }
        /// <summary>
        /// Tells whether the current cell holds the checked text (Checked true) or the unchecked
        /// text (Checked false). Without a field the check box stands for the current row's
        /// selection, which counts as unchecked when there is no grid or the data link is inactive.
        /// </summary>
        public bool IsCheckBoxValue(bool Checked) {
            int vPos = 0;
            TXCustomDBGrid vGrid = null;
            vGrid = GetGrid();
            if (Object.Equals(Field, null))
                return ((
                    Object.Equals(vGrid, null)
                        || !(vGrid.DataLink.Active)
                        || !(vGrid.SelectedRows.CurrentRowSelected))
                        ? 0
                        : 1)
                    == (Checked
                        ? 1
                        : 0);
            else {
                // CheckBoxValues is split at the first ";". For "Yes;No", Pos gives 4, the checked
                // text is Copy(1,3) = "Yes" and the unchecked text is Copy(5,255) = "No".
                vPos =
                    Borland.Delphi.System.Unit.Pos(";",
                        CheckBoxValues);
                // Without a separator, 256 makes the checked text the first 255 characters of the
                // whole string and starts the unchecked text past the end.
                if (vPos == 0)
                    vPos = 256;
                string vText = null;
                if (Field != null)
                    vText = vGrid.ColGetText(this,
                        Field.AsString,
                        TTextKind.tkEdit);
                else
                    vText =
                        "";
                // The edit text from ColGetText is compared without regard to case. A value that
                // matches neither half is neither checked nor unchecked, which
                // GetCheckBoxImageIndex shows as its third state.
                if (Checked)
                    return Borland.Vcl.SysUtils.Unit.AnsiCompareText(vText,
                        Borland.Delphi.System.Unit.Copy(CheckBoxValues,
                            1,
                            vPos - 1))
                        == 0;
                else
                    return Borland.Vcl.SysUtils.Unit.AnsiCompareText(vText,
                        Borland.Delphi.System.Unit.Copy(CheckBoxValues,
                            vPos + 1,
                            255))
                        == 0;
            }
        }
        /// <summary>
        /// Measures the widest display text among the records the data link holds and returns that
        /// width. When there is no grid or no active data link it returns WidthBase instead.
        /// </summary>
        public int OptimalWidth() {
            int result;
            TXCustomDBGrid vGrid = null;
            int vActiveRecord = 0;
            int vRecNo = 0;
            bool vIsReleaseDC = false;
            uint vDC = 0;
            string vText = null;
            int vMax = 0;
            TXDBGridInplaceEdit vInplaceEdit = null;
            vGrid = GetGrid();
            if (!Object.Equals(vGrid, null) && vGrid.DataLink != null &&
                vGrid.DataLink.Active) {
                // As in DefaultWidth, a screen DC stands in for the missing window DC and is
                // released in the outer finally.
                vIsReleaseDC = !vGrid.HandleAllocated();
                if (vIsReleaseDC)
                    vGrid.Canvas.Handle = Borland.Vcl.Windows.Unit.GetDC(0);
                try {
                    vMax = 0;
                    vGrid.Canvas.Font = Font;
                    // Each buffered record is made current in turn so that Field reads that row.
                    // The previous active record is saved and then restored in the inner finally,
                    // so scrolling state is not lost when text formatting throws.
                    vActiveRecord = vGrid.FDataLink.ActiveRecord;
                    try {
                        // FRowNumber is set to each row's offset from the saved active record. It
                        // goes back to 0 afterwards.
                        for (vRecNo = 0; vRecNo <= vGrid.FDataLink.RecordCount -
                            1; vRecNo++) {
                            vGrid.FDataLink.ActiveRecord = vRecNo;
                            vGrid.FRowNumber = vRecNo -
                                vActiveRecord;
                            if (Field != null) {
                                // Memo fields shown as blobs are measured with AsString, and all
                                // other fields with DisplayText. A column without a field still
                                // asks ColGetText, with empty text, so the grid can supply text of
                                // its own.
                                if (ShowBlob && (Field.DataType ==
                                    TFieldType.ftMemo || Field.DataType ==
                                    TFieldType.ftFmtMemo))
                                    vText =
                                        vGrid.ColGetText(this,
                                            Field.AsString,
                                            TTextKind.tkDisplay);
                                else
                                    vText =
                                        vGrid.ColGetText(this,
                                            Field.DisplayText,
                                            TTextKind.tkDisplay);
                            }
                            else
                                vText =
                                    vGrid.ColGetText(this,
                                        "",
                                        TTextKind.tkDisplay);
                            // Each row adds 4 pixels of padding to its TextLinesWidth. Only the
                            // maximum over all rows is kept.
                            vMax = System.Math.Max(vMax,
                                Unit.TextLinesWidth(vText, vGrid.Canvas)
                                + 4);
                        }
                        // While the inplace editor is open with a button style, the button width
                        // is added so the widest text still fits beside the button.
                        if (vGrid.EditorMode &&
                            !Object.Equals(vGrid.InplaceEditor,
                            null)) {
                            vInplaceEdit = vGrid.InplaceEditor as
                                TXDBGridInplaceEdit;
                            if (vInplaceEdit.EditStyle != TXEditStyle.esSimple)
                                vMax +=
                                    vInplaceEdit.ButtonWidth;
                        }
                    }
                    finally {
                        vGrid.FDataLink.ActiveRecord =
                            vActiveRecord;
                        vGrid.FRowNumber = 0;
                    }
                }
                finally {
                    if (vIsReleaseDC) {
                        vDC = vGrid.Canvas.Handle;
                        vGrid.Canvas.Handle = 0;
                        Borland.Vcl.Windows.Unit.ReleaseDC(0,
                            vDC);
                    }
                }
                result = vMax;
            }
            else
                result = WidthBase;
            return result;
        }
        /// <summary>
        /// Puts every setting back to its default and clears all assigned flags. FieldName, Images,
        /// Visible, Expanded and the stored width fields are not touched.
        /// </summary>
        public virtual void RestoreDefaults() {
            bool vFontAssigned = false;
            // Whether a font had been set explicitly is read before the flags are cleared. It is
            // passed to Changed at the end, so dropping an explicit font sends the notification
            // with AllItems true.
            vFontAssigned = (FAssignedValues & TColumnValues.cvFont) != 0;
            FTitle.RestoreDefaults();
            // The flags must be cleared before RefreshDefaultFont, which copies the default font
            // only when cvFont is not set.
            FAssignedValues = (TColumnValues) 0;
            RefreshDefaultFont();
            // The pick list is freed, and GetPickList creates an empty one on next read.
            FPickList.Free();
            FPickList = null;
            // ButtonStyle goes through SetButtonStyle, which fires Changed only if the style
            // actually differs.
            ButtonStyle =
                TXColumnButtonStyle.cbsAuto;
            FDropDownRows = 7;
            FPopupMenu =
                null;
            FEllipsis = true;
            FShowBlob = true;
            FShowEdit =
                true;
            FWordWrap = true;
            FVAlignment =
                TVAlignment.tvCenter;
            FImageDraw = TImageDraw.idCenter;
            FQuickDraw = true;
            FTransparent = false;
            FWallpaper =
                false;
            // -1 means no limit for WidthMax and WidthMin. SetWidth tests for exactly that value.
            FWidthMax = -1;
            FWidthMin = -1;
            FImageOffsetX =
                0;
            FImageOffsetY = 0;
            FCheckBox = false;
            // The default check box pair is the localized true and false texts joined by ";", the
            // same string SetCheckBoxValues uses for empty input and IsCheckBoxValuesStored
            // compares against.
            FCheckBoxValues =
                Borland.Vcl.DBConsts.Unit.STextTrue + ";" + Borland.Vcl.DBConsts.Unit.STextFalse;
            FCheckBoxToggle =
                TCheckBoxToggle.ctOnCellClick;
            FHint = "";
            FEditorHint =
                "";
            FToolTips = true;
            FToolTipsWidth =
                TToolTipsWidth.ttAutoWidth;
            FTransparentColor =
                TColor.clNone;
            FPickText.Free();
            FPickText =
                null;
            FPickOptions = TXPickOptions.poSelectPickText |
                TXPickOptions.poAcceptPickList;
            FListOptions = TXListOptions.loSelectNextValue |
                TXListOptions.loAllowClearValue | TXListOptions.loShowToday;
            FSuppressRTL =
                false;
            FAutoNumber = false;
            FDropDownMenu =
                null;
            FDropDownWidth = 0;
            FExpandCols = 0;
            FExpandStyle =
                TXColumnExpandStyle.cesAuto;
            FDialogOptions = TDialogOptions.doShowColumn |
                TDialogOptions.doItemEnabled;
            FCheckBoxStyle =
                TCheckBoxStyle.cbAuto;
            FCheckBoxKind = TCheckBoxKind.ckCheck;
            FLookupDataSet =
                null;
            FLookupKeyField = "";
            FLookupListFields = "";
            // A single change notification is sent after all fields are reset, not one for each
            // field.
            Changed(vFontAssigned);
        }
        /// <summary>
        /// Copies expansion, visibility and width to the column at the same index in the grid's
        /// ManageGrid, so two grids keep matching layouts.
        /// </summary>
        public void Synchronize() {
            TXCustomDBGrid vGrid = null;
            vGrid = GetGrid();
            // FManagement is set while the other grid's columns are written, so any Synchronize
            // that reaches this grid during that time returns at once.
            if (!Object.Equals(vGrid, null) && !Object.Equals(vGrid.ManageGrid,
                null) && !vGrid.FManagement) {
                vGrid.FManagement = true;
                try {
                    // The copy works by index only. Columns past the end of the managed grid's
                    // collection are skipped.
                    if (Index < vGrid.ManageGrid.Columns.Count) {
                        // Expansion is copied only when both columns can expand, because
                        // GetExpanded reports false for a column that is not expandable.
                        if (Expandable && vGrid.ManageGrid.Columns[Index].
                            Expandable)
                            vGrid.ManageGrid.Columns[Index].Expanded =
                                Expanded;
                        vGrid.ManageGrid.Columns[Index].Visible =
                            Visible;
                        vGrid.ManageGrid.Columns[Index].Width =
                            TrueWidth;
                    }
                }
                finally { 
                    vGrid.FManagement = false;
                }
            }
        }
        /// <summary>
        /// Flips the value behind a check box column. Without a field it flips the current row's
        /// selection; with a field it writes the other half of CheckBoxValues.
        /// </summary>
        public void ToggleCheckBoxValue() {
            TXCustomDBGrid vGrid = null;
            int vPos = 0;
            vGrid = GetGrid();
            if (CheckBox && !Object.Equals(vGrid, null)) {
                // Row selection is toggled here only when the grid is not in multi-select mode.
                if (Object.Equals(Field, null)) {
                    if (vGrid.DataLink.Active && (vGrid.Options &
                        TXDBGridOptions.dgMultiSelect) == 0) {
                        vGrid.SelectedRows.CurrentRowSelected =
                            !vGrid.SelectedRows.CurrentRowSelected;
                    }
                }
                else if (vGrid.CanColumnModify(this)) {
                    // The separator is found the same way as in IsCheckBoxValue.
                    vPos = Borland.Delphi.System.Unit.Pos(";",
                        CheckBoxValues);
                    if (vPos == 0)
                        vPos = 256;
                    // When the text equals the checked value, the unchecked value is written; any
                    // other text, including an unknown value, becomes checked. Text passes through
                    // ColSetText before reaching the field.
                    if (Borland.Vcl.SysUtils.Unit.AnsiCompareText(vGrid.ColGetText(this,
                                Field.AsString,
                                TTextKind.tkEdit),
                                Borland.Delphi.System.Unit.Copy(CheckBoxValues,
                                    1,
                                    vPos - 1))
                                == 0)
                        Field.AsString =
                            vGrid.ColSetText(this,
                                Borland.Delphi.System.Unit.Copy(CheckBoxValues,
                                    vPos + 1,
                                    255));
                    else
                        Field.AsString =
                            vGrid.ColSetText(this,
                                Borland.Delphi.System.Unit.Copy(CheckBoxValues,
                                    1,
                                    vPos - 1));

                }
            }
        }
        /// <summary>
        /// Runtime-only properties are hidden from the designer by BrowsableAttribute(false). Most
        /// of them are computed on each read.
        /// </summary>
        [BrowsableAttribute(false)]
        public TXCustomDBGrid Grid { get { return GetGrid(); } }
        [BrowsableAttribute(false)]
        public TColumnValues AssignedValues { get { return FAssignedValues; } }
        [BrowsableAttribute(false)]
        public bool Expandable { get { return GetExpandable(); } }
        [BrowsableAttribute(false)]
        public int ExpandIndex { get { return GetExpandIndex(); } }
        [BrowsableAttribute(false)]
        public int ExpandWidth { get { return GetExpandWidth(); } }
        /// <summary>
        /// Reading Field may bind the column lazily by FieldName through GetField.
        /// </summary>
        [BrowsableAttribute(false)]
        public TField Field { get { return GetField(); } set { SetField(value); } }
        /// <summary>
        /// ParentColumn is worked out on each read by scanning earlier columns. It is not cached.
        /// </summary>
        [BrowsableAttribute(false)]
        public TXColumn ParentColumn { get { return GetParentColumn(); } }
        /// <summary>
        /// Showing is true for a visible leaf of the expand tree whose ancestors are all expanded.
        /// </summary>
        [BrowsableAttribute(false)]
        public bool Showing { get { return GetShowing(); } }
        /// <summary>
        /// TrueWidth is the assigned or default width, ignoring visibility, which Width does not.
        /// </summary>
        [BrowsableAttribute(false)]
        public int TrueWidth { get { return GetTrueWidth(); } }
        /// <summary>
        /// Visibility is the raw FVisible flag, while Visible also takes parent columns into
        /// account.
        /// </summary>
        [BrowsableAttribute(false)]
        public bool Visibility { get { return GetVisibility(); } }
        /// <summary>
        /// Properties that have a stored_X method are persisted only when that method returns true,
        /// meaning an explicit value differs from the default.
        /// </summary>
        public TAlignment Alignment { get { return GetAlignment(); } set { SetAlignment(value); } }
        public bool stored_Alignment() => IsAlignmentStored();
        [BrowsableAttribute(true), DefaultValue((short) 0)]
        public bool AutoNumber { get { return FAutoNumber; } set { SetAutoNumber(value); } }
        [DefaultValue((short) 0), BrowsableAttribute(true)]
        public TXColumnButtonStyle ButtonStyle { get { return FButtonStyle; } set { SetButtonStyle(value); } }
        [DefaultValue((short) 0), BrowsableAttribute(true)]
        public bool CheckBox { get { return FCheckBox; } set { SetCheckBox(value); } }
        [BrowsableAttribute(true), DefaultValue((short) 0)]
        public TCheckBoxKind CheckBoxKind { get { return FCheckBoxKind; } set { SetCheckBoxKind(value); } }
        [DefaultValue((short) 0), BrowsableAttribute(true)]
        public TCheckBoxStyle CheckBoxStyle { get { return FCheckBoxStyle; } set { SetCheckBoxStyle(value); } }
        [DefaultValue((short) 2), BrowsableAttribute(true)]
        public TCheckBoxToggle CheckBoxToggle { get { return FCheckBoxToggle; } set { FCheckBoxToggle = value; } }
        /// <summary>
        /// Holds the checked and unchecked texts separated by ";". An empty value is replaced by
        /// the default pair.
        /// </summary>
        public string CheckBoxValues { get { return FCheckBoxValues; } set { SetCheckBoxValues(value); } }
        public bool stored_CheckBoxValues() => IsCheckBoxValuesStored();
        [DefaultValue((short) 3), BrowsableAttribute(true)]
        public TDialogOptions DialogOptions { get { return FDialogOptions; } set { FDialogOptions = value; } }
        public TColor Color { get { return GetColor(); } set { SetColor(value); } }
        public bool stored_Color() => IsColorStored();
        [BrowsableAttribute(true)]
        public TPopupMenu DropDownMenu { get { return FDropDownMenu; } set { SetDropDownMenu(value); } }
        [DefaultValue(7), BrowsableAttribute(true)]
        public int DropDownRows { get { return FDropDownRows; } set { SetDropDownRows(value); } }
        [DefaultValue(0), BrowsableAttribute(true)]
        public int DropDownWidth { get { return FDropDownWidth; } set { SetDropDownWidth(value); } }
        [BrowsableAttribute(true)]
        public string EditorHint { get { return FEditorHint; } set { FEditorHint = value; } }
        [BrowsableAttribute(true), DefaultValue((short)(-1))]
        public bool Ellipsis { get { return FEllipsis; } set { SetEllipsis(value); } }
        [BrowsableAttribute(true), DefaultValue(0)]
        public int ExpandCols { get { return FExpandCols; } set { SetExpandCols(value); } }
        [BrowsableAttribute(true), DefaultValue((short)(-1))]
        public bool Expanded { get { return GetExpanded(); } set { SetExpanded(value); } }
        [BrowsableAttribute(true), DefaultValue((short) 0)]
        public TXColumnExpandStyle ExpandStyle { get { return FExpandStyle; } set { SetExpandStyle(value); } }
        [BrowsableAttribute(true)]
        public string FieldName { get { return FFieldName; } [param: In] set { SetFieldName(
            value); } }
        /// <summary>
        /// Font returns the column's own TFont object. Setting it copies the value and marks the
        /// font as assigned.
        /// </summary>
        public TFont Font { get { return GetFont(); } set { SetFont(value); } }
        public bool stored_Font() => IsFontStored();
        [BrowsableAttribute(true)]
        public string Hint { get { return FHint; } set { FHint = value; } }
        [BrowsableAttribute(true), DefaultValue((short) 2)]
        public TImageDraw ImageDraw { get { return FImageDraw; } set { SetImageDraw(value); } }
        [BrowsableAttribute(true), DefaultValue(0)]
        public int ImageOffsetX { get { return FImageOffsetX; } set { SetImageOffsetX(value); } }
        [BrowsableAttribute(true), DefaultValue(0)]
        public int ImageOffsetY { get { return FImageOffsetY; } set { SetImageOffsetY(value); } }
        [BrowsableAttribute(true)]
        public TImageList Images { get { return FImages; } set { SetImages(value); } }
        public TImeMode ImeMode { get { return GetImeMode(); } set { SetImeMode(value); } }
        public bool stored_ImeMode() => IsImeModeStored();
        public string ImeName { [return: TImeName] get { return GetImeName(); } [param: TImeName] set { SetImeName(value); } }
        public bool stored_ImeName() => IsImeNameStored();
        [BrowsableAttribute(true), DefaultValue((short) 14)]
        public TXListOptions ListOptions { get { return FListOptions; } set { FListOptions = value; } }
        [BrowsableAttribute(true)]
        public TDataSet LookupDataSet { get { return FLookupDataSet; } set {
            SetLookupDataSet(value); } }
        [BrowsableAttribute(true)]
        public string LookupKeyField { get { return FLookupKeyField; } set { FLookupKeyField = value; } }
        [BrowsableAttribute(true)]
        public string LookupListFields { get { return FLookupListFields; } set { FLookupListFields = value; } }
        /// <summary>
        /// PickList and PickText create their string lists on first read, so the getter never
        /// returns null. Setting null frees the list.
        /// </summary>
        [BrowsableAttribute(true)]
        public TStrings PickList { get { return GetPickList(); } set { SetPickList(value); } }
        [DefaultValue((short) 20), BrowsableAttribute(true)]
        public TXPickOptions PickOptions { get { return FPickOptions; } set { SetPickOptions(value); } }
        [BrowsableAttribute(true)]
        public TStrings PickText { get { return GetPickText(); } set { SetPickText(value); } }
        [BrowsableAttribute(true)]
        public TPopupMenu PopupMenu { get { return FPopupMenu; } set { SetPopupMenu(value); } }
        [BrowsableAttribute(true), DefaultValue((short)(-1))]
        public bool QuickDraw { get { return FQuickDraw; } set { SetQuickDraw(value); } }
        /// <summary>
        /// Unless set explicitly, ReadOnly follows the grid and the bound field through
        /// DefaultReadOnly.
        /// </summary>
        public bool ReadOnly { get { return GetReadOnly(); } set { SetReadOnly(value); } }
        public bool stored_ReadOnly() => IsReadOnlyStored();
        [BrowsableAttribute(true), DefaultValue((short)(-1))]
        public bool ShowBlob { get { return FShowBlob; } set { SetShowBlob(value); } }
        [BrowsableAttribute(true), DefaultValue((short)(-1))]
        public bool ShowEdit { get { return FShowEdit; } set { SetShowEdit(
            value); } }
        [BrowsableAttribute(true), DefaultValue((short) 0)]
        public bool SuppressRTL { get { return FSuppressRTL; } set { SetSuppressRTL(value); } }
        [BrowsableAttribute(true)]
        public TXColumnTitle Title { get { return FTitle; } set { SetTitle(
            value); } }
        [BrowsableAttribute(true), DefaultValue((short)(-1))]
        public bool ToolTips { get { return FToolTips; } set { SetToolTips(value); } }
        [BrowsableAttribute(true), DefaultValue((short) 0)]
        public TToolTipsWidth ToolTipsWidth { get { return FToolTipsWidth; } set { SetToolTipsWidth(value); } }
        [BrowsableAttribute(true), DefaultValue((short) 0)]
        public bool Transparent { get { return FTransparent; } set { SetTransparent(value); } }
        [DefaultValue(536870911), BrowsableAttribute(true)]
        public TColor TransparentColor { get { return FTransparentColor; } set { SetTransparentColor(value); } }
        [BrowsableAttribute(true), DefaultValue((short) 2)]
        public TVAlignment VAlignment { get { return FVAlignment; } set { SetVAlignment(value); } }
        [BrowsableAttribute(true)]
        public bool Visible { get { return GetVisible(); } set { SetVisible(
            value); } }
        [BrowsableAttribute(true), DefaultValue((short) 0)]
        public bool Wallpaper { get { return FWallpaper; } set { SetWallpaper(value); } }
        /// <summary>
        /// Width reads 0 or -1 for a column that is not showing, except while the grid is being
        /// written out.
        /// </summary>
        public int Width { get { return GetWidth(); } set { SetWidth(value); } }
        public bool stored_Width() => IsWidthStored();
        /// <summary>
        /// WidthBase is the width before stretching. stored_WidthBase returns false, so it is never
        /// persisted separately.
        /// </summary>
        public int WidthBase { get { return GetWidthBase(); } set { SetWidthBase(value); } }
        public bool stored_WidthBase() => false;
        /// <summary>
        /// -1 for WidthMax and WidthMin means no limit. Their setters ignore values below -1.
        /// </summary>
        [DefaultValue((int)(-1)), BrowsableAttribute(true)]
        public int WidthMax { get { return FWidthMax; } set { SetWidthMax(value); } }
        [BrowsableAttribute(true), DefaultValue((int)(-1))]
        public int WidthMin { get { return FWidthMin; } set { SetWidthMin(value); } }
        [BrowsableAttribute(true), DefaultValue((short)(-1))]
        public bool WordWrap { get { return FWordWrap; } set { SetWordWrap(
            value); } }
    }
}
