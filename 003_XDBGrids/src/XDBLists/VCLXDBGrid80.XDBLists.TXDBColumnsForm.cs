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
        public partial class at : Borland.Vcl.Forms.TForm.__n5b1e0a34e8ae09a62a0eb5a3
        {
            public static at du;
            /// <summary>
            /// Keeps the shared instance in du and forces TXDBColumnsForm's static constructor to
            /// run before the form type is used.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static at() { du = new at(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBLists.TXDBColumnsForm).TypeHandle); }
            /// <summary>
            /// Ties this instance to TXDBColumnsForm and chains it to the TForm entry as its
            /// parent.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public at() { FInstanceTypeHandle = typeof(XDBLists.TXDBColumnsForm).TypeHandle; FClassParent = Borland.Vcl.Forms.TForm.__n5b1e0a34e8ae09a62a0eb5a3.__nb235c1e93c71e7796b98d39c; }
            /// <summary>
            /// Builds the form from an owner alone.
            /// </summary>
            public override object __n44d8890f883820620ec58307(System.ComponentModel.Component AOwner) => new TXDBColumnsForm(AOwner);
            /// <summary>
            /// Second factory that passes Dummy and BorderStyle straight through to the matching
            /// form constructor. Both default to the zero value of their type when they are left
            /// out.
            /// </summary>
            public override object __n031d950c2947446590b0e203(System.ComponentModel.Component AOwner, [System.Runtime.InteropServices.DefaultParameterValueAttribute(default(int))] int Dummy, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(default(Borland.Vcl.Forms.__n5282dcb73b7e25acd120ba7d))] Borland.Vcl.Forms.__n5282dcb73b7e25acd120ba7d BorderStyle) => new TXDBColumnsForm(AOwner, Dummy, BorderStyle);
        }
    }
}
