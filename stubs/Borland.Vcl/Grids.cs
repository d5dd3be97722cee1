// Stand-in for the VCL.NET unit Borland.Vcl.Grids: TCustomGrid (geometry, navigation, painting through DrawCell,
// column/row sizing and column moving, the in-place editor's lifecycle) and TInplaceEdit.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Delphi.System;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.Forms;
using Borland.Vcl.Graphics;
using Borland.Vcl.Mask;
using Borland.Vcl.Messages;
using Borland.Vcl.Types;

namespace Borland.Vcl.Grids
{
    public class EInvalidGridOperation : Exception { public EInvalidGridOperation(string Msg) : base(Msg) { } }

    public struct TGridCoord { public int X, Y; public TGridCoord(int AX, int AY) { X = AX; Y = AY; } }
    public struct TGridRect { public int Left, Top, Right, Bottom; }

    /// <summary>One axis of the grid as painted: boundaries in client pixels, cell indexes.</summary>
    public struct TGridAxisDrawInfo
    {
        public int EffectiveLineWidth, FixedBoundary, GridBoundary, GridExtent, LastFullVisibleCell, FullVisBoundary,
            FixedCellCount, FirstGridCell, GridCellCount;
    }
    public struct TGridDrawInfo { public TGridAxisDrawInfo Horz, Vert; }

    public enum TGridState { gsNormal, gsSelecting, gsRowSizing, gsColSizing, gsRowMoving, gsColMoving }
    public enum TGridOption
    {
        goFixedVertLine, goFixedHorzLine, goVertLine, goHorzLine, goRangeSelect, goDrawFocusSelected, goRowSizing, goColSizing,
        goRowMoving, goColMoving, goEditing, goTabs, goRowSelect, goAlwaysShowEditor, goThumbTracking
    }
    [Flags, TSetElementType(typeof(TGridOption))]
    public enum TGridOptions
    {
        goFixedVertLine = 1 << 0, goFixedHorzLine = 1 << 1, goVertLine = 1 << 2, goHorzLine = 1 << 3, goRangeSelect = 1 << 4,
        goDrawFocusSelected = 1 << 5, goRowSizing = 1 << 6, goColSizing = 1 << 7, goRowMoving = 1 << 8, goColMoving = 1 << 9,
        goEditing = 1 << 10, goTabs = 1 << 11, goRowSelect = 1 << 12, goAlwaysShowEditor = 1 << 13, goThumbTracking = 1 << 14
    }
    [Flags] public enum TGridDrawState { gdSelected = 1, gdFocused = 2, gdFixed = 4 }
    [Flags] public enum TGridScrollDirection { sdLeft = 1, sdRight = 2, sdUp = 4, sdDown = 8 }
    public delegate void TMovedEvent(object Sender, int FromIndex, int ToIndex);

    public class TCustomGrid : TCustomControl
    {
        const int SizingTolerance = 3;

        int FColCount = 5, FRowCount = 5, FFixedCols = 1, FFixedRows = 1, FDefaultColWidth = 64, FDefaultRowHeight = 24, FGridLineWidth = 1;
        readonly List<int> FColWidths = new List<int>(), FRowHeights = new List<int>();
        readonly List<bool> FTabStops = new List<bool>();
        TGridOptions FOptions = TGridOptions.goFixedVertLine | TGridOptions.goFixedHorzLine | TGridOptions.goVertLine |
            TGridOptions.goHorzLine | TGridOptions.goRangeSelect;
        TGridCoord FCurrent = new TGridCoord(1, 1), FAnchor = new TGridCoord(1, 1), FTopLeft = new TGridCoord(1, 1);
        TColor FFixedColor = TColor.clBtnFace;
        TBorderStyle FBorderStyle = TBorderStyle.bsSingle;
        bool FEditorMode, FEditorKey;
        int FInplaceCol = -1, FInplaceRow = -1, FSizingIndex, FSizingPos, FSizingOfs, FMoveIndex, FMovePos;
        TInplaceEdit FInplaceEdit;
        /// <summary>What the mouse is doing: selecting, sizing a column or row, moving a column.</summary>
        protected internal TGridState FGridState;

        public TCustomGrid(Component AOwner) : base(AOwner) { TabStop = true; }

        public class MetaTCustomGrid : TComponentClass
        {
            public static new MetaTCustomGrid Instance = new MetaTCustomGrid();
            public MetaTCustomGrid()
            {
                FInstanceTypeHandle = typeof(TCustomGrid).TypeHandle;
                FClassParent = TComponentClass.Instance;
            }
        }

        // ---- sizes and counts
        public int ColCount { get => FColCount; set => ChangeSize(value, FRowCount); }
        public int RowCount { get => FRowCount; set => ChangeSize(FColCount, value); }
        public int FixedCols
        {
            get => FFixedCols;
            set
            {
                if (value < 0 || value >= FColCount) throw new EInvalidGridOperation("Fixed column count must be less than column count");
                if (value == FFixedCols) return;
                FFixedCols = value;
                Initialize();
                FixedChanged();
            }
        }
        public int FixedRows
        {
            get => FFixedRows;
            set
            {
                if (value < 0 || value >= FRowCount) throw new EInvalidGridOperation("Fixed row count must be less than row count");
                if (value == FFixedRows) return;
                FFixedRows = value;
                Initialize();
                FixedChanged();
            }
        }
        public int DefaultColWidth
        {
            get => FDefaultColWidth;
            set { if (value == FDefaultColWidth) return; FDefaultColWidth = value; FColWidths.Clear(); ColWidthsChanged(); InvalidateGrid(); }
        }
        public int DefaultRowHeight
        {
            get => FDefaultRowHeight;
            set { if (value == FDefaultRowHeight) return; FDefaultRowHeight = value; FRowHeights.Clear(); RowHeightsChanged(); InvalidateGrid(); }
        }
        public int GridLineWidth { get => FGridLineWidth; set { if (value == FGridLineWidth) return; FGridLineWidth = Math.Max(0, value); InvalidateGrid(); } }
        protected internal TGridOptions Options
        {
            get => FOptions;
            set
            {
                if (value == FOptions) return;
                if ((value & TGridOptions.goRowSelect) != 0) value &= ~TGridOptions.goAlwaysShowEditor;
                FOptions = value;
                if ((value & TGridOptions.goAlwaysShowEditor) != 0) FEditorMode = true;
                if ((value & TGridOptions.goEditing) == 0 || (value & TGridOptions.goRowSelect) != 0) HideEditor();
                else if (FEditorMode) UpdateEdit();
                if ((value & TGridOptions.goRowSelect) != 0) FAnchor = FCurrent;
                InvalidateGrid();
            }
        }
        public TColor FixedColor { get => FFixedColor; set { if (value == FFixedColor) return; FFixedColor = value; InvalidateGrid(); } }
        public TBorderStyle BorderStyle { get => FBorderStyle; set => FBorderStyle = value; }

        public int get_ColWidths(int Index) => Index >= 0 && Index < FColWidths.Count ? FColWidths[Index] : FDefaultColWidth;
        public void set_ColWidths(int Index, int Value)
        {
            if (Index < 0 || Index >= FColCount) throw new EInvalidGridOperation("Grid index out of range");
            if (Value == get_ColWidths(Index)) return;
            SetExtent(FColWidths, FDefaultColWidth, Index, Value);
            ColWidthsChanged();
        }
        public int get_RowHeights(int Index) => Index >= 0 && Index < FRowHeights.Count ? FRowHeights[Index] : FDefaultRowHeight;
        public void set_RowHeights(int Index, int Value)
        {
            if (Index < 0 || Index >= FRowCount) throw new EInvalidGridOperation("Grid index out of range");
            if (Value == get_RowHeights(Index)) return;
            SetExtent(FRowHeights, FDefaultRowHeight, Index, Value);
            RowHeightsChanged();
        }
        public bool get_TabStops(int Index) => Index >= 0 && Index < FColCount && (Index >= FTabStops.Count || FTabStops[Index]);
        public void set_TabStops(int Index, bool Value)
        {
            while (FTabStops.Count <= Index) FTabStops.Add(true);
            FTabStops[Index] = Value;
        }
        static void SetExtent(List<int> L, int Default, int Index, int Value)
        {
            while (L.Count <= Index) L.Add(Default);
            L[Index] = Math.Max(0, Value);
        }

        void ChangeSize(int NewColCount, int NewRowCount)
        {
            NewColCount = Math.Max(1, NewColCount); NewRowCount = Math.Max(1, NewRowCount);
            if (NewColCount == FColCount && NewRowCount == FRowCount) return;
            FColCount = NewColCount; FRowCount = NewRowCount;
            if (FColWidths.Count > FColCount) FColWidths.RemoveRange(FColCount, FColWidths.Count - FColCount);
            if (FRowHeights.Count > FRowCount) FRowHeights.RemoveRange(FRowCount, FRowHeights.Count - FRowCount);
            if (FFixedCols >= FColCount) FFixedCols = FColCount - 1;
            if (FFixedRows >= FRowCount) FFixedRows = FRowCount - 1;
            FixedChanged();
        }
        /// <summary>As VCL's grid after a change of its fixed counts: the top-left, current and anchor cells go back to the first scrollable cell.</summary>
        void Initialize()
        {
            FTopLeft = new TGridCoord(FFixedCols, FFixedRows);
            FCurrent = FTopLeft; FAnchor = FCurrent;
            if ((FOptions & TGridOptions.goRowSelect) != 0) FAnchor.X = FColCount - 1;
        }
        /// <summary>After a change of counts: the editor stays on its cell unless that cell had to move.</summary>
        void FixedChanged()
        {
            TGridCoord Old = FCurrent;
            ClampCoords();
            InvalidateGrid();
            if (Old.X == FCurrent.X && Old.Y == FCurrent.Y) PlaceEditor();
            else { HideEdit(); if (FEditorMode) UpdateEdit(); }
        }
        /// <summary>Keeps the current cell, the anchor and the top-left cell inside the scrollable part.</summary>
        void ClampCoords()
        {
            TGridCoord Clamp(TGridCoord C) => new TGridCoord(Math.Min(Math.Max(C.X, FFixedCols), FColCount - 1), Math.Min(Math.Max(C.Y, FFixedRows), FRowCount - 1));
            FCurrent = Clamp(FCurrent); FAnchor = Clamp(FAnchor); FTopLeft = Clamp(FTopLeft);
            if ((FOptions & TGridOptions.goRowSelect) != 0) FAnchor.Y = FCurrent.Y;
        }

        // ---- position
        [System.ComponentModel.Browsable(false)] public int Col { get => FCurrent.X; set { if (value != FCurrent.X) FocusCell(value, FCurrent.Y, true); } }
        [System.ComponentModel.Browsable(false)] public int Row { get => FCurrent.Y; set { if (value != FCurrent.Y) FocusCell(FCurrent.X, value, true); } }
        [System.ComponentModel.Browsable(false)] public int LeftCol { get => FTopLeft.X; set { if (value != FTopLeft.X) MoveTopLeft(value, FTopLeft.Y); } }
        [System.ComponentModel.Browsable(false)] public int TopRow { get => FTopLeft.Y; set { if (value != FTopLeft.Y) MoveTopLeft(FTopLeft.X, value); } }
        public int VisibleRowCount { get { TGridDrawInfo D = default; CalcDrawInfo(ref D); return Math.Max(0, D.Vert.LastFullVisibleCell - TopRow + 1); } }
        public TGridRect Selection
        {
            get
            {
                TGridRect R = new TGridRect
                {
                    Left = Math.Min(FCurrent.X, FAnchor.X), Right = Math.Max(FCurrent.X, FAnchor.X),
                    Top = Math.Min(FCurrent.Y, FAnchor.Y), Bottom = Math.Max(FCurrent.Y, FAnchor.Y)
                };
                if ((FOptions & TGridOptions.goRowSelect) != 0) { R.Left = FFixedCols; R.Right = FColCount - 1; }
                return R;
            }
        }

        protected void FocusCell(int ACol, int ARow, bool MoveAnchor) => MoveCurrent(ACol, ARow, MoveAnchor, true);
        protected internal void MoveColRow(int ACol, int ARow, bool MoveAnchor, bool Show) => MoveCurrent(ACol, ARow, MoveAnchor, Show);

        /// <summary>Makes (ACol, ARow) the current cell if SelectCell allows it; scrolls it into view when Show.</summary>
        void MoveCurrent(int ACol, int ARow, bool MoveAnchor, bool Show)
        {
            if (ACol < 0 || ARow < 0 || ACol >= FColCount || ARow >= FRowCount) throw new EInvalidGridOperation("Grid index out of range");
            if (!SelectCell(ACol, ARow)) return;
            bool Moved = ACol != FCurrent.X || ARow != FCurrent.Y;
            if (Moved)
            {
                UpdateText();
                if ((FOptions & TGridOptions.goAlwaysShowEditor) == 0) { FEditorMode = false; HideEdit(); }
            }
            InvalidateSelection();
            FCurrent = new TGridCoord(ACol, ARow);
            if (MoveAnchor || (FOptions & TGridOptions.goRangeSelect) == 0) FAnchor = FCurrent;
            if ((FOptions & TGridOptions.goRowSelect) != 0) FAnchor.Y = FCurrent.Y;
            if (Show) ClampInView(FCurrent);
            InvalidateSelection();
            if (Moved && FEditorMode) UpdateEdit();
        }

        /// <summary>Scrolls so that the cell is visible (fully, where it fits).</summary>
        void ClampInView(TGridCoord C)
        {
            TGridDrawInfo D = default; CalcDrawInfo(ref D);
            int L = FTopLeft.X, T = FTopLeft.Y;
            if (C.X >= FFixedCols) L = InView(true, D.Horz, C.X, L);
            if (C.Y >= FFixedRows) T = InView(false, D.Vert, C.Y, T);
            if (L != FTopLeft.X || T != FTopLeft.Y) MoveTopLeft(L, T);
        }
        int InView(bool Horz, TGridAxisDrawInfo A, int Index, int First) =>
            Index < First ? Index : Index <= A.LastFullVisibleCell ? First : FirstToShow(Horz, A, Index);
        /// <summary>The smallest first scrolled cell with which Index still shows whole.</summary>
        int FirstToShow(bool Horz, TGridAxisDrawInfo A, int Index)
        {
            int Room = A.GridExtent - A.FixedBoundary, Used = 0;
            for (int I = Index; I >= A.FixedCellCount; I--)
            {
                Used += Extent(Horz, I);
                if (Used > Room && I < Index) return I + 1;
                Used += A.EffectiveLineWidth;
            }
            return A.FixedCellCount;
        }
        /// <summary>The largest first cell for which the grid's end is still in view.</summary>
        int MaxFirstCell(bool Horz, TGridAxisDrawInfo A) => FirstToShow(Horz, A, (Horz ? FColCount : FRowCount) - 1);

        void MoveTopLeft(int ALeft, int ATop)
        {
            ALeft = Math.Min(Math.Max(ALeft, FFixedCols), FColCount - 1);
            ATop = Math.Min(Math.Max(ATop, FFixedRows), FRowCount - 1);
            if (ALeft == FTopLeft.X && ATop == FTopLeft.Y) return;
            FTopLeft = new TGridCoord(ALeft, ATop);
            InvalidateGrid();
            // No scroll bar is moved here; VCL's grid updates its scroll bars' positions when the
            // top-left cell changes.
            TopLeftChanged();
        }

        // ---- geometry
        int Extent(bool Horz, int Index) => Horz ? get_ColWidths(Index) : get_RowHeights(Index);

        TGridAxisDrawInfo CalcAxis(bool Horz)
        {
            TGridAxisDrawInfo A = new TGridAxisDrawInfo();
            TGridOptions Lines = Horz ? TGridOptions.goFixedVertLine | TGridOptions.goVertLine : TGridOptions.goFixedHorzLine | TGridOptions.goHorzLine;
            A.EffectiveLineWidth = (FOptions & Lines) != 0 ? FGridLineWidth : 0;
            A.GridExtent = Horz ? ClientWidth : ClientHeight;
            A.FixedCellCount = Horz ? FFixedCols : FFixedRows;
            A.GridCellCount = Horz ? FColCount : FRowCount;
            A.FirstGridCell = Horz ? FTopLeft.X : FTopLeft.Y;
            int Pos = 0, I;
            for (I = 0; I < A.FixedCellCount; I++) Pos += Extent(Horz, I) + A.EffectiveLineWidth;
            A.FixedBoundary = Pos;
            A.LastFullVisibleCell = A.FirstGridCell;
            A.FullVisBoundary = Pos;
            for (I = A.FirstGridCell; I < A.GridCellCount && Pos + Extent(Horz, I) <= A.GridExtent; I++)
            {
                Pos += Extent(Horz, I) + A.EffectiveLineWidth;
                A.LastFullVisibleCell = I; A.FullVisBoundary = Pos;
            }
            for (; I < A.GridCellCount && Pos < A.GridExtent; I++) Pos += Extent(Horz, I) + A.EffectiveLineWidth;
            A.GridBoundary = Math.Min(Pos, A.GridExtent);
            return A;
        }

        /// <summary>The cells of one axis that are on screen: fixed ones, then from the first scrolled one on.</summary>
        List<(int Index, int Start, int End)> VisibleCells(bool Horz, TGridAxisDrawInfo A)
        {
            var L = new List<(int, int, int)>();
            int Pos = 0;
            for (int I = 0; I < A.GridCellCount && Pos < A.GridExtent; I++)
            {
                if (I == A.FixedCellCount) I = Math.Max(I, A.FirstGridCell);
                if (I >= A.GridCellCount) break;
                int E = Extent(Horz, I);
                L.Add((I, Pos, Pos + E));
                Pos += E + A.EffectiveLineWidth;
            }
            return L;
        }

        protected internal void CalcDrawInfo(ref TGridDrawInfo DrawInfo) { DrawInfo.Horz = CalcAxis(true); DrawInfo.Vert = CalcAxis(false); }
        protected internal void CalcFixedInfo(ref TGridDrawInfo DrawInfo) => CalcDrawInfo(ref DrawInfo);

        public TRect CellRect(int ACol, int ARow) => BoxRect(ACol, ARow, ACol, ARow);

        /// <summary>The on-screen rectangle of a block of cells (empty when none of them shows).</summary>
        protected internal TRect BoxRect(int ALeft, int ATop, int ARight, int ABottom)
        {
            TGridDrawInfo D = default; CalcDrawInfo(ref D);
            if (!Span(true, D.Horz, ALeft, ARight, out int L, out int R) || !Span(false, D.Vert, ATop, ABottom, out int T, out int B))
                return new TRect();
            return UseRightToLeftAlignment() ? new TRect(ClientWidth - R, T, ClientWidth - L, B) : new TRect(L, T, R, B);
        }
        bool Span(bool Horz, TGridAxisDrawInfo A, int From, int To, out int Start, out int End)
        {
            int Lo = Math.Min(From, To), Hi = Math.Max(From, To);
            Start = -1; End = 0;
            foreach (var C in VisibleCells(Horz, A))
                if (C.Index >= Lo && C.Index <= Hi) { if (Start < 0) Start = C.Start; End = C.End; }
            if (Start < 0) { Start = 0; return false; }
            return true;
        }

        /// <summary>The cell under a client point (X counted from the right edge when right to left); (-1, -1) when the point is on no cell.</summary>
        public TGridCoord MouseCoord(int X, int Y)
        {
            TGridDrawInfo D = default; CalcDrawInfo(ref D);
            if (UseRightToLeftAlignment()) X = ClientWidth - X;
            TGridCoord C = new TGridCoord(Hit(true, D.Horz, X), Hit(false, D.Vert, Y));
            return C.X < 0 || C.Y < 0 ? new TGridCoord(-1, -1) : C;
        }
        int Hit(bool Horz, TGridAxisDrawInfo A, int Pos)
        {
            if (Pos < 0 || Pos >= A.GridExtent) return -1;
            foreach (var C in VisibleCells(Horz, A))
                if (Pos >= C.Start && Pos < C.End + A.EffectiveLineWidth) return C.Index;
            return -1;
        }

        /// <summary>Right to left: the canvas's window origin moves to the right edge, so X is drawn mirrored; else back to 0.</summary>
        protected internal void ChangeGridOrientation(bool RightToLeftOrientation) => Canvas.FOriginX = RightToLeftOrientation ? ClientWidth : 0;

        // ---- invalidation
        protected internal void InvalidateCell(int ACol, int ARow) => InvalidateBox(ACol, ARow, ACol, ARow);
        protected internal void InvalidateCol(int ACol) => InvalidateBox(ACol, 0, ACol, FRowCount - 1);
        protected internal void InvalidateRow(int ARow) => InvalidateBox(0, ARow, FColCount - 1, ARow);
        protected internal void InvalidateGrid() => Invalidate();
        void InvalidateSelection() { TGridRect S = Selection; InvalidateBox(S.Left, S.Top, S.Right, S.Bottom); }
        void InvalidateBox(int L, int T, int R, int B)
        {
            if (!HandleAllocated()) return;
            TRect Box = BoxRect(L, T, R, B);
            Borland.Vcl.Windows.Unit.InvalidateRect(Handle, ref Box, false);
        }

        // ---- painting
        bool IsActiveControl() => Focused() || (FInplaceEdit != null && FInplaceEdit.Focused());

        /// <summary>Calls DrawCell for every visible cell, row by row, fixed ones included, then fills what lies beyond the cells; right to left on the mirrored canvas.</summary>
        protected internal override void Paint()
        {
            if (UseRightToLeftAlignment()) ChangeGridOrientation(true);
            TGridDrawInfo D = default; CalcDrawInfo(ref D);
            var Cols = VisibleCells(true, D.Horz);
            bool Active = IsActiveControl(), RowSelect = (FOptions & TGridOptions.goRowSelect) != 0;
            TGridRect Sel = Selection;
            foreach (var R in VisibleCells(false, D.Vert))
                foreach (var C in Cols)
                {
                    TGridDrawState State = 0;
                    bool Fixed = R.Index < FFixedRows || C.Index < FFixedCols;
                    if (Fixed) State = TGridDrawState.gdFixed;
                    else
                    {
                        bool Current = R.Index == FCurrent.Y && (C.Index == FCurrent.X || RowSelect);
                        if (Active && Current && C.Index == FCurrent.X) State |= TGridDrawState.gdFocused;
                        if (C.Index >= Sel.Left && C.Index <= Sel.Right && R.Index >= Sel.Top && R.Index <= Sel.Bottom)
                            State |= TGridDrawState.gdSelected;
                    }
                    Canvas.Font = Font;
                    Canvas.Brush.Color = Fixed ? FFixedColor : Color;
                    DrawCell(C.Index, R.Index, new TRect(C.Start, R.Start, C.End, R.End), State);
                }
            // No grid lines are drawn here, only the cells and the area beyond them; VCL's Paint
            // also draws the lines in the EffectiveLineWidth gaps between cells.
            Canvas.Brush.Color = Color;
            if (D.Horz.GridBoundary < D.Horz.GridExtent) Canvas.FillRect(new TRect(D.Horz.GridBoundary, 0, D.Horz.GridExtent, D.Vert.GridBoundary));
            if (D.Vert.GridBoundary < D.Vert.GridExtent) Canvas.FillRect(new TRect(0, D.Vert.GridBoundary, D.Horz.GridExtent, D.Vert.GridExtent));
            if (UseRightToLeftAlignment()) ChangeGridOrientation(false);
        }

        // ---- virtuals the descendants override
        protected virtual void DrawCell(int ACol, int ARow, TRect ARect, TGridDrawState AState) { }
        protected internal virtual bool SelectCell(int ACol, int ARow) => true;
        protected internal virtual void TopLeftChanged() { if (FEditorMode && FInplaceEdit != null && FInplaceEdit.Visible()) PlaceEditor(); }
        protected internal virtual void ColWidthsChanged() { InvalidateGrid(); if (FEditorMode) PlaceEditor(); }
        protected internal virtual void RowHeightsChanged() { InvalidateGrid(); if (FEditorMode) PlaceEditor(); }
        protected virtual void ColumnMoved(int FromIndex, int ToIndex) { }
        protected internal virtual bool CanGridAcceptKey(ushort Key, TShiftState Shift) => true;
        protected internal virtual bool BeginColumnDrag(ref int Origin, ref int Destination, TPoint MousePt) => true;
        protected internal virtual bool CheckColumnDrag(ref int Origin, ref int Destination, TPoint MousePt) => true;
        protected internal virtual bool EndColumnDrag(ref int Origin, ref int Destination, TPoint MousePt) => true;
        protected virtual TInplaceEdit CreateEditor() => new TInplaceEdit(this);
        protected virtual bool CanEditModify() => true;
        protected virtual bool CanEditShow() =>
            (FOptions & (TGridOptions.goRowSelect | TGridOptions.goEditing)) == TGridOptions.goEditing &&
            (FEditorMode || (FOptions & TGridOptions.goAlwaysShowEditor) != 0) &&
            (TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0 && HandleAllocated();
        protected internal virtual string GetEditText(int ACol, int ARow) => "";
        protected internal virtual void SetEditText(int ACol, int ARow, string Value) { }
        protected internal virtual string GetEditMask(int ACol, int ARow) => "";
        protected internal virtual int GetEditLimit() => 0;
        internal bool EditorCanModify() => CanEditModify();

        /// <summary>Scrolls one cell in each direction given (the mouse is dragging outside the cells).</summary>
        protected internal virtual void TimedScroll(TGridScrollDirection Direction)
        {
            int L = FTopLeft.X, T = FTopLeft.Y;
            if ((Direction & TGridScrollDirection.sdLeft) != 0) L--;
            if ((Direction & TGridScrollDirection.sdRight) != 0) L++;
            if ((Direction & TGridScrollDirection.sdUp) != 0) T--;
            if ((Direction & TGridScrollDirection.sdDown) != 0) T++;
            TGridDrawInfo D = default; CalcDrawInfo(ref D);
            MoveTopLeft(Math.Min(L, MaxFirstCell(true, D.Horz)), Math.Min(T, MaxFirstCell(false, D.Vert)));
        }

        /// <summary>Tells the designer of the form that the grid, being designed, changed.</summary>
        protected internal void UpdateDesigner()
        {
            if ((ComponentState & TComponentState.csDesigning) != 0) Borland.Vcl.Forms.Unit.GetParentForm(this)?.Designer?.Modified();
        }

        /// <summary>Moves a column (its width and tab stop) and the current cell with it, then calls ColumnMoved.</summary>
        protected internal void MoveColumn(int FromIndex, int ToIndex)
        {
            if (FromIndex == ToIndex) return;
            if (FromIndex < 0 || ToIndex < 0 || FromIndex >= FColCount || ToIndex >= FColCount) throw new EInvalidGridOperation("Grid index out of range");
            HideEdit();
            int W = get_ColWidths(FromIndex);
            SetExtent(FColWidths, FDefaultColWidth, FColCount - 1, get_ColWidths(FColCount - 1));
            FColWidths.RemoveAt(FromIndex); FColWidths.Insert(ToIndex, W);
            bool Stop = get_TabStops(FromIndex);
            set_TabStops(FColCount - 1, get_TabStops(FColCount - 1));
            FTabStops.RemoveAt(FromIndex); FTabStops.Insert(ToIndex, Stop);
            int Adjust(int I) => I == FromIndex ? ToIndex : FromIndex < ToIndex ? (I > FromIndex && I <= ToIndex ? I - 1 : I) : (I >= ToIndex && I < FromIndex ? I + 1 : I);
            FCurrent.X = Adjust(FCurrent.X); FAnchor.X = Adjust(FAnchor.X);
            ColumnMoved(FromIndex, ToIndex);
            InvalidateGrid();
            if (FEditorMode) UpdateEdit();
        }

        // ---- in-place editor
        public bool EditorMode
        {
            get => FEditorMode;
            set { if (!value) HideEditor(); else { ShowEditor(); FInplaceEdit?.Deselect(); } }
        }
        public TInplaceEdit InplaceEditor => FInplaceEdit;

        protected internal void ShowEditor() { FEditorMode = true; UpdateEdit(); }
        protected internal void HideEditor() { FEditorMode = false; HideEdit(); }
        /// <summary>Reads the cell's contents into the editor again (after the data behind it changed).</summary>
        protected internal void InvalidateEditor() { FInplaceCol = -1; FInplaceRow = -1; UpdateEdit(); }
        /// <summary>Hands the editor's text to SetEditText for the cell it edits.</summary>
        protected internal void UpdateText() { if (FInplaceEdit != null && FInplaceCol != -1 && FInplaceRow != -1) SetEditText(FInplaceCol, FInplaceRow, FInplaceEdit.Text); }

        void UpdateEdit()
        {
            if (!CanEditShow()) return;
            if (FInplaceEdit == null) { FInplaceEdit = CreateEditor(); FInplaceEdit.SetGrid(this); }
            bool Refill = FInplaceCol != FCurrent.X || FInplaceRow != FCurrent.Y;
            if (Refill)
            {
                UpdateText();
                FInplaceCol = FCurrent.X; FInplaceRow = FCurrent.Y;
                FInplaceEdit.UpdateContents();
                FInplaceEdit.SelectAll();
            }
            PlaceEditor();
            FInplaceEdit.ShowEditor(Focused());
        }
        void PlaceEditor()
        {
            if (FInplaceEdit == null || FInplaceCol == -1) return;
            TRect R = CellRect(FCurrent.X, FCurrent.Y);
            FInplaceEdit.SetBoundsRect(R);
        }
        void HideEdit()
        {
            if (FInplaceEdit == null) return;
            try { UpdateText(); }
            finally { FInplaceCol = -1; FInplaceRow = -1; FInplaceEdit.HideEditor(); }
        }

        // ---- sizing and moving
        /// <summary>Whether the point is on a column or row divider where sizing may start.</summary>
        protected internal bool Sizing(int X, int Y)
        {
            TGridDrawInfo D = default; CalcDrawInfo(ref D);
            TGridState State = TGridState.gsNormal; int Index = -1, Pos = 0, Ofs = 0;
            CalcSizingState(X, Y, ref State, ref Index, ref Pos, ref Ofs, ref D);
            return State != TGridState.gsNormal;
        }
        protected internal virtual void CalcSizingState(int X, int Y, ref TGridState State, ref int Index, ref int SizingPos, ref int SizingOfs, ref TGridDrawInfo FixedInfo)
        {
            State = TGridState.gsNormal; Index = -1;
            bool Designing = (TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0;
            if (((FOptions & TGridOptions.goColSizing) != 0 || Designing) && Y >= 0 && Y < FixedInfo.Vert.FixedBoundary &&
                Divider(true, FixedInfo.Horz, X, ref Index, ref SizingPos, ref SizingOfs)) State = TGridState.gsColSizing;
            else if (((FOptions & TGridOptions.goRowSizing) != 0 || Designing) && X >= 0 && X < FixedInfo.Horz.FixedBoundary &&
                Divider(false, FixedInfo.Vert, Y, ref Index, ref SizingPos, ref SizingOfs)) State = TGridState.gsRowSizing;
        }
        bool Divider(bool Horz, TGridAxisDrawInfo A, int Pos, ref int Index, ref int SizingPos, ref int SizingOfs)
        {
            foreach (var C in VisibleCells(Horz, A))
                if (C.Index >= A.FixedCellCount && Pos >= C.End - SizingTolerance && Pos <= C.End + A.EffectiveLineWidth + SizingTolerance - 1)
                {
                    Index = C.Index; SizingPos = C.End; SizingOfs = Pos - C.End;
                    return true;
                }
            return false;
        }

        protected internal override void MouseDown(TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            bool Designing = (TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0;
            if (!Designing && CanFocus() && !Focused()) SetFocus();
            if (Button == TMouseButton.mbLeft && (Shift & TShiftState.ssDouble) != 0) DblClick();
            else if (Button == TMouseButton.mbLeft)
            {
                TGridDrawInfo D = default; CalcDrawInfo(ref D);
                TGridState State = TGridState.gsNormal;
                CalcSizingState(X, Y, ref State, ref FSizingIndex, ref FSizingPos, ref FSizingOfs, ref D);
                FGridState = State;
                if (FGridState == TGridState.gsNormal)
                {
                    TGridCoord C = MouseCoord(X, Y);
                    if (C.X >= FFixedCols && C.Y >= FFixedRows)
                    {
                        if ((FOptions & TGridOptions.goEditing) != 0 && C.X == FCurrent.X && C.Y == FCurrent.Y) ShowEditor();
                        else
                        {
                            MoveCurrent(C.X, C.Y, (Shift & TShiftState.ssShift) == 0, true);
                            FGridState = TGridState.gsSelecting;
                        }
                    }
                    else if ((FOptions & TGridOptions.goColMoving) != 0 && C.Y >= 0 && C.Y < FFixedRows && C.X >= FFixedCols)
                    {
                        FMoveIndex = C.X; FMovePos = C.X;
                        if (BeginColumnDrag(ref FMoveIndex, ref FMovePos, new TPoint(X, Y))) FGridState = TGridState.gsColMoving;
                    }
                }
                if (FGridState != TGridState.gsNormal) MouseCapture = true;
            }
            base.MouseDown(Button, Shift, X, Y);
        }

        protected internal override void MouseMove(TShiftState Shift, int X, int Y)
        {
            TGridDrawInfo D = default; CalcDrawInfo(ref D);
            switch (FGridState)
            {
                case TGridState.gsSelecting:
                    {
                        TGridScrollDirection Dir = 0;
                        if (X < D.Horz.FixedBoundary) Dir |= TGridScrollDirection.sdLeft; else if (X >= D.Horz.GridBoundary) Dir |= TGridScrollDirection.sdRight;
                        if (Y < D.Vert.FixedBoundary) Dir |= TGridScrollDirection.sdUp; else if (Y >= D.Vert.GridBoundary) Dir |= TGridScrollDirection.sdDown;
                        // Scrolls one step per mouse move only; VCL's grid starts a timer and
                        // keeps scrolling while the mouse stays outside the cells.
                        if (Dir != 0) { TimedScroll(Dir); CalcDrawInfo(ref D); }
                        // Outside the cells the selection follows the nearest cell (the one just scrolled in).
                        TGridCoord C = MouseCoord(Math.Min(Math.Max(X, D.Horz.FixedBoundary), D.Horz.GridBoundary - 1),
                            Math.Min(Math.Max(Y, D.Vert.FixedBoundary), D.Vert.GridBoundary - 1));
                        if (C.X >= FFixedCols && C.Y >= FFixedRows && (C.X != FCurrent.X || C.Y != FCurrent.Y)) MoveCurrent(C.X, C.Y, false, true);
                        break;
                    }
                // Only the new position is kept; VCL's grid also draws a moving line across the
                // grid where the divider will land.
                case TGridState.gsColSizing: FSizingPos = X - FSizingOfs; break;
                case TGridState.gsRowSizing: FSizingPos = Y - FSizingOfs; break;
                case TGridState.gsColMoving:
                    {
                        int Dest = Hit(true, D.Horz, X);
                        if (Dest < FFixedCols) Dest = FMovePos;
                        int Origin = FMoveIndex;
                        if (CheckColumnDrag(ref Origin, ref Dest, new TPoint(X, Y))) { FMoveIndex = Origin; FMovePos = Dest; }
                        break;
                    }
            }
            base.MouseMove(Shift, X, Y);
        }

        protected internal override void MouseUp(TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            try
            {
                switch (FGridState)
                {
                    case TGridState.gsSelecting: MouseMove(Shift, X, Y); break;
                    case TGridState.gsColSizing:
                    case TGridState.gsRowSizing:
                        {
                            bool Horz = FGridState == TGridState.gsColSizing;
                            int Start = 0;
                            foreach (var C in VisibleCells(Horz, CalcAxis(Horz))) if (C.Index == FSizingIndex) Start = C.Start;
                            int NewSize = Math.Max(1, (Horz ? X : Y) - FSizingOfs - Start);
                            if (Horz) set_ColWidths(FSizingIndex, NewSize); else set_RowHeights(FSizingIndex, NewSize);
                            break;
                        }
                    case TGridState.gsColMoving:
                        if (EndColumnDrag(ref FMoveIndex, ref FMovePos, new TPoint(X, Y)) && FMoveIndex != FMovePos) MoveColumn(FMoveIndex, FMovePos);
                        break;
                }
            }
            finally
            {
                if (FGridState != TGridState.gsNormal) MouseCapture = false;
                FGridState = TGridState.gsNormal;
            }
            base.MouseUp(Button, Shift, X, Y);
        }

        // ---- keys
        protected internal override void KeyPress(ref char Key)
        {
            base.KeyPress(ref Key);
            if (Key == '\0') return;
            bool Editing = (FOptions & (TGridOptions.goEditing | TGridOptions.goRowSelect)) == TGridOptions.goEditing;
            if ((FOptions & TGridOptions.goAlwaysShowEditor) == 0 && Key == '\r')
            {
                if (FEditorMode) HideEditor(); else ShowEditor();
                Key = '\0';
            }
            else if (!FEditorKey && Editing && Key != '\t' && Key != (char)27 && (Key >= ' ' || Key == '\b' || FEditorMode))
            {
                // A character typed on the grid opens the editor (when shut) and goes into it.
                if (!FEditorMode || FInplaceEdit == null || !FInplaceEdit.Visible()) { if (Key < ' ') return; ShowEditor(); }
                if (FInplaceEdit != null && FInplaceEdit.Visible()) { FInplaceEdit.Perform(Borland.Vcl.Messages.Unit.WM_CHAR, Key, 0); Key = '\0'; }
            }
        }

        /// <summary>Runs a key the editor passes on through the grid's own handlers (not back to the editor).</summary>
        internal void EditorKeyDown(ref ushort Key, TShiftState Shift) => KeyDown(ref Key, Shift);
        internal void EditorKeyPress(ref char Key)
        {
            FEditorKey = true;
            try { KeyPress(ref Key); } finally { FEditorKey = false; }
        }
        internal void EditorDblClick() => DblClick();

        // ---- messages (descendants hide these with their own handlers and call them as base.X)
        [MessageMethod(Borland.Vcl.Messages.Unit.WM_HSCROLL)]
        protected virtual void WMHScroll(ref TWMScroll Message) => ScrollMessage(true, Message.ScrollCode, Message.Pos);
        [MessageMethod(Borland.Vcl.Messages.Unit.WM_VSCROLL)]
        protected virtual void WMVScroll(ref TWMScroll Message) => ScrollMessage(false, Message.ScrollCode, Message.Pos);
        void ScrollMessage(bool Horz, int Code, int Pos)
        {
            TGridDrawInfo D = default; CalcDrawInfo(ref D);
            TGridAxisDrawInfo A = Horz ? D.Horz : D.Vert;
            int First = A.FirstGridCell, Max = MaxFirstCell(Horz, A), Page = Math.Max(1, A.LastFullVisibleCell - First + 1);
            switch (Code)
            {
                case 0: First--; break;
                case 1: First++; break;
                case 2: First -= Page; break;
                case 3: First += Page; break;
                // SB_THUMBPOSITION (4) and SB_THUMBTRACK (5) both scroll here, whatever
                // goThumbTracking says; VCL's grid follows SB_THUMBTRACK only when that option is
                // set.
                case 4: case 5: First = A.FixedCellCount + Pos; break;
                case 6: First = A.FixedCellCount; break;
                case 7: First = Max; break;
                default: return;
            }
            First = Math.Min(Math.Max(First, A.FixedCellCount), Max);
            if (Horz) MoveTopLeft(First, FTopLeft.Y); else MoveTopLeft(FTopLeft.X, First);
        }
        [MessageMethod(Borland.Vcl.Messages.Unit.WM_SIZE)]
        protected internal override void WMSize(ref TWMSize Message) { base.WMSize(ref Message); InvalidateGrid(); if (FEditorMode) PlaceEditor(); }
        [MessageMethod(Borland.Vcl.Messages.Unit.WM_SETFOCUS)]
        protected internal override void WMSetFocus(ref TWMSetFocus Message) { base.WMSetFocus(ref Message); InvalidateSelection(); }
        [MessageMethod(Borland.Vcl.Messages.Unit.WM_KILLFOCUS)]
        protected internal override void WMKillFocus(ref TWMKillFocus Message) { base.WMKillFocus(ref Message); InvalidateSelection(); }
        /// <summary>A double click reaches MouseDown with ssDouble, which calls DblClick (grids take no separate click events).</summary>
        [MessageMethod(Borland.Vcl.Messages.Unit.WM_LBUTTONDBLCLK)]
        protected internal override void WMLButtonDblClk(ref TWMMouse Message)
        {
            MouseCapture = true;
            MouseDown(TMouseButton.mbLeft, KeysToShiftState(Message.Keys) | TShiftState.ssLeft | TShiftState.ssDouble, Message.XPos, Message.YPos);
        }
        /// <summary>
        /// Leaves the cursor as it is; VCL's grid shows a split cursor over a column or row divider
        /// where sizing may start.
        /// </summary>
        [MessageMethod(Borland.Vcl.Messages.Unit.WM_SETCURSOR)]
        protected virtual void WMSetCursor(ref TWMSetCursor Message) { }
        [MessageMethod(Borland.Vcl.Messages.Unit.WM_IME_STARTCOMPOSITION)]
        protected virtual void WMIMEStartComp(ref TMessage Message) { }
        [MessageMethod(Borland.Vcl.Controls.Unit.CM_FONTCHANGED)]
        protected internal override void CMFontChanged(ref TMessage Message) { base.CMFontChanged(ref Message); InvalidateGrid(); }
        [MessageMethod(Borland.Vcl.Controls.Unit.CM_PARENTFONTCHANGED)]
        protected internal override void CMParentFontChanged(ref TCMParentFontChanged Message) => base.CMParentFontChanged(ref Message);
        [MessageMethod(Borland.Vcl.Controls.Unit.CM_BIDIMODECHANGED)]
        protected virtual void CMBiDiModeChanged(ref TMessage Message) { InvalidateGrid(); }
        /// <summary>At design time a click on a divider goes to the grid (for sizing) rather than to the form designer.</summary>
        [MessageMethod(Borland.Vcl.Controls.Unit.CM_DESIGNHITTEST)]
        protected virtual void CMDesignHitTest(ref TWMMouse Message) => Message.Result = Sizing(Message.XPos, Message.YPos) ? 1 : 0;
    }

    /// <summary>The grid's in-place editor: shows the cell's edit text, hands typing back to the grid.</summary>
    public class TInplaceEdit : TCustomMaskEdit
    {
        const int VK_TAB = 9, VK_ESCAPE = 27, VK_PRIOR = 33, VK_NEXT = 34, VK_END = 35, VK_HOME = 36, VK_LEFT = 37, VK_UP = 38,
            VK_RIGHT = 39, VK_DOWN = 40, VK_INSERT = 45, VK_DELETE = 46, VK_F2 = 113;
        TCustomGrid FGrid;

        public TInplaceEdit(Component AOwner) : base(AOwner) { base.Visible = false; }

        public class MetaTInplaceEdit : TComponentClass
        {
            public static new MetaTInplaceEdit Instance = new MetaTInplaceEdit();
            public MetaTInplaceEdit()
            {
                FInstanceTypeHandle = typeof(TInplaceEdit).TypeHandle;
                FClassParent = TComponentClass.Instance;
            }
        }

        public TCustomGrid Grid => FGrid;
        internal void SetGrid(TCustomGrid Value) { FGrid = Value; Parent = Value; }

        /// <summary>Whether the editor is showing (a method here, as in VCL).</summary>
        public new bool Visible() => base.Visible;
        /// <summary>Puts the caret at the end of the text, nothing selected.</summary>
        public void Deselect() { SelStart = Text.Length; SelLength = 0; }

        internal void ShowEditor(bool Focus)
        {
            base.Visible = true;
            if (Focus && CanFocus()) SetFocus();
        }
        internal void HideEditor()
        {
            if (!base.Visible) return;
            bool HadFocus = Focused();
            base.Visible = false;
            if (HadFocus && FGrid.CanFocus()) FGrid.SetFocus();
        }
        internal void SetBoundsRect(TRect R)
        {
            BoundsRect = R;
            BoundsChanged();
        }

        /// <summary>Reads the current cell of the grid: mask, edit text, length limit.</summary>
        protected internal virtual void UpdateContents()
        {
            EditMask = FGrid.GetEditMask(FGrid.Col, FGrid.Row);
            Text = FGrid.GetEditText(FGrid.Col, FGrid.Row);
            MaxLength = FGrid.GetEditLimit();
            Modified = false;
        }
        /// <summary>Called when the editor has moved or changed size.</summary>
        protected internal virtual void BoundsChanged() { }

        protected override bool EditCanModify() => FGrid.EditorCanModify();
        protected internal override void Change() { base.Change(); FGrid?.UpdateText(); }

        protected internal override void KeyDown(ref ushort Key, TShiftState Shift)
        {
            bool Ctrl = (Shift & TShiftState.ssCtrl) != 0, NoSel = SelLength == 0, ToGrid;
            switch (Key)
            {
                case VK_UP: case VK_DOWN: case VK_PRIOR: case VK_NEXT: case VK_ESCAPE: ToGrid = true; break;
                case VK_TAB: ToGrid = (FGrid.Options & TGridOptions.goTabs) != 0; break;
                case VK_INSERT: ToGrid = Shift == 0; break;
                case VK_LEFT: case VK_HOME: ToGrid = Ctrl || (NoSel && SelStart == 0); break;
                case VK_RIGHT: case VK_END: ToGrid = Ctrl || (NoSel && SelStart == Text.Length); break;
                case VK_DELETE: ToGrid = Ctrl; break;
                case VK_F2: Deselect(); Key = 0; return;
                default: ToGrid = false; break;
            }
            // The grid here overrides no KeyDown, so arrow, page, Tab, Home and End keys passed to
            // it do not move the current cell as they do in VCL's grid.
            if (ToGrid) { FGrid.EditorKeyDown(ref Key, Shift); if (Key == 0) return; }
            base.KeyDown(ref Key, Shift);
        }

        protected internal override void KeyPress(ref char Key)
        {
            FGrid.EditorKeyPress(ref Key);
            switch (Key)
            {
                case '\t': case (char)27: Key = '\0'; break;
                case '\r': SelectAll(); Key = '\0'; break;
            }
            if (Key != '\0') base.KeyPress(ref Key);
        }

        protected internal override void DblClick() => FGrid.EditorDblClick();

        // Handlers the descendants call as base.X from their own message methods (WMKillFocus, WMLButtonDblClk: TWinControl's, TControl's).
        protected virtual void WMCancelMode(ref TWMNoParams Message) { MouseCapture = false; }
        protected virtual void WMSetCursor(ref TWMSetCursor Message) { }
        protected virtual void CMMouseEnter(ref TMessage Message) { }
        protected virtual void CMMouseLeave(ref TMessage Message) { }
    }
}
