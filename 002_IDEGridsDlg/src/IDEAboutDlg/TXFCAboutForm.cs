/*
 * An About form whose usual constructor shows Unit.ProductName in ProductLabel, plus a nested
 * metaclass for creating the form through a metaclass reference. MetaTXFCAboutForm keeps one
 * shared Instance and names TForm's metaclass as its parent. Its Create and CreateNew overrides
 * call the matching constructors of the form.
 */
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

    /// <summary>
    /// CreateNew uses this constructor; unlike the other one, it leaves ProductLabel's caption
    /// unset.
    /// </summary>
    public TXFCAboutForm(System.ComponentModel.Component AOwner, int Dummy, Borland.Vcl.Forms.TCreateNewTag AConstructing) : base(AOwner, Dummy) {
    }

    [System.CLSCompliantAttribute(false)]
      [System.Runtime.InteropServices.ComVisibleAttribute(false)]
      protected internal partial class MetaTXFCAboutForm : Borland.Vcl.Forms.TForm.MetaTForm {
        public static new MetaTXFCAboutForm Instance;

        public MetaTXFCAboutForm() {
          // Records which runtime type this metaclass describes.
          FInstanceTypeHandle = typeof(TXFCAboutForm).TypeHandle;
          FClassParent = Borland.Vcl.Forms.TForm.MetaTForm.Instance;
        }

        static MetaTXFCAboutForm() {
          Instance = new TXFCAboutForm.MetaTXFCAboutForm();
          // Runs TXFCAboutForm's static initialization after the shared metaclass instance is
          // assigned.
          System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TXFCAboutForm).TypeHandle);
        }

        public override object Create(System.ComponentModel.Component AOwner) {
          return new TXFCAboutForm(AOwner);
        }

        public override object CreateNew(System.ComponentModel.Component AOwner, [System.Runtime.InteropServices.DefaultParameterValue(0)] int Dummy, [System.Runtime.InteropServices.In][System.Runtime.InteropServices.DefaultParameterValue((Borland.Vcl.Forms.TCreateNewTag)0)] Borland.Vcl.Forms.TCreateNewTag AConstructing) {
          return new TXFCAboutForm(AOwner, Dummy, AConstructing);
        }
      }
  }
}
