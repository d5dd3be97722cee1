using Borland.Vcl.Classes;
using Borland.Vcl.Forms;
using Borland.Delphi.System;
using System.Runtime.InteropServices;

namespace IDEAboutDlg {
  internal partial class TXFCAboutForm : Borland.Vcl.Forms.TForm {
    public Borland.Vcl.StdCtrls.TLabel ProductLabel;
    public Borland.Vcl.StdCtrls.TButton OKButton;

    public TXFCAboutForm(System.ComponentModel.Component AOwner) : base(AOwner) {
      ProductLabel.Caption = Unit.ProductName;
    }

    public TXFCAboutForm(System.ComponentModel.Component AOwner, int Dummy, Borland.Vcl.Forms.__n5282dcb73b7e25acd120ba7d AConstructing) : base(AOwner, Dummy) {
    }

    [System.CLSCompliantAttribute(false)]
      [System.Runtime.InteropServices.ComVisibleAttribute(false)]
      protected internal partial class Meta : Borland.Vcl.Forms.TForm.__n5b1e0a34e8ae09a62a0eb5a3 {
        public static Meta p;

        public Meta() {
          FInstanceTypeHandle = typeof(TXFCAboutForm).TypeHandle;
          FClassParent = Borland.Vcl.Forms.TForm.__n5b1e0a34e8ae09a62a0eb5a3.__nb235c1e93c71e7796b98d39c;
        }

        static Meta() {
          p = new TXFCAboutForm.Meta();
          System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TXFCAboutForm).TypeHandle);
        }

        public override object __n44d8890f883820620ec58307(System.ComponentModel.Component AOwner) {
          return new TXFCAboutForm(AOwner);
        }

        public override object __n031d950c2947446590b0e203(System.ComponentModel.Component AOwner, [System.Runtime.InteropServices.DefaultParameterValue(0)] int Dummy, [System.Runtime.InteropServices.In][System.Runtime.InteropServices.DefaultParameterValue((Borland.Vcl.Forms.__n5282dcb73b7e25acd120ba7d)0)] Borland.Vcl.Forms.__n5282dcb73b7e25acd120ba7d AConstructing) {
          return new TXFCAboutForm(AOwner, Dummy, AConstructing);
        }
      }
  }
}
