// Stand-in for the VCL.NET unit Borland.Vcl.DBClient: TClientDataSet, the in-memory dataset a program fills
// (FieldDefs.Add, CreateDataSet, then AppendRecord or Append / field values / Post).
using System.ComponentModel;
using Borland.Vcl.Db;

namespace Borland.Vcl.DBClient
{
    public class TClientDataSet : TDataSet
    {
        public TClientDataSet(Component AOwner) : base(AOwner) { }

        public bool ReadOnly { get; set; }
        public override bool CanModify => !ReadOnly;

        /// <summary>Creates the fields from FieldDefs (unless persistent fields exist) and opens the dataset empty.</summary>
        public void CreateDataSet()
        {
            Close();
            ClearRecords();
            Open();
        }
    }

    public static class Unit
    {
        static Unit() { }
    }
}
