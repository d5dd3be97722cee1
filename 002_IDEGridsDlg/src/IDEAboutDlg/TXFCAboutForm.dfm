object XFCAboutForm: TXFCAboutForm
  Left = 0
  Top = 0
  Width = 260
  Height = 100
  BorderStyle = bsDialog
  Caption = 'About'
  Position = poScreenCenter
  object ProductLabel: TLabel
    Left = 16
    Top = 16
    Width = 228
  end
  object OKButton: TButton
    Left = 92
    Top = 56
    Caption = 'OK'
    Default = True
    Cancel = True
    ModalResult = 1
  end
end
