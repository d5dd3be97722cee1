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
    public partial class TXColumn : Borland.Vcl.Classes.TCollectionItem
    {
        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public partial class z : Borland.Vcl.Classes.TCollectionItem.__n60825413b35711fca7359582
        {
            public static z da;
            /// <summary>
            /// Creates the shared instance in da and makes sure TXColumn's static initialisation
            /// has already run when it is used.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static z() { da = new z(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXColumn).TypeHandle); }
            /// <summary>
            /// Ties this instance to TXColumn and chains it to the TCollectionItem entry as its
            /// parent.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public z() { FInstanceTypeHandle = typeof(XDBGrids.TXColumn).TypeHandle; FClassParent = Borland.Vcl.Classes.TCollectionItem.__n60825413b35711fca7359582.__nb235c1e93c71e7796b98d39c; }
            /// <summary>
            /// Takes the owning collection rather than a component, because collection items are
            /// created inside a TCollection.
            /// </summary>
            public override object __n44d8890f883820620ec58307(Borland.Vcl.Classes.TCollection Collection) => new TXColumn(Collection);
        }
        // The name the design-time package reads this entry under: the same shared instance.
        public class __n6871f7e902590d288c8f4580 : z { public static new z __nb235c1e93c71e7796b98d39c => da; }
    }
}
