object XDBColumnsForm: TXDBColumnsForm
  Left = 0
  Top = 0
  Width = 331
  Height = 300
  BorderStyle = bsSizeable
  Caption = 'Columns'
  OnClose = FormClose
  OnConstrainedResize = FormConstrainedResize
  OnCreate = FormCreate
  object FormPanel: TPanel
    Align = alClient
    BevelOuter = bvNone
    object ControlsPanel: TPanel
      Align = alClient
      BevelOuter = bvNone
      object ColumnsGroupBox: TGroupBox
        Align = alClient
        Caption = 'Visible columns'
        object ColumnsList: TCheckListBox
          Align = alClient
          OnClickCheck = SettingsChanged
          OnDragDrop = ColumnsListDragDrop
          OnDragOver = ColumnsListDragOver
          OnKeyDown = ColumnsListKeyDown
        end
      end
    end
    object CustomPanel: TPanel
      Align = alBottom
      Height = 41
      BevelOuter = bvNone
    end
    object ButtonsPanel: TPanel
      Align = alBottom
      Height = 41
      BevelOuter = bvNone
      object OKButton: TButton
        Left = 8
        Top = 8
        Anchors = [akRight, akBottom]
        Caption = 'OK'
        Default = True
        ModalResult = 1
      end
      object CancelButton: TButton
        Left = 88
        Top = 8
        Anchors = [akRight, akBottom]
        Caption = 'Cancel'
        Cancel = True
        ModalResult = 2
      end
      object ApplyButton: TButton
        Left = 168
        Top = 8
        Anchors = [akRight, akBottom]
        Caption = '&Apply'
        OnClick = ApplyButtonClick
      end
      object HelpButton: TButton
        Left = 248
        Top = 8
        Anchors = [akRight, akBottom]
        Caption = '&Help'
        OnClick = HelpButtonClick
      end
    end
  end
end
