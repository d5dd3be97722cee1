// Stand-in for the VCL.NET unit Borland.Vcl.DBTables: the BDE components, plain (registered only).
using System.ComponentModel;
using Borland.Vcl.Classes;

namespace Borland.Vcl.DBTables
{
    /// <summary>BDE stored procedure: a plain stand-in (no BDE here).</summary>
    public class TStoredProc : TComponent
    {
        public TStoredProc(Component AOwner) : base(AOwner) { }
        public class __n59ec6be978b25e295acb94f8 : TComponentClass
        {
            public static new __n59ec6be978b25e295acb94f8 __nb235c1e93c71e7796b98d39c = new __n59ec6be978b25e295acb94f8();
            public __n59ec6be978b25e295acb94f8()
            {
                FInstanceTypeHandle = typeof(TStoredProc).TypeHandle;
                FClassParent = TComponentClass.__nb235c1e93c71e7796b98d39c;
            }
        }
    }

    /// <summary>BDE update SQL: a plain stand-in (no BDE here).</summary>
    public class TUpdateSQL : TComponent
    {
        public TUpdateSQL(Component AOwner) : base(AOwner) { }
        public class __n3e5a54935edb753e4cd31d72 : TComponentClass
        {
            public static new __n3e5a54935edb753e4cd31d72 __nb235c1e93c71e7796b98d39c = new __n3e5a54935edb753e4cd31d72();
            public __n3e5a54935edb753e4cd31d72()
            {
                FInstanceTypeHandle = typeof(TUpdateSQL).TypeHandle;
                FClassParent = TComponentClass.__nb235c1e93c71e7796b98d39c;
            }
        }
    }

    /// <summary>BDE nested table: a plain stand-in (no BDE here).</summary>
    public class TNestedTable : TComponent
    {
        public TNestedTable(Component AOwner) : base(AOwner) { }
        public class __n7a76d80f4b58f794da18ae69 : TComponentClass
        {
            public static new __n7a76d80f4b58f794da18ae69 __nb235c1e93c71e7796b98d39c = new __n7a76d80f4b58f794da18ae69();
            public __n7a76d80f4b58f794da18ae69()
            {
                FInstanceTypeHandle = typeof(TNestedTable).TypeHandle;
                FClassParent = TComponentClass.__nb235c1e93c71e7796b98d39c;
            }
        }
    }

    public static class Unit
    {
        static Unit() { }
    }
}
