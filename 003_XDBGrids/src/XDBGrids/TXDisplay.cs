namespace XDBGrids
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
    internal partial class TXDisplay : Borland.Vcl.ExtCtrls.TShape
    {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        protected internal partial class MetaTXDisplay : Borland.Vcl.ExtCtrls.TShape.MetaTShape
        {
            public static new MetaTXDisplay Instance;
            /// <summary>
            /// Keeps the shared instance in Instance and forces TXDisplay's static constructor to run
            /// first.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXDisplay() { Instance = new MetaTXDisplay(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXDisplay).TypeHandle); }
            /// <summary>
            /// Links the TXDisplay type to the TShape entry as its parent.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXDisplay() { FInstanceTypeHandle = typeof(XDBGrids.TXDisplay).TypeHandle; FClassParent = Borland.Vcl.ExtCtrls.TShape.MetaTShape.Instance; }
            /// <summary>
            /// Builds a TXDisplay owned by AOwner.
            /// </summary>
            public override object Create(System.ComponentModel.Component AOwner) => new TXDisplay(AOwner);
        }

        /// <summary>
        /// The calculator's display: the number it shows is the control's Text.
        /// </summary>
        public TXDisplay(System.ComponentModel.Component AOwner) : base(AOwner)
        {
        }

        /// <summary>
        /// Draws the shape, then the number right-aligned in it.
        /// </summary>
        protected internal override void Paint()
        {
            base.Paint();
            Canvas.Font = Font;
            Canvas.TextRect(ClientRect, Width - Canvas.TextWidth(Text) - 4, (Height - Canvas.TextHeight(Text)) / 2, Text);
        }
    }
}
