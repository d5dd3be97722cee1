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
    internal partial class TXBookmarkNotifyList : Borland.Vcl.Classes.TList
    {
        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        protected internal partial class MetaTXBookmarkNotifyList : Borland.Vcl.Classes.TList.MetaTList
        {
            public static new MetaTXBookmarkNotifyList Instance;
            /// <summary>
            /// Keeps the shared instance in Instance and runs TXBookmarkNotifyList's static constructor
            /// first.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXBookmarkNotifyList() { Instance = new MetaTXBookmarkNotifyList(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXBookmarkNotifyList).TypeHandle); }
            /// <summary>
            /// Ties this instance to TXBookmarkNotifyList and chains it to the TList entry as its
            /// parent.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXBookmarkNotifyList() { FInstanceTypeHandle = typeof(XDBGrids.TXBookmarkNotifyList).TypeHandle; FClassParent = Borland.Vcl.Classes.TList.MetaTList.Instance; }
            /// <summary>
            /// Builds the notify list bound to the given bookmark list, not to an owner component.
            /// Virtual rather than override, because no base entry declares such a factory.
            /// </summary>
            public virtual object Create(XDBGrids.TXBookmarkList AList) => new TXBookmarkNotifyList(AList);
        }

        internal TXBookmarkList FBookmarks;

        public TXBookmarkNotifyList(TXBookmarkList AList)
        {
            FBookmarks = AList;
        }
    }
}
