object XLinesForm: TXLinesForm
  Left = 0
  Top = 0
  Width = 360
  Height = 240
  BorderStyle = bsSizeable
  Caption = 'String List Editor'
  Position = poScreenCenter
  object LinesMemo: TMemo
    Left = 8
    Top = 8
    Width = 336
    Height = 160
    ScrollBars = ssBoth
    WantReturns = True
    WordWrap = False
  end
  object OKButton: TButton
    Left = 188
    Top = 176
    Width = 75
    Height = 25
    Caption = 'OK'
    Default = True
    ModalResult = 1
  end
  object CancelButton: TButton
    Left = 269
    Top = 176
    Width = 75
    Height = 25
    Cancel = True
    Caption = 'Cancel'
    ModalResult = 2
  end
end
