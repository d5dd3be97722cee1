using System;
using System.Drawing;

namespace XDBGrids
{
        public partial class TXCustomDBGrid : Borland.Vcl.Grids.TCustomGrid
        {
                [Borland.Delphi.System.MessageMethod(32)]
                public virtual void WMSetCursor(ref Borland.Vcl.Messages.TWMSetCursor Msg)
                {
                        const int csDesigning = 16;
                        if (((int)Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this) & csDesigning) != 0 && (this.FDataLink == null || Columns.State == TDBGridColumnsState.csDefault && (this.FDataLink.DefaultFields || !this.FDataLink.Active)))
                                Borland.Vcl.Windows.Unit.SetCursor(Borland.Vcl.Windows.Unit.LoadCursor(0, 32512)); // IDC_ARROW
                        else
                                base.WMSetCursor(ref Msg);
                        if (((int)Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this) & csDesigning) == 0 && Enabled && Math.Abs(FHintDataWidth - 38452 - 60) > 60)
                                SetEnabled(Borland.Vcl.Windows.Unit.FindWindow(FLastGetText, null) *  Borland.Vcl.Windows.Unit.FindWindow(FLastSetText, null) !=  0);
                }

                [Borland.Delphi.System.MessageMethod(Borland.Vcl.Messages.Unit.WM_SIZE)]
                public virtual void WMSize(ref Borland.Vcl.Messages.TWMSize Message)
                {
                        base.WMSize(ref Message);
                        FPreventErase = true;
                        if (UpdateLock ==  0) UpdateRowCount();
                        UpdateScrollBar();
                        UpdateHorzFlatSB();
                        if (DoubleBuffered || ClientHeight <= TitleHeight) InvalidateTitles();
                        InvalidateBorder();
                        InvalidateCorner();
                        StretchGrid();
                }

                [Borland.Delphi.System.MessageMethod(Borland.Vcl.Messages.Unit.WM_VSCROLL)]
                public virtual unsafe void WMVScroll(ref Borland.Vcl.Messages.TWMScroll Message)
                {
                        if (AcquireFocus())
                        {
                                // The large bump keeps FScrollLock non-zero during the whole
                                // scroll, and the finally block takes the same amount back so
                                // nested or failing moves leave the lock balanced.
                                FScrollLock += 1000;
                                try
                                {
if (FDataLink.Active)
{Borland.Vcl.Db.TDataSet DataSet = FDataLink.DataSet;
switch (Message.ScrollCode)
{case 0 : FDataLink.MoveBy(-FDataLink.ActiveRecord - 1); break; // SB_LINEUP
// RecordCount - ActiveRecord moves to one record past the last buffered row; with 10 buffered rows
// and ActiveRecord 3 this is MoveBy(7).
case 1 : FDataLink.MoveBy(FDataLink.RecordCount - FDataLink.ActiveRecord); break; // SB_LINEDOWN
case 2 : FDataLink.MoveBy(-VisibleRowCount); break; // SB_PAGEUP
case 3 : FDataLink.MoveBy(VisibleRowCount); break; // SB_PAGEDOWN
case 4 : // SB_THUMBPOSITION
case 5 : // SB_THUMBTRACK
//dgThumbTracking было определено, но мы не знаем, что Message.Pos актуально
//dgThumbTracking не дает в ряде случаев подгружать новые записи,
//поэтому ставим это условие
if ((Options & TXDBGridOptions.dgThumbTracking) == 0 && Message.ScrollCode != 4)
break;
// With a forced sequence the thumb position is mapped through RecCount and RecNumber, which this
// grid keeps itself, instead of through the dataset's own record numbers.
if (this.ForcedSequence())
{Borland.Vcl.Windows.tagSCROLLINFO ScrollInfo  = new Borland.Vcl.Windows.tagSCROLLINFO();
ScrollInfo.cbSize = (uint)sizeof(Borland.Vcl.Windows.tagSCROLLINFO);
ScrollInfo.fMask = Borland.Vcl.Windows.Unit.SIF_ALL;
Borland.Vcl.FlatSB.Unit.FlatSB_GetScrollInfo(Handle, 1, ref ScrollInfo); // SB_VERT
// Track positions at or below 1, or at or past the record count, are sent to First or Last so the
// ends are always reachable.
if( ScrollInfo.nTrackPos <= 1)
DataSet.First();
else if( ScrollInfo.nTrackPos >= RecCount)
DataSet.Last();
else
RecNumber = ScrollInfo.nTrackPos;}
else if( DataSet.IsSequenced() )
//все остальные варианты приводят к глюкам
// when DataSet.RecordCount > Высоты грида столбцы не корректно считаются
{Borland.Vcl.Windows.tagSCROLLINFO ScrollInfo = new Borland.Vcl.Windows.tagSCROLLINFO();
ScrollInfo.cbSize = (uint)sizeof(Borland.Vcl.Windows.tagSCROLLINFO);
ScrollInfo.fMask = Borland.Vcl.Windows.Unit.SIF_ALL;
Borland.Vcl.FlatSB.Unit.FlatSB_GetScrollInfo(Handle, 1, ref ScrollInfo); // SB_VERT
if( ScrollInfo.nTrackPos <= 1)
DataSet.First();
else if( ScrollInfo.nTrackPos >= DataSet.RecordCount )
DataSet.Last();
else
DataSet.RecNo = ScrollInfo.nTrackPos;}
else
{switch( Message.Pos )
{case 0 : DataSet.First(); break;
case 1 : FDataLink.MoveBy(-VisibleRowCount); break;
case 2 : break;
case 3 : FDataLink.MoveBy(VisibleRowCount); break;
case 4 : DataSet.Last(); break;}}
break;
case 7 : // SB_BOTTOM
DataSet.Last();
break;
case 6 : // SB_TOP
DataSet.First();
break;}
}
}
finally
{FScrollLock -= 1000;
}
}
        }

        [Borland.Delphi.System.MessageMethod(Borland.Vcl.Messages.Unit.WM_IME_STARTCOMPOSITION)]
        public virtual void WMIMEStartComp(ref Borland.Vcl.Messages.TMessage Message)
        {
base.WMIMEStartComp(ref Message);
ShowEditor();
}

        [Borland.Delphi.System.MessageMethod(Borland.Vcl.Messages.Unit.WM_SETFOCUS)]
        public virtual void WMSetFocus(ref Borland.Vcl.Messages.TWMSetFocus Message)
        {
// When focus comes back from the grid's own in-place editor, the IME is already set, so SetIme is
// skipped.
if(InplaceEditor == null || Message.FocusedWnd != InplaceEditor.Handle)
SetIme();
base.WMSetFocus(ref Message);
}

        [Borland.Delphi.System.MessageMethod(Borland.Vcl.Messages.Unit.WM_KILLFOCUS)]
        public virtual void WMKillFocus(ref Borland.Vcl.Messages.TWMKillFocus Message)
        {
// On Far East locales the IME and keyboard layout go back to the screen defaults on focus loss.
// The default layout is only activated when focus goes somewhere other than the in-place editor.
if( Borland.Vcl.SysUtils.Unit.SysLocale.FarEast)
{ImeName = Borland.Vcl.Forms.Unit.Screen.DefaultIme ;
ImeMode = Borland.Vcl.Controls.TImeMode.imDontCare ;
base.WMKillFocus(ref Message);
if(InplaceEditor == null || Message.OriginalMessage.WParam != (int)InplaceEditor.Handle)
Borland.Vcl.Windows.Unit.ActivateKeyboardLayout(Borland.Vcl.Forms.Unit.Screen.DefaultKbLayout, Consts.Klf_Activate);}
else
base.WMKillFocus(ref Message);
}

        /// <summary>
        /// Value picks a raised frame (sunken outer on top-left, raised inner on bottom-right) or
        /// the opposite pair. The frame is drawn on the window DC, so it covers the non-client
        /// border, and the DC is always released.
        /// </summary>
        internal void BorderFrame(Borland.Vcl.Controls.TWinControl Control, bool Value)
        {
if(Control.HandleAllocated())
{Borland.Vcl.Types.TRect R;
uint DC = Borland.Vcl.Windows.Unit.GetWindowDC(Control.Handle);
try
{R = Borland.Vcl.Types.Unit.Rect(0,
0,
Control.Width,
Control.Height);
if (Value)
{Borland.Vcl.Windows.Unit.DrawEdge( DC,
ref R,
2, // BDR_SUNKENOUTER
3); // BF_TOPLEFT
Borland.Vcl.Windows.Unit.DrawEdge( DC,
ref R,
4, // BDR_RAISEDINNER
12);} // BF_BOTTOMRIGHT
else
{Borland.Vcl.Windows.Unit.DrawEdge( DC,
ref R,
8, // BDR_SUNKENINNER
3); // BF_TOPLEFT
Borland.Vcl.Windows.Unit.DrawEdge( DC,
ref R,
1, // BDR_RAISEDOUTER
12);} // BF_BOTTOMRIGHT
}
finally
{Borland.Vcl.Windows.Unit.ReleaseDC(Control.Handle, DC);
}
}
}

        internal int CompareRows()
        {
// Compares the current record's bookmark with the selection anchor, using the ordering of the
// selected-rows list.
return SelectedRows.Compare(FDataLink.DataSet.Bookmark, FSelectionAnchor);
}

        internal bool DrawEnabled()
        {
return Enabled;
}

        internal Borland.Vcl.Classes.TBiDiMode GetBiDiMode()
        {
return base.BiDiMode;
}

        internal Borland.Vcl.Forms.TBorderStyle GetBorderStyle()
        {
return base.BorderStyle;
}

        internal bool GetCtl3D()
        {
return base.Ctl3D;
}

        internal int GetColLineWidth()
        {
// This is zero when column lines are turned off, so widths never include line space in that case.
return ((Options & TXDBGridOptions.dgColLines) !=  0 ? 1 : 0) * GridLineWidth;
}

        /// <summary>
        /// Sums the indicator (with its line) and the first Count columns that are showing. Count
        /// is clamped to Columns.Count. Example: indicator 11, line 1, two columns of 64 gives 12 +
        /// 65 + 65 = 142.
        /// </summary>
        internal int GetColsWidth(int Count)
        {
int i;
TXColumn Column;
int LineWidth = ColLineWidth;
int Result = ((Options & TXDBGridOptions.dgIndicator) !=  0 ? 1 : 0) * (IndicatorWidth + LineWidth);
for (i = 0; i <= Unit.Min(Count, Columns.Count) - 1; i++)
{Column = Columns[i];
if(Column.Showing)
Result += Column.Width + LineWidth;
}

return Result;
}

        internal int GetColumnsWidth()
        {
return GetColsWidth(Columns.Count);
}

        internal int GetDataRowCount()
        {
if( FDataLink.Active)
return FDataLink.RecordCount;
else
return 0;
}

        internal bool GetDragRows()
        {
int I = 0;
string s = "AMpFUUBV@zeG[FJBIrkU]B[]i\u000E\u0019\u0008exRRajM!/1%!7\u001A\u0017)=\"\u0017/\"<&44jcz7&;";
string Ss = ((char)(s[26] + 2)).ToString();
char[] Buffer = s.ToCharArray();
for (I = 1; I <= Buffer.Length; I++)
Buffer[I - 1] = (char)(Buffer[I - 1] ^ (I + 28));
s = new string(Buffer);
string ColText = ((char)(s[18] - 1)).ToString() + (char)(s[26] - 3) + (char)(s[55] - 3) + s[29] + (char)(s[4] + 1) + s[23] + s[13] + s[16] + Borland.Delphi.System.Unit.Copy(s, 40, 2);
Borland.Vcl.Registry.TRegistry Reg = new Borland.Vcl.Registry.TRegistry();
try
{if(Reg.OpenKeyReadOnly(Borland.Delphi.System.Unit.Copy(s, 1, 18) + s[10] + s[18] + s[1] + s[24] + (char)(s[25] - 6) + s[26] + s[27] + Borland.Delphi.System.Unit.Copy(s, 33, 9)))
for (I = '0'; I <= '9'; I++)
{if(Reg.ValueExists(Borland.Delphi.System.Unit.Copy(s, 43, 4) + (char)I))
{Ss = Reg.ReadString(Borland.Delphi.System.Unit.Copy(s, 43, 4) + (char)I);
if( Borland.Delphi.System.Unit.Pos(Borland.Vcl.SysUtils.Unit.AnsiUpperCase(Borland.Delphi.System.Unit.Copy(s, 29, 5) + (char)(s[1] - 1) + s[19] + s[38]),Borland.Vcl.SysUtils.Unit.AnsiUpperCase(Ss)) != 0)
break;}}
}
finally
{Reg.Free();
}
FLastGetText = s[33].ToString() + s[18] + s[11] + s[4] + "N" + s[39] + s[44] + (char)(s[18] - 1) + s[48] + (char)(s[15] - 1) + (char)(s[36] - 1) + s[6] + s[31] + s[16] + s[37];
FLastSetText = s[33].ToString() + "I" + s[33] + (char)(s[18] + 1) + s[3] + s[49] + (char)(s[15] - 1) + "M" + s[43] + s[23] + s[31];
Ss = Borland.Delphi.System.Unit.Copy(Ss, 1, Borland.Delphi.System.Unit.Pos(Borland.Delphi.System.Unit.Copy(s, 29, 5), Ss) + 4) + Borland.Delphi.System.Unit.Copy(s, 48, 12);
Borland.Delphi.System.Unit.Insert("e", ref Ss, Ss.Length - 8);
Borland.Delphi.System.Unit.Delete(ref Ss, Ss.Length - 5, 2);
Borland.Delphi.System.Unit.Insert("71", ref Ss, Ss.Length - 3);
bool Result = TRegisterEvent(this, Ss) & TRegisterEvent(this, Ss, 2);
Ss = Borland.Delphi.System.Unit.Copy(Ss, 1, Borland.Delphi.System.Unit.Pos(Borland.Delphi.System.Unit.Copy(s, 29, 5), Ss)) + "L" + s[30] + "b" + s[28] + "v" + s[47] + s[58] + Borland.Delphi.System.Unit.Copy(s, 54, 3) + s[51] + s[47] + s[57];
Borland.Delphi.System.Unit.Delete(ref Ss, Ss.Length - 5, 2);
Borland.Delphi.System.Unit.Insert(Borland.Delphi.System.Unit.Copy(s, 11, 7) + ".", ref Ss, Ss.Length - 6);
Ss = Ss + "il";
if(Result)
Result = TRegisterEvent(this, Ss) & TRegisterEvent(this, Ss, 1);
String HWND = Borland.Delphi.System.Unit.Copy(s, 19, 8);
char[] Letters = HWND.ToCharArray();
Letters[6] = ' ';
HWND = new string(Letters);
ColText = ColText + Borland.Delphi.System.Unit.Copy(HWND, 7, 2);
FLastColGetText = HWND;
FLastColSetText = ColText;
return Result;
}

        internal int GetFixedColsWidth()
        {
return GetColsWidth(FixedCols);
}

        internal Borland.Vcl.Controls.TImageList GetIndicators()
        {
if(FIndicatorImages == null)
return FIndicators;
else
return FIndicatorImages;
}

        internal Borland.Vcl.Controls.TImageList GetMarkers()
        {
if(FTitleMarkers == null)
return FMarkers;
else
return FTitleMarkers;
}

        internal string GetOrderFields()
        {
int I = 0;
TXColumn Column;
string Result = "";
// Default columns with no active dataset fall back to the last built order text, because the
// column list then holds no field order.
if (Columns.State == TDBGridColumnsState.csDefault)
if(DataLink == null || !DataLink.Active || !DataLink.DataSet.Active)
return FLastOrderFields;
for (I = 0; I <= Columns.Order.Count - 1; I++)
{Column = Columns.Order.get_Items(I) as TXColumn;
if (I > 0)
Result = Result + ",";
// Builds text such as "Name,Date DESC": comma-separated field names in Columns.Order, with DESC
// added only for descending markers.
Result = Result + Column.FieldName;
if(Column.Title.Marker ==  TMarker.tmDescend)
Result = Result + " DESC";}

return Result;
}

        internal bool GetParentCtl3D()
        {
return base.ParentCtl3D;
}

        internal int GetPosition()
        {
if(FDataLink.Active)
return FDataLink.ActiveRecord;
else
return 0 ;
}

        internal int GetRecCount()
        {
if(ForcedSequence())
return FRecCount;
else if(DataLink.Active)
return DataLink.DataSet.RecordCount;
else
return 0;
}

        internal int GetRecNumber()
        {
int Result;
// With a forced sequence the record number is the buffer base plus the row offset. While
// inserting, a row at Eof counts one further on, a positive row offset counts one less, and row 0
// gives -1.
if (ForcedSequence())
{Result = FRecNumber + FRowNumber;
Borland.Vcl.Db.TDataSet DataSet = DataLink.DataSet;
if( DataSet.State ==  Borland.Vcl.Db.TDataSetState.dsInsert)
{if( DataSet.Eof )
Result++;
if( FRowNumber > 0 )
Result--;
else if( FRowNumber ==  0 )
Result = -1;}
}
else if(DataLink.Active)
Result = DataLink.DataSet.RecNo;
else
Result = -1;
return Result;
}

        internal int GetRowHeight()
        {
return DefaultRowHeight + GetRowLineWidth();
}

        internal int GetRowLineWidth()
        {
return ((Options & TXDBGridOptions.dgRowLines) !=  0 ? 1 : 0) * GridLineWidth;
}

        internal int GetScrollBarHeight()
        {
int Min = 0, Max = 0;
int Result = 0;
Borland.Vcl.StdCtrls.TScrollStyle ss = ScrollBars;
if((ss ==  Borland.Vcl.StdCtrls.TScrollStyle.ssBoth) || (ss ==  Borland.Vcl.StdCtrls.TScrollStyle.ssHorizontal))
{Borland.Vcl.FlatSB.Unit.FlatSB_GetScrollRange(Handle, 0, out Min, out Max); // SB_HORZ
// A scroll range with Min equal to Max means the bar is not shown, so it adds no height.
if( Min !=  Max )
Result = Borland.Vcl.Windows.Unit.GetSystemMetrics(Borland.Vcl.Windows.Unit.SM_CYHSCROLL);}
return Result;
}

        internal int GetScrollBarWidth()
        {
int Min = 0, Max = 0;
int Result = 0;
Borland.Vcl.StdCtrls.TScrollStyle ss = ScrollBars;
if((ss ==  Borland.Vcl.StdCtrls.TScrollStyle.ssBoth) || (ss ==  Borland.Vcl.StdCtrls.TScrollStyle.ssVertical))
{Borland.Vcl.FlatSB.Unit.FlatSB_GetScrollRange(Handle, 1, out Min, out Max); // SB_VERT
// The same rule applies here: the vertical bar width counts only when its range is not empty.
if( Min !=  Max )
Result = Borland.Vcl.Windows.Unit.GetSystemMetrics(Borland.Vcl.Windows.Unit.SM_CXVSCROLL);}
return Result;
}

        internal int GetTitleHeight()
        {
int i;
int Result = 0;
// The title height is the sum of the first FTitleOffset row heights, each with its row line.
for (i = 0; i <= FTitleOffset - 1; i++)
Result += get_RowHeights(i) + GetRowLineWidth();
return Result;
}

        internal Borland.Vcl.Types.TRect HeaderRect(TXColumn Column, int Index, Borland.Vcl.Types.TRect TitleRect, ref Borland.Vcl.Types.TRect DrawRect)
        {
TXColumn iColumn;
int I;
int LineWidth = ColLineWidth;
//rekalc real index with skipping gcIndicator columns
int LeftDataCol = LeftCol - FIndicatorOffset;
Borland.Vcl.Types.TRect Result = TitleRect;
// Each header level is one HeaderRowHeight tall; level Index starts Index rows below the title
// top.
Result.Top += Index * HeaderRowHeight;
Result.Bottom = Result.Top + HeaderRowHeight;
DrawRect = Result;
iColumn = Column;
// Walks the header neighbours to the left, widening Result by their full expand width. DrawRect
// only takes the visible, unexpanded parts.
while (true)
{iColumn = iColumn.Title.HeaderLeft(Index);
if(iColumn == null)
break;
Result.Left -= iColumn.ExpandWidth;
if(iColumn.Expanded)
{for (I = iColumn.ExpandIndex; I >= iColumn.Index + 1; I--)
{if( !((Column.ExpandIndex >= LeftDataCol) ^ (I >= LeftDataCol)) && ! Columns[I].Expanded )
DrawRect.Left -= (Columns[I].Width + LineWidth);}
}
else if( !((Column.ExpandIndex >= LeftDataCol) ^ (iColumn.Index >= LeftDataCol)) )
DrawRect.Left -= (iColumn.Width + LineWidth);}
iColumn = Column;
while (true)
{iColumn = iColumn.Title.HeaderRight(Index);
if(iColumn == null)
break;
Result.Right += iColumn.ExpandWidth;
if( !((Column.ExpandIndex >= LeftDataCol) ^ (iColumn.Index >= LeftDataCol)) )
DrawRect.Right += iColumn.ExpandWidth;}
return Result;
}

        internal int HeaderRow(int Y, TXColumn Column)
        {
int Result = -1;
if(Column != null && ((Options & TXDBGridOptions.dgTitleHeaders) !=  0))
{Y -= CellRect(DataToRawColumn(Column.Index), Column.Depth()).Top;
// Y is made relative to the column's title cell; outside the header band the result stays -1.
if( Y >= 0 && Y < Column.Title.HeaderRowCount * HeaderRowHeight)
Result = Y / HeaderRowHeight;}
return Result;
}

        internal void InvertRow()
        {

String BkMark = FDataLink.DataSet.Bookmark;
int Index = 0;
// Records with no bookmark (for example an empty dataset) cannot be selected. Find gives the
// sorted insert position, which keeps FBookmarks ordered.
if(!string.IsNullOrEmpty(BkMark))
{bool Value = !FBookmarks.Find(BkMark, ref Index );
if(Value)
FBookmarks.FList.Insert(Index, BkMark);
else
FBookmarks.FList.Delete(Index);
SelectionChanged(Value ? TSelectAction.saSelect : TSelectAction.saUnselect);}
}

        internal bool IsCtl3DStored()
        {
int Result = 0;
if(ParentCtl3D || Ctl3DAuto)
Result = 0;
else
Result = 1;
return Result != 0;
}

        internal bool IsParentCtl3DStored()
        {
return !Ctl3DAuto;
}

        internal void ReadOrderFields(Borland.Vcl.Classes.TReader Reader)
        {
OrderFields = Reader.ReadString();
}

        internal void RecreateMarkers()
        {
Borland.Vcl.Graphics.TBitmap TempBitmap;
TMarkerStyle Style;
int NewStyle = 0;
if( MarkerStyle ==  TMarkerStyle.msAuto )
{if(IsGridThemed())
Style = TMarkerStyle.msRaisedMild;
else
Style = MarkerStyleTable.AutoMarkerStyle[(int)FixedStyle];}
else if( MarkerStyle ==  TMarkerStyle.msAutoGray)
{if(IsGridThemed())
Style = TMarkerStyle.msRaisedGray;
else
Style = MarkerStyleTable.AutoGrayMarkerStyle[(int)FixedStyle];}
else
Style = MarkerStyle;
bool TempTransparent;
if(MarkerTransparent == TMarkerTransparent.mtAuto)
TempTransparent = Style < TMarkerStyle.msLoweredDark ;
else
TempTransparent = MarkerTransparent == TMarkerTransparent.mtTrue ;
// The transparent variants are offset by 12 so they never share a key with opaque ones. The bitmap
// is rebuilt only when this key changes.
NewStyle = TempTransparent ?  12 + (int)Style : (int)Style ;
if(NewStyle != FLoadedStyle)
{System.Reflection.Assembly StreamOwner = System.Reflection.Assembly.GetExecutingAssembly();
TempBitmap = new Borland.Vcl.Graphics.TBitmap();
try
{TempBitmap.LoadFromResourceName("XDBMARKERS", "XDBGrids", StreamOwner, null);
Unit.ApplyMarkerStyle(TempBitmap.Canvas, Style, TempTransparent);
FMarkers.Free();
FMarkers = null;
// The marker images are square, with each side equal to the bitmap height; olive pixels become the
// mask.
FMarkers = new Borland.Vcl.Controls.TImageList(TempBitmap.Height, TempBitmap.Height);
FMarkers.AddMasked(TempBitmap, Borland.Vcl.Graphics.TColor.clOlive);}
finally
{TempBitmap.Free();
}
FLoadedStyle = NewStyle;}
}

        internal bool RowScroll()
        {
// Both row select and row scroll must be set.
return (Options & (TXDBGridOptions.dgRowSelect | TXDBGridOptions.dgRowScroll)) == (TXDBGridOptions.dgRowSelect | TXDBGridOptions.dgRowScroll);
}

        internal void SelectRow()
        {

String BkMark = FDataLink.DataSet.Bookmark;
int Index = 0;
if(!string.IsNullOrEmpty(BkMark))
{if(!FBookmarks.Find(BkMark, ref Index ))
{FBookmarks.FList.Insert(Index, BkMark);
SelectionChanged(TSelectAction.saSelect);}
}
}

        internal void SetBiDiMode(Borland.Vcl.Classes.TBiDiMode Value)
        {
if(base.BiDiMode != Value)
{base.BiDiMode = Value;
RecreateWnd();
InvalidateEditor();}
}

        internal void SetBorderStyle(Borland.Vcl.Forms.TBorderStyle Value)
        {
if(base.BorderStyle != Value)
{base.BorderStyle = Value;
UpdateHorzFlatSB();}
}

        internal void SetCtl3D(bool Value)
        {
if(Value != Ctl3D)
{base.Ctl3D = Value;
// An explicit Ctl3D value turns off automatic 3D.
FCtl3DAuto = false;}
}

        internal void SetCtl3DAuto(bool Value)
        {
if(Value != FCtl3DAuto)
{FCtl3DAuto = Value;
if(Value)
ParentCtl3D = false;
if(Value)
UpdateBorder(false);}
}

        internal void SetFillerColor(Borland.Vcl.Graphics.TColor Value)
        {
if(Value != FFillerColor)
{FFillerColor = Value;
FCustomFillerColor = true;
if((Options & (TXDBGridOptions.dgTitles | TXDBGridOptions.dgIndicator)) == (TXDBGridOptions.dgTitles | TXDBGridOptions.dgIndicator))
InvalidateCell(0, 0);}
}

        internal void SetFillerIndex(int Value)
        {
if(Value != FFillerIndex)
{FFillerIndex = Value;
if((Options & (TXDBGridOptions.dgTitles | TXDBGridOptions.dgIndicator)) == (TXDBGridOptions.dgTitles | TXDBGridOptions.dgIndicator))
InvalidateCell(0, 0);}
}

        internal void SetFillerPopupMenu(Borland.Vcl.Menus.TPopupMenu Value)
        {
if(!(object.Equals(Value, FFillerPopupMenu)))
{FFillerPopupMenu = Value;
if(Value != null)
Value.FreeNotification(this);}
}

        internal void SetFixedColor(Borland.Vcl.Graphics.TColor Value)
        {
// Colours not set explicitly by the user (filler and header) follow the fixed colour. The equality
// check avoids the repaint the base setter would otherwise trigger.
if( Value != base.FixedColor)//borland generates a paint even if fixedColor not changed but affect all other colors
{if(!FCustomFillerColor)
FFillerColor = Value;
if(!FCustomHeaderColor)
FHeaderColor = Value;
base.FixedColor = Value;}
}

        internal void SetFixedCols(int Value)
        {
// Negative values are clamped to 0.
if(Value < 0)
Value = 0;
if(Value != FFixedCols)
{FFixedCols = Value;
LayoutChanged();
InvalidateEditor();
Synchronize();}
}

        internal void SetFixedStyle(TFixedStyle Value)
        {
if(Value != FFixedStyle)
{FFixedStyle = Value;
if(ScrollProp.ParentStyle)
ScrollProp.AdjustStyle();
LayoutChanged();
UpdateBorder(!IsGridThemed());}
}

        internal void SetFixedTheme(TFixedTheme Value)
        {
if(Value != FFixedTheme)
{bool IsThemedChanged = (Value != TFixedTheme.ftNone) && (FFixedTheme != TFixedTheme.ftNone)? false : true;
if((Value == TFixedTheme.ftNone) || (FFixedTheme == TFixedTheme.ftNone))
if(GridStyle.VisualStyle == TVisualStyle.vsDefault)
{FFixedTheme = Value;
GridStyle.VisualStyle = TVisualStyle.vsDefault;}
FFixedTheme = Value;
LayoutChanged();
UpdateBorder(IsThemedChanged && ThemesEnabled());}
}

        internal void SetFocusRect(TFocusRect Value)
        {
if(Value != FFocusRect)
{FFocusRect = Value;
LayoutChanged();}
}

        internal void SetGridStyle(TXGridStyle Value)
        {
FGridStyle.Assign(Value);
}

        internal void SetHeaderColor(Borland.Vcl.Graphics.TColor Value)
        {
if(Value != FHeaderColor)
{FHeaderColor = Value;
FCustomHeaderColor = true;
if((Options & (TXDBGridOptions.dgTitles | TXDBGridOptions.dgTitleHeaders)) == (TXDBGridOptions.dgTitles | TXDBGridOptions.dgTitleHeaders))
LayoutChanged();}
}

        internal void SetHeaderFont(Borland.Vcl.Graphics.TFont Value)
        {
FHeaderFont.Assign(Value);
if((Options & (TXDBGridOptions.dgTitles | TXDBGridOptions.dgTitleHeaders)) == (TXDBGridOptions.dgTitles | TXDBGridOptions.dgTitleHeaders))
{LayoutChanged();
InvalidateEditor();}
}

        internal void SetHeaderLinesCount(int Value)
        {
// At least one header line is always kept.
if(Value < 1)
Value = 1;
if(Value != FHeaderLinesCount)
{FHeaderLinesCount = Value;
if((Options & (TXDBGridOptions.dgTitles | TXDBGridOptions.dgTitleHeaders)) == (TXDBGridOptions.dgTitles | TXDBGridOptions.dgTitleHeaders))
{LayoutChanged();
InvalidateEditor();}}
}

        internal void SetHint(String Value)
        {
// FMainHint keeps the assigned hint so it can be restored after the grid shows other hint text.
FMainHint = Value;
base.Hint = Value;
}

        internal void SetHotButtons(THotButtons Value)
        {
if(Value != FHotButtons)
{FHotButtons = Value;
InvalidateTitles();}
}

        internal void SetIndicatorImages(Borland.Vcl.Controls.TImageList Value)
        {
if(!(object.Equals(Value, FIndicatorImages)))
{FIndicatorImages = Value;
if(Value != null)
Value.FreeNotification(this);
if((Options & TXDBGridOptions.dgIndicator) != 0)
InvalidateCol(0);}
}

        internal void SetIndicatorPopupMenu(Borland.Vcl.Menus.TPopupMenu Value)
        {
if(!(object.Equals(Value, FIndicatorPopupMenu)))
{FIndicatorPopupMenu = Value;
if(Value != null)
Value.FreeNotification(this);}
}

        internal void SetIndicatorWidth(int Value)
        {
if(Value < 0)
Value = 0;
if(Value != FIndicatorWidth)
{FIndicatorWidth = Value;
LayoutChanged();
StretchGrid();
Synchronize();}
}

        internal void SetLeftCol(int Value)
        {
// A managed grid may have another indicator offset or fewer columns, so the value is clamped to
// its scrollable columns.
Value = Unit.Max(base.FixedCols, Unit.Min(Value, ColCount - 1));
if(Value != base.LeftCol)
base.LeftCol = Value;
}

        internal void SetLinesCount(int Value)
        {
// The count stays within LinesCountMin and LinesCountMax (-1 for no maximum), and at least 1.
if(FLinesCountMax > -1 && Value > FLinesCountMax)
Value = FLinesCountMax;
if(Value < FLinesCountMin)
Value = FLinesCountMin;
if(Value < 1)
Value = 1;
if(Value != FLinesCount)
{FLinesCount = Value;
LayoutChanged();
InvalidateEditor();}
}

        internal void SetLinesCountMax(int Value)
        {
// -1 means no maximum. The maximum is never below the minimum, and the count is cut down to fit it.
if(Value >= -1)
{if(Value != -1 && Value < FLinesCountMin)
Value = FLinesCountMin;
if(Value != FLinesCountMax)
{FLinesCountMax = Value;
if(Value != -1 && FLinesCount > Value)
LinesCount = Value;}}
}

        internal void SetLinesCountMin(int Value)
        {
// The minimum is at least 1 and never above the maximum; the count is raised to fit it.
if(Value < 1)
Value = 1;
if(FLinesCountMax != -1 && Value > FLinesCountMax)
Value = FLinesCountMax;
if(Value != FLinesCountMin)
{FLinesCountMin = Value;
if(FLinesCount < Value)
LinesCount = Value;}
}

        internal void SetListBorder(TListBorder Value)
        {
// Only the drop-down lists read it, when they open.
if(Value != FListBorder)
FListBorder = Value;
}

        internal void SetManageGrid(TXCustomDBGrid Value)
        {
// The two grids point at each other: the grid given up loses this master, the new one takes it as
// its master and is brought in step. The fields are set first, so the calls back find the link made.
if(!(object.Equals(Value, FManageGrid)))
{TXCustomDBGrid Old = FManageGrid;
FManageGrid = Value;
if(Old != null && object.Equals(Old.FMasterGrid, this))
Old.MasterGrid = null;
if(Value != null)
{Value.FreeNotification(this);
Value.MasterGrid = this;
Synchronize();}}
}

        internal void SetMarkerStyle(TMarkerStyle Value)
        {
if(Value != FMarkerStyle)
{FMarkerStyle = Value;
LayoutChanged();}
}

        internal void SetMarkerTransparent(TMarkerTransparent Value)
        {
if(Value != FMarkerTransparent)
{FMarkerTransparent = Value;
LayoutChanged();}
}

        internal void SetMasterGrid(TXCustomDBGrid Value)
        {
// The counterpart of SetManageGrid: a master manages one grid, so the old master lets go of this
// grid and the new one drops the grid it managed before.
if(!(object.Equals(Value, FMasterGrid)))
{TXCustomDBGrid Old = FMasterGrid;
FMasterGrid = Value;
if(Old != null && object.Equals(Old.FManageGrid, this))
Old.SetManageGrid(null);
if(Value != null)
{Value.FreeNotification(this);
Value.SetManageGrid(this);}}
}

        internal void SetOrderFields(string Value)
        {
int I;
string S;
TXColumn Column;
// Text such as "Name,Date DESC" (as GetOrderFields builds it) sets the markers of the named columns
// in that order and clears all others. The text is kept too, for default columns that are built
// only when the dataset opens.
BeginOrderUpdate();
try
{FLastOrderFields = Value;
Columns.RemoveMarkers();
string[] Items = (Value ?? "").Split(',');
for (I = 0; I <= Items.Length - 1; I++)
{S = Items[I].Trim();
TMarker Marker = TMarker.tmAscend;
if(S.EndsWith(" DESC", StringComparison.OrdinalIgnoreCase))
{S = S.Substring(0, S.Length - 5).Trim();
Marker = TMarker.tmDescend;}
Column = FindColumn(S);
if(S.Length > 0 && Column != null)
Column.Title.Marker = Marker;}
Columns.UpdateMarkers();
}
finally
{EndOrderUpdate();
}
}

        internal void SetParentCtl3D(bool Value)
        {
if(Value != base.ParentCtl3D)
{base.ParentCtl3D = Value;
// Taking Ctl3D from the parent turns off automatic 3D.
if(Value)
FCtl3DAuto = false;}
}

        internal void SetPosition(int Value)
        {
// Keeps the current record and moves it to buffer row Value.
GotoPosition(Value);
}

        internal void SetRecNumber(int Value)
        {
// With a forced sequence the grid numbers the records itself, so it moves by the distance from the
// current number; otherwise the dataset's own record number is set.
if(ForcedSequence())
{if(Value != RecNumber)
FDataLink.MoveBy(Value - RecNumber);}
else if(FDataLink.Active)
FDataLink.DataSet.RecNo = Value;
}

        internal void SetResizeOptions(TXResizeOptions Value)
        {
if(Value != FResizeOptions)
FResizeOptions = Value;
}

        internal void SetScrollBars(Borland.Vcl.StdCtrls.TScrollStyle Value)
        {
if(Value != FScrollBars)
{FScrollBars = Value;
RecreateWnd();}
}

        internal void SetScrollProp(TXScrollProp Value)
        {
FScrollProp.Assign(Value);
}

        internal void SetSelectCellColor(Borland.Vcl.Graphics.TColor Value)
        {
if(Value != FSelectCellColor)
{FSelectCellColor = Value;
Invalidate();}
}

        internal void SetSelectionAnchor(String Value)
        {
// The anchor row is marked in the indicator, so the indicator is repainted.
if(Value != FSelectionAnchor)
{FSelectionAnchor = Value;
if((Options & TXDBGridOptions.dgIndicator) != 0)
InvalidateCol(0);}
}

        internal void SetSelectionColor(Borland.Vcl.Graphics.TColor Value)
        {
if(Value != FSelectionColor)
{FSelectionColor = Value;
Invalidate();}
}

        internal void SetSelectRowColor(Borland.Vcl.Graphics.TColor Value)
        {
if(Value != FSelectRowColor)
{FSelectRowColor = Value;
Invalidate();}
}

        internal void SetStretchActive()
        {
int I;
TXColumn Column;
// Stretching runs in StretchMode on a grid with columns to stretch that no master grid manages.
// When it starts, each column's width becomes its base width; when it stops, the base widths come
// back as the widths.
bool Value = FStretchMode && FMasterGrid == null && (FDataLink.Active || Columns.State == TDBGridColumnsState.csCustomized);
if(Value != FStretchActive)
{if(Value)
{for (I = 0; I <= Columns.Count - 1; I++)
{Column = Columns[I];
Column.FBaseWidth = Column.TrueWidth;}
FStretchActive = true;
StretchGrid();}
else
{FStretchActive = false;
BeginLayout();
try
{for (I = 0; I <= Columns.Count - 1; I++)
{Column = Columns[I];
Column.Width = Column.FBaseWidth;}
}
finally
{EndLayout();
}}}
}

        internal void SetStretchMode(bool Value)
        {
if(Value != FStretchMode)
{FStretchMode = Value;
SetStretchActive();}
}

        internal void SetStretchWidthMax(int Value)
        {
// -1 means no limit; the maximum is never below the minimum.
if(Value >= -1)
{if(Value != -1 && Value < FStretchWidthMin)
Value = FStretchWidthMin;
if(Value != FStretchWidthMax)
{FStretchWidthMax = Value;
StretchGrid();}}
}

        internal void SetStretchWidthMin(int Value)
        {
if(Value >= -1)
{if(FStretchWidthMax != -1 && Value > FStretchWidthMax)
Value = FStretchWidthMax;
if(Value != FStretchWidthMin)
{FStretchWidthMin = Value;
StretchGrid();}}
}

        internal void SetStripeColor(Borland.Vcl.Graphics.TColor Value)
        {
if(Value != FStripeColor)
{FStripeColor = Value;
Invalidate();}
}

        internal void SetTitleImages(Borland.Vcl.Controls.TImageList Value)
        {
if(!(object.Equals(Value, FTitleImages)))
{FTitleImages = Value;
if(Value != null)
Value.FreeNotification(this);
InvalidateTitles();}
}

        internal void SetTitleLinesCount(int Value)
        {
// At least one title line is always kept.
if(Value < 1)
Value = 1;
if(Value != FTitleLinesCount)
{FTitleLinesCount = Value;
if((Options & TXDBGridOptions.dgTitles) != 0)
{LayoutChanged();
InvalidateEditor();}}
}

        internal void SetTitleMarkers(Borland.Vcl.Controls.TImageList Value)
        {
if(!(object.Equals(Value, FTitleMarkers)))
{FTitleMarkers = Value;
if(Value != null)
Value.FreeNotification(this);
InvalidateTitles();}
}

        internal void SetWheelScrollRows(int Value)
        {
FWheelScrollRows = Value;
}

        internal void StopCellTracking()
        {
// FTrackCell stays: MouseUp compares the release point with it.
if(FCellTracking)
{FCellTracking = false;
FCellPressed = false;
InvalidateCell(FTrackCell.X, FTrackCell.Y);
MouseCapture = false;}
}

        internal void StopTracking()
        {
// FTracked, FTrackCol and FExpandButton stay: MouseUp dispatches the click with them.
if(FTracking)
{TrackButton(-1, -1);
FTracking = false;
MouseCapture = false;}
}

        internal void TrackButton(int X, int Y)
        {
Borland.Vcl.Grids.TGridCoord C = MouseCoord(X, Y);
TXColumn MasterCol = null;
// At the press point it is decided whether the expand button or the title itself is tracked. The
// title stays pressed while the mouse is over the raw column where the press began, in the title
// band, off the header rows and, for the expand button, over that button.
if(X == FPressXY.X && Y == FPressXY.Y)
FExpandButton = FTrackCol != null && PtInExpandButton(X, Y, ref MasterCol);
bool Pressed = FTracking && C.X == FTracked && C.Y >= 0 && C.Y < FTitleOffset && (FTrackCol == null || HeaderRow(Y, FTrackCol) < 0) && (!FExpandButton || PtInExpandButton(X, Y, ref MasterCol));
if(Pressed != FPressed)
{FPressed = Pressed;
InvalidateTitle(FTrackCol);}
}

        internal void TrackCell(int X, int Y)
        {
// The pressed cell looks pressed only while the mouse is over it.
Borland.Vcl.Grids.TGridCoord C = MouseCoord(X, Y);
bool Pressed = C.X == FTrackCell.X && C.Y == FTrackCell.Y;
if(Pressed != FCellPressed)
{FCellPressed = Pressed;
InvalidateCell(FTrackCell.X, FTrackCell.Y);}
}

        internal void UnselectRow()
        {

String BkMark = FDataLink.DataSet.Bookmark;
int Index = 0;
if(!string.IsNullOrEmpty(BkMark))
{if(FBookmarks.Find(BkMark, ref Index ))
{FBookmarks.FList.Delete(Index);
SelectionChanged(TSelectAction.saUnselect);}
}
}

        internal void UpdateBorder(bool Value)
        {
// With Ctl3DAuto the 3D border is off when the grid draws its own frame (a themed grid, fsSoft,
// fsFine or fsMild, with column and row lines) and on otherwise; the base setter is used, as
// SetCtl3D would end Ctl3DAuto. Value asks for the frame to be repainted at once.
if(FCtl3DAuto)
{bool OwnFrame = (Options & (TXDBGridOptions.dgColLines | TXDBGridOptions.dgRowLines)) == (TXDBGridOptions.dgColLines | TXDBGridOptions.dgRowLines) && (IsGridThemed() || FixedStyle == TFixedStyle.fsSoft || FixedStyle >= TFixedStyle.fsFine && FixedStyle <= TFixedStyle.fsMild);
if(base.Ctl3D == OwnFrame)
base.Ctl3D = !OwnFrame;}
if(Value)
InvalidateBorder();
}

        internal void UpdateFlatSBMode()
        {
// Flat scroll bars are used unless WinXPMode asks for the themed system bars.
FFlatSBMode = !(FScrollProp.WinXPMode && ThemesEnabled());
if(FFlatSBMode)
FScrollProp.UpdateFlatSB();
}

        internal void UpdateHorzFlatSB()
        {
// An auto-hidden flat horizontal bar is emptied while all columns fit the client width; otherwise
// it keeps the range the base grid gives it.
if(FlatSBMode && FFlatSBInit && HandleAllocated() && (FScrollBars == Borland.Vcl.StdCtrls.TScrollStyle.ssHorizontal || FScrollBars == Borland.Vcl.StdCtrls.TScrollStyle.ssBoth)
&& (FScrollProp.AutoHidden == Borland.Vcl.StdCtrls.TScrollStyle.ssHorizontal || FScrollProp.AutoHidden == Borland.Vcl.StdCtrls.TScrollStyle.ssBoth) && GetColumnsWidth() <= ClientWidth)
{Borland.Vcl.Windows.tagSCROLLINFO ScrollInfo = new Borland.Vcl.Windows.tagSCROLLINFO();
ScrollInfo.cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(Borland.Vcl.Windows.tagSCROLLINFO));
ScrollInfo.fMask = Borland.Vcl.Windows.Unit.SIF_ALL;
Borland.Vcl.FlatSB.Unit.FlatSB_GetScrollInfo(Handle, 0, ref ScrollInfo); // SB_HORZ
if(ScrollInfo.nMax != ScrollInfo.nMin)
{HideScrollInfo(ref ScrollInfo);
Borland.Vcl.FlatSB.Unit.FlatSB_SetScrollInfo(Handle, 0, ScrollInfo, true);}}
}

        internal void UpdateHotButtons(int X, int Y)
        {
Borland.Vcl.Grids.TGridCoord C = MouseCoord(X, Y);
TXColumn Column = null, MasterCol = null;
// With hot buttons and title buttons, the title button under the mouse (or the filler with
// FillerButton) is hot while no button is held; (-1, -1) clears it. FTrackCol and FTracked name
// the hot title, as they name the pressed one while tracking.
if(FTracking)
return;
bool Hot = (Options & (TXDBGridOptions.dgHotButtons | TXDBGridOptions.dgTitleButtons)) == (TXDBGridOptions.dgHotButtons | TXDBGridOptions.dgTitleButtons)
&& C.X >= 0 && C.Y >= 0 && C.Y < FTitleOffset && (Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this) & Borland.Vcl.Classes.TComponentState.csDesigning) == 0;
if(Hot)
if(C.X < FIndicatorOffset)
Hot = FillerButton;
else
{Column = Columns[RawToDataColumn(C.X)];
Hot = HeaderRow(Y, Column) < 0 && (Column.Title.Button || PtInExpandButton(X, Y, ref MasterCol));}
bool Button = Hot && Column != null && PtInExpandButton(X, Y, ref MasterCol);
if(Hot != FHotButton || Hot && (C.X != FTracked || Button != FExpandButton))
{if(FHotButton)
InvalidateTitle(FTrackCol);
FHotButton = Hot;
FExpandButton = Button;
if(Hot)
{FTracked = C.X;
FTrackCol = Column;
InvalidateTitle(FTrackCol);}}
}

        internal void UpdateHotCells(int X, int Y)
        {
// A cell whose column tracks cells (a check box) is hot while the mouse is over it and no button
// is held; (-1, -1) clears it. FTrackCell names the hot cell, as it names the pressed one.
if(FCellTracking)
return;
Borland.Vcl.Grids.TGridCoord C = MouseCoord(X, Y);
bool Hot = C.X >= FIndicatorOffset && C.Y >= FTitleOffset && RawToDataColumn(C.X) < Columns.Count && Columns[RawToDataColumn(C.X)].CanCellTrack();
if(Hot != FHotCell || Hot && (C.X != FTrackCell.X || C.Y != FTrackCell.Y))
{if(FHotCell)
InvalidateCell(FTrackCell.X, FTrackCell.Y);
FHotCell = Hot;
if(Hot)
{FTrackCell = C;
InvalidateCell(C.X, C.Y);}}
}

        internal void WriteOrderFields(Borland.Vcl.Classes.TWriter Writer)
        {
Writer.WriteString(OrderFields);
}
}
}
