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
    public partial class TXBookmarkList : IDisposable
    {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public partial class ad : Borland.Delphi.System.__na21253d601aa31a4612b438b
        {
            /// <summary>
            /// Stores the shared instance in de and forces TXBookmarkList's static initialisation
            /// to run.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static ad() { de = new ad(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXBookmarkList).TypeHandle); }
            /// <summary>
            /// No parent link is set here, unlike the other entries, since TXBookmarkList derives
            /// only from IDisposable.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public ad() => FInstanceTypeHandle = typeof(XDBGrids.TXBookmarkList).TypeHandle;
            /// <summary>
            /// Virtual rather than override, because no base entry declares a grid-based factory.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307(XDBGrids.TXCustomDBGrid AGrid) => new TXBookmarkList(AGrid);
        }
    }
}
