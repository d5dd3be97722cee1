namespace XDBFields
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
    using XDBGrids;
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public partial class TXBlobField : Borland.Vcl.Db.TBlobField
    {
        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public partial class MetaTXBlobField : Borland.Vcl.Db.TBlobField.MetaTBlobField
        {
            public static new MetaTXBlobField Instance;
            /// <summary>
            /// Keeps one shared instance in Instance and runs TXBlobField's static constructor.
            /// TXGraphicField.MetaTXGraphicField reads Instance as its parent, so Instance must be set here.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXBlobField() { Instance = new MetaTXBlobField(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBFields.TXBlobField).TypeHandle); }
            /// <summary>
            /// Records which type this instance describes and links it to the TBlobField entry
            /// above it.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXBlobField() { FInstanceTypeHandle = typeof(XDBFields.TXBlobField).TypeHandle; FClassParent = Borland.Vcl.Db.TBlobField.MetaTBlobField.Instance; }
            /// <summary>
            /// Builds a new TXBlobField owned by AOwner.
            /// </summary>
            public override object Create(System.ComponentModel.Component AOwner) => new TXBlobField(AOwner);
        }
        public TXBlobField(System.ComponentModel.Component AOwner) : base(AOwner) { }
        /// <summary>
        /// The class reference that registration passes: the shared meta instance itself.
        /// </summary>
        public static MetaTXBlobField TXBlobFieldClass => MetaTXBlobField.Instance;
    }
}
