/*
 * A four-function calculator panel. Keys reach Press through KeyPress, and clicks through MouseUp,
 * which maps a point to the same Buttons string that Paint lays out, so drawing and hit-testing
 * share one layout. Press keeps a running value, a pending operator and the text being typed;
 * Result reads the shown number or, when set, starts afresh from text.
 */
namespace XDBGrids
{
    using System;

    using Borland.Delphi;
    using Borland.Delphi.Arrays;
    using Borland.Delphi.Classes;
    using Borland.Delphi.Consts;
    using Borland.Delphi.Dbconsts;
    using Borland.Delphi.Imports;
    using Borland.Delphi.Strings;
    using Borland.Delphi.Sysconst;
    using Borland.Delphi.System;

    using Borland.Vcl;
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    internal partial class TXPopupCalculator : Borland.Vcl.ExtCtrls.TPanel
    {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        protected internal partial class MetaTXPopupCalculator : Borland.Vcl.ExtCtrls.TPanel.MetaTPanel
        {
            public static new MetaTXPopupCalculator Instance;
            /// <summary>
            /// Stores the shared instance in Instance and runs TXPopupCalculator's static initialisation
            /// before the instance is handed out.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXPopupCalculator() { Instance = new MetaTXPopupCalculator(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXPopupCalculator).TypeHandle); }
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXPopupCalculator() { FInstanceTypeHandle = typeof(XDBGrids.TXPopupCalculator).TypeHandle; FClassParent = Borland.Vcl.ExtCtrls.TPanel.MetaTPanel.Instance; }
            public override object Create(System.ComponentModel.Component AOwner) => new TXPopupCalculator(AOwner);
        }

        /// <summary>
        /// The buttons, four a row under the display: clear, back, sign and the operators beside
        /// the digits; the wide "=" takes the last two places.
        /// </summary>
        internal const string Buttons = "C\b\u00B1/789*456-123+0.==";
        /// <summary>
        /// Height of the display strip at the top; Paint and MouseUp both offset the five button
        /// rows by it.
        /// </summary>
        internal const int DisplayHeight = 22;
        internal TXCustomDBGrid FGrid;
        internal TXDisplay FDisplay;
        internal double FValue;
        /// <summary>
        /// The pending operator from Buttons, or '\0' when none waits for a second operand.
        /// </summary>
        internal char FOperator;
        /// <summary>
        /// Text of the number being typed; Show keeps it equal to the display's Text.
        /// </summary>
        internal string FText = "0";
        /// <summary>
        /// True after an operator, "=", C or setting Result: the next digit then replaces the text
        /// instead of extending it.
        /// </summary>
        internal bool FNewNumber = true;

        public TXPopupCalculator(System.ComponentModel.Component AOwner) : base(AOwner)
        {
            Width = 132;
            // Display plus five button rows of 22 pixels: 22 + 110 = 132, matching the 132 width,
            // which gives four columns of 33.
            Height = DisplayHeight + 5 * 22;
            FDisplay = new TXDisplay(this);
            FDisplay.Parent = this;
            FDisplay.Width = Width;
            FDisplay.Height = DisplayHeight;
            FDisplay.Text = FText;
        }

        public TXCustomDBGrid Grid
        {
            get { return FGrid; }
            set { FGrid = value; }
        }

        /// <summary>
        /// The number shown, as text in the form a float field writes; reading it completes a
        /// pending operation. Text that is no number starts from 0.
        /// </summary>
        public string Result
        {
            // The pending result is worked out for the return value only; FValue, FOperator and
            // the display stay as they were. After "2 + 3" it returns "5".
            get { return FOperator != '\0' && !FNewNumber ? Format(Calculate()) : FText; }
            set
            {
                double V;
                if (!double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out V))
                    V = 0;
                FValue = V;
                FOperator = '\0';
                FNewNumber = true;
                Show(Format(V));
            }
        }

        /// <summary>
        /// G15 keeps up to fifteen significant digits, so 0.1 + 0.2 shows as 0.3 rather than with
        /// its long binary tail.
        /// </summary>
        internal static string Format(double V) => V.ToString("G15", System.Globalization.CultureInfo.CurrentCulture);

        internal double Number()
        {
            double V;
            return double.TryParse(FText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out V) ? V : 0;
        }

        internal double Calculate()
        {
            double V = Number();
            switch (FOperator)
            {
                case '+': return FValue + V;
                case '-': return FValue - V;
                case '*': return FValue * V;
                // Division by zero gives 0, not an infinite value.
                case '/': return V == 0 ? 0 : FValue / V;
                default: return V;
            }
        }

        internal void Show(string Text)
        {
            FText = Text;
            FDisplay.Text = Text;
        }

        /// <summary>
        /// One key or button: digits and the decimal point build the number, an operator or "="
        /// completes the pending one, C clears, backspace drops the last digit, the sign toggles.
        /// </summary>
        public void Press(char Key)
        {
            string Point = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (Key >= '0' && Key <= '9')
            {
                // A lone "0" is replaced, so typing 5 on "0" gives "5", not "05".
                Show(FNewNumber || FText == "0" ? Key.ToString() : FText + Key);
                FNewNumber = false;
            }
            else if (Key == '.' || Key == ',')
            {
                if (FNewNumber)
                    Show("0");
                // The culture's separator is added at most once, whichever of '.' or ',' was
                // pressed.
                if (!FText.Contains(Point))
                    Show(FText + Point);
                FNewNumber = false;
            }
            else if (Key == '+' || Key == '-' || Key == '*' || Key == '/' || Key == '=' || Key == '\r')
            {
                // After an operator with no new number typed, nothing is computed and only the
                // operator changes: "2 * +" followed by 3 and "=" gives 5, not 2 * 2 + 3.
                if (!FNewNumber || FOperator == '\0')
                {
                    FValue = Calculate();
                    Show(Format(FValue));
                }
                FOperator = Key == '=' || Key == '\r' ? '\0' : Key;
                FNewNumber = true;
            }
            else if (Key == 'C' || Key == 'c')
            {
                FValue = 0;
                FOperator = '\0';
                FNewNumber = true;
                Show("0");
            }
            else if (Key == '\b' && !FNewNumber)
                Show(FText.Length > 1 && FText != "-0" ? FText.Substring(0, FText.Length - 1).TrimEnd('-') : "0");
            else if (Key == '\u00B1' && FText != "0")
                Show(FText.StartsWith("-") ? FText.Substring(1) : "-" + FText);
            // Backspace can leave empty text, as "-5" trims to "" once its sign goes, so any empty
            // text falls back to "0".
            if (FText == "")
                Show("0");
        }

        protected internal override void KeyPress(ref char Key)
        {
            Press(Key);
            Key = '\0';
        }

        /// <summary>
        /// A popup window with a border, placed in screen coordinates below the editor.
        /// </summary>
        protected override void CreateParams(ref Borland.Vcl.Controls.TCreateParams Params)
        {
            base.CreateParams(ref Params);
            // Plain assignment replaces the inherited style rather than adding to it, so no
            // inherited style bits remain.
            Params.Style = Borland.Vcl.Windows.Unit.WS_POPUP | Borland.Vcl.Windows.Unit.WS_BORDER;
        }

        /// <summary>
        /// Draws the buttons where MouseUp finds them, each a raised edge with its caption in the
        /// middle; the "=" spans its two places.
        /// </summary>
        protected internal override void Paint()
        {
            base.Paint();
            int W = ClientWidth, H = ClientHeight - DisplayHeight;
            Canvas.Font = Font;
            for (int I = 0; I < Buttons.Length; I++)
                if (I == 0 || Buttons[I] != Buttons[I - 1])
                {
                    // A character repeated at the next place spans two columns; the loop's test
                    // skips its second copy, so "=" is drawn once.
                    int Span = I + 1 < Buttons.Length && Buttons[I + 1] == Buttons[I] ? 2 : 1;
                    // Integer maths: with W 132 and H 110, "=" at index 18 gets left 66, right
                    // 132, top 22 + 4 * 110 / 5 = 110 and bottom 132.
                    Borland.Vcl.Types.TRect R = new Borland.Vcl.Types.TRect(I % 4 * W / 4, DisplayHeight + I / 4 * H / 5, (I % 4 + Span) * W / 4, DisplayHeight + (I / 4 + 1) * H / 5);
                    string Caption = Buttons[I] == '\b' ? "\u2190" : Buttons[I].ToString();
                    Borland.Vcl.Windows.Unit.DrawEdge(Canvas.Handle, ref R, Consts.Edge_Raised, Consts.Bf_Rect);
                    Canvas.TextRect(R, (R.Left + R.Right - Canvas.TextWidth(Caption)) / 2, (R.Top + R.Bottom - Canvas.TextHeight(Caption)) / 2, Caption);
                }
            if (FGrid != null)
                FGrid.ListBorderFrame(this);
        }

        protected internal override void MouseUp(Borland.Vcl.Controls.TMouseButton Button, Borland.Vcl.Classes.TShiftState Shift, int X, int Y)
        {
            // Math.Max keeps a collapsed client area from dividing by zero. In a 132 by 132 client
            // area, X 100 and Y 120 give column 400 / 132 = 3 and row 490 / 110 = 4, index 19, the
            // second "=", so both halves press "=".
            int Col = X * 4 / Math.Max(1, ClientWidth), Row = (Y - DisplayHeight) * 5 / Math.Max(1, ClientHeight - DisplayHeight);
            // The Y test matters because C# division truncates toward zero: a click at Y 10 gives
            // row -60 / 110 = 0 and would otherwise press a top-row button.
            if (Button == Borland.Vcl.Controls.TMouseButton.mbLeft && Y >= DisplayHeight && Col >= 0 && Col < 4 && Row < 5)
                Press(Buttons[Row * 4 + Col]);
            base.MouseUp(Button, Shift, X, Y);
        }
    }
}
