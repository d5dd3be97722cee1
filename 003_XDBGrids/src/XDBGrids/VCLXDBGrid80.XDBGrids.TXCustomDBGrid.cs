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
        public partial class aa : Borland.Vcl.Grids.TCustomGrid.__n3f72c0076b3c2d4af8a16424
        {
            public static aa db;
            /// <summary>
            /// Stores the shared instance in db. TXDBGrid.ar uses db as its parent, so this must
            /// complete before ar is built.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static aa() { db = new aa(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXCustomDBGrid).TypeHandle); }
            /// <summary>
            /// Ties this instance to TXCustomDBGrid, with the TCustomGrid entry as its parent.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public aa() { FInstanceTypeHandle = typeof(XDBGrids.TXCustomDBGrid).TypeHandle; FClassParent = Borland.Vcl.Grids.TCustomGrid.__n3f72c0076b3c2d4af8a16424.__nb235c1e93c71e7796b98d39c; }
            /// <summary>
            /// Builds a TXCustomDBGrid owned by AOwner.
            /// </summary>
            public override object __n44d8890f883820620ec58307(System.ComponentModel.Component AOwner) => new TXCustomDBGrid(AOwner);
        }
        // The name the design-time package reads this entry under: the same shared instance.
        public class __n027c17223a710436566ee75f : aa { public static new aa __nb235c1e93c71e7796b98d39c => db; }
    }
}
