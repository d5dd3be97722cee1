/*
 * A design-time window that lists the columns of a TXDBGrid and lets the user add, delete, reorder
 * by drag and drop, restore, synchronize and stretch them. Each list item's Data holds the
 * TXColumn it shows. UpdateListView rebuilds the items from DBGrid.Columns and UpdateListText
 * renumbers their captions. UpdateSelection passes the list selection to the designer, then
 * UpdateActionList refreshes which actions are enabled. The designer notifications (ItemDeleted,
 * ItemInserted, ItemsModified, DesignerClosed) keep the list in step with changes made elsewhere.
 * Window size, button labels and toolbar visibility are read from the registry in the constructor
 * and written back in Destroy.
 */
namespace IDEGridsDlg
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using Borland.Vcl.ActnList;
    using Borland.Vcl.Classes;
    using Borland.Vcl.ComCtrls;
    using Borland.Vcl.Controls;
    using Borland.Vcl.Db;
    using Borland.Vcl.Design.DesignEditors;
    using Borland.Vcl.Design.DesignIntf;
    using Borland.Vcl.Design.DesignWindows;
    using Borland.Vcl.Dialogs;
    using Borland.Vcl.ExtCtrls;
    using Borland.Vcl.Forms;
    using Borland.Vcl.Menus;
    using Borland.Vcl.Registry;
    using XDBGrids;

    /// <summary>
    /// Built with a designer and a grid; the DBGrid property setter fills the list, so a grid must
    /// be given before the window is used.
    /// </summary>
    internal class TXDBGridColumnsEditor : Borland.Vcl.Design.DesignWindows.TDesignWindow
    {
        public Borland.Vcl.ComCtrls.TToolBar FormToolBar;
        public Borland.Vcl.ComCtrls.TToolButton AddNewToolButton;
        public Borland.Vcl.ComCtrls.TToolButton DeleteToolButton;
        public Borland.Vcl.ComCtrls.TToolButton Break1ToolButton;
        public Borland.Vcl.ComCtrls.TToolButton AddAllToolButton;
        public Borland.Vcl.ComCtrls.TToolButton RestoreToolButton;
        public Borland.Vcl.ComCtrls.TToolButton SynchroToolButton;
        public Borland.Vcl.ComCtrls.TToolButton Break2ToolButton;
        public Borland.Vcl.ComCtrls.TToolButton StretchToolButton;
        public Borland.Vcl.Menus.TPopupMenu ToolPopupMenu;
        public Borland.Vcl.Menus.TMenuItem LabelsMenuItem;
        public Borland.Vcl.ExtCtrls.TSplitter FormSplitter;
        public Borland.Vcl.ComCtrls.TListView FormListView;
        public Borland.Vcl.Menus.TPopupMenu ListPopupMenu;
        public Borland.Vcl.Menus.TMenuItem AddNewMenuItem;
        public Borland.Vcl.Menus.TMenuItem DeleteMenuItem;
        public Borland.Vcl.Menus.TMenuItem SelectMenuItem;
        public Borland.Vcl.Menus.TMenuItem Break1MenuItem;
        public Borland.Vcl.Menus.TMenuItem AddAllMenuItem;
        public Borland.Vcl.Menus.TMenuItem RestoreMenuItem;
        public Borland.Vcl.Menus.TMenuItem SynchroMenuItem;
        public Borland.Vcl.Menus.TMenuItem Break2MenuItem;
        public Borland.Vcl.Menus.TMenuItem StretchMenuItem;
        public Borland.Vcl.Menus.TMenuItem ToolbarMenuItem;
        public Borland.Vcl.ActnList.TActionList FormActionList;
        public Borland.Vcl.ActnList.TAction Labels;
        public Borland.Vcl.ActnList.TAction AddNew;
        public Borland.Vcl.ActnList.TAction Delete;
        public Borland.Vcl.ActnList.TAction Select;
        public Borland.Vcl.ActnList.TAction AddAll;
        public Borland.Vcl.ActnList.TAction Restore;
        public Borland.Vcl.ActnList.TAction Synchro;
        public Borland.Vcl.ActnList.TAction Stretch;
        public Borland.Vcl.ActnList.TAction Toolbar;
        public Borland.Vcl.Controls.TImageList FormImageList;
        /// <summary>
        /// The grid being edited. It is set to null when that grid is deleted, and the Update
        /// methods do nothing while it is null.
        /// </summary>
        internal TXDBGrid FDBGrid;
        /// <summary>
        /// While true, UpdateSelection does nothing. Bulk list changes set it so that selecting
        /// many items one by one does not push a designer selection per item.
        /// </summary>
        internal bool FLockSelection;
        /// <summary>
        /// True once UpdateSelection has pushed this window's selection to the designer, and
        /// cleared by SelectionChanged. Activated and Destroy read it.
        /// </summary>
        internal bool FSelfSelection;
        /// <summary>
        /// Any close that is not cancelled frees the window, so Destroy runs and saves the
        /// settings.
        /// </summary>
        public void FormClose(System.Object Sender, ref Borland.Vcl.Forms.TCloseAction Action)
        {
            if (Action != TCloseAction.caNone)
                Action = TCloseAction.caFree;
        }
        /// <summary>
        /// Empty. LabelsExecute and ToolbarExecute call it after they change the toolbar layout.
        /// </summary>
        public void FormResize(System.Object Sender)
        {
        }
        /// <summary>
        /// Enter starts a modal edit in the environment with no initial character.
        /// </summary>
        public void FormKeyPress(System.Object Sender, ref char Key)
        {
            if (Key == '\r')
                ComponentDesigner.GetEnvironment().ModalEdit('\0', this as IActivatable);
        }
        public void FormListViewKeyPress(System.Object Sender, ref char Key)
        {
            // Printable characters from 33 to 126 (space excluded) start a modal edit seeded with
            // that character.
            if ((Key >= (char)33) & (Key <= (char)126))
            {
                ComponentDesigner.GetEnvironment().ModalEdit(Key, this as IActivatable);
                // Clearing the key stops the list view from handling it as well.
                Key = '\0';
            };
        }
        public void FormListViewDragDrop(System.Object Sender, System.Object Source, int X, int Y)
        {
            Borland.Vcl.ComCtrls.TListItem Item=null, Target=null;
            Borland.Vcl.ComCtrls.TListItem Temp=null;
            Borland.Vcl.ComCtrls.TListItem Prev=null;
            int i=0;
            Borland.Vcl.ComCtrls.TListItem OldTarget;
            bool Downward=false;
            TXColumn Column = null;
            Target = FormListView.GetItemAt(X, Y);
            Item = FormListView.Selected;
            // When dragging downward onto an expandable column, the drop point moves to that
            // column's last sub-item so the group is not split. For example, a target at position
            // 4 with Index 4 and ExpandIndex 6 becomes item 6.
            if (Item.Index < Target.Index)
            {
                Column = Target.Data as TXColumn;
                if (Column.Expandable)
                {
                    Target = FormListView.Items[Target.Index + Column.ExpandIndex - Column.Index];
                };
            };
            // Keeps the first drop point, so later passes can tell already-moved copies from
            // originals.
            OldTarget = Target;
            // Moving downward, items are inserted after the target and each
            // later item goes after the previous inserted copy, which keeps their relative order.
            Downward = Target.Index > Item.Index;
            FormListView.Items.BeginUpdate();
            FLockSelection = true;
            try
            {
                // Selects the sub-items of any selected expandable column so they move together
                // with it.
                SelectSubItems(this, true);
                do
                {
                    // Upward, each insert at Target.Index pushes the target down by one, so the
                    // next copy lands after the previous one and the order is kept.
                    Temp = FormListView.Items.Insert(Target.Index + (Downward?1:0));
                    Temp.Selected = true;
                    Temp.Data = Item.Data;
                    FormListView.ItemFocused = Temp;
                    Prev = Item;
                    // The search starts from the original item and runs before it is deleted, so
                    // its position still anchors the search.
                    Item = FormListView.GetNextItem(Item, TSearchDirection.sdAll, TItemStates.isSelected);
                    if (Downward)
                    {
                        Target = Temp;
                        // A selected item between the old target and the newest copy is itself an
                        // inserted copy, so the search skips past the target to the next original.
                        if ((Item != null) && (Item.Index > OldTarget.Index) && (Item.Index <= Target.Index))
                            Item = FormListView.GetNextItem(Target, TSearchDirection.sdAll, TItemStates.isSelected);
                    };
                    // Only now is the original removed, after its copy exists and the next item
                    // has been found.
                    FormListView.Items.Delete(Prev.Index);
                }
                while (!(Item == null));
                // Every column's Index is set to its new list position and its caption renumbered.
                // For example, an item now third from the top becomes Index 2 and "2 - Name".
                DBGrid.Columns.BeginUpdate();
                for (i=0; i<=(FormListView.Items.Count - 1); i++)
                {
                    Temp = FormListView.Items[i];
                    (Temp.Data as TXColumn).Index = i;
                    Temp.Caption = Borland.Vcl.SysUtils.Unit.Format("%d - %s", new System.Object[]{i, (Temp.Data as TXColumn).DisplayName});
                };
                DBGrid.Columns.EndUpdate();
                // Deselects the sub-items again so only the items the user picked stay selected.
                SelectSubItems(this, false);
            }
            finally
            {
                FLockSelection = false;
                FormListView.Items.EndUpdate();
            };
            // Runs after the lock is released, so the final selection reaches the designer once.
            UpdateSelection();
            ((IDesigner60)Designer).Modified();
        }
        public void FormListViewDragOver(System.Object Sender, System.Object Source, int X, int Y, Borland.Vcl.Controls.TDragState State, ref bool Accept)
        {
            Borland.Vcl.ComCtrls.TListItem ListItem=null;
            int i=0;
            // Selected is the first selected item. Its column's ParentColumn decides which
            // siblings may be reordered.
            TXColumn MasterColumn = (FormListView.Selected.Data as TXColumn).ParentColumn;
            // A drop is allowed only from this list view, onto an unselected item that has the
            // same ParentColumn.
            Accept = ((System.Object.Equals(Source, FormListView)) && (!object.ReferenceEquals(FormListView.GetItemAt(X, Y), null)) && (!FormListView.GetItemAt(X, Y).Selected) && (System.Object.Equals((FormListView.GetItemAt(X, Y).Data as TXColumn).ParentColumn, MasterColumn)));
            if (Accept)
            {
                // Any selected item under a different parent refuses the whole drag, so columns
                // move only among siblings.
                for (i=0; i<=(FormListView.Items.Count - 1); i++)
                {
                    ListItem = FormListView.Items[i];
                    if ((ListItem.Selected) & (!System.Object.Equals((ListItem.Data as TXColumn).ParentColumn, MasterColumn)))
                    {
                        Accept = false;
                        break;
                    };
                };
            };
        }
        public void FormListViewSelectItem(System.Object Sender, Borland.Vcl.ComCtrls.TListItem Item, bool Selected)
        {
            // Only a newly selected item in an active window pushes the selection. Deselection
            // alone is handled by FormListViewClick.
            if (Active & Selected)
                UpdateSelection();
        }
        public void FormListViewClick(System.Object Sender)
        {
            // A click that leaves nothing selected makes the designer select the Columns
            // collection.
            if (FormListView.SelCount == 0)
                UpdateSelection();
        }
        public void FormSplitterCanResize(System.Object Sender, ref int NewSize, ref bool Accept)
        {
            // Dragging the splitter toggles the labels. At 30 or less with labels on they switch
            // off, and at 44 or more with labels off they switch on. These match the heights
            // LabelsExecute sets.
            if ((((NewSize <= 30) & Labels.Checked)) | (((NewSize >= 44) & !Labels.Checked)))
                LabelsExecute(Labels);
            // Sizes from 31 to 43 are refused. For example, NewSize 36 gives Accept false.
            Accept = ((NewSize <= 30) | (NewSize >= 44));
        }
        public void CheckedExecute(System.Object Sender)
        {
            Borland.Vcl.ActnList.TAction Action = Sender as Borland.Vcl.ActnList.TAction;
            Action.Checked = !Action.Checked;
            // The image index becomes 0 when checked and -1 when unchecked. For example, Checked
            // true gives 1 - 1 = 0.
            Action.ImageIndex = (Action.Checked?1:0) - 1;
        }
        /// <summary>
        /// Shared by the action and the splitter. Labels on gives a 44-high toolbar with captions;
        /// labels off gives 23x22 buttons on a 30-high bar.
        /// </summary>
        public void LabelsExecute(System.Object Sender)
        {
            CheckedExecute(Sender);
            if (Labels.Checked)
            {
                FormToolBar.Height = 44;
                FormToolBar.ShowCaptions = true;
            }
            else
            {
                FormToolBar.ShowCaptions = false;
                FormToolBar.ButtonHeight = 22;
                FormToolBar.ButtonWidth = 23;
                FormToolBar.Height = 30;
            };
            FormResize(null);
        }
        public void AddNewExecute(System.Object Sender)
        {
            // When the Stretch action is checked, the grid's stretch mode is switched off while
            // the columns change and switched on again afterwards. The other column editing
            // actions do the same.
            if (Stretch.Checked)
                DBGrid.StretchMode = false;
            DBGrid.Columns.Add();
            if (Stretch.Checked)
                DBGrid.StretchMode = true;
            UpdateListView();
            // After the rebuild, the last list item is selected, which pushes that selection to
            // the designer.
            FormListView.Selected = FormListView.Items[FormListView.Items.Count - 1];
            ((IDesigner60)Designer).Modified();
        }
        public void DeleteExecute(System.Object Sender)
        {
            Borland.Vcl.ComCtrls.TListItem Item;
            int i=0;
            int lIdx=0;
            // Remembers where the first selected item was, or -1 when none is selected, so
            // selection can return to that place after the rebuild.
            lIdx = (FormListView.SelCount == 0?-1:FormListView.Items.IndexOf(FormListView.Selected));
            if (Stretch.Checked)
                DBGrid.StretchMode = false;
            DBGrid.Columns.BeginUpdate();
            for (i=0; i<=(FormListView.Items.Count - 1); i++)
            {
                Item = FormListView.Items[i];
                if (Item.Selected)
                {
                    (Item.Data as TXColumn).Free();
                    // Clearing Data lets UpdateSelection skip this item before the list is
                    // rebuilt.
                    Item.Data = null;
                };
            };
            DBGrid.Columns.UpdateMarkers();
            DBGrid.Columns.EndUpdate();
            if (Stretch.Checked)
                DBGrid.StretchMode = true;
            UpdateListView();
            // Clamps to the new end. For example, deleting items 3 and 4 of five leaves three
            // items, so lIdx 3 becomes 2. An empty list gives -1, and the Columns collection is
            // selected instead.
            if (lIdx > FormListView.Items.Count - 1)
                lIdx = FormListView.Items.Count - 1;
            if (lIdx >= 0)
                FormListView.Selected = FormListView.Items[lIdx];
            else
                UpdateSelection();
            ((IDesigner60)Designer).Modified();
        }
        /// <summary>
        /// Selects every item under the lock, then pushes the selection once in the finally block.
        /// </summary>
        public void SelectExecute(System.Object Sender)
        {
            int i=0;
            FLockSelection = true;
            try
            {
                for (i=0; i<=(FormListView.Items.Count - 1); i++)
                    FormListView.Items[i].Selected = true;
            }
            finally
            {
                FLockSelection = false;
                UpdateSelection();
            };
        }
        public void AddAllExecute(System.Object Sender)
        {
            int lFieldIndex=0;
            int lRet=0;
            int lIdx=0;
            Borland.Vcl.Db.TDataSet DS;
            int lLast=0;
            lIdx = (FormListView.SelCount == 0?-1:FormListView.Items.IndexOf(FormListView.Selected));
            FLockSelection = true;
            try
            {
                // Grids still using default columns are not asked and count as Yes. Otherwise Yes
                // clears the columns, No keeps them and appends, and Cancel changes nothing.
                lRet = (DBGrid.Columns.State == TDBGridColumnsState.csDefault?Borland.Vcl.Controls.Unit.mrYes:Borland.Vcl.Dialogs.Unit.MessageDlg("Delete existing columns?", TMsgDlgType.mtConfirmation, TMsgDlgButtons.mbYes | TMsgDlgButtons.mbNo | TMsgDlgButtons.mbCancel, 0));
                if (lRet != Borland.Vcl.Controls.Unit.mrCancel)
                {
                    if (Stretch.Checked)
                        DBGrid.StretchMode = false;
                    DBGrid.Columns.BeginUpdate();
                    // In the default state, only the state switches to customized; fields are
                    // added only in the other branch.
                    if (DBGrid.Columns.State == TDBGridColumnsState.csDefault)
                        DBGrid.Columns.State = TDBGridColumnsState.csCustomized;
                    else
                    {
                        if (lRet == Borland.Vcl.Controls.Unit.mrYes)
                            DBGrid.Columns.Clear();
                        if (object.ReferenceEquals(DBGrid.DataSource, null) == false)
                        {
                            if (object.ReferenceEquals(DBGrid.DataSource.DataSet, null) == false)
                            {
                                // One column per field is added only when a data source and an
                                // open dataset exist. For example, five fields add five columns
                                // named after them.
                                if (DBGrid.DataSource.DataSet.Active)
                                {
                                    DS = DBGrid.DataSource.DataSet;
                                    lLast = DS.FieldCount - 1;
                                    for (lFieldIndex=0; lFieldIndex<=lLast; lFieldIndex++)
                                        DBGrid.Columns.Add().FieldName = DS.Fields.get_Fields(lFieldIndex).FieldName;
                                };
                            };
                        };
                    };
                    DBGrid.Columns.EndUpdate();
                    if (Stretch.Checked)
                        DBGrid.StretchMode = true;
                    UpdateListView();
                };
            }
            finally
            {
                FLockSelection = false;
            };
            // Reselects the remembered position with the same clamping as DeleteExecute.
            if (lIdx > FormListView.Items.Count - 1)
                lIdx = FormListView.Items.Count - 1;
            if (lIdx >= 0)
                FormListView.Selected = FormListView.Items[lIdx];
            else
                UpdateSelection();
            ((IDesigner60)Designer).Modified();
        }
        /// <summary>
        /// Restores defaults on each selected column. The list items stay as they are and only the
        /// action states are refreshed.
        /// </summary>
        public void RestoreExecute(System.Object Sender)
        {
            int i=0;
            if (Stretch.Checked)
                DBGrid.StretchMode = false;
            DBGrid.Columns.BeginUpdate();
            for (i=0; i<=(FormListView.Items.Count - 1); i++)
                if (FormListView.Items[i].Selected)
                    (FormListView.Items[i].Data as TXColumn).RestoreDefaults();
            DBGrid.Columns.EndUpdate();
            if (Stretch.Checked)
                DBGrid.StretchMode = true;
            UpdateActionList();
            ((IDesigner60)Designer).Modified();
        }
        public void SynchroExecute(System.Object Sender)
        {
            // Delegates to the grid and marks the form modified.
            DBGrid.Synchronize();
            ((IDesigner60)Designer).Modified();
        }
        public void StretchExecute(System.Object Sender)
        {
            CheckedExecute(Sender);
            // The toolbar button image becomes 7 when checked and 6 when unchecked, following
            // CheckedExecute's 0 or -1.
            StretchToolButton.ImageIndex = Stretch.ImageIndex + 7;
            DBGrid.StretchMode = Stretch.Checked;
            ((IDesigner60)Designer).Modified();
        }
        /// <summary>
        /// Shows or hides the toolbar and its splitter together.
        /// </summary>
        public void ToolbarExecute(System.Object Sender)
        {
            CheckedExecute(Sender);
            FormSplitter.Visible = Toolbar.Checked;
            FormToolBar.Visible = Toolbar.Checked;
            FormResize(null);
        }
        internal void SetDBGrid(TXDBGrid Value)
        {
            FDBGrid = Value;
            UpdateListView();
            // Reads DBGrid.Name, so a null grid cannot be passed here.
            this.Caption = Borland.Vcl.SysUtils.Unit.Format("Editing %s.Columns", new System.Object[]{DBGrid.Name});
        }
        /// <summary>
        /// Pushes the list selection on activation, unless the designer's current selection already
        /// came from this window.
        /// </summary>
        protected internal override void Activated()
        {
            if (!FSelfSelection)
                UpdateSelection();
        }
        protected internal override string UniqueName(Component Component)
        {
            // The component's name is made unique by the designer.
            return ((IDesigner60)Designer).UniqueName(Borland.Vcl.Classes.TComponentHelper.get_Name(Component));
        }
        public TXDBGridColumnsEditor(Borland.Vcl.Design.DesignIntf.IDesigner ADesigner, TXDBGrid ADBGrid)
              : base(Borland.Vcl.Forms.Unit.Application)
        {
            // The width and height set next are defaults, and FormRestore replaces them with the
            // stored values when those exist.
            Designer = ADesigner;
            DBGrid = ADBGrid;
            Height = 232;
            Width = 272;
            FormListView.Columns.get_Items(0).Width = (Borland.Vcl.ComCtrls.TWidth)(-1);
            FormRestore();
        }
        private bool Disposed_;
        /// <summary>
        /// Disposed_ makes repeated calls run the body only once. When this window made the last
        /// selection, the selection goes back to the grid before the window goes away.
        /// </summary>
        public override void Destroy()
        {
            if (!Disposed_)
            {
                FormStorage();
                if (FSelfSelection & (DBGrid != null))
                    ((IDesigner60)Designer).SelectComponent(DBGrid);
                base.Destroy();
                Disposed_ = true;
            };
        }
        public void FormRestore()
        {
            // The settings live under the environment's base registry key, in the "TDBGridColumns"
            // section.
            TRegIniFile lReg = new TRegIniFile(ComponentDesigner.GetEnvironment().GetBaseRegKey() + "\\Property Editors\\Collection Editor");
            try
            {
                Height = lReg.ReadInteger("TDBGridColumns", "Height", Height);
                Width = lReg.ReadInteger("TDBGridColumns", "Width", Width);
                // The stored flags are applied by toggling the actions. This assumes Labels starts
                // unchecked and Toolbar starts checked.
                if (lReg.ReadBool("TDBGridColumns", "LargeButtons", false))
                    LabelsExecute(Labels);
                if (!lReg.ReadBool("TDBGridColumns", "Toolbar", true))
                    ToolbarExecute(Toolbar);
            }
            finally
            {
                lReg.Free();
            };
        }
        public void FormStorage()
        {
            TRegIniFile lReg = new TRegIniFile(ComponentDesigner.GetEnvironment().GetBaseRegKey() + "\\Property Editors\\Collection Editor");
            try
            {
                // Writes the same section and names that FormRestore reads.
                lReg.WriteInteger("TDBGridColumns", "Height", Height);
                lReg.WriteInteger("TDBGridColumns", "Width", Width);
                lReg.WriteInteger("TDBGridColumns", "Column0", (int)FormListView.Columns.get_Items(0).WidthType);
                lReg.WriteBool("TDBGridColumns", "LargeButtons", Labels.Checked);
                lReg.WriteBool("TDBGridColumns", "Toolbar", Toolbar.Checked);
            }
            finally
            {
                lReg.Free();
            };
        }
        /// <summary>
        /// Closes only when the closing designer is the one this window edits.
        /// </summary>
        public override void DesignerClosed([In]Borland.Vcl.Design.DesignIntf.IDesigner ADesigner, bool AGoingDormant)
        {
            if (object.ReferenceEquals(ADesigner, Designer))
                Close();
        }
        /// <summary>
        /// Column properties changed elsewhere update the captions and action states without
        /// rebuilding the list.
        /// </summary>
        public override void ItemsModified([In]Borland.Vcl.Design.DesignIntf.IDesigner ADesigner)
        {
            UpdateListText();
            UpdateActionList();
        }
        /// <summary>
        /// The list is scanned from the end so that deleting an item does not shift the items still
        /// to be checked.
        /// </summary>
        public override void ItemDeleted([In]Borland.Vcl.Design.DesignIntf.IDesigner ADesigner, System.MarshalByRefObject AItem)
        {
            int i=0;
            // If the edited grid is deleted, the reference is dropped before closing, so later
            // updates, which check DBGrid for null, do nothing. A deleted column leaves the list.
            if (System.Object.Equals(AItem, DBGrid))
            {
                FDBGrid = null;
                Close();
            }
            else
                for (i=FormListView.Items.Count - 1; i>=0; i--)
                    if (System.Object.Equals(FormListView.Items[i].Data, AItem))
                        FormListView.Items.Delete(i);
        }
        public override void ItemInserted([In]Borland.Vcl.Design.DesignIntf.IDesigner ADesigner, System.MarshalByRefObject AItem)
        {
            Borland.Vcl.ComCtrls.TListItem Item;
            // A column pasted into the edited grid joins the list at its place.
            if ((DBGrid != null) && (AItem is TXColumn) && System.Object.Equals((AItem as TXColumn).Collection, DBGrid.Columns))
            {
                // The column's Index is used as the list position, which relies on list positions
                // matching column indices. The captions are renumbered because later items shift
                // down.
                Item = FormListView.Items.Insert((AItem as TXColumn).Index);
                Item.Data = AItem;
                UpdateListText();
            };
        }
        public override TEditState GetEditState()
        {
            TEditState lState;
            // Cut, copy and delete are offered in every state. Paste is offered only when the
            // clipboard holds components.
            lState = TEditState.esCanCut | TEditState.esCanCopy | TEditState.esCanDelete;
            if (ClipboardComponents())
                lState = lState | TEditState.esCanPaste;
            return lState;
        }
        /// <summary>
        /// Cut, copy, paste and delete go to the designer and act on its current selection. Any
        /// other action returns false.
        /// </summary>
        public override bool EditAction(Borland.Vcl.Design.DesignIntf.TEditAction Action)
        {
            bool Result;
            Result = true;
            switch (Action)
            {
                case TEditAction.eaCut:
                    ((IDesigner60)Designer).CutSelection();
                    break;
                case TEditAction.eaCopy:
                    ((IDesigner60)Designer).CopySelection();
                    break;
                case TEditAction.eaPaste:
                    ((IDesigner60)Designer).PasteSelection();
                    break;
                case TEditAction.eaDelete:
                    ((IDesigner60)Designer).DeleteSelection(false);
                    break;
                default :
                    Result = false;
                    break;
            };
            return Result;
        }
        public override void SelectionChanged([In]Borland.Vcl.Design.DesignIntf.IDesigner ADesigner, [In]Borland.Vcl.Design.DesignIntf.IDesignerSelections ASelection)
        {
            // Any selection change in the designer means the selection is no longer this window's
            // own.
            FSelfSelection = false;
        }
        public void UpdateSelection()
        {
            Borland.Vcl.Design.DesignIntf.IDesignerSelections lCur = null;
            Borland.Vcl.ComCtrls.TListItem Item=null;
            int i=0;
            if ((!FLockSelection) & (DBGrid != null))
            {
                // With no items selected, the designer selects the Columns collection itself.
                if (FormListView.SelCount == 0)
                    ((IDesigner60)Designer).SelectComponent(DBGrid.Columns);
                else
                {
                    // Collects the selected columns and skips items whose Data was cleared by
                    // DeleteExecute.
                    lCur = Borland.Vcl.Design.DesignIntf.Unit.CreateSelectionList();
                    for (i=0; i<=(FormListView.Items.Count - 1); i++)
                    {
                        Item = FormListView.Items[i];
                        if ((Item.Selected) & (!object.ReferenceEquals(Item.Data, null)))
                            lCur.Add(Item.Data as TXColumn);
                    };
                    SetSelection(lCur);
                };
                // This is set after the selection is pushed, so it marks that selection as this
                // window's own until a later SelectionChanged clears it.
                FSelfSelection = true;
                UpdateActionList();
            };
        }
        public void UpdateActionList()
        {
            if (DBGrid != null)
            {
                Delete.Enabled = FormListView.SelCount > 0;
                Select.Enabled = FormListView.Items.Count > 0;
                // Add All is enabled only when a data source with an open dataset exists.
                AddAll.Enabled = ((!object.ReferenceEquals(DBGrid.DataSource, null)) && (!object.ReferenceEquals(DBGrid.DataSource.DataSet, null)) && (DBGrid.DataSource.DataSet.Active));
                Restore.Enabled = FormListView.SelCount > 0;
                Synchro.Enabled = !object.ReferenceEquals(DBGrid.ManageGrid, null);
                Stretch.Enabled = object.ReferenceEquals(DBGrid.MasterGrid, null);
                // Keeps the Stretch action in step with the grid. Toggling it through
                // StretchExecute also writes StretchMode back and marks the form modified.
                if (Stretch.Checked != DBGrid.StretchMode)
                    StretchExecute(Stretch);
            };
        }
        public void UpdateListText()
        {
            int i=0;
            Borland.Vcl.ComCtrls.TListItem Item;
            if (DBGrid != null)
            {
                FormListView.Items.BeginUpdate();
                for (i=0; i<=(FormListView.Items.Count - 1); i++)
                {
                    Item = FormListView.Items[i];
                    // Captions take the form "index - display name". For example, the first item
                    // reads "0 - Name".
                    Item.Caption = Borland.Vcl.SysUtils.Unit.Format("%d - %s", new System.Object[]{i, (Item.Data as TXColumn).DisplayName});
                };
                FormListView.Items.EndUpdate();
            };
        }
        public void UpdateListView()
        {
            int i=0;
            if (DBGrid != null)
            {
                FormListView.Items.BeginUpdate();
                FormListView.Items.Clear();
                // Columns still in their default state are not listed, so the list stays empty
                // until they are customized.
                if (DBGrid.Columns.State == TDBGridColumnsState.csCustomized)
                {
                    for (i=0; i<=(DBGrid.Columns.Count - 1); i++)
                    {
                        Borland.Vcl.ComCtrls.TListItem ListItem = FormListView.Items.Add();
                        ListItem.Caption = Borland.Vcl.SysUtils.Unit.Format("%d - %s", new System.Object[]{i, DBGrid.Columns.get_Items(i).DisplayName});
                        ListItem.Data = DBGrid.Columns.get_Items(i);
                    };
                };
                FormListView.Items.EndUpdate();
            };
        }
        [Browsable(false)]
        public TXDBGrid DBGrid
        {
            get
			{
				return FDBGrid;
			}
            
            set
            {
                // Assigning the property goes through SetDBGrid, which rebuilds the list and the
                // caption.
                SetDBGrid(value);
            }
            
        }
        /// <summary>
        /// Sets the selection of the sub-items of every selected expandable column. For example, a
        /// column at position 2 with Index 2 and ExpandIndex 5 covers items 3 to 5.
        /// </summary>
        internal static void SelectSubItems(TXDBGridColumnsEditor Self, bool Select)
        {
            int i=0;
            int j=0;
            Borland.Vcl.ComCtrls.TListItem Expander;
            int First=0;
            int Last=0;
            for (i=0; i<=(Self.FormListView.Items.Count - 1); i++)
            {
                Expander = Self.FormListView.Items[i];
                if (Expander.Selected && (Expander.Data as TXColumn).Expandable)
                {
                    First = i + 1;
                    Last = i + (Expander.Data as TXColumn).ExpandIndex - (Expander.Data as TXColumn).Index;
                    for (j=First; j<=Last; j++)
                        Self.FormListView.Items[j].Selected = Select;
                    // Focus moves to the expandable column itself.
                    Self.FormListView.ItemFocused = Self.FormListView.Items[i];
                };
            };
        }
    }
}
