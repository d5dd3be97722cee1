// Stand-in for the VCL.NET unit Borland.Vcl.DBTables: the BDE components, plain (registered only).
using System.ComponentModel;
using Borland.Vcl.Classes;

namespace Borland.Vcl.DBTables
{
    /// <summary>BDE stored procedure: a plain stand-in (no BDE here).</summary>
    public class TStoredProc : TComponent
    {
        public TStoredProc(Component AOwner) : base(AOwner) { }
        public class MetaTStoredProc : TComponentClass
        {
            public static new MetaTStoredProc Instance = new MetaTStoredProc();
            public MetaTStoredProc()
            {
                FInstanceTypeHandle = typeof(TStoredProc).TypeHandle;
                FClassParent = TComponentClass.Instance;
            }
        }
    }

    /// <summary>BDE update SQL: a plain stand-in (no BDE here).</summary>
    public class TUpdateSQL : TComponent
    {
        public TUpdateSQL(Component AOwner) : base(AOwner) { }
        public class MetaTUpdateSQL : TComponentClass
        {
            public static new MetaTUpdateSQL Instance = new MetaTUpdateSQL();
            public MetaTUpdateSQL()
            {
                FInstanceTypeHandle = typeof(TUpdateSQL).TypeHandle;
                FClassParent = TComponentClass.Instance;
            }
        }
    }

    /// <summary>BDE nested table: a plain stand-in (no BDE here).</summary>
    public class TNestedTable : TComponent
    {
        public TNestedTable(Component AOwner) : base(AOwner) { }
        public class MetaTNestedTable : TComponentClass
        {
            public static new MetaTNestedTable Instance = new MetaTNestedTable();
            public MetaTNestedTable()
            {
                FInstanceTypeHandle = typeof(TNestedTable).TypeHandle;
                FClassParent = TComponentClass.Instance;
            }
        }
    }

    public static class Unit
    {
        static Unit() { }
    }
}
