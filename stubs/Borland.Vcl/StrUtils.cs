// Stand-in for the VCL.NET unit Borland.Vcl.StrUtils.
using System.Text;

namespace Borland.Vcl.StrUtils
{
    public static class Unit
    {
        /// <summary>AText repeated ACount times (empty when ACount is 0 or less).</summary>
        public static string DupeString(string AText, int ACount)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < ACount; i++) sb.Append(AText);
            return sb.ToString();
        }
    }
}
