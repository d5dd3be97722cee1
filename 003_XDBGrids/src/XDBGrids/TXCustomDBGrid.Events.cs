/*
 * Holds the grid's published event hooks plus its teardown, the start of order-change batching,
 * pick-list text translation, column lookup and plain data-cell drawing. Each event stores one
 * handler in a private F-prefixed field, and the methods call that field directly when it is
 * non-null. ColGetText and ColSetText are inverses over a column's PickText/PickList pair: the
 * first turns a stored value into display text, the second turns typed text back into a stored
 * value. Each runs the user's handler on the text: ColGetText runs it last, ColSetText runs it
 * first.
 */
using System;
using System.ComponentModel;

using Borland.Vcl.Classes;
using Borland.Vcl.SysUtils;
using Borland.Vcl.Controls;
using Borland.Vcl.Messages;
using Borland.Vcl.Db;
using Borland.Vcl.Windows;
using Borland.Vcl.Types;
using Borland.Vcl.Grids;
using Borland.Vcl.Mask;
using Borland.Vcl.DBConsts;
using Borland.Vcl.DBGrids;
using Borland.Vcl.Dialogs;
using Borland.Vcl.Forms;

namespace XDBGrids {

	public partial class TXCustomDBGrid : TCustomGrid 
	{
	    /// <summary>
	    /// Adding a handler replaces any handler already stored rather than chaining to it.
	    /// Removing one clears the field only when the same delegate is passed, so removing a
	    /// different handler leaves the current one in place. Every event below follows this
	    /// single-handler rule.
	    /// </summary>
	    [Browsable(false)]
	    protected internal event TDBGridClickEvent OnCellClick {
	        add { FOnCellClick = value; }
	        remove { if (FOnCellClick == value) FOnCellClick = null; }
	    }

	    [Browsable(false)]
	    protected internal event TCellHintEvent OnCellHint {
	        add { FOnCellHint = value; }
	        remove { if (FOnCellHint == value) FOnCellHint = null; }
	    }

	    [Browsable(false)]
	    protected internal event TNotifyEvent OnColEnter {
	        add { FOnColEnter = value; }
	        remove { if (FOnColEnter == value) FOnColEnter = null; }
	    }

	    [Browsable(false)]
	    protected internal event TNotifyEvent OnColExit {
	        add { FOnColExit = value; }
	        remove { if (FOnColExit == value) FOnColExit = null; }
	    }

	    [Browsable(false)]
	    protected internal event TDBGridClickEvent OnColExpand {
	        add { FOnColExpand = value; }
	        remove { if (FOnColExpand == value) FOnColExpand = null; }
	    }

	    [Browsable(false)]
	    protected internal event TColGetTextEvent OnColGetText {
	        add { FOnColGetText = value; }
	        remove { if (FOnColGetText == value) FOnColGetText = null; }
	    }

	    [Browsable(false)]
	    protected internal event TColSetTextEvent OnColSetText {
	        add { FOnColSetText = value; }
	        remove { if (FOnColSetText == value) FOnColSetText = null; }
	    }

	    [Browsable(false)]
	    protected internal event TMovedEvent OnColumnMoved {
	        add { FOnColumnMoved = value; }
	        remove { if (FOnColumnMoved == value) FOnColumnMoved = null; }
	    }

	    [Browsable(false)]
	    protected internal event TColumnMovingEvent OnColumnMoving {
	        add { FOnColumnMoving = value; }
	        remove { if (FOnColumnMoving == value) FOnColumnMoving = null; }
	    }

	    [Browsable(false)]
	    protected internal event TNotifyEvent OnColumnResize {
	        add { FOnColumnResize = value; }
	        remove { if (FOnColumnResize == value) FOnColumnResize = null; }
	    }

	    [Browsable(false)]
	    protected internal event TColumnScrollEvent OnColumnScroll {
	        add { FOnColumnScroll = value; }
	        remove { if (FOnColumnScroll == value) FOnColumnScroll = null; }
	    }

	    [Browsable(false)]
	    protected internal event TDrawColumnCellEvent OnDrawColumnCell {
	        add { FOnDrawColumnCell = value; }
	        remove { if (FOnDrawColumnCell == value) FOnDrawColumnCell = null; }
	    }

	    [Browsable(false)]
	    protected internal event TDrawDataCellEvent OnDrawDataCell {
	        add { FOnDrawDataCell = value; }
	        remove { if (FOnDrawDataCell == value) FOnDrawDataCell = null; }
	    }

	    [Browsable(false)]
	    protected internal event TNotifyEvent OnEditButtonClick {
	        add { FOnEditButtonClick = value; }
	        remove { if (FOnEditButtonClick == value) FOnEditButtonClick = null; }
	    }

	    [Browsable(false)]
	    protected internal event TDBGridClickEvent OnExpandClick {
	        add { FOnExpandClick = value; }
	        remove { if (FOnExpandClick == value) FOnExpandClick = null; }
	    }

	    [Browsable(false)]
	    protected internal event TNotifyEvent OnFillerClick {
	        add { FOnFillerClick = value; }
	        remove { if (FOnFillerClick == value) FOnFillerClick = null; }
	    }

	    [Browsable(false)]
	    protected internal event THeaderClickEvent OnHeaderClick {
	        add { FOnHeaderClick = value; }
	        remove { if (FOnHeaderClick == value) FOnHeaderClick = null; }
	    }

	    [Browsable(false)]
	    protected internal event TNotifyEvent OnIndicatorClick {
	        add { FOnIndicatorClick = value; }
	        remove { if (FOnIndicatorClick == value) FOnIndicatorClick = null; }
	    }

	    [Browsable(false)]
	    protected internal event TNotifyEvent OnOrderChanged {
	        add { FOnOrderChanged = value; }
	        remove { if (FOnOrderChanged == value) FOnOrderChanged = null; }
	    }

	    [Browsable(false)]
	    protected internal event TPaintColumnCellEvent OnPaintColumnCell {
	        add { FOnPaintColumnCell = value; }
	        remove { if (FOnPaintColumnCell == value) FOnPaintColumnCell = null; }
	    }

	    [Browsable(false)]
	    protected internal event TNotifyEvent OnRowResize {
	        add { FOnRowResize = value; }
	        remove { if (FOnRowResize == value) FOnRowResize = null; }
	    }

	    [Browsable(false)]
	    protected internal event TRowSelectEvent OnRowSelect {
	        add { FOnRowSelect = value; }
	        remove { if (FOnRowSelect == value) FOnRowSelect = null; }
	    }

	    [Browsable(false)]
	    protected internal event TDBGridClickEvent OnTitleClick {
	        add { FOnTitleClick = value; }
	        remove { if (FOnTitleClick == value) FOnTitleClick = null; }
	    }

		/// <summary>
		/// Passes the field through an object local because FreeAndNil takes an object by
		/// reference. After the call the local is null, so the cast writes null back and the field
		/// no longer refers to the freed instance.
		/// </summary>
		private static void FreeAndNilField<T>(ref T Field) where T : class
		{
			object Obj = Field;
			Borland.Vcl.SysUtils.Unit.FreeAndNil(ref Obj);
			Field = Obj as T;
		}

		public override void Destroy()
		{
			// Disposed_ makes a second call to Destroy do nothing, so none of the owned objects is
			// freed twice.
			if (!Disposed_)
			{
				FActiveControl += (FActiveControl == (int)TActiveControl.acUpdateData && (Enabled == true) && (GetDragRows() == false)) ? 1 : 0;
				// Image lists, title markers and the master grid are only unlinked and not freed.
				// Objects created by the grid itself are freed through FreeAndNilField.
				FIndicatorImages = null;
				FTitleMarkers = null;
				FTitleImages = null;
				MasterGrid = null;
				FreeAndNilField(ref FScrollProp);
				FreeAndNilField(ref FGridStyle);
				FreeAndNilField(ref FCheckBoxes);
				FreeAndNilField(ref FHeaderFont);
				FreeAndNilField(ref FMarkers);
				FreeAndNilField(ref FColumns);
				FreeAndNilField(ref FVisibleColumns);
				FreeAndNilField(ref FDataLink);
				FreeAndNilField(ref FIndicators);
				FreeAndNilField(ref FTitleFont);
				FreeAndNilField(ref FBookmarks);				
				if (FActiveControl != (int)TActiveControl.acUpdateData) base.Destroy();
				base.Destroy();
				// The shared bitmap is released only after the base grid's teardown has run.
				XDBGrids.Unit.ReleaseBitmap();				
				Disposed_ = true;
			}
		}

		public void BeginOrderUpdate()
		{
			// Calls can nest. Only the outermost call, which raises the lock to 1, starts the
			// update and takes a snapshot of OrderFields, so nested calls keep the first snapshot.
			FOrderChangeLock++;
			if (FOrderChangeLock <= 1)
			{
				BeginUpdate();
				FLockOrderFields = OrderFields;
			}
		}

		public virtual string ColGetText ( TXColumn Column, string Text, TTextKind TextKind )
		{
			int Index;
			string result = Text;
			// An auto-number column shows the record number with a trailing dot in place of the
			// field text, except in reports. For example, RecNumber 5 gives "5.", and a negative
			// RecNumber gives an empty string. That result then passes through the pick mapping
			// below.
			if (Column.AutoNumber && TextKind != TTextKind.tkReport)
				result = (RecNumber >= 0) ? Borland.Vcl.SysUtils.Unit.IntToStr(RecNumber) + "." : "";
			if ((Column.PickOptions & TXPickOptions.poSelectPickText) != 0 &&
				Column.PickText != null && Column.PickText.Count > 0)
			{	
				// With poStoreItemIndex the stored value is a 1-based position, so " 3" is trimmed
				// to 3 and becomes Index 2. Otherwise the value is looked up in PickList when it
				// has items, and in PickText when it does not. The matching PickText entry is what
				// gets displayed.
				if ((Column.PickOptions & TXPickOptions.poStoreItemIndex) != 0)
					Index = Borland.Vcl.SysUtils.Unit.StrToIntDef(Borland.Vcl.SysUtils.Unit.Trim(result), 0) - 1;
				else
					if (Column.PickList != null && Column.PickList.Count > 0)
						Index = Column.PickList.IndexOf(result);
					else
						Index = Column.PickText.IndexOf(result);
				// An index out of range leaves the raw text shown, unless poListItemsOnly is set,
				// in which case nothing is shown.
				if (Index >= 0 && Index < Column.PickText.Count)
					result = Column.PickText[Index];
				else
					if ((Column.PickOptions & TXPickOptions.poListItemsOnly) != 0)
						result = "";
			}
			else
				if (Column.PickList != null && Column.PickList.Count > 0 &&
					(Column.PickOptions & TXPickOptions.poListItemsOnly) != 0 &&
					Column.PickList.IndexOf(result) < 0) result = "";
			// The handler sees the text after all mapping and can replace it through the ref
			// argument.
			if (FOnColGetText != null) FOnColGetText(Column, ref result, TextKind);				
			return result;
		}

		public virtual string ColSetText ( TXColumn Column, string Text)
		{
			int Index;
			string result = Text;
			// The handler can rewrite the typed text before it is mapped back to a stored value.
			if (FOnColSetText != null) FOnColSetText(Column, ref result);
			if ((Column.PickOptions & TXPickOptions.poSelectPickText) != 0 &&
				Column.PickText != null && Column.PickText.Count > 0)
			{
				// The text is matched against the display texts first. With poAcceptPickList it
				// can then match a stored value, and with poAcceptItemIndex it can be a typed
				// 1-based number. For example, "2" becomes Index 1.
				Index = Column.PickText.IndexOf(result);
				if (Index < 0 && (Column.PickOptions & TXPickOptions.poAcceptPickList) != 0 &&
					Column.PickList != null)
					Index = Column.PickList.IndexOf(result);
				if (Index < 0 && (Column.PickOptions & TXPickOptions.poAcceptItemIndex) != 0)
					Index = Borland.Vcl.SysUtils.Unit.StrToIntDef(result, 0) - 1;
				// A numeric index beyond PickText is treated as no match.
				if (Index >= Column.PickText.Count) Index = -1;
				// With poStoreItemIndex the result is the 1-based position. For a string field of
				// Size 4 and Index 1 the format is "%4d", which gives "   2", padded to the field
				// width. Otherwise PickText {"Red","Green"} with PickList {"R","G"} turns "Green"
				// into "G". An index past a shorter PickList becomes -1.
				if (Index >= 0)
					if ((Column.PickOptions & TXPickOptions.poStoreItemIndex) != 0)
						if (Column.Field != null && Column.Field.DataType == TFieldType.ftString)
							Borland.Vcl.SysUtils.Unit.FmtStr(ref result, "%" + Borland.Vcl.SysUtils.Unit.IntToStr(Column.Field.Size) + "d", new System.Object[] { Index + 1});
						else
							result = Borland.Vcl.SysUtils.Unit.IntToStr(Index + 1);
					else
						if (Column.PickList != null && Column.PickList.Count > 0)
							if (Index < Column.PickList.Count) result = Column.PickList[Index]; else Index = -1;
						else
							result = Column.PickText[Index];
				// With poListItemsOnly, text that matches nothing is stored as empty. Without it,
				// the text is kept as typed.
				if ((Column.PickOptions & TXPickOptions.poListItemsOnly) != 0 && Index < 0)
					result = "";
			}	
			else
				if (Column.PickList != null && Column.PickList.Count > 0)
				{
					// Without pick texts, a typed value must match PickList directly, or with
					// poAcceptItemIndex it can be a 1-based position in it.
					Index = Column.PickList.IndexOf(result);
					if (Index < 0 && (Column.PickOptions & TXPickOptions.poAcceptItemIndex) != 0)
						Index = Borland.Vcl.SysUtils.Unit.StrToIntDef(result, 0) - 1;
					if (Index >= 0 && Index < Column.PickList.Count)
						result = Column.PickList[Index];
					else
						if ((Column.PickOptions & TXPickOptions.poListItemsOnly) != 0)
							result = "";
				}
			return result;
		}

		public TXColumn ColumnAtDepth ( TXColumn Col, int ADepth )
		{
			TXColumn result = Col;
			// Walks up the ParentColumn chain until it reaches a column no deeper than ADepth. A
			// column already at or above that depth is returned as is, and the result is null if
			// the chain ends first.
			while (result != null && result.Depth() > ADepth)
				result = result.ParentColumn;
			return result;
		}

		public TXColumn ColumnByName ( string FieldName )
		{
			// When FindColumn finds nothing, RaiseGridError is called with the standard
			// field-not-found message, formatted with the requested name.
			TXColumn result = FindColumn(FieldName);
			if (result == null)
				XDBGrids.Unit.RaiseGridError(Borland.Vcl.SysUtils.Unit.Format(Borland.Vcl.DBConsts.Unit.SFieldNotFound, new System.Object[] { FieldName}));
			return result;
		}

		public void DefaultDrawDataCell ( TRect Rect, TField Field, TGridDrawState State )
		{
			Borland.Vcl.Classes.TAlignment Alignment = Borland.Vcl.Classes.TAlignment.taLeftJustify;
			string Text = "";
			// A null field is drawn as empty, left-aligned text.
			if (Field != null)
			{
				Alignment = Field.Alignment;
				Text = Field.DisplayText;
			}
			// Text is drawn with 2-pixel horizontal and vertical margins and centred vertically.
			// Right-to-left alignment is decided per field.
			XDBGrids.Unit.WriteText(Canvas, Rect, 2, 2, Text, Alignment, UseRightToLeftAlignmentForField(Field, Alignment), true, true, TVAlignment.tvCenter);
		}
	}
}
