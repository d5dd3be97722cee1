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
    internal partial class TXHintWindow : Borland.Vcl.Controls.THintWindow
    {
        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        protected internal partial class MetaTXHintWindow : Borland.Vcl.Controls.THintWindow.MetaTHintWindow
        {
            public static new MetaTXHintWindow Instance;
            /// <summary>
            /// Keeps the shared instance in Instance and runs TXHintWindow's static constructor, so its
            /// static state exists when the entry is read.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXHintWindow() { Instance = new MetaTXHintWindow(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXHintWindow).TypeHandle); }
            /// <summary>
            /// Records the TXHintWindow type, with the THintWindow entry as its parent.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXHintWindow() { FInstanceTypeHandle = typeof(XDBGrids.TXHintWindow).TypeHandle; FClassParent = Borland.Vcl.Controls.THintWindow.MetaTHintWindow.Instance; }
            /// <summary>
            /// Builds a TXHintWindow owned by AOwner.
            /// </summary>
            public override object Create(System.ComponentModel.Component AOwner) => new TXHintWindow(AOwner);
        }

        internal TXHintData FData;

        public TXHintWindow(System.ComponentModel.Component AOwner) : base(AOwner)
        {
        }

        /// <summary>
        /// A grid cell's hint (AData a TXHintData) is shown in the font of the cell it is about:
        /// a data cell's tooltip in the column's font, a title's in the title font.
        /// </summary>
        public override void ActivateHintData(Borland.Vcl.Types.TRect Rect, string AHint, object AData)
        {
            FData = AData as TXHintData;
            if (FData != null && FData.Column != null)
                Canvas.Font = FData.HintCell == THintCell.hcData ? FData.Column.Font : FData.Column.Title.Font;
            base.ActivateHintData(Rect, AHint, AData);
        }
    }
}
