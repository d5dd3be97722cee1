namespace XDBLists
{
    using System;

    using Borland.Delphi;
    using Borland.Delphi.Arrays;
    using Borland.Delphi.Classes;
    using Borland.Delphi.Consts;
    using Borland.Delphi.Dbconsts;
    using Borland.Delphi.Imports;
    using Borland.Delphi.Strings;
    using Borland.Delphi.Sysconst;
    using Borland.Delphi.System;

    using Borland.Vcl;
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public partial class TXDBColumnsForm : Borland.Vcl.Forms.TForm
    {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public partial class MetaTXDBColumnsForm : Borland.Vcl.Forms.TForm.MetaTForm
        {
            public static new MetaTXDBColumnsForm Instance;
            /// <summary>
            /// Keeps the shared instance in Instance and forces TXDBColumnsForm's static constructor to
            /// run before the form type is used.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXDBColumnsForm() { Instance = new MetaTXDBColumnsForm(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBLists.TXDBColumnsForm).TypeHandle); }
            /// <summary>
            /// Ties this instance to TXDBColumnsForm and chains it to the TForm entry as its
            /// parent.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXDBColumnsForm() { FInstanceTypeHandle = typeof(XDBLists.TXDBColumnsForm).TypeHandle; FClassParent = Borland.Vcl.Forms.TForm.MetaTForm.Instance; }
            /// <summary>
            /// Builds the form from an owner alone.
            /// </summary>
            public override object Create(System.ComponentModel.Component AOwner) => new TXDBColumnsForm(AOwner);
            /// <summary>
            /// Second factory that passes Dummy and AConstructing straight through to the matching
            /// form constructor. Both default to the zero value of their type when they are left
            /// out.
            /// </summary>
            public override object CreateNew(System.ComponentModel.Component AOwner, [System.Runtime.InteropServices.DefaultParameterValueAttribute(default(int))] int Dummy, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(default(Borland.Vcl.Forms.TCreateNewTag))] Borland.Vcl.Forms.TCreateNewTag AConstructing) => new TXDBColumnsForm(AOwner, Dummy, AConstructing);
        }
    }
}
