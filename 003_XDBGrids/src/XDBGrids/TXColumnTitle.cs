using System;
using System.ComponentModel;
using Borland.Delphi.System;
using Borland.Vcl.Classes;
using Borland.Vcl.Db;
using Borland.Vcl.Graphics;
using Borland.Vcl.Menus;

namespace XDBGrids {
    /// <summary>
    /// The title of a TXColumn: caption, title font and colour, sort marker, header rows and title
    /// menus. Caption, alignment, colour and font follow their defaults until assigned; the
    /// assignment is kept in the column's cvTitleXxx flags.
    /// </summary>
    public class TXColumnTitle : TPersistent {
        internal TXColumn FColumn;
        internal string FCaption;
        internal TAlignment FAlignment;
        internal TColor FColor;
        internal TFont FFont;
        internal TVAlignment FVAlignment;
        internal bool FEllipsis;
        internal bool FWordWrap;
        internal int FImageIndex;
        internal sbyte FMarkerIndex;
        internal TMarker FMarker;
        internal bool FAutoToggle;
        internal bool FButton;
        internal string FHeader;
        internal string FHeaderHint;
        internal string FHint;
        internal TPopupMenu FDropDownMenu;
        internal TPopupMenu FPopupMenu;

        public TXColumnTitle(TXColumn Column) {
            FColumn = Column;
            FFont = new TFont();
            FFont.Assign(DefaultFont());
            FFont.OnChange = FontChanged;
            FMarkerIndex = -1;
            RestoreDefaults();
        }
        public override void Destroy() {
            FFont.Free();
            base.Destroy();
        }
        /// <summary>
        /// Assigned values are copied as assignments, the others keep following their defaults.
        /// The sort marker is not copied: it belongs to the grid's order.
        /// </summary>
        public override void Assign(MarshalByRefObject Source) {
            TXColumnTitle vSource = Source as TXColumnTitle;
            if (vSource == null) {
                base.Assign(Source);
                return;
            }
            TColumnValues vAssigned = vSource.FColumn.FAssignedValues;
            if ((vAssigned & TColumnValues.cvTitleCaption) != 0) Caption = vSource.Caption;
            if ((vAssigned & TColumnValues.cvTitleAlignment) != 0) Alignment = vSource.Alignment;
            if ((vAssigned & TColumnValues.cvTitleColor) != 0) Color = vSource.Color;
            if ((vAssigned & TColumnValues.cvTitleFont) != 0) Font = vSource.Font;
            FVAlignment = vSource.FVAlignment;
            FEllipsis = vSource.FEllipsis;
            FWordWrap = vSource.FWordWrap;
            FImageIndex = vSource.FImageIndex;
            FMarkerIndex = vSource.FMarkerIndex;
            FAutoToggle = vSource.FAutoToggle;
            FButton = vSource.FButton;
            FHeader = vSource.FHeader;
            FHeaderHint = vSource.FHeaderHint;
            FHint = vSource.FHint;
            DropDownMenu = vSource.DropDownMenu;
            PopupMenu = vSource.PopupMenu;
            FColumn.Changed(true);
        }
        public string DefaultCaption() {
            TField vField = FColumn.Field;
            return vField != null ? vField.DisplayName : FColumn.FieldName ?? "";
        }
        public TColor DefaultColor() {
            TXCustomDBGrid vGrid = FColumn.GetGrid();
            return vGrid != null ? vGrid.FixedColor : TColor.clBtnFace;
        }
        public TFont DefaultFont() {
            TXCustomDBGrid vGrid = FColumn.GetGrid();
            return vGrid != null && vGrid.TitleFont != null ? vGrid.TitleFont : FColumn.FFont ?? FFont;
        }
        /// <summary>
        /// Copies the default font while none was assigned, muting OnChange so the copy does not
        /// count as an assignment.
        /// </summary>
        protected internal void RefreshDefaultFont() {
            if ((FColumn.FAssignedValues & TColumnValues.cvTitleFont) == 0) {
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
        /// Resets every title setting except the sort marker, which the grid's order owns.
        /// </summary>
        public virtual void RestoreDefaults() {
            FColumn.FAssignedValues &= ~(TColumnValues.cvTitleColor | TColumnValues.cvTitleCaption
                | TColumnValues.cvTitleAlignment | TColumnValues.cvTitleFont);
            FCaption = "";
            FAlignment = TAlignment.taLeftJustify;
            FVAlignment = TVAlignment.tvCenter;
            FEllipsis = true;
            FWordWrap = true;
            FImageIndex = -1;
            FAutoToggle = true;
            FButton = false;
            FHeader = "";
            FHeaderHint = "";
            FHint = "";
            FDropDownMenu = null;
            FPopupMenu = null;
            RefreshDefaultFont();
        }
        /// <summary>
        /// Title-click sorting: Ascend, then Descend, then Ascend again. Exclusive drops every
        /// other column from the order first (a click without Ctrl).
        /// </summary>
        public void ToggleMarker(bool Exclusive) {
            TXCustomDBGrid vGrid = FColumn.GetGrid();
            if (vGrid == null)
                return;
            vGrid.BeginOrderUpdate();
            try {
                if (Exclusive)
                    for (int i = vGrid.Columns.Order.Count - 1; i >= 0; i--)
                        if (!Object.Equals(vGrid.Columns.Order[i], FColumn))
                            (vGrid.Columns.Order[i] as TXColumn).Title.Marker = TMarker.tmNone;
                Marker = Marker == TMarker.tmAscend ? TMarker.tmDescend : TMarker.tmAscend;
                vGrid.Columns.UpdateMarkers();
            }
            finally {
                vGrid.EndOrderUpdate();
            }
        }
        /// <summary>
        /// The header levels of Header, split at "|"; none while the grid shows no title headers.
        /// </summary>
        public int HeaderRowCount {
            get {
                TXCustomDBGrid vGrid = FColumn.GetGrid();
                if (String.IsNullOrEmpty(FHeader) || vGrid == null || (vGrid.Options & TXDBGridOptions.dgTitleHeaders) == 0)
                    return 0;
                return FHeader.Split('|').Length;
            }
        }
        public string get_HeaderRows(int Index) {
            string[] vRows = (FHeader ?? "").Split('|');
            return Index >= 0 && Index < vRows.Length ? vRows[Index] : "";
        }
        /// <summary>
        /// The visible sibling column next to this one that shares header levels 0..Index with it,
        /// so the header cell spans both; null when there is none.
        /// </summary>
        public TXColumn HeaderLeft(int Index) => HeaderNeighbour(Index, -1);
        public TXColumn HeaderRight(int Index) => HeaderNeighbour(Index, 1);
        internal TXColumn HeaderNeighbour(int Index, int Direction) {
            TXCustomDBGrid vGrid = FColumn.GetGrid();
            if (vGrid == null)
                return null;
            TXColumn vParent = FColumn.ParentColumn;
            int vDepth = FColumn.Depth();
            for (int i = FColumn.Index + Direction; i >= 0 && i < vGrid.Columns.Count; i += Direction) {
                TXColumn vColumn = vGrid.Columns[i];
                if (!Object.Equals(vColumn.ParentColumn, vParent)) {
                    // A shallower column is the parent's edge; deeper ones belong to a sibling.
                    if (vColumn.Depth() < vDepth)
                        return null;
                    continue;
                }
                if (!vColumn.Visible)
                    continue;
                if (vColumn.Title.HeaderRowCount <= Index)
                    return null;
                for (int j = 0; j <= Index; j++)
                    if (String.CompareOrdinal(vColumn.Title.get_HeaderRows(j), get_HeaderRows(j)) != 0)
                        return null;
                return vColumn;
            }
            return null;
        }
        internal void FontChanged(object Sender) {
            FColumn.FAssignedValues |= TColumnValues.cvTitleFont;
            FColumn.Changed(true);
        }
        internal TFont GetFont() {
            if ((FColumn.FAssignedValues & TColumnValues.cvTitleFont) == 0 && FFont.Handle != DefaultFont().Handle)
                RefreshDefaultFont();
            return FFont;
        }
        /// <summary>
        /// A column leaves the grid's order when its marker is cleared and joins it at the end
        /// when it gets one; the marker image follows (0 ascending, 1 descending).
        /// </summary>
        internal void SetMarker(TMarker Value) {
            if (Value != FMarker) {
                FMarker = Value;
                TXCustomDBGrid vGrid = FColumn.GetGrid();
                if (vGrid != null) {
                    TList vOrder = vGrid.Columns.Order;
                    if (Value == TMarker.tmNone)
                        vOrder.Remove(FColumn);
                    else if (vOrder.IndexOf(FColumn) < 0)
                        vOrder.Add(FColumn);
                }
                FMarkerIndex = (sbyte) ((int) Value - 1);
                FColumn.Changed(false);
            }
        }
        /// <summary>
        /// The numbered marker images alternate ascending (even) and descending (odd), so the
        /// marker follows the image chosen; -1 clears it.
        /// </summary>
        internal void SetMarkerIndex(sbyte Value) {
            if (Value != FMarkerIndex) {
                SetMarker(Value < 0 ? TMarker.tmNone : Value % 2 == 0 ? TMarker.tmAscend : TMarker.tmDescend);
                FMarkerIndex = Value;
                FColumn.Changed(false);
            }
        }
        internal void SetMenu(ref TPopupMenu Menu, TPopupMenu Value) {
            Menu = Value;
            if (Value != null)
                Value.FreeNotification(FColumn.GetGrid());
        }
        [Browsable(false)]
        public TXColumn Column { get { return FColumn; } }
        public TAlignment Alignment {
            get { return (FColumn.FAssignedValues & TColumnValues.cvTitleAlignment) != 0 ? FAlignment : TAlignment.taLeftJustify; }
            set { FAlignment = value; FColumn.FAssignedValues |= TColumnValues.cvTitleAlignment; FColumn.Changed(false); }
        }
        public bool stored_Alignment() => (FColumn.FAssignedValues & TColumnValues.cvTitleAlignment) != 0;
        [DefaultValue(true)]
        public bool AutoToggle { get { return FAutoToggle; } set { FAutoToggle = value; } }
        [DefaultValue(false)]
        public bool Button { get { return FButton; } set { if (value != FButton) { FButton = value; FColumn.Changed(false); } } }
        public string Caption {
            get { return (FColumn.FAssignedValues & TColumnValues.cvTitleCaption) != 0 ? FCaption : DefaultCaption(); }
            set { FCaption = value; FColumn.FAssignedValues |= TColumnValues.cvTitleCaption; FColumn.Changed(false); }
        }
        public bool stored_Caption() => (FColumn.FAssignedValues & TColumnValues.cvTitleCaption) != 0;
        public TColor Color {
            get { return (FColumn.FAssignedValues & TColumnValues.cvTitleColor) != 0 ? FColor : DefaultColor(); }
            set { FColor = value; FColumn.FAssignedValues |= TColumnValues.cvTitleColor; FColumn.Changed(false); }
        }
        public bool stored_Color() => (FColumn.FAssignedValues & TColumnValues.cvTitleColor) != 0;
        public TPopupMenu DropDownMenu { get { return FDropDownMenu; } set { SetMenu(ref FDropDownMenu, value); } }
        [DefaultValue(true)]
        public bool Ellipsis { get { return FEllipsis; } set { if (value != FEllipsis) { FEllipsis = value; FColumn.Changed(false); } } }
        public TFont Font { get { return GetFont(); } set { FFont.Assign(value); } }
        public bool stored_Font() => (FColumn.FAssignedValues & TColumnValues.cvTitleFont) != 0;
        /// <summary>
        /// Header levels above the caption, separated by "|" (for example "Address|Town").
        /// </summary>
        public string Header { get { return FHeader; } set { if (value != FHeader) { FHeader = value ?? ""; FColumn.Changed(true); } } }
        public string HeaderHint { get { return FHeaderHint; } set { FHeaderHint = value ?? ""; } }
        public string Hint { get { return FHint; } set { FHint = value ?? ""; } }
        [DefaultValue(-1)]
        public int ImageIndex { get { return FImageIndex; } set { if (value != FImageIndex) { FImageIndex = value; FColumn.Changed(false); } } }
        [Browsable(false)]
        public TMarker Marker { get { return FMarker; } set { SetMarker(value); } }
        [DefaultValue(-1)]
        public int MarkerIndex { get { return FMarkerIndex; } set { SetMarkerIndex((sbyte) value); } }
        public TPopupMenu PopupMenu { get { return FPopupMenu; } set { SetMenu(ref FPopupMenu, value); } }
        [DefaultValue(TVAlignment.tvCenter)]
        public TVAlignment VAlignment { get { return FVAlignment; } set { if (value != FVAlignment) { FVAlignment = value; FColumn.Changed(false); } } }
        [DefaultValue(true)]
        public bool WordWrap { get { return FWordWrap; } set { if (value != FWordWrap) { FWordWrap = value; FColumn.Changed(false); } } }

        /// <summary>
        /// The class reference of TXColumnTitle, read by the design-time package under this name.
        /// </summary>
        public class MetaTXColumnTitle : _TClass {
            public static new MetaTXColumnTitle Instance = new MetaTXColumnTitle();
            public MetaTXColumnTitle() => FInstanceTypeHandle = typeof(TXColumnTitle).TypeHandle;
            public virtual object Create(TXColumn Column) => new TXColumnTitle(Column);
        }
    }
}
