// Stand-in for the VCL.NET unit Borland.Vcl.Variants: a Variant is an object; Null is DBNull.Value, Unassigned is null.
using System;
using System.Globalization;

namespace Borland.Vcl.Variants
{
    public static class Unit
    {
        public static object Null() => DBNull.Value;
        public static object Unassigned() => null;
        public static bool VarIsNull(object V) => V is DBNull;
        public static bool VarIsEmpty(object V) => V == null;
        /// <summary>The value as text; empty for Null and Unassigned.</summary>
        public static string VarToStr(object V) =>
            V == null || V is DBNull ? "" : V is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : V.ToString();
    }
}
