/*
 * Wraps the VCL lookup drop-down list so that it can call back into a grid. When Grid is set, each
 * repaint finishes with the grid's ListBorderFrame for this control, and UpdateFlatSB hands the
 * control to the grid's ScrollProp; with Grid null both steps are skipped. The meta entry creates
 * the list from an owner alone, so Grid has to be set separately.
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
    internal partial class TXPopupDataList : Borland.Vcl.DBCtrls.TPopupDataList
    {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        protected internal partial class MetaTXPopupDataList : Borland.Vcl.DBCtrls.TPopupDataList.MetaTPopupDataList
        {
            public static new MetaTXPopupDataList Instance;
            /// <summary>
            /// Stores the shared instance in Instance and runs TXPopupDataList's static initialisation
            /// before use.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXPopupDataList() { Instance = new MetaTXPopupDataList(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXPopupDataList).TypeHandle); }
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXPopupDataList() { FInstanceTypeHandle = typeof(XDBGrids.TXPopupDataList).TypeHandle; FClassParent = Borland.Vcl.DBCtrls.TPopupDataList.MetaTPopupDataList.Instance; }
            public override object Create(System.ComponentModel.Component AOwner) => new TXPopupDataList(AOwner);
        }

        /// <summary>
        /// Null until the Grid property is set; every use here checks it first.
        /// </summary>
        internal TXCustomDBGrid FGrid;

        public TXPopupDataList(System.ComponentModel.Component AOwner) : base(AOwner)
        {
        }

        public TXCustomDBGrid Grid
        {
            get { return FGrid; }
            set { FGrid = value; }
        }

        protected internal override void PaintWindow(uint DC)
        {
            // The base paint runs first, so the grid's call comes after the list has drawn itself.
            base.PaintWindow(DC);
            if (FGrid != null)
                FGrid.ListBorderFrame(this);
        }

        /// <summary>
        /// Gives the lookup list the grid's flat scroll-bar colours and style.
        /// </summary>
        protected internal void UpdateFlatSB()
        {
            // Without a grid the inherited scroll-bar look is left as it is.
            if (FGrid != null)
                FGrid.ScrollProp.ChangeFlatSB(this);
        }
    }
}
