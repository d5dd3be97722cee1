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
        public partial class x : Borland.Vcl.Db.TBlobField.__n637a8b8d7df93ea0319a9172
        {
            public static x cy;
            /// <summary>
            /// Keeps one shared instance in cy and runs TXBlobField's static constructor.
            /// TXGraphicField.w reads cy as its parent, so cy must be set here.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static x() { cy = new x(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBFields.TXBlobField).TypeHandle); }
            /// <summary>
            /// Records which type this instance describes and links it to the TBlobField entry
            /// above it.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public x() { FInstanceTypeHandle = typeof(XDBFields.TXBlobField).TypeHandle; FClassParent = Borland.Vcl.Db.TBlobField.__n637a8b8d7df93ea0319a9172.__nb235c1e93c71e7796b98d39c; }
            /// <summary>
            /// Builds a new TXBlobField owned by AOwner.
            /// </summary>
            public override object __n44d8890f883820620ec58307(System.ComponentModel.Component AOwner) => new TXBlobField(AOwner);
        }
        public TXBlobField(System.ComponentModel.Component AOwner) : base(AOwner) { }
        /// <summary>
        /// The class reference that registration passes: the shared meta instance itself.
        /// </summary>
        public static x TXBlobFieldClass => x.cy;
    }
}
