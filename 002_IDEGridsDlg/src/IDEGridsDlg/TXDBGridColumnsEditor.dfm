object XDBGridColumnsEditor: TXDBGridColumnsEditor
  Left = 0
  Top = 0
  Width = 272
  Height = 232
  BorderStyle = bsSizeToolWin
  Caption = 'Editing Columns'
  KeyPreview = True
  OnClose = FormClose
  OnKeyPress = FormKeyPress
  OnResize = FormResize
  object FormToolBar: TToolBar
    Align = alTop
    Height = 30
    ButtonHeight = 22
    ButtonWidth = 23
    Flat = True
    Images = FormImageList
    PopupMenu = ToolPopupMenu
    object AddNewToolButton: TToolButton
      Action = AddNew
    end
    object DeleteToolButton: TToolButton
      Action = Delete
    end
    object Break1ToolButton: TToolButton
      Width = 8
      Style = tbsSeparator
    end
    object AddAllToolButton: TToolButton
      Action = AddAll
    end
    object RestoreToolButton: TToolButton
      Action = Restore
    end
    object SynchroToolButton: TToolButton
      Action = Synchro
    end
    object Break2ToolButton: TToolButton
      Width = 8
      Style = tbsSeparator
    end
    object StretchToolButton: TToolButton
      Action = Stretch
      ImageIndex = 6
    end
  end
  object FormSplitter: TSplitter
    Align = alTop
    Top = 30
    Height = 3
    OnCanResize = FormSplitterCanResize
  end
  object FormListView: TListView
    Align = alClient
    Columns = <
      item
      end>
    DragMode = dmAutomatic
    HideSelection = False
    MultiSelect = True
    ReadOnly = True
    RowSelect = True
    ShowColumnHeaders = False
    ViewStyle = vsReport
    PopupMenu = ListPopupMenu
    OnClick = FormListViewClick
    OnDragDrop = FormListViewDragDrop
    OnDragOver = FormListViewDragOver
    OnKeyPress = FormListViewKeyPress
    OnSelectItem = FormListViewSelectItem
  end
  object ToolPopupMenu: TPopupMenu
    object LabelsMenuItem: TMenuItem
      Action = Labels
    end
  end
  object ListPopupMenu: TPopupMenu
    Images = FormImageList
    object AddNewMenuItem: TMenuItem
      Action = AddNew
    end
    object DeleteMenuItem: TMenuItem
      Action = Delete
    end
    object SelectMenuItem: TMenuItem
      Action = Select
    end
    object Break1MenuItem: TMenuItem
      Caption = '-'
    end
    object AddAllMenuItem: TMenuItem
      Action = AddAll
    end
    object RestoreMenuItem: TMenuItem
      Action = Restore
    end
    object SynchroMenuItem: TMenuItem
      Action = Synchro
    end
    object Break2MenuItem: TMenuItem
      Caption = '-'
    end
    object StretchMenuItem: TMenuItem
      Action = Stretch
    end
    object ToolbarMenuItem: TMenuItem
      Action = Toolbar
    end
  end
  object FormActionList: TActionList
    Images = FormImageList
    object Labels: TAction
      Caption = 'Text &Labels'
      OnExecute = LabelsExecute
    end
    object AddNew: TAction
      Caption = '&Add New'
      Hint = 'Add New'
      ImageIndex = 1
      ShortCut = 45
      OnExecute = AddNewExecute
    end
    object Delete: TAction
      Caption = '&Delete'
      Hint = 'Delete Selected'
      ImageIndex = 2
      ShortCut = 46
      OnExecute = DeleteExecute
    end
    object Select: TAction
      Caption = 'Se&lect All'
      ShortCut = 16449
      OnExecute = SelectExecute
    end
    object AddAll: TAction
      Caption = 'Add All &Fields'
      Hint = 'Add All Fields'
      ImageIndex = 3
      OnExecute = AddAllExecute
    end
    object Restore: TAction
      Caption = '&Restore Defaults'
      Hint = 'Restore Defaults'
      ImageIndex = 4
      OnExecute = RestoreExecute
    end
    object Synchro: TAction
      Caption = 'S&ynchronize'
      Hint = 'Synchronize Managed Grid'
      ImageIndex = 5
      OnExecute = SynchroExecute
    end
    object Stretch: TAction
      Caption = '&Stretch Columns'
      Hint = 'Stretch Columns'
      OnExecute = StretchExecute
    end
    object Toolbar: TAction
      Caption = '&Toolbar'
      Checked = True
      ImageIndex = 0
      OnExecute = ToolbarExecute
    end
  end
  object FormImageList: TImageList
    Width = 16
    Height = 16
  end
end
