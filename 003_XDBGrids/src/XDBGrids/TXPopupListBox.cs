/*
 * Turns a plain list box into a bordered popup tied to a grid. CreateParams makes it a top-level
 * popup window; when Grid is set, each repaint ends with the grid's ListBorderFrame, and
 * UpdateFlatSB passes the list to the grid's ScrollProp. Neither the constructor nor the meta
 * entry's Create sets Grid, so both grid calls are skipped until it is assigned.
 */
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
    internal partial class TXPopupListBox : Borland.Vcl.StdCtrls.TCustomListBox
    {
        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        protected internal partial class MetaTXPopupListBox : Borland.Vcl.StdCtrls.TCustomListBox.MetaTCustomListBox
        {
            public static new MetaTXPopupListBox Instance;
            /// <summary>
            /// Stores the shared instance in Instance and forces TXPopupListBox's static initialisation
            /// to run before any use.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXPopupListBox() { Instance = new MetaTXPopupListBox(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXPopupListBox).TypeHandle); }
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXPopupListBox() { FInstanceTypeHandle = typeof(XDBGrids.TXPopupListBox).TypeHandle; FClassParent = Borland.Vcl.StdCtrls.TCustomListBox.MetaTCustomListBox.Instance; }
            public override object Create(System.ComponentModel.Component AOwner) => new TXPopupListBox(AOwner);
        }

        /// <summary>
        /// Null until Grid is set; each use checks it.
        /// </summary>
        internal TXCustomDBGrid FGrid;

        public TXPopupListBox(System.ComponentModel.Component AOwner) : base(AOwner)
        {
        }

        public TXCustomDBGrid Grid
        {
            get { return FGrid; }
            set { FGrid = value; }
        }

        /// <summary>
        /// A popup window with a border, placed in screen coordinates below the editor.
        /// </summary>
        protected override void CreateParams(ref Borland.Vcl.Controls.TCreateParams Params)
        {
            base.CreateParams(ref Params);
            // Plain assignment replaces every inherited style bit instead of adding to them.
            Params.Style = Borland.Vcl.Windows.Unit.WS_POPUP | Borland.Vcl.Windows.Unit.WS_BORDER;
        }

        protected internal override void PaintWindow(uint DC)
        {
            // The list paints itself before the grid's call, so that call comes last.
            base.PaintWindow(DC);
            if (FGrid != null)
                FGrid.ListBorderFrame(this);
        }

        /// <summary>
        /// Gives the list the grid's flat scroll-bar colours and style.
        /// </summary>
        protected internal void UpdateFlatSB()
        {
            // With no grid the list keeps its inherited scroll bars.
            if (FGrid != null)
                FGrid.ScrollProp.ChangeFlatSB(this);
        }
    }
}
