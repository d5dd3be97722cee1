// Stand-in for the VCL.NET unit Borland.Vcl.SysUtils: string, number, date and format routines with Delphi's semantics.
using System;
using System.Globalization;
using System.Text;
using Borland.Delphi.System;
using Borland.Vcl.Classes;

namespace Borland.Vcl.SysUtils
{
    [Flags]
    public enum TReplaceFlags { rfReplaceAll = 1 << 0, rfIgnoreCase = 1 << 1 }

    /// <summary>Locale facts: a western, left-to-right locale here.</summary>
    public class TSysLocale
    {
        /// <summary>
        /// These fields are fixed here, while Delphi fills SysLocale from the running system's
        /// locale when SysUtils initializes.
        /// </summary>
        public int PriLangID = 0x09;
        public bool FarEast;
        public bool MiddleEast;
    }

    public class EAbort : global::System.Exception { public EAbort(string Msg) : base(Msg) { } }

    public static class Unit
    {
        public static TSysLocale SysLocale = new TSysLocale();

        /// <summary>
        /// Empty here, while Delphi's SysUtils initialization reads the system's locale and format
        /// settings.
        /// </summary>
        static Unit() { }

        public static void Abort() => throw new EAbort("Operation aborted");

        /// <summary>Compares case-insensitively by the user's locale: negative, zero or positive.</summary>
        public static int AnsiCompareText(string S1, string S2) =>
            Math.Sign(string.Compare(S1 ?? "", S2 ?? "", CultureInfo.CurrentCulture, CompareOptions.IgnoreCase));
        public static string AnsiUpperCase(string S) => (S ?? "").ToUpper(CultureInfo.CurrentCulture);
        /// <summary>Ordinal, case-sensitive comparison.</summary>
        public static int CompareStr(string S1, string S2) => string.CompareOrdinal(S1 ?? "", S2 ?? "");
        /// <summary>Ordinal comparison with ASCII letters folded to upper case.</summary>
        public static int CompareText(string S1, string S2) => string.CompareOrdinal(UpperCase(S1), UpperCase(S2));
        /// <summary>Upper case of the ASCII letters only.</summary>
        public static string UpperCase(string S)
        {
            char[] c = (S ?? "").ToCharArray();
            for (int i = 0; i < c.Length; i++) if (c[i] >= 'a' && c[i] <= 'z') c[i] = (char)(c[i] - 32);
            return new string(c);
        }
        /// <summary>Removes leading and trailing spaces and control characters.</summary>
        public static string Trim(string S)
        {
            S ??= "";
            int a = 0, b = S.Length - 1;
            while (a <= b && S[a] <= ' ') a++;
            while (b >= a && S[b] <= ' ') b--;
            return S.Substring(a, b - a + 1);
        }
        public static string TrimRight(string S)
        {
            S ??= "";
            int b = S.Length - 1;
            while (b >= 0 && S[b] <= ' ') b--;
            return S.Substring(0, b + 1);
        }

        public static string IntToStr(int Value) => Value.ToString(CultureInfo.InvariantCulture);
        public static string IntToStr(long Value) => Value.ToString(CultureInfo.InvariantCulture);
        public static int StrToIntDef(string S, int Default) => TryStrToInt(S, out int v) ? v : Default;
        public static bool TryStrToInt(string S, out int Value)
        {
            string t = (S ?? "").Trim();
            bool neg = t.StartsWith("-");
            if (neg || t.StartsWith("+")) t = t.Substring(1);
            long v = 0;
            bool ok = t.StartsWith("$") || t.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? long.TryParse(t.Substring(t[0] == '$' ? 1 : 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out v)
                : t.Length > 0 && long.TryParse(t, NumberStyles.None, CultureInfo.InvariantCulture, out v);
            if (!ok) { Value = 0; return false; }
            if (neg) v = -v;
            if (v < int.MinValue || v > int.MaxValue) { Value = 0; return false; }
            Value = (int)v;
            return true;
        }

        public static TDateTime Now() => TDateTime.FromDateTime(DateTime.Now);
        public static TDateTime Date() => TDateTime.FromDateTime(DateTime.Today);

        /// <summary>Frees the object and sets the reference to null.</summary>
        public static void FreeAndNil(ref object Obj)
        {
            object o = Obj;
            Obj = null;
            TObjectHelper.Free(o);
        }

        /// <summary>Replaces the first (or, with rfReplaceAll, every) OldPattern by NewPattern; rfIgnoreCase ignores case.</summary>
        public static string StringReplace(string S, string OldPattern, string NewPattern, TReplaceFlags Flags)
        {
            S ??= "";
            if (string.IsNullOrEmpty(OldPattern)) return S;
            StringComparison cmp = (Flags & TReplaceFlags.rfIgnoreCase) != 0 ? StringComparison.CurrentCultureIgnoreCase : StringComparison.Ordinal;
            StringBuilder sb = new StringBuilder();
            int start = 0;
            while (true)
            {
                int i = S.IndexOf(OldPattern, start, cmp);
                if (i < 0) break;
                sb.Append(S, start, i - start).Append(NewPattern);
                start = i + OldPattern.Length;
                if ((Flags & TReplaceFlags.rfReplaceAll) == 0) break;
            }
            return sb.Append(S, start, S.Length - start).ToString();
        }

        public static void FmtStr(ref string Result, string Format, object[] Args) => Result = Unit.Format(Format, Args);

        /// <summary>Delphi's Format: "%" [index ":"] ["-"] [width] ["." precision] type, with types d u e f g n m p s x
        /// and "*" for a width or precision taken from the arguments; "%%" gives "%".</summary>
        public static string Format(string Format, object[] Args)
        {
            Format ??= "";
            Args ??= new object[0];
            StringBuilder sb = new StringBuilder();
            int argIndex = 0, p = 0;
            while (p < Format.Length)
            {
                char c = Format[p++];
                if (c != '%') { sb.Append(c); continue; }
                if (p < Format.Length && Format[p] == '%') { sb.Append('%'); p++; continue; }
                int ReadNum()
                {
                    if (p < Format.Length && Format[p] == '*') { p++; return Convert.ToInt32(NextArg()); }
                    int start = p;
                    while (p < Format.Length && char.IsDigit(Format[p])) p++;
                    return p > start ? int.Parse(Format.Substring(start, p - start), CultureInfo.InvariantCulture) : -1;
                }
                object NextArg()
                {
                    if (argIndex >= Args.Length) throw new EConvertError("Format '" + Format + "' invalid or incompatible with argument");
                    return Args[argIndex++];
                }
                int n = ReadNum();
                if (p < Format.Length && Format[p] == ':') { p++; argIndex = Math.Max(n, 0); n = -1; }
                bool left = false;
                if (p < Format.Length && Format[p] == '-') { left = true; p++; }
                int width = n >= 0 && !left ? n : -1;
                if (left || n < 0) { int w = ReadNum(); if (w >= 0) width = w; }
                int prec = -1;
                if (p < Format.Length && Format[p] == '.') { p++; prec = ReadNum(); if (prec < 0) prec = 0; }
                if (p >= Format.Length) throw new EConvertError("Format '" + Format + "' invalid or incompatible with argument");
                char type = char.ToLowerInvariant(Format[p++]);
                object arg = NextArg();
                string text = FormatArg(type, arg, prec, Format);
                if (width > text.Length) text = left ? text.PadRight(width) : text.PadLeft(width);
                sb.Append(text);
            }
            return sb.ToString();
        }

        static string FormatArg(char Type, object Arg, int Prec, string Format)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            bool isInt = Arg is int || Arg is long || Arg is short || Arg is byte || Arg is sbyte || Arg is ushort || Arg is uint || Arg is ulong;
            bool isFloat = Arg is double || Arg is float || Arg is decimal || Arg is TDateTime;
            string Bad() => throw new EConvertError("Format '" + Format + "' invalid or incompatible with argument");
            switch (Type)
            {
                case 'd':
                case 'u':
                {
                    if (!isInt) return Bad();
                    long v = Type == 'u' && Arg is int i32 ? (uint)i32 : Convert.ToInt64(Arg, inv);
                    string digits = Math.Abs((decimal)v).ToString(inv);
                    if (Prec > digits.Length) digits = digits.PadLeft(Prec, '0');
                    return (v < 0 ? "-" : "") + digits;
                }
                case 'x':
                {
                    if (!isInt) return Bad();
                    string h = Arg is int i ? ((uint)i).ToString("X", inv) : Arg is long l ? ((ulong)l).ToString("X", inv) : Convert.ToUInt64(Arg, inv).ToString("X", inv);
                    return Prec > h.Length ? h.PadLeft(Prec, '0') : h;
                }
                case 's':
                {
                    string s = Arg is string str ? str : Arg is char ch ? ch.ToString() : Arg == null ? "" : Arg.ToString();
                    return Prec >= 0 && Prec < s.Length ? s.Substring(0, Prec) : s;
                }
                case 'e':
                case 'f':
                case 'g':
                case 'n':
                case 'm':
                {
                    if (!isFloat && !isInt) return Bad();
                    double v = Arg is TDateTime dt ? (double)dt : Convert.ToDouble(Arg, inv);
                    NumberFormatInfo nf = CultureInfo.CurrentCulture.NumberFormat;
                    switch (Type)
                    {
                        case 'e': return v.ToString("E" + (Math.Max(Prec < 0 ? 15 : Prec, 1) - 1), nf);
                        case 'f': return v.ToString("F" + (Prec < 0 ? 2 : Prec), nf);
                        case 'n': return v.ToString("N" + (Prec < 0 ? 2 : Prec), nf);
                        case 'm': return v.ToString("C" + (Prec < 0 ? nf.CurrencyDecimalDigits : Prec), nf);
                        default: return v.ToString("G" + (Prec < 0 ? 15 : Prec), nf);
                    }
                }
                case 'p':
                    return Convert.ToInt64(Arg ?? 0, inv).ToString("X8", inv);
            }
            return Bad();
        }
    }
}
