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
    public partial class TXGridDataLink : Borland.Vcl.Db.TDataLink
    {
        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public partial class ab : Borland.Vcl.Db.TDataLink.__n856b4730ce9f3567d49ab462
        {
            /// <summary>
            /// Keeps the shared instance in dc and runs TXGridDataLink's static constructor before
            /// any use.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static ab() { dc = new ab(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXGridDataLink).TypeHandle); }
            /// <summary>
            /// Records the TXGridDataLink type and links it to the TDataLink entry above it.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public ab() { FInstanceTypeHandle = typeof(XDBGrids.TXGridDataLink).TypeHandle; FClassParent = Borland.Vcl.Db.TDataLink.__n856b4730ce9f3567d49ab462.__nb235c1e93c71e7796b98d39c; }
            /// <summary>
            /// Takes the grid the link serves, rather than an owner component.
            /// </summary>
            public override object __n44d8890f883820620ec58307(XDBGrids.TXCustomDBGrid AGrid) => new TXGridDataLink(AGrid);
        }
    }
}
