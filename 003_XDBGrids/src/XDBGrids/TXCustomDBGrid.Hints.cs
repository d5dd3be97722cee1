using System;
using Borland.Vcl.Controls;
using Borland.Vcl.Grids;
using Borland.Vcl.Types;

namespace XDBGrids
{
    /// <summary>
    /// What a cell hint is about: the cell kind, its column (null for the filler and the
    /// indicator), the header level or data row, and the cell's rectangle.
    /// </summary>
    public class TXHintData
    {
        public THintCell HintCell;
        public TXColumn Column;
        public int Index;
        public TRect Rect;
    }

    public partial class TXCustomDBGrid
    {
        /// <summary>
        /// Fills HintInfo with the hint of the cell under HintInfo.CursorPos, as HintOptions
        /// allow: the filler and indicator hints, a title's Hint or (hoShowTitleHints) its
        /// caption, a header level's part of HeaderHint, a data cell's column Hint
        /// (hoDataHints) or, as a tooltip, its text when the cell cuts it off (hoShowToolTips;
        /// always with hoAlwaysShowToolTips). OnCellHint may change the text. The hint holds
        /// while the mouse stays in the cell. Returns false when there is no hint.
        /// </summary>
        protected internal virtual bool CellHint(ref THintInfo HintInfo)
        {
            TGridCoord C = MouseCoord(HintInfo.CursorPos.X, HintInfo.CursorPos.Y);
            TXHintData Data = new TXHintData();
            string S = "";
            if (C.X < 0 || C.Y < 0 || !ShowHint)
                return false;
            Data.Rect = CellRect(C.X, C.Y);
            if (C.X < FIndicatorOffset)
            {
                Data.HintCell = C.Y < FTitleOffset ? THintCell.hcFiller : THintCell.hcIndicator;
                Data.Index = C.Y - FTitleOffset;
                S = C.Y < FTitleOffset ? FFillerHint : FIndicatorHint;
            }
            else if (C.Y < FTitleOffset)
            {
                Data.Column = Columns[RawToDataColumn(C.X)];
                Data.Index = HeaderRow(HintInfo.CursorPos.Y, Data.Column);
                if (Data.Index >= 0)
                {
                    Data.HintCell = THintCell.hcHeader;
                    string[] Parts = (Data.Column.Title.HeaderHint ?? "").Split('|');
                    if ((FHintOptions & TXHintOptions.hoTitleHints) != 0 && Data.Index < Parts.Length)
                        S = Parts[Data.Index];
                }
                else
                {
                    Data.HintCell = THintCell.hcTitle;
                    if ((FHintOptions & TXHintOptions.hoTitleHints) != 0)
                        S = Data.Column.Title.Hint;
                    if (String.IsNullOrEmpty(S) && (FHintOptions & TXHintOptions.hoShowTitleHints) != 0)
                        S = Data.Column.Title.Caption;
                }
            }
            else if (FDataLink.Active && C.Y - FTitleOffset < FDataLink.RecordCount)
            {
                Data.HintCell = THintCell.hcData;
                Data.Column = Columns[RawToDataColumn(C.X)];
                Data.Index = C.Y - FTitleOffset;
                if ((FHintOptions & TXHintOptions.hoDataHints) != 0)
                    S = Data.Column.Hint;
                if (String.IsNullOrEmpty(S) && Data.Column.ToolTips && (FHintOptions & TXHintOptions.hoShowToolTips) != 0)
                {
                    int OldActive = FDataLink.ActiveRecord;
                    try
                    {
                        FDataLink.ActiveRecord = Data.Index;
                        S = ColGetText(Data.Column, Data.Column.Field != null ? Data.Column.Field.DisplayText : "", TTextKind.tkDisplay);
                    }
                    finally
                    {
                        FDataLink.ActiveRecord = OldActive;
                    }
                    Canvas.Font = Data.Column.Font;
                    if ((FHintOptions & TXHintOptions.hoAlwaysShowToolTips) == 0 && Unit.TextLinesWidth(S, Canvas) + 4 <= Data.Rect.Right - Data.Rect.Left)
                        S = "";
                }
            }
            if (FOnCellHint != null)
                FOnCellHint(this, Data.Column, Data.Index, Data.HintCell, ref S);
            HintInfo.HintStr = S;
            HintInfo.HintData = Data;
            HintInfo.CursorRect = Data.Rect;
            Unit.XHintData = Data;
            return !String.IsNullOrEmpty(S);
        }
    }
}
