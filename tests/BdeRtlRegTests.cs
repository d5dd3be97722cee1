using System.Linq;
using Borland.Delphi.System;
using Borland.Vcl.Design;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class BdeRtlRegTests
    {
        [Fact]
        public void Register_PutsTheThreeBdeComponentsOnPageBde()
        {
            Ide.LoadPackage(typeof(BdeRtlReg.Unit));
            var page = Ide.PalettePage("BDE");
            // Assert.Equal compares the arrays in order, so this also pins the order in which the
            // three classes are registered on the page.
            Assert.Equal(new[] { "TStoredProc", "TUpdateSQL", "TNestedTable" }, page.Select(TObjectHelper.ClassName).ToArray());
        }
    }
}
