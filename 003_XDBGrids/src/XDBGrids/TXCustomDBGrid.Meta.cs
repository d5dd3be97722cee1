/*
 * Supplies TXCustomDBGrid's class reference: one MetaTXCustomDBGrid holds the grid's type handle,
 * points to TCustomGrid's entry as its parent and creates grids for an owner component. The entry
 * for TXDBGrid derives from this one and takes its Instance as its own parent.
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
    public partial class TXCustomDBGrid : Borland.Vcl.Grids.TCustomGrid
    {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public partial class MetaTXCustomDBGrid : Borland.Vcl.Grids.TCustomGrid.MetaTCustomGrid
        {
            /// <summary>
            /// Hides the base Instance with a typed field; it stays null until the static
            /// constructor has run.
            /// </summary>
            public static new MetaTXCustomDBGrid Instance;
            /// <summary>
            /// Stores the shared instance in Instance. TXDBGrid.MetaTXDBGrid uses Instance as its parent, so this must
            /// complete before MetaTXDBGrid is built.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXCustomDBGrid() { Instance = new MetaTXCustomDBGrid(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXCustomDBGrid).TypeHandle); }
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXCustomDBGrid() { FInstanceTypeHandle = typeof(XDBGrids.TXCustomDBGrid).TypeHandle; FClassParent = Borland.Vcl.Grids.TCustomGrid.MetaTCustomGrid.Instance; }
            /// <summary>
            /// Overrides the owner-based factory, so the object built is a TXCustomDBGrid with
            /// AOwner passed to its constructor.
            /// </summary>
            public override object Create(System.ComponentModel.Component AOwner) => new TXCustomDBGrid(AOwner);
        }
    }
}
