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
        protected internal partial class ae : Borland.Vcl.Classes.TList.__n0e4d4525bb9617f3d90c531d
        {
            public static ae df;
            /// <summary>
            /// Keeps the shared instance in df and runs TXBookmarkNotifyList's static constructor
            /// first.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static ae() { df = new ae(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXBookmarkNotifyList).TypeHandle); }
            /// <summary>
            /// Ties this instance to TXBookmarkNotifyList and chains it to the TList entry as its
            /// parent.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public ae() { FInstanceTypeHandle = typeof(XDBGrids.TXBookmarkNotifyList).TypeHandle; FClassParent = Borland.Vcl.Classes.TList.__n0e4d4525bb9617f3d90c531d.__nb235c1e93c71e7796b98d39c; }
            /// <summary>
            /// Builds the notify list bound to the given bookmark list, not to an owner component.
            /// Virtual rather than override, because no base entry declares such a factory.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307(XDBGrids.TXBookmarkList AList) => new TXBookmarkNotifyList(AList);
        }

        internal TXBookmarkList FBookmarks;

        public TXBookmarkNotifyList(TXBookmarkList AList)
        {
            FBookmarks = AList;
        }
    }
}
