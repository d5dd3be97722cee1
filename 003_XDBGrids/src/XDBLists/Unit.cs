using System;

namespace XDBLists
{

    public class Unit
    {

        #region Line Utilities

        public static string IndentChars = "»   ";
        public static string HeaderBreak = " » ";
        /// <summary>
        /// The line break is U+00A0, a non-breaking space, not a newline character.
        /// </summary>
        public static string LineBreak = "\u00A0";

        static Unit()
        {
            XDBLists();
        }

        /// <summary>
        /// On a tie, Max and Min both return Y, which equals X, so the result is the same either
        /// way.
        /// </summary>
        internal static int Max(int X, int Y) { if (X > Y) return X; else return Y; }
        internal static int Min(int X, int Y) { if (X < Y) return X; else return Y; }
        #endregion
        
        public static void XDBLists()
        {
        }
    }

    internal struct ColumnsFormContext
    {
        internal TXDBColumnsForm ColumnsForm;
    }

    public enum TXDBColumnsOption : byte
    {

        /// <summary>
        /// Each member's value is its ordinal position, which picks the matching bit in
        /// TXDBColumnsOptions.
        /// </summary>
        coAllowMoving = 0,
        coAutoUpdate = 1,
        coCancelButton = 2,
        coApplyButton = 3,
        coHelpButton = 4,
        coMarkPrintedCols = 5,
        coMarkVisibleCols = 6,
        coShowEmptyCols = 7,
        coShowFixedCols = 8,
        coShowHeaders = 9,
    }

    /// <summary>
    /// Each flag is 1 shifted left by the matching TXDBColumnsOption ordinal, e.g. coShowHeaders 9
    /// gives 1 &lt;&lt; 9 = 512; ten bits need ushort rather than byte.
    /// </summary>
    [System.FlagsAttribute()]
    [System.SerializableAttribute()]
    [Borland.Delphi.System.TSetElementTypeAttribute(typeof(TXDBColumnsOption))]
    public enum TXDBColumnsOptions : ushort
    {

        coAllowMoving = 1,
        coAutoUpdate = 2,
        coCancelButton = 4,
        coApplyButton = 8,
        coHelpButton = 16,
        coMarkPrintedCols = 32,
        coMarkVisibleCols = 64,
        coShowEmptyCols = 128,
        coShowFixedCols = 256,
        coShowHeaders = 512,
    }
}
