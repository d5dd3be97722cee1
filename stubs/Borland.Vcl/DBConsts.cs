// Stand-in for the VCL.NET unit Borland.Vcl.DBConsts: the database messages the code reads.
namespace Borland.Vcl.DBConsts
{
    public static class Unit
    {
        public const string SDataSetUnidirectional = "Operation not allowed on a unidirectional dataset";
        public const string SDeleteRecordQuestion = "Delete record?";
        public const string SDeleteMultipleRecordsQuestion = "Delete all selected records?";
        public const string SFieldNotFound = "Field '%s' not found";
        public const string STextTrue = "True";
        public const string STextFalse = "False";
    }
}
