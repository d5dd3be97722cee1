/*
 * Supplies TXDBGrid's class reference, one level below the custom grid's: MetaTXDBGrid derives
 * from MetaTXCustomDBGrid and inherits its members, its parent link points at that entry's
 * Instance, and its Create yields a TXDBGrid for an owner component.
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
    public partial class TXDBGrid : XDBGrids.TXCustomDBGrid
    {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public partial class MetaTXDBGrid : XDBGrids.TXCustomDBGrid.MetaTXCustomDBGrid
        {
            /// <summary>
            /// A separate typed field from MetaTXCustomDBGrid.Instance; each entry class keeps its
            /// own single shared object.
            /// </summary>
            public static new MetaTXDBGrid Instance;
            /// <summary>
            /// Stores the shared instance in Instance and runs TXDBGrid's static initialisation.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXDBGrid() { Instance = new MetaTXDBGrid(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXDBGrid).TypeHandle); }
            /// <summary>
            /// Reading MetaTXCustomDBGrid.Instance runs TXCustomDBGrid's entry setup first, so the parent is never null.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXDBGrid() { FInstanceTypeHandle = typeof(XDBGrids.TXDBGrid).TypeHandle; FClassParent = XDBGrids.TXCustomDBGrid.MetaTXCustomDBGrid.Instance; }
            /// <summary>
            /// Overrides the factory inherited from MetaTXCustomDBGrid, so this entry builds the
            /// derived grid rather than the base one.
            /// </summary>
            public override object Create(System.ComponentModel.Component AOwner) => new TXDBGrid(AOwner);
        }
    }
}
