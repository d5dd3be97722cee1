// The IDE's part: loads the design packages, prints the palette.
using System;
using Borland.Delphi.System;
using Borland.Vcl.Design;

namespace IdeHost
{
    public static class Program
    {
        public static int Main()
        {
            Ide.LoadPackage(typeof(BdeRtlReg.Unit));
            foreach (var page in Ide.Palette)
            {
                Console.WriteLine("Page " + page.Key + ":");
                foreach (__na21253d601aa31a4612b438b c in page.Value)
                    Console.WriteLine("  " + TObjectHelper.ClassName(c));
            }
            return 0;
        }
    }
}
