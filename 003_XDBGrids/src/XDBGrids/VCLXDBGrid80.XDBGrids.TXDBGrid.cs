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
        public partial class ar : XDBGrids.TXCustomDBGrid.aa
        {
            public static ar dt;
            /// <summary>
            /// Stores the shared instance in dt and runs TXDBGrid's static initialisation.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static ar() { dt = new ar(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXDBGrid).TypeHandle); }
            /// <summary>
            /// Reading aa.db runs TXCustomDBGrid's entry setup first, so the parent is never null.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public ar() { FInstanceTypeHandle = typeof(XDBGrids.TXDBGrid).TypeHandle; FClassParent = XDBGrids.TXCustomDBGrid.aa.db; }
            /// <summary>
            /// Builds a TXDBGrid owned by AOwner.
            /// </summary>
            public override object __n44d8890f883820620ec58307(System.ComponentModel.Component AOwner) => new TXDBGrid(AOwner);
        }
        // The name the design-time package reads this entry under: the same shared instance.
        public class __n1186b9a4b1b51d8301a81344 : ar { public static new ar __nb235c1e93c71e7796b98d39c => dt; }
    }
}
