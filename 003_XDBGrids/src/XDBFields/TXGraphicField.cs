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
    public partial class TXGraphicField : XDBFields.TXBlobField
    {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public partial class MetaTXGraphicField : XDBFields.TXBlobField.MetaTXBlobField
        {
            public static new MetaTXGraphicField Instance;
            /// <summary>
            /// Creates the single shared instance in Instance, then forces TXGraphicField's own static
            /// constructor to run. The outer class's static state is then initialised before
            /// anything uses this instance.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXGraphicField() { Instance = new MetaTXGraphicField(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBFields.TXGraphicField).TypeHandle); }
            /// <summary>
            /// Reading TXBlobField.MetaTXBlobField.Instance runs MetaTXBlobField's static constructor first, so the parent link is
            /// never left null here.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXGraphicField() { FInstanceTypeHandle = typeof(XDBFields.TXGraphicField).TypeHandle; FClassParent = XDBFields.TXBlobField.MetaTXBlobField.Instance; }
            /// <summary>
            /// Factory that builds a TXGraphicField for the given owner.
            /// </summary>
            public override object Create(System.ComponentModel.Component AOwner) => new TXGraphicField(AOwner);
        }
        /// <summary>
        /// A graphic field: the grid tells it apart by its ftGraphic data type and its class name.
        /// </summary>
        public TXGraphicField(System.ComponentModel.Component AOwner) : base(AOwner) { SetDataType(Borland.Vcl.Db.TFieldType.ftGraphic); }
        public static MetaTXGraphicField TXGraphicFieldClass => MetaTXGraphicField.Instance;
    }
}
