/*
 * Holds the column's state and the internal logic behind its properties: binding to a dataset
 * field by name when first needed, the parent and child tree that expanded columns form, widths
 * limited by minimum, maximum and stretching, and the bitmaps drawn for check boxes and images.
 * Setters store the new value and call Changed, passing true when the change can alter which
 * columns show. FAssignedValues records which properties were set explicitly; getters return the
 * stored value only for those and a default otherwise, and the IsXStored methods persist only
 * values that differ from the default. Parent links are never stored but are recomputed by
 * scanning earlier columns, so column order defines the tree.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.Db;
using Borland.Vcl.Graphics;
using Borland.Vcl.ImgList;
using Borland.Vcl.Menus;
using Borland.Vcl.Types;

namespace XDBGrids {
    public partial class TXColumn : TCollectionItem {
        /// <summary>
        /// Edge and border flags for the Win32 DrawEdge calls in DrawCheckBoxFrame.
        /// </summary>
        private const uint BDR_RAISEDOUTER = 1;
        private const uint BDR_SUNKENOUTER = 2;
        private const uint BDR_RAISEDINNER = 4;
        private const uint BDR_SUNKENINNER = 8;
        private const uint BF_TOPLEFT = 3;
        private const uint BF_BOTTOMRIGHT = 12;
        private const uint BF_RECT = 15;
        private const uint BF_MONO = 0x8000;

        /// <summary>
        /// FField caches the bound field. GetField fills it lazily from FFieldName, and SetField
        /// keeps the two consistent.
        /// </summary>
        internal TField FField;
        internal string FFieldName;
        internal TColor FColor;
        internal int FWidth;
        internal TFont FFont;
        internal TImeMode FImeMode;
        internal string FImeName;
        internal TStrings FPickList;
        internal TPopupMenu FPopupMenu;
        internal int FDropDownRows;
        internal TXColumnButtonStyle FButtonStyle;
        internal TAlignment FAlignment;
        internal bool FReadonly;
        /// <summary>
        /// Bit set of the properties given explicit values. A clear bit makes the getter return the
        /// matching Default* result.
        /// </summary>
        internal TColumnValues FAssignedValues;
        internal bool FVisible;
        internal bool FExpanded;
        /// <summary>
        /// FStored selects between two kinds of column. Stored columns move with their children in
        /// SetIndex and keep their settings when the field changes. Other columns reorder the
        /// underlying dataset fields and reset to defaults when rebound.
        /// </summary>
        internal bool FStored;
        internal bool FEllipsis;
        internal bool FShowBlob;
        internal bool FShowEdit;
        internal bool FWordWrap;
        internal TVAlignment FVAlignment;
        internal TImageDraw FImageDraw;
        internal bool FQuickDraw;
        internal bool FTransparent;
        internal bool FWallpaper;
        internal int FWidthMax;
        internal int FWidthMin;
        internal int FImageOffsetX;
        internal int FImageOffsetY;
        internal bool FCheckBox;
        internal string FCheckBoxValues;
        internal TCheckBoxToggle FCheckBoxToggle;
        /// <summary>
        /// FBaseWidth is the width before stretching. While the grid is stretching, FWidth holds
        /// the stretched width and FBaseWidth keeps the one the stretch shares the grid width out
        /// by.
        /// </summary>
        internal int FBaseWidth;
        internal byte FLockWidth;
        internal string FHint;
        internal string FEditorHint;
        internal bool FToolTips;
        internal TToolTipsWidth FToolTipsWidth;
        internal TImageList FImages;
        internal TColor FTransparentColor;
        internal TStrings FPickText;
        internal TXPickOptions FPickOptions;
        internal TXListOptions FListOptions;
        internal bool FSuppressRTL;
        internal bool FAutoNumber;
        internal TPopupMenu FDropDownMenu;
        internal int FDropDownWidth;
        internal int FExpandCols;
        internal TXColumnExpandStyle FExpandStyle;
        internal TDialogOptions FDialogOptions;
        internal TCheckBoxStyle FCheckBoxStyle;
        internal TCheckBoxKind FCheckBoxKind;
        internal TDataSet FLookupDataSet;
        internal string FLookupKeyField;
        internal string FLookupListFields;
        internal TXColumnTitle FTitle;
        /// <summary>
        /// Disposed_ is set by Destroy so that teardown runs only once.
        /// </summary>
        internal bool Disposed_;

        /// <summary>
        /// The collection is held in update while the column is built, so the grid lays out the
        /// new column once, when it is complete, with the defaults its properties state.
        /// </summary>
        public TXColumn(TCollection Collection) : base(BeginUpdateOf(Collection)) {
            // BeginUpdateOf runs as the base constructor argument because the base constructor
            // adds the item to the collection, and the update must already be open by then.
            try {
                // The font is filled from the default before OnChange is hooked, so this first
                // copy does not mark the font as explicitly assigned.
                FFont = new TFont();
                FFont.Assign(DefaultFont());
                FFont.OnChange = FontChanged;
                FImeMode = TImeMode.imDontCare;
                FImeName = Borland.Vcl.Forms.Unit.Screen.DefaultIme;
                // The title must exist before RestoreDefaults, which calls FTitle.RestoreDefaults.
                FTitle = CreateTitle();
                FVisible = true;
                FExpanded = true;
                FStored = true;
                // RestoreDefaults sets the remaining fields. FVisible, FExpanded and FStored, set
                // just above, are ones it leaves alone.
                RestoreDefaults();
            }
            finally {
                // The finally block closes the update opened by BeginUpdateOf even when
                // construction throws.
                if (Collection != null)
                    Collection.EndUpdate();
            }
        }
        /// <summary>
        /// Opens an update on a non-null collection and passes the collection through unchanged as
        /// the base constructor argument.
        /// </summary>
        private static TCollection BeginUpdateOf(TCollection Collection) {
            if (Collection != null)
                Collection.BeginUpdate();
            return Collection;
        }

        /// <summary>
        /// An inplace editor may open only when ShowEdit is on and the column is neither a check
        /// box nor an auto-number column.
        /// </summary>
        protected internal virtual bool CanEditShow() {
            int result;
            result = (!ShowEdit || CheckBox || AutoNumber) ? 0 : 1;
            return result != 0;
        }
        /// <summary>
        /// Only check box columns track the cell under the mouse.
        /// </summary>
        protected internal virtual bool CanCellTrack() => CheckBox;
        protected internal void Changed(bool AllItems) => base.Changed(AllItems);
        protected internal virtual TXColumnTitle CreateTitle() => new TXColumnTitle(this);
        /// <summary>
        /// Fired by the font's OnChange. Any edit to the font object therefore makes it an explicit
        /// font, and the title is told so it can refresh its own default font from it.
        /// </summary>
        internal void FontChanged(object Sender) {
            FAssignedValues |= TColumnValues.cvFont;
            Title.RefreshDefaultFont();
            Changed(false);
        }
        /// <summary>
        /// Returns null when the column has no collection or sits in a collection of another type,
        /// so every caller must allow for a column with no grid.
        /// </summary>
        protected internal TXCustomDBGrid GetGrid() {
            TXCustomDBGrid result;
            result = (Collection != null && Collection is TXDBGridColumns) ? ((TXDBGridColumns) Collection).Grid : default(TXCustomDBGrid);
            return result;
        }
        /// <summary>
        /// Name shown for the column in designers and lists: the field name first, then the title
        /// caption in parentheses, then the base name.
        /// </summary>
        protected internal override string GetDisplayName() {
            const int MaxLength = 20;
            string result= "";
            string vStr = null;
            result = FFieldName;
            // Captions longer than 20 characters are cut and get "...". For example, "Customer
            // account balance" becomes "(Customer account bal...)".
            if (System.String.IsNullOrEmpty(result)) {
                result = Title.Caption;
                if (System.String.IsNullOrEmpty(result)) result = base.GetDisplayName();
                else {
                    vStr = result;
                    if (vStr.Length > MaxLength)
                        vStr =
                            Borland.Delphi.System.Unit.Copy(vStr,
                                1,
                                MaxLength)
                            + "...";
                    result = "(" + vStr + ")";
                }
            }
            // Child columns are prefixed with the parent's display name and a dot, which recurses
            // up the tree, for example "Address.City".
            if (ParentColumn != null) {
                 // For a subfield of a structured field, the field's own FieldName replaces
                 // whatever was chosen above.
                 if (Field != null && Field.ParentField != null) result = Field.FieldName;
                 result = ParentColumn.DisplayName + "." + result;
            }
            return result;
        }
        /// <summary>
        /// Copies the default font into FFont only while no explicit font is set. OnChange is
        /// detached during the copy and restored in finally; otherwise FontChanged would mark the
        /// font as assigned.
        /// </summary>
        protected internal void RefreshDefaultFont() {
            if ((FAssignedValues & TColumnValues.cvFont) == 0) {
                // The handler is saved and put back as it was, so this works whatever handler is
                // attached.
                TNotifyEvent vOnChange = FFont.OnChange;
                FFont.OnChange = null;
                try {
                    FFont.Assign(DefaultFont());
                }
                finally {
                    FFont.OnChange = vOnChange;
                }
            }
        }
        /// <summary>
        /// Moves the column to a new position. Stored columns carry their whole expanded subtree
        /// with them. Other columns move their dataset field, so the grid rebuilds its columns in
        /// the new field order.
        /// </summary>
        protected internal override void SetIndex(int Value) {
            int vExpandIndex = 0;
            TXColumn vColumn = null;
            int vIndex = Index;
            TXCustomDBGrid vGrid = GetGrid();
            // Negative targets and moves to the current position are ignored.
            if (Value >= 0 && Value != vIndex) {
                TField vField = null;
                // BeginLayout and EndLayout wrap all the single moves below into one layout pass.
                if (IsStored) {
                    vGrid.BeginLayout();
                    try {
                        // vExpandIndex starts as the last index of this column's subtree, from
                        // GetExpandIndex.
                        vExpandIndex = (Collection[vIndex] as TXColumn).ExpandIndex;
                        // Targets past the end are clamped to the last index.
                        if (Value >= Collection.Count)
                            Value = Collection.Count - 1;
                        // A move into the column's own subtree range would place it among its own
                        // children, so it is ignored.
                        if (Value >= vIndex && Value <= vExpandIndex)
                            return;
                        // The subtree is walked from its end back to the column, and only direct
                        // children are moved; each child's move carries its own subtree
                        // recursively. Every child lands at Value, so after the loop the children
                        // sit in their original order, and base.SetIndex then puts the column in
                        // front of them.
                        while (vExpandIndex > vIndex) {
                            vColumn = Collection[vExpandIndex] as TXColumn;
                            if (Object.Equals(vColumn.ParentColumn, this)) {
                                int vCount = vColumn.ExpandIndex - vColumn.Index + 1;
                                vColumn.Index = Value;
                                // When moving left, each inserted child block pushes this column
                                // and its remaining block right by vCount, so both indexes are
                                // shifted. When moving right, the child leaves the range before
                                // Value, so the target drops by vCount.
                                if (vIndex > Value) {
                                    vIndex += vCount;
                                    vExpandIndex += vCount - 1;
                                }
                                else {
                                    Value -= vCount;
                                    vExpandIndex--;
                                }
                            }
                            else
                                vExpandIndex--;
                        }
                        // The column itself moves last, into the slot just before its relocated
                        // children.
                        base.SetIndex(Value);
                    }
                    finally {
                        vGrid.EndLayout();
                    }
                }
                else {
                    // For columns without stored settings, the dataset field of the column at the
                    // same depth at the target position gives the new field index. This runs only
                    // when the data link is active and the layout lock can be taken.
                    if (vGrid != null && vGrid.DataLink.Active && vGrid.AcquireLayoutLock()) {
                        try {
                            // ColumnAtDepth matches levels so that a subfield column is moved only
                            // among the columns of its own level.
                            TXColumn vTarget = vGrid.ColumnAtDepth(vGrid.Columns[Value], Depth());
                            if (vTarget != null) {
                                vField = vTarget.Field;
                                if (vField != null)
                                    Field.Index = vField.Index;
                            }
                        }
                        finally {
                            vGrid.EndLayout();
                        }
                    }
                    // The collection item is moved in both cases, whether or not a field index was
                    // changed.
                    base.SetIndex(Value);
                }
            }
        }
        /// <summary>
        /// Switches the column between stored mode and field-driven mode. SetIndex and SetField
        /// both branch on it.
        /// </summary>
        protected internal bool IsStored { get { return FStored; } set { FStored = value; } }
        internal TAlignment GetAlignment() {
            TAlignment result;
            // An explicit alignment wins; otherwise DefaultAlignment follows the bound field.
            result = (((FAssignedValues & TColumnValues.cvAlignment) != 0)) ? FAlignment : DefaultAlignment();
            return result;
        }
        internal TColor GetColor() {
            TColor result;
            result = (((FAssignedValues & TColumnValues.cvColor) != 0)) ? FColor : DefaultColor();
            return result;
        }
        /// <summary>
        /// The flag counts only for expandable columns, so a plain column never reports itself
        /// expanded even if FExpanded is true, the value set at construction.
        /// </summary>
        internal bool GetExpanded() {
            int result;
            result = (FExpanded
                && Expandable)
                    ? 1
                    : 0;
            return result != 0;
        }
        /// <summary>
        /// Binds the field by name on first read and caches it through SetField. Later reads return
        /// FField directly.
        /// </summary>
        internal TField GetField() {
            TField result = default(TField);
            TXCustomDBGrid vGrid = null;
            TDataSet vDataSet = null;
            vGrid = GetGrid();
            if (FField == null) {
                // Lookup needs a non-empty name, a grid and a dataset on its data link.
                if ((FFieldName?.Length ?? 0) > 0 && vGrid != null && vGrid.DataLink.DataSet != null) {
                    vDataSet = vGrid.DataLink.DataSet;
                    // The name is looked up while the dataset is open, or at any time when the
                    // dataset has persistent fields. If FindField finds nothing, FField stays null
                    // and the lookup is tried again on the next read.
                    if (vDataSet.Active || !vDataSet.DefaultFields)
                        SetField(vDataSet.FindField(FieldName));
                }
            }
            result = FField;
            return result;
        }
        /// <summary>
        /// Keeps an unassigned font in step with the grid font. It copies again only when the
        /// handles differ, and detaches OnChange as RefreshDefaultFont does.
        /// </summary>
        internal TFont GetFont() {
            TFont result = default(TFont);
            if ((FAssignedValues & TColumnValues.cvFont) == 0
                && FFont.Handle != DefaultFont().Handle) {
                TNotifyEvent vOnChange = FFont.OnChange;
                FFont.OnChange = null;
                FFont.Assign(DefaultFont());
                FFont.OnChange = vOnChange;
            }
            result = FFont;
            return result;
        }
        internal TImeMode GetImeMode() {
            TImeMode result;
            result = (((FAssignedValues & TColumnValues.cvImeMode) != 0)) ? FImeMode : DefaultImeMode();
            return result;
        }
        [return: TImeName]
        internal string GetImeName() {
            string result= "";
            result = (((FAssignedValues & TColumnValues.cvImeName) != 0)) ? FImeName : DefaultImeName();
            return result;
        }
        /// <summary>
        /// Finds the parent in one of two ways. A subfield column's parent is the nearest earlier
        /// column bound to the parent field. Any other column's parent is the nearest earlier
        /// column whose ExpandCols reaches it.
        /// </summary>
        internal TXColumn GetParentColumn() {
            TXColumn result = default(TXColumn);
            int vIndex = 0;
            TXColumn vColumn = null;
            TField vField = null;
            result = null;
            vField = Field;
            if (vField != null
                && !Object.Equals(vField.ParentField, null)
                && Collection != null) {
                // The scan runs from the nearest earlier column down to index 0 and stops at the
                // first match, so with nested groups the innermost owner wins.
                vIndex = Index - 1;
                if (vIndex >= 0) 
                do {
                    vColumn = Collection[vIndex] as TXColumn;
                    if (Object.Equals(vField.ParentField, vColumn.Field)) {
                        result = vColumn;
                        break;
                    }
                    vIndex--;
                } while (vIndex != -1);
            }
            else if (Collection != null) {
                    // With this column at index 5, a column at index 3 with ExpandCols 2 is its
                    // parent, because 2 >= 5 - 3. A column at index 4 with ExpandCols 0 is skipped
                    // first.
                    vIndex = Index - 1;
                    if (vIndex >= 0) 
                    do {
                        vColumn = Collection[vIndex] as TXColumn;
                        if (vColumn.ExpandCols >= Index - vIndex) {
                            result = vColumn;
                            break;
                        }
                        vIndex--;
                    } while (vIndex != -1);
                }
            return result;
        }
        /// <summary>
        /// Creates the pick list on first read, so callers always get a list.
        /// </summary>
        internal TStrings GetPickList() {
            TStrings result = default(TStrings);
            if (FPickList == null)
                FPickList = new TStringList();
            result = FPickList;
            return result;
        }
        /// <summary>
        /// An explicit ReadOnly wins; otherwise DefaultReadOnly combines the grid and field
        /// settings.
        /// </summary>
        internal bool GetReadOnly() {
            bool result = false;
            result = (((FAssignedValues & TColumnValues.cvReadOnly) != 0)) ? FReadonly : DefaultReadOnly();
            return result;
        }
        /// <summary>
        /// A column is drawn only as a leaf: it is visible, it is not expanded (an expanded column
        /// is shown as its children), and every ancestor is expanded.
        /// </summary>
        internal bool GetShowing() {
            bool result = false;
            TXColumn vColumn = null;
            result = 
                (!(Expanded)
                    && Visible)
                        ? true
                        : false;
            if (result) {
                vColumn = this;
                // The walk climbs while ancestors are expanded. Reaching null means every ancestor
                // was expanded; stopping at a collapsed ancestor means the column is hidden inside
                // it.
                do
                    vColumn = vColumn.ParentColumn;
                while (vColumn != null
                    && vColumn.Expanded);
                result = Object.Equals(vColumn, null);
            }
            return result;
        }
        /// <summary>
        /// Width as laid out. A hidden column gives 0 when the grid draws no column lines and -1
        /// otherwise, but while the grid is being written out the real width is returned so hidden
        /// columns still persist their size.
        /// </summary>
        internal int GetWidth() {
            int result;
            TXCustomDBGrid vGrid = null;
            vGrid = GetGrid();
            if (!Showing && (vGrid == null
                || (TComponentHelper.get_ComponentState(vGrid) & TComponentState.csWriting) == 0)) {
                // The two values differ by the column line: 0 with no lines, -1 with lines.
                result = (vGrid != null
                    && ((vGrid.Options & TXDBGridOptions.dgColLines) == 0))
                        ? 0
                        : -1;
                return result;
            }
            // While a stretching grid is written out, the base width is returned, so saved layouts
            // keep the widths before stretching.
            if ((FAssignedValues & TColumnValues.cvWidth) != 0) {
                result = (vGrid != null
                    && vGrid.FStretchActive
                    && (TComponentHelper.get_ComponentState(vGrid) & TComponentState.csWriting) != 0)
                        ? FBaseWidth
                        : FWidth;
            }
            else
                result = DefaultWidth();
            return result;
        }
        /// <summary>
        /// Visible needs this column's flag and, recursively, every ancestor's Visible to be true.
        /// </summary>
        internal bool GetVisible() {
            bool result = false;
            TXColumn vColumn = null;
            result = FVisible;
            if (result) {
                vColumn = ParentColumn;
                result = 
                    (result
                        && (Object.Equals(vColumn, null)
                        || vColumn.Visible))
                            ? true
                            : false;
            }
            return result;
        }
        /// <summary>
        /// Alignment is persisted only when it was set explicitly and differs from the field's
        /// alignment. The other IsXStored methods follow the same rule.
        /// </summary>
        internal bool IsAlignmentStored() {
            int result;
            result = ((FAssignedValues & TColumnValues.cvAlignment) == 0) || (FAlignment == DefaultAlignment()) ? 0 : 1;
            return result != 0;
        }
        internal bool IsColorStored() {
            int result;
            result = ((FAssignedValues & TColumnValues.cvColor) == 0) || (FColor == DefaultColor()) ? 0 : 1;
            return result != 0;
        }
        /// <summary>
        /// The font is persisted exactly when it was assigned, without comparing it to the default.
        /// </summary>
        internal bool IsFontStored() => (FAssignedValues & TColumnValues.cvFont) != 0;
        internal bool IsImeModeStored() {
            int result;
            result = ((FAssignedValues & TColumnValues.cvImeMode) == 0) || (FImeMode == DefaultImeMode()) ? 0 : 1;
            return result != 0;
        }
        /// <summary>
        /// IME names are compared ordinally, with null treated as empty on both sides.
        /// </summary>
        internal bool IsImeNameStored() {
            int result;
            result = (((FAssignedValues & TColumnValues.cvImeName)) == 0)
                || (System.String.CompareOrdinal(FImeName ?? "",
                    DefaultImeName() ?? "")== 0)
                        ? 0
                        : 1;
            return result != 0;
        }
        internal bool IsReadOnlyStored() {
            int result;
            result = ((FAssignedValues & TColumnValues.cvReadOnly) == 0) || (FReadonly == DefaultReadOnly()) ? 0 : 1;
            return result != 0;
        }
        /// <summary>
        /// Width is persisted when it was assigned and either differs from DefaultWidth or equals
        /// 64, the no-grid fallback. For example, a width of 64 is stored even when the default
        /// also gives 64. A stretching grid compares the base width instead of the stretched one.
        /// </summary>
        internal bool IsWidthStored() {
            TXCustomDBGrid vGrid = null;
            vGrid = GetGrid();
            if (!Object.Equals(vGrid, null) && vGrid.FStretchActive) {
                return (((FAssignedValues & TColumnValues.cvWidth)== 0)
                    || (FBaseWidth == DefaultWidth() && FBaseWidth != 64))
                        ? false
                        : true;
            }
            else
                return (((FAssignedValues & TColumnValues.cvWidth) == 0)
                    || (FWidth == DefaultWidth() && FWidth != 64))
                    ? false
                    : true;
        }
        /// <summary>
        /// Changed fires only when the style really changes.
        /// </summary>
        internal void SetButtonStyle(TXColumnButtonStyle Value) {
            if (Value != FButtonStyle) {
                FButtonStyle = Value;
                Changed(false);
            }
        }
        /// <summary>
        /// Expands or collapses the column and keeps the grid's current cell and editor usable
        /// across the change.
        /// </summary>
        internal void SetExpanded(bool Value) {
            TXCustomDBGrid vGrid = null;
            bool vIsShowing = false;
            int vCol = 0;
            bool vIsEditorMode = false;
            if (Value != FExpanded) {
                vGrid = GetGrid();
                // A column outside a grid just records the flag and reports a full change.
                if (Object.Equals(vGrid, null)) {
                    FExpanded = Value;
                    Changed(true);
                    return;
                }
                // Whether the selected column was showing, whether the editor was open, and the
                // raw current column are captured before the layout changes.
                vIsShowing = vGrid.Columns[vGrid.SelectedIndex].Showing;
                vIsEditorMode = vGrid.EditorMode;
                // The editor is hidden during the change and shown again in finally only if it had
                // been open.
                vGrid.HideEditor();
                try {
                    vCol = vGrid.Col;
                    FExpanded = Value;
                    Synchronize();
                    Changed(true);
                    if (vIsShowing) {
                        // If the old current column is no longer showing, the cursor moves in the
                        // direction from ExpandMoves.Direction for the new expanded state.
                        // Otherwise the old column is selected again when Col has drifted.
                        if (!vGrid.Columns[vGrid.RawToDataColumn(vCol)].Showing) {
                            vGrid.MoveCol(vCol,
                                ExpandMoves.Direction[ FExpanded
                                    ? 1
                                    : 0]);
                        }
                        else if (vGrid.Col != vCol)
                            vGrid.Col = vCol;
                    }
                }
                finally {
                    if (vIsEditorMode)
                        vGrid.ShowEditor();
                }
                // The designer is updated and the grid restretched after the editor is restored,
                // since expanding changes the number of showing columns.
                vGrid.UpdateDesigner();
                vGrid.StretchGrid();
                // ColExpand is not called while the grid is loading, nor for columns that cannot
                // expand.
                if ((TComponentHelper.get_ComponentState(vGrid) & TComponentState.csLoading) == 0 && Expandable) {
                    vGrid.ColExpand(this);
                }
            }
        }
        /// <summary>
        /// Binds a field. The grid's free notification moves from the old field to the new one, and
        /// FFieldName is updated to the new field's FullName.
        /// </summary>
        internal virtual void SetField(TField Value) {
            TXCustomDBGrid vGrid = null;
            if (!Object.Equals(FField, Value)) {
                // The notification registered for the old field is removed so the grid is no
                // longer told when that field is freed.
                if (!Object.Equals(FField, null)) {
                    vGrid = GetGrid();
                    if (!Object.Equals(vGrid, null))
                        FField.RemoveFreeNotification(vGrid);
                }
                // A field that is already being destroyed is treated as null, so the column never
                // caches it.
                if (
                    !Object.Equals(Value, null)
                    && (TComponentHelper.get_ComponentState(Value) & TComponentState.csDestroying) != 0
                )
                    Value = null;
                FField = Value;
                if (!Object.Equals(Value, null)) {
                    vGrid = GetGrid();
                    if (!Object.Equals(vGrid, null))
                        FField.FreeNotification(vGrid);
                    // FullName keeps subfield paths, so a later lookup by FieldName finds the same
                    // nested field.
                    FFieldName = Value.FullName;
                }
                // A column in field-driven mode resets to defaults when rebound, and unbinding it
                // also clears its name.
                if (!IsStored) {
                    if (Object.Equals(Value, null))
                        FFieldName = "";
                    RestoreDefaults();
                }
                Changed(false);
            }
        }
        /// <summary>
        /// Sets the name and binds the matching field when one can be found.
        /// </summary>
        internal void SetFieldName([In] string Value) {
            TXCustomDBGrid vGrid = null;
            TField vField = null;
            vGrid = GetGrid();
            // No lookup is made while the grid is loading. The field stays unbound, and GetField
            // resolves the name lazily later.
            if (!Object.Equals(vGrid, null) && vGrid.DataLink.DataSet != null
                && ((TComponentHelper.get_ComponentState(vGrid) & TComponentState.csLoading) == 0)) {
                if ((Value?.Length ?? 0) > 0)
                    vField = vGrid.DataLink.DataSet.FindField(Value);
            }
            // The name is stored before SetField runs. A failed lookup passes null, which unbinds
            // any previous field; in field-driven mode it also clears the name again.
            FFieldName = Value;
            SetField(vField);
            Changed(false);
        }
        /// <summary>
        /// Copies the font's attributes and marks the font as explicit. The grid's editor is
        /// invalidated so it picks up the new font.
        /// </summary>
        internal void SetFont(TFont Value) {
            TXCustomDBGrid vGrid = null;
            FFont.Assign(Value);
            FAssignedValues |= TColumnValues.cvFont;
            Changed(false);

            vGrid = GetGrid();
            if (!Object.Equals(vGrid, null))
                vGrid.InvalidateEditor();
        }
        /// <summary>
        /// Null frees the list; otherwise the contents are copied into the list, which is created
        /// if needed.
        /// </summary>
        internal void SetPickList(TStrings Value) {
            if (Object.Equals(Value, null)) {
                FPickList.Free();
                FPickList = null;
            }
            else {
                PickList.Assign(Value);
                // A repaint is requested only when poListItemsOnly, poSelectPickText or
                // poStoreItemIndex is set. Otherwise the list content has no visible effect.
                if ((PickOptions & (TXPickOptions.poListItemsOnly | TXPickOptions.poSelectPickText | TXPickOptions.poStoreItemIndex)) != 0)
                    Changed(false);
            }
        }
        /// <summary>
        /// The grid is registered for free notification so it learns when the menu is destroyed.
        /// </summary>
        internal void SetPopupMenu(TPopupMenu Value) {
            TXCustomDBGrid vGrid = null;
            FPopupMenu = Value;
            if (!Object.Equals(Value, null)) {
                vGrid = GetGrid();
                Value.FreeNotification(vGrid);
            }
        }
        internal void SetTitle(TXColumnTitle Value) => FTitle.Assign(Value);
        /// <summary>
        /// Changes visibility. Inside a stretching grid the stretch flag is raised around
        /// Synchronize; when that flag is already up, Synchronize runs without touching it.
        /// </summary>
        internal void SetVisible(bool Value) {
            TXCustomDBGrid vGrid = null;
            if (Value != FVisible) {
                FVisible = Value;
                vGrid = GetGrid();
                // FStretching also stops SetWidth from re-stretching or overwriting base widths
                // while the managed grid copies this width.
                if (!Object.Equals(vGrid, null) &&
                    vGrid.FStretchActive && !vGrid.FStretching) {
                    vGrid.FStretching = true;
                    try {
                        Synchronize();
                    }
                    finally {
                        vGrid.FStretching = false;
                    }
                }
                else 
                    Synchronize();
                // Showing columns change, so a full change is reported and the grid is stretched
                // again.
                Changed(true);
                if (!Object.Equals(vGrid, null))
                    vGrid.StretchGrid();
            }
        }
        /// <summary>
        /// ADT and array fields expand into their subfields, and any column with ExpandCols above 0
        /// expands over that many following columns.
        /// </summary>
        internal bool GetExpandable() {
            TFieldType fieldType = default(TFieldType);
            TField vField = null;
            int result;
            vField = Field;
            result = (!Object.Equals(vField, null)
                && ((fieldType = vField.DataType) == TFieldType.ftADT ||
                    fieldType == TFieldType.ftArray))
                || (FExpandCols > 0)
                    ? 1
                    : 0;
            return result != 0;
        }
        /// <summary>
        /// Index of the last column in this column's subtree, found by taking the maximum of each
        /// child's ExpandIndex recursively. For example, column 2 with children 3 and 4, where 4
        /// has child 5, gives 5.
        /// </summary>
        internal int GetExpandIndex() {
            int result = 0;
            int I = 0, vLast = 0;
            TXCustomDBGrid vGrid = null;
            result = Index;
            vGrid = GetGrid();
            // Only later columns are checked, because parents always come before their children.
            if (Expandable)
                for (I = Index + 1, vLast = vGrid.Columns.Count - 1; I <= vLast; I++)
                    if (
                        Object.Equals(vGrid.Columns[I].ParentColumn, this))
                        result = System.Math.Max(result,
                            vGrid.Columns[I].ExpandIndex);
            return result;
        }
        /// <summary>
        /// Pixel width the column takes in the grid. A collapsed column counts its own width plus a
        /// column line; an expanded one counts the sum of its children; an invisible one counts 0.
        /// </summary>
        internal int GetExpandWidth() {
            int result = 0;
            int I = 0, vLast = 0;
            TXCustomDBGrid vGrid = null;
            result = 0;
            if (Visible) {
                vGrid = GetGrid();
                // Children are found by scanning every later column for this parent. Each child
                // adds its own ExpandWidth, so nested expansions are summed recursively.
                if (Expanded) {
                    for (I = Index + 1, vLast = vGrid.Columns.Count - 1; I <= vLast; I++)
                        if (
                            Object.Equals(vGrid.Columns[I].ParentColumn, this))
                            result += vGrid.Columns[I].ExpandWidth;
                }
                else
                    result = Width + vGrid.ColLineWidth;
            }
            return result;
        }
        /// <summary>
        /// Index of the check box picture: 1 checked, 0 unchecked, 2 neither, shifted by 3 for each
        /// CheckBoxKind step.
        /// </summary>
        internal int GetCheckBoxImageIndex() {
            int result= 0;
            TXCustomDBGrid vGrid = null;
            // IsCheckBoxValue is asked twice, so a value matching neither half of CheckBoxValues
            // gives the third picture.
            if (IsCheckBoxValue(true))
                result = 1;
            else if (IsCheckBoxValue(false))
                result = 0;
            else
                result = 2;
            // For example, a checked cell of CheckBoxKind ordinal 1 gives 1 + 3 = 4.
            result += 3 * ((sbyte) CheckBoxKind);
            vGrid = GetGrid();
            if (!Object.Equals(vGrid, null)) {
                // The index falls back to the first three pictures when the kind's picture is
                // missing: unthemed when Images is set but too short, themed when Images is null
                // or too short.
                if (
                    !(vGrid.IsGridThemed())
                        && !Object.Equals(Images, null)
                        && result >= Images.Count
                    || 
                        vGrid.IsGridThemed() &&
                    (Object.Equals(
                        Images, null)
                        || result >= Images.Count))
                    result %= 3;
            }
            return result;
        }
        /// <summary>
        /// Builds a new bitmap of the check box for the current cell and returns it, or null
        /// outside a grid. The caller receives the bitmap both through the ref parameter and as the
        /// result.
        /// </summary>
        internal MarshalByRefObject GetCheckBoxImage(ref TBitmap Bitmap) {
            MarshalByRefObject result = default(MarshalByRefObject);
            TXCustomDBGrid vGrid = null;
            TImageList vImageList = default(TImageList);
            int vState = 0;
            TColor vBlendColor = 0;
            TDrawingStyle vDrawingStyle = 0;
            Borland.Vcl.Themes.TThemedElementDetails vDetails = new Borland.Vcl.Themes.TThemedElementDetails();

            result = null;
            vGrid = GetGrid();
            if (!Object.Equals(vGrid, null)) {
                Bitmap = new TBitmap();
                // Themed grids draw the system check box element sized like the grid's check box
                // list. Unthemed grids copy a picture from that list and add a frame.
                if (vGrid.IsGridThemed()) {
                    Bitmap.Width = vGrid.FCheckBoxes.Width;
                    Bitmap.Height = vGrid.FCheckBoxes.Height;
                    if (vGrid.DrawEnabled()) {
                        if (vGrid.FTrackCell.X == vGrid.FPaintCell.X &&
                            vGrid.FTrackCell.Y == vGrid.FPaintCell.Y) {
                            // The pressed or hot look appears only on the tracked cell that is
                            // being painted. With ctSelectClick that cell must also be the current
                            // cell.
                            if (CheckBoxToggle == TCheckBoxToggle.ctOnCellClick ||
                                CheckBoxToggle == TCheckBoxToggle.ctSelectClick &&
                                vGrid.FTrackCell.X == vGrid.Col &&
                                vGrid.FTrackCell.Y == vGrid.Row) {
                                if (vGrid.FCellPressed)
                                    vState = 1;
                                else if (vGrid.FHotCell)
                                    vState = 2;
                                else
                                    vState = 0;
                            }
                            else
                                vState = 0;
                        }
                        else
                            vState = 0;
                    }
                    else
                        vState = 3;
                    // The element is looked up by drawing state (0 normal, 1 pressed, 2 hot, 3
                    // disabled) and by picture index.
                    vDetails = Borland.Vcl.Themes.Unit.ThemeServices().GetElementDetails(
                        ThemedCheckBoxes.Elements[vState,
                        GetCheckBoxImageIndex()]);
                    Borland.Vcl.Themes.Unit.ThemeServices().DrawElement(Bitmap.Canvas.Handle,
                        vDetails, Bitmap.Canvas.ClipRect);
                }
                else {
                    vImageList = vGrid.FCheckBoxes;
                    if (vGrid.DrawEnabled()) {
                        vImageList.GetBitmap(GetCheckBoxImageIndex(),
                            Bitmap);
                        DrawCheckBoxFrame(this,
                            ref Bitmap, true);
                    }
                    else {
                        // For a disabled look, the list's blend colour and drawing style are
                        // changed to draw blended with FixedColor, then restored in finally so
                        // other users of the shared list are unaffected.
                        vBlendColor = vImageList.BlendColor;
                        vDrawingStyle = vImageList.DrawingStyle;
                        vImageList.BlendColor = vGrid.FixedColor;
                        vImageList.DrawingStyle = TDrawingStyle.dsSelected;
                        try {
                            vImageList.GetBitmap(GetCheckBoxImageIndex(),
                                Bitmap);
                            DrawCheckBoxFrame(this,
                                ref Bitmap, false);
                        }
                        finally {
                            vImageList.DrawingStyle = vDrawingStyle;
                            vImageList.BlendColor = vBlendColor;
                        }
                    }
                }
                // White pixels are made transparent, so the cell background shows around the box.
                Bitmap.TransparentMode = TTransparentMode.tmFixed;
                Bitmap.TransparentColor = TColor.clWhite;
                result = Bitmap;
            }
            return result;
        }
        /// <summary>
        /// Loads a field's picture data for drawing. The result is the loaded graphic, the field
        /// itself when it holds a bitmap, is a TXGraphicField, or its format is unknown, or null
        /// for other fields.
        /// </summary>
        internal MarshalByRefObject GetGraphicImage(ref TGraphic Graphic) {
            MarshalByRefObject result = default(MarshalByRefObject);
            TGraphicClass vClass = default(TGraphicClass);
            TStream vStream = default(TStream);
            TGraphicHeader vHeader = default(TGraphicHeader);
            result = null;
            // Only ftGraphic fields are handled; any other type returns null.
            if (!Object.Equals(Field, null) && Field.DataType == TFieldType.ftGraphic) {
                result = Field;
                // TXGraphicField is matched by type name, and such a field is returned as it is.
                if ((System.String.CompareOrdinal(Field.GetType().Name, "TXGraphicField")) != 0) {
                    vClass = XDBFields.Unit.FieldGraphicClass(Field);
                    if (!Object.Equals(vClass, null) && !Object.Equals(vClass,
                        TBitmap.StaticClass)) {
                        vStream = Field.DataSet.CreateBlobStream(Field,
                            TBlobStreamMode.bmRead);
                        try {
                            // A new graphic of the detected class is created and returned through
                            // the ref parameter. The caller owns it.
                            Graphic = vClass.Create() as TGraphic;
                            // A small header of count, type and size is read. If it does not match
                            // the expected values, reading starts again from position 0, so
                            // unwrapped data is loaded whole.
                            vStream.Read(ref vHeader.Count, 2);
                            vStream.Read(ref vHeader.HType, 2);
                            vStream.Read(ref vHeader.Size, 4);
                            if (vHeader.Count != 1 || vHeader.HType != 0x100)
                                vStream.Position = 0L;
                            Graphic.LoadFromStream(vStream);
                            result = Graphic;
                        }
                        finally {
                            vStream.Free();
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Image number for the cell. Check boxes use GetCheckBoxImageIndex, boolean fields give 1
        /// or 0, and other fields parse their text as an integer, giving -1 when it is not a number
        /// or there is no field.
        /// </summary>
        internal int GetImageIndex() {
            int result= 0;
            if (CheckBox)
                result = GetCheckBoxImageIndex();
            else if (Field != null) {
                if (Field.DataType == TFieldType.ftBoolean)
                    result = Field.AsBoolean
                        ? 1
                        : 0;
                else
                    result = Borland.Vcl.SysUtils.Unit.StrToIntDef(Field.AsString, -1);
            }
            else
                result = -1;
            return result;
        }
        /// <summary>
        /// Copies picture Index from Images into a new bitmap. It returns null when there is no
        /// grid or no list, or when the index is out of range, so -1 from GetImageIndex draws
        /// nothing.
        /// </summary>
        internal MarshalByRefObject GetImage(int Index, ref TBitmap Bitmap) {
            MarshalByRefObject result = default(MarshalByRefObject);
            TImageList vImageList = default(TImageList);
            TXCustomDBGrid vGrid = null;
            TColor vBlendColor = 0;
            TDrawingStyle vDrawingStyle = 0;
            result = null;
            vGrid = GetGrid();
            // The bounds test keeps GetBitmap from being called with an index the list does not
            // have.
            if (!Object.Equals(vGrid, null) && !Object.Equals(Images, null)
                && Index >= 0 && Index < Images.Count) {
                Bitmap = new TBitmap();
                vImageList = Images;
                if (vGrid.DrawEnabled())
                    vImageList.GetBitmap(Index, Bitmap);
                else {
                    vBlendColor = vImageList.BlendColor;
                    vDrawingStyle = vImageList.DrawingStyle;
                    vImageList.BlendColor = vGrid.FixedColor;
                    vImageList.DrawingStyle = TDrawingStyle.dsSelected;
                    try {
                        vImageList.GetBitmap(Index, Bitmap);
                    }
                    finally {
                        vImageList.DrawingStyle = vDrawingStyle;
                        vImageList.BlendColor = vBlendColor;
                    }
                }
                // clNone means no transparent color was chosen.
                if (FTransparentColor != TColor.clNone) {
                    Bitmap.TransparentMode = TTransparentMode.tmFixed;
                    Bitmap.TransparentColor = FTransparentColor;
                }
                result = Bitmap;
            }
            return result;
        }
        internal TStrings GetPickText() {
            TStrings result = default(TStrings);
            if (Object.Equals(FPickText, null))
                FPickText = new TStringList();
            result = FPickText;
            return result;
        }
        /// <summary>
        /// Width ignoring visibility and stretching: the explicit width or the default estimate.
        /// </summary>
        internal int GetTrueWidth() {
            int result;
            result = (((FAssignedValues & TColumnValues.cvWidth) != 0)) ? FWidth : DefaultWidth();
            return result;
        }
        /// <summary>
        /// Returns the column's own flag without looking at ancestors.
        /// </summary>
        internal bool GetVisibility() => FVisible;
        /// <summary>
        /// During stretching the base width is returned; otherwise TrueWidth.
        /// </summary>
        internal int GetWidthBase() {
            int result;
            TXCustomDBGrid vGrid = null;
            vGrid = GetGrid();
            if (!Object.Equals(vGrid, null) && vGrid.FStretchActive) {
                return FBaseWidth;
            }
            else
                result = TrueWidth;
            return result;
        }
        /// <summary>
        /// CheckBoxValues is persisted only when it differs from the localized true and false pair.
        /// </summary>
        internal bool IsCheckBoxValuesStored() => System.String.CompareOrdinal(FCheckBoxValues ?? "",
            Borland.Vcl.DBConsts.Unit.STextTrue + ";" + Borland.Vcl.DBConsts.Unit.STextFalse) != 0;
        /// <summary>
        /// The first explicit set always marks the value as assigned and fires Changed, even when
        /// it equals the current default. Later sets act only on a real change. Color, ImeMode,
        /// ImeName and ReadOnly work the same way.
        /// </summary>
        internal void SetAlignment(TAlignment Value) {
            if ((FAssignedValues & TColumnValues.cvAlignment) == 0 || Value != FAlignment) {
                FAlignment = Value;
                FAssignedValues |= TColumnValues.cvAlignment;
                Changed(false);
            }
        }
        internal void SetColor(TColor Value) {
            if ((FAssignedValues & TColumnValues.cvColor) == 0 || Value != FColor) {
                FColor = Value;
                FAssignedValues |= TColumnValues.cvColor;
                Changed(false);
            }
        }
        internal void SetImeMode(TImeMode Value) {
            if ((FAssignedValues & TColumnValues.cvImeMode) == 0 || Value != FImeMode) {
                FImeMode = Value;
                FAssignedValues |= TColumnValues.cvImeMode;
                Changed(false);
            }
        }
        internal void SetImeName([TImeName] string Value) {
            if ((FAssignedValues & TColumnValues.cvImeName) == 0 || Value != FImeName) {
                FImeName = Value;
                FAssignedValues |= TColumnValues.cvImeName;
                Changed(false);
            }
        }
        internal void SetReadOnly(bool Value) {
            if ((FAssignedValues & TColumnValues.cvReadOnly) == 0 || Value != FReadonly) {
                FReadonly = Value;
                FAssignedValues |= TColumnValues.cvReadOnly;
                Changed(false);
            }
        }
        /// <summary>
        /// The width is kept between WidthMin and WidthMax. Outside a stretch pass it is also the
        /// base width that stretching shares the grid width out by, and a stretched grid is
        /// stretched again.
        /// </summary>
        internal void SetWidth(int Value) {
            TXCustomDBGrid vGrid = GetGrid();
            // Limits of -1 are skipped. For example, with WidthMin 40 and WidthMax 100, a request
            // of 150 becomes 100 and 20 becomes 40.
            if (FWidthMax != -1 && Value > FWidthMax)
                Value = FWidthMax;
            if (FWidthMin != -1 && Value < FWidthMin)
                Value = FWidthMin;
            // The base width follows only widths set outside a stretch pass, so the widths the
            // grid hands out while stretching do not replace the user's sizes.
            if (Object.Equals(vGrid, null) || !vGrid.FStretching)
                FBaseWidth = Value;
            // Changed and Synchronize run only for a new value or on the first explicit set.
            if ((FAssignedValues & TColumnValues.cvWidth) == 0 || Value != FWidth) {
                FWidth = Value;
                FAssignedValues |= TColumnValues.cvWidth;
                Changed(false);
                Synchronize();
            }
            // Each width set outside a stretch pass restretches the grid, even when the width did
            // not change.
            if (!Object.Equals(vGrid, null) && !vGrid.FStretching)
                vGrid.StretchGrid();
        }
        internal void SetAutoNumber(bool Value) {
            if (Value != FAutoNumber) {
                FAutoNumber = Value;
                Changed(true);
            }
        }
        /// <summary>
        /// Turning the check box on re-applies ImageDraw, so SetImageDraw can pull a scaled mode
        /// back to centred.
        /// </summary>
        internal void SetCheckBox(bool Value) {
            if (Value != FCheckBox) {
                FCheckBox = Value;
                if (FCheckBox)
                    ImageDraw = FImageDraw;
                Changed(true);
            }
        }
        internal void SetCheckBoxKind(TCheckBoxKind Value) {
            if (Value != FCheckBoxKind) {
                FCheckBoxKind = Value;
                Changed(false);
            }
        }
        internal void SetCheckBoxStyle(TCheckBoxStyle Value) {
            if (Value != FCheckBoxStyle) {
                FCheckBoxStyle = Value;
                Changed(false);
            }
        }
        /// <summary>
        /// An empty or null value becomes the default pair. Comparison is ordinal, so a change only
        /// in case still counts as a change.
        /// </summary>
        internal void SetCheckBoxValues(string Value) {
            if (System.String.IsNullOrEmpty(Value))
                Value = Borland.Vcl.DBConsts.Unit.STextTrue + ";" + Borland.Vcl.DBConsts.Unit.STextFalse;
            if ((System.String.CompareOrdinal(Value, FCheckBoxValues ?? "")) != 0) {
                FCheckBoxValues = Value;
                Changed(false);
            }
        }
        /// <summary>
        /// Besides registering free notification, the button style follows the menu: an automatic
        /// style becomes the drop-down menu style when a menu is set, and switches back when the
        /// menu is cleared.
        /// </summary>
        internal void SetDropDownMenu(TPopupMenu Value) {
            TXCustomDBGrid vGrid = null;
            FDropDownMenu = Value;
            if (!Object.Equals(Value, null)) {
                vGrid = GetGrid();
                Value.FreeNotification(vGrid);
            }
            if (!Object.Equals(Value, null) && ButtonStyle == TXColumnButtonStyle.cbsAuto)
                ButtonStyle = TXColumnButtonStyle.cbsDropDownMenu;
            else if (Object.Equals(Value, null) && ButtonStyle == TXColumnButtonStyle.cbsDropDownMenu)
                ButtonStyle = TXColumnButtonStyle.cbsAuto;
        }
        /// <summary>
        /// Negative row counts are stored as 0.
        /// </summary>
        internal void SetDropDownRows(int Value) {
            if (Value < 0)
                Value = 0;
            if (Value != FDropDownRows) {
                FDropDownRows = Value;
                Changed(false);
            }
        }
        internal void SetDropDownWidth(int Value) {
            if (Value < 0)
                Value = 0;
            if (Value != FDropDownWidth) {
                FDropDownWidth = Value;
                Changed(false);
            }
        }
        internal void SetEllipsis(bool Value) {
            if (Value != FEllipsis) {
                FEllipsis = Value;
                Changed(false);
            }
        }
        /// <summary>
        /// Negative counts become 0. A full change is reported because ExpandCols decides which
        /// later columns belong to this one.
        /// </summary>
        internal void SetExpandCols(int Value) {
            if (Value < 0)
                Value = 0;
            if (Value != FExpandCols) {
                FExpandCols = Value;
                Changed(true);
            }
        }
        internal void SetExpandStyle(TXColumnExpandStyle Value) {
            if (Value != FExpandStyle) {
                FExpandStyle = Value;
                Changed(true);
            }
        }
        /// <summary>
        /// Check box columns cannot use idScaled or any later mode; those become idCenter.
        /// </summary>
        internal void SetImageDraw(TImageDraw Value) {
            if (CheckBox && Value >= TImageDraw.idScaled)
                Value = TImageDraw.idCenter;
            if (Value != FImageDraw) {
                FImageDraw = Value;
                Changed(false);
            }
        }
        internal void SetImageOffsetX(int Value) {
            if (Value != FImageOffsetX) {
                FImageOffsetX = Value;
                Changed(false);
            }
        }
        internal void SetImageOffsetY(int Value) {
            if (Value != FImageOffsetY) {
                FImageOffsetY = Value;
                Changed(false);
            }
        }
        /// <summary>
        /// Registers free notification for the new list. When it is set in the designer, it also
        /// turns on Transparent for a list whose background is clNone.
        /// </summary>
        internal void SetImages(TImageList Value) {
            TXCustomDBGrid vGrid = null;
            if (!Object.Equals(Value, FImages)) {
                FImages = Value;
                if (!Object.Equals(Value, null)) {
                    vGrid = GetGrid();
                    Value.FreeNotification(vGrid);
                    // In the designer, outside loading, a list whose background is clNone
                    // turns transparency on once.
                    if (!Object.Equals(vGrid, null)
                        && (TComponentHelper.get_ComponentState(vGrid) & (TComponentState.csLoading | TComponentState.csDesigning)) == TComponentState.csDesigning
                        && !FTransparent &&
                        Value.BkColor == TColor.clNone)
                        FTransparent = true;
                }
                Changed(false);
            }
        }
        /// <summary>
        /// No Changed is fired here. The grid is only registered to hear when the dataset is freed.
        /// </summary>
        internal void SetLookupDataSet(TDataSet Value) {
            if (!Object.Equals(Value, FLookupDataSet)) {
                FLookupDataSet = Value;
                if (!Object.Equals(Value, null))
                    Value.FreeNotification(Grid);
            }
        }
        internal void SetPickOptions(TXPickOptions Value) {
            if (Value != FPickOptions) {
                FPickOptions = Value;
                Changed(false);
            }
        }
        internal void SetPickText(TStrings Value) {
            if (Object.Equals(Value, null)) {
                FPickText.Free();
                FPickText = null;
            }
            else {
                PickText.Assign(Value);
                if ((PickOptions & (TXPickOptions.poListItemsOnly | TXPickOptions.poSelectPickText | TXPickOptions.poStoreItemIndex)) != 0)
                    Changed(false);
            }
        }
        internal void SetQuickDraw(bool Value) {
            if (Value != FQuickDraw) {
                FQuickDraw = Value;
                Changed(false);
            }
        }
        internal void SetShowBlob(bool Value) {
            if (Value != FShowBlob) {
                FShowBlob = Value;
                Changed(false);
            }
        }
        internal void SetShowEdit(bool Value) {
            if(Value != FShowEdit) {
                FShowEdit = Value;
                Changed(true);
            }
        }
        internal void SetSuppressRTL(bool Value) {
            if (Value != FSuppressRTL) {
                FSuppressRTL = Value;
                Changed(false);
            }
        }
        internal void SetToolTips(bool Value) {
            if (Value != FToolTips) {
                FToolTips = Value;
                Changed(false);
            }
        }
        internal void SetToolTipsWidth(TToolTipsWidth Value) {
            if (Value != FToolTipsWidth) {
                FToolTipsWidth = Value;
                Changed(false);
            }
        }
        internal void SetTransparent(bool Value) {
            if (Value != FTransparent) {
                FTransparent = Value;
                Changed(false);
            }
        }
        internal void SetTransparentColor(TColor Value) {
            if (Value != FTransparentColor) {
                FTransparentColor = Value;
                Changed(false);
            }
        }
        internal void SetVAlignment(TVAlignment Value) {
            if (Value != FVAlignment) {
                FVAlignment = Value;
                Changed(false);
            }
        }
        internal void SetWallpaper(bool Value) {
            if (Value != FWallpaper) {
                FWallpaper = Value;
                Changed(false);
            }
        }
        /// <summary>
        /// In a stretching grid this sets the base width and restretches, ignoring values below 0.
        /// Otherwise it behaves like setting Width.
        /// </summary>
        internal void SetWidthBase(int Value) {
            TXCustomDBGrid vGrid = null;
            vGrid = GetGrid();
            if (!Object.Equals(vGrid, null) && vGrid.FStretchActive) {
                if (Value > -1 && Value != FBaseWidth) {
                    FBaseWidth = Value;
                    vGrid.StretchGrid();
                }
            }
            else
                Width = Value;
        }
        /// <summary>
        /// -1 removes the limit, and values below -1 are ignored. A maximum below WidthMin is
        /// raised to it; for example, WidthMin 50 and a request of 30 store 50.
        /// </summary>
        internal void SetWidthMax(int Value) {
            if (Value >= -1) {
                if (Value != -1 && Value < WidthMin)
                    Value = WidthMin;
                if (Value != FWidthMax) {
                    FWidthMax = Value;
                    // A current width above the new maximum is cut down through Width, which also
                    // restretches the grid.
                    if (FWidthMax != -1 && TrueWidth > FWidthMax)
                        Width = FWidthMax;
                    Changed(false);
                }
            }
        }
        /// <summary>
        /// Mirrors SetWidthMax: a minimum above WidthMax is lowered to it, and a narrower current
        /// width is widened.
        /// </summary>
        internal void SetWidthMin(int Value) {
            if (Value >= -1) {
                if (WidthMax != -1 && Value > WidthMax)
                    Value = WidthMax;
                if (Value != FWidthMin) {
                    FWidthMin = Value;
                    if (FWidthMin != -1 && TrueWidth < FWidthMin)
                        Width = FWidthMin;
                    Changed(false);
                }
            }
        }
        internal void SetWordWrap(bool Value) {
            if (Value != FWordWrap) {
                FWordWrap = Value;
                Changed(false);
            }
        }
        /// <summary>
        /// Draws a frame over the check box bitmap in the style chosen for the column, or in the
        /// mild style when the grid is disabled.
        /// </summary>
        private static void DrawCheckBoxFrame([In] TXColumn Self, [In] ref TBitmap Bitmap, bool Enabled) {
            if (Bitmap != null) {
                uint vDC = 0;
                TCheckBoxStyle vStyle;
                TRect vRect = Bitmap.Canvas.ClipRect;
                vDC = Bitmap.Canvas.Handle;
                // The automatic styles pick a frame from CheckBoxDefaults tables indexed by the
                // grid's FixedStyle, so the frame matches the fixed cells.
                if (!Enabled)
                    vStyle = TCheckBoxStyle.cbMild;
                else if (Self.CheckBoxStyle == TCheckBoxStyle.cbAuto)
                    vStyle = CheckBoxDefaults.AutoCheckBoxes[(int) Self.Grid.FixedStyle];
                else if (Self.CheckBoxStyle == TCheckBoxStyle.cbAutoGray)
                    vStyle = CheckBoxDefaults.AutoGrayCheckBoxes[(int) Self.Grid.FixedStyle];
                else
                    vStyle = Self.CheckBoxStyle;
                // A style that matches no case leaves the bitmap without a frame.
                switch (vStyle) {
                    // The double-frame styles draw an outer edge around the whole rectangle,
                    // shrink it by one pixel, then draw the inner edges.
                    case TCheckBoxStyle.cbDefault:
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_SUNKENOUTER, BF_RECT);
                        Borland.Vcl.Windows.Unit.InflateRect(ref vRect, -1, -1);
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_SUNKENOUTER, BF_MONO | BF_TOPLEFT);
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_SUNKENINNER, BF_BOTTOMRIGHT);
                        break;
                    case TCheckBoxStyle.cbSoft:
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_SUNKENOUTER, BF_RECT);
                        Borland.Vcl.Windows.Unit.InflateRect(ref vRect, -1, -1);
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_SUNKENINNER, BF_RECT);
                        break;
                    case TCheckBoxStyle.cbLoweredDark:
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_SUNKENOUTER, BF_MONO | BF_TOPLEFT);
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_SUNKENINNER, BF_BOTTOMRIGHT);
                        break;
                    case TCheckBoxStyle.cbLoweredGray:
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_SUNKENINNER, BF_TOPLEFT);
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_SUNKENINNER, BF_BOTTOMRIGHT);
                        break;
                    case TCheckBoxStyle.cbLoweredMild:
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_SUNKENOUTER, BF_TOPLEFT);
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_SUNKENINNER, BF_BOTTOMRIGHT);
                        break;
                    case TCheckBoxStyle.cbFlat:
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_SUNKENOUTER, BF_MONO | BF_TOPLEFT);
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_RAISEDOUTER, BF_MONO | BF_BOTTOMRIGHT);
                        break;
                    case TCheckBoxStyle.cbGray:
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_SUNKENINNER, BF_TOPLEFT);
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_RAISEDOUTER, BF_BOTTOMRIGHT);
                        break;
                    case TCheckBoxStyle.cbMild:
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_SUNKENOUTER, BF_TOPLEFT);
                        Borland.Vcl.Windows.Unit.DrawEdge(vDC, ref vRect, BDR_RAISEDINNER, BF_BOTTOMRIGHT);
                        break;
                }
            }
        }
    }
}
