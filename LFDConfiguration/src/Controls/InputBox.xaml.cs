/*
 * Numeric entry control around the inputText box. Keystrokes are filtered by IsInteger, and on
 * focus loss the text is clamped to Minimum..Maximum, snapped to the Steps grid, then committed
 * into the InputBoxValue string, raising ValueChanged only when the number differs. InputBoxValue
 * is the committed value and the text is the working copy; setting InputBoxValue from outside, for
 * example by binding, reformats the text through the property-changed callback. Increment and
 * Decrement move the text by Steps, wrapping at the bounds when IsRoundRobin is set, and leave
 * committing to focus loss.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Globalization;
using System.ComponentModel;

namespace LEDDisplayManagement.Controls
{
    /// <summary>
    /// Interaction logic for InputBox.xaml
    /// </summary>
    public partial class InputBox : UserControl
    {
        public delegate void ValueChangedHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised only by RaiseValueChanged after InputBoxValue has been updated, so handlers see
        /// the new committed value and can compare OldValue with NewValue.
        /// </summary>
        public event ValueChangedHandler ValueChanged;

        public static readonly DependencyProperty TextWidthProperty =
            DependencyProperty.Register("TextWidth", typeof(double),
            typeof(InputBox), new PropertyMetadata(30d));

        public static readonly DependencyProperty InputBoxMaxLengthProperty =
            DependencyProperty.Register("InputBoxMaxLength", typeof(int),
            typeof(InputBox), new PropertyMetadata(10));

        /// <summary>
        /// Grid spacing for Validate, which snaps values down onto Minimum + k * Steps, and the
        /// amount Increment and Decrement move by.
        /// </summary>
        public static readonly DependencyProperty StepsProperty =
            DependencyProperty.Register("Steps", typeof(double),
            typeof(InputBox), new PropertyMetadata(1d));

        /// <summary>
        /// Minimum and Maximum both default to 0, so until they are set Validate turns every entry
        /// into 0.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double),
            typeof(InputBox), new PropertyMetadata(0d));

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double),
            typeof(InputBox), new PropertyMetadata(0d));

        /// <summary>
        /// Committed value as an invariant-culture number string; it must parse, since
        /// OnInputBoxValueChange uses Double.Parse on it.
        /// </summary>
        public static readonly DependencyProperty InputBoxValueProperty =
            DependencyProperty.Register("InputBoxValue", typeof(string),
            typeof(InputBox), new PropertyMetadata("0", InputBoxValueChangedCallback)
        );

        public static readonly DependencyProperty IsRoundRobinProperty = DependencyProperty.RegisterAttached(
            "IsRoundRobin", typeof(bool), typeof(InputBox), new UIPropertyMetadata(false));

        /// <summary>
        /// When set, the "00" pattern replaces the Precision pattern, so 5 shows as "05" and
        /// decimals are rounded away.
        /// </summary>
        public static readonly DependencyProperty IsTwoDigitFormatProperty = DependencyProperty.RegisterAttached(
            "IsTwoDigitFormat", typeof(bool), typeof(InputBox), new UIPropertyMetadata(false));

        /// <summary>
        /// OldValue and NewValue are set together on Loaded and on each commit attempt in
        /// RaiseValueChanged; they hold numbers, not formatted strings.
        /// </summary>
        public double OldValue
        {
            get { return this.oldValue; }
            set { this.oldValue = value; }
        }

        private double oldValue = 0;

        public double NewValue
        {
            get { return this.newValue; }
            set { this.newValue = value; }
        }

        private double newValue = 0;

        private string _valueFormatter = "0";
        private string _twoDigitValueFormatter = "00";

        public InputBox()
        {
            InitializeComponent();
            Precision = 0;
            Steps = 1;
            // Properties set in markup are applied after the constructor, so here Minimum and
            // IsTwoDigitFormat still hold their defaults and the text starts as "0";
            // InputBox_Loaded corrects it once real values are in place.
            if (this.IsTwoDigitFormat)
            {
                inputText.Text = Minimum.ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
            }
            else
            {
                inputText.Text = Minimum.ToString(_valueFormatter, CultureInfo.InvariantCulture);
            }

            this.Loaded += InputBox_Loaded;

            // Only drag-and-drop copies out of the box are cancelled; ordinary clipboard copy
            // still works.
            DataObject.AddCopyingHandler(inputText, NoDragCopy);
        }

        private void NoDragCopy(object sender, DataObjectCopyingEventArgs e)
        {
            if (e.IsDragDrop)
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// Runs after markup values are applied. Text below Minimum is raised to Minimum in both
        /// the box and InputBoxValue, e.g. Minimum 1 and text "0" give "1"; in two-digit mode the
        /// text is then rebuilt from InputBoxValue.
        /// </summary>
        private void InputBox_Loaded(object sender, RoutedEventArgs e)
        {
            double value;
            if ((Double.TryParse(inputText.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value)) && (value < Minimum))
            {
                if (this.IsTwoDigitFormat)
                {
                    inputText.Text = Minimum.ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
                    this.InputBoxValue = Minimum.ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
                }
                else
                {
                    inputText.Text = Minimum.ToString(_valueFormatter, CultureInfo.InvariantCulture);
                    this.InputBoxValue = Minimum.ToString(this._valueFormatter, CultureInfo.InvariantCulture);
                }
            }

            if (this.IsTwoDigitFormat)
            {
                inputText.Text = Double.Parse(this.InputBoxValue, CultureInfo.InvariantCulture).ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
            }

            // value is the text as parsed before any clamping, or 0 when parsing failed, so
            // OldValue and NewValue start from that number.
            this.OldValue = value;
            this.NewValue = value;
        }

        public bool IsInteger { get; set; }

        /// <summary>
        /// Besides shaping _valueFormatter, this is the number of decimals Increment and Decrement
        /// round to when comparing against the bounds.
        /// </summary>
        public int Precision
        {
            get
            {
                return _precision;
            }
            // e.g. a value of 2 turns the format into "0.00"; 0 or a negative value gives "0".
            set
            {
                _precision = value;
                _valueFormatter = "0";
                if (value > 0)
                {
                    _valueFormatter += ".";
                    for (int i = 1; i <= value; i++)
                    {
                        _valueFormatter += "0";
                    }
                }
            }
        }
        private int _precision;

        public double TextWidth
        {
            get { return (double)GetValue(TextWidthProperty); }
            set
            {
                SetValue(TextWidthProperty, value);
            }
        }

        public int InputBoxMaxLength
        {
            get { return (int)GetValue(InputBoxMaxLengthProperty); }
            set { SetValue(InputBoxMaxLengthProperty, value); }
        }

        public double Steps
        {
            get { return (double)GetValue(StepsProperty); }
            set { SetValue(StepsProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public string InputBoxValue
        {
            get { return (string)GetValue(InputBoxValueProperty); }
            set { SetValue(InputBoxValueProperty, value); }
        }

        public bool IsRoundRobin
        {
            get { return (bool)GetValue(IsRoundRobinProperty); }
            set { SetValue(IsRoundRobinProperty, value); }
        }

        public bool IsTwoDigitFormat
        {
            get { return (bool)GetValue(IsTwoDigitFormatProperty); }
            set { SetValue(IsTwoDigitFormatProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the stored string actually changes, including changes made
        /// inside this control by Loaded and RaiseValueChanged.
        /// </summary>
        private static void InputBoxValueChangedCallback(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            InputBox ic = d as InputBox;
            if (ic == null)
                return;
            ic.OnInputBoxValueChange();
        }

        /// <summary>
        /// Reformats the committed string for display, e.g. Precision 2 and "3.5" give "3.50"; a
        /// non-numeric InputBoxValue makes Double.Parse throw.
        /// </summary>
        private void OnInputBoxValueChange()
        {
            if (this.IsTwoDigitFormat)
            {
                inputText.Text = Double.Parse(this.InputBoxValue, CultureInfo.InvariantCulture).ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
            }
            else
            {
                inputText.Text = Double.Parse(this.InputBoxValue, CultureInfo.InvariantCulture).ToString(_valueFormatter, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Commits the text: both the committed string and the text are converted to numbers, and
        /// only if they differ is the reformatted text stored in InputBoxValue and ValueChanged
        /// raised.
        /// </summary>
        private void RaiseValueChanged()
        {
            if (!String.IsNullOrEmpty(inputText.Text))
            {
                try
                {
                    this.OldValue = Convert.ToDouble(this.InputBoxValue, CultureInfo.InvariantCulture);
                    this.NewValue = Convert.ToDouble(inputText.Text, CultureInfo.InvariantCulture);

                    if (this.OldValue != this.NewValue)
                    {
                        if (this.IsTwoDigitFormat)
                        {
                            this.InputBoxValue = this.NewValue.ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
                            // Setting InputBoxValue reformats the text through the callback only
                            // when the string changed; this line covers the case where the new
                            // formatted string equals the old one.
                            inputText.Text = Double.Parse(this.InputBoxValue, CultureInfo.InvariantCulture).ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            this.InputBoxValue = this.NewValue.ToString(_valueFormatter, CultureInfo.InvariantCulture);
                            inputText.Text = Double.Parse(this.InputBoxValue, CultureInfo.InvariantCulture).ToString(_valueFormatter, CultureInfo.InvariantCulture);
                        }

                        if (ValueChanged != null)
                        {
                            ValueChanged(this, new EventArgs());
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Clamps the text into Minimum..Maximum and snaps in-range values onto the Steps grid; the
        /// fallbacks write plain invariant numbers, which RaiseValueChanged reformats on commit.
        /// </summary>
        private void Validate()
        {
            double value = 0d;

            if (!String.IsNullOrEmpty(inputText.Text) && Double.TryParse(inputText.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value) && value >= Minimum && value <= Maximum)
            {
                // A Steps of 0 leaves the value as it is.
                if (Steps != 0d && ((decimal)value - (decimal)Minimum) % (decimal)Steps != 0)
                {
                    // Decimal keeps the remainder exact: with Minimum 0 and Steps 0.1, 0.3 leaves
                    // remainder 0 in decimal, while the double remainder is about 0.1. E.g.
                    // Minimum 0, Steps 5 and text 12 give 10; snapping goes downward and never
                    // below Minimum.
                    value -= (double)(((decimal)value - (decimal)Minimum) % (decimal)Steps);
                    inputText.Text = value.ToString(CultureInfo.InvariantCulture);
                }
            }
            else if (value <= Minimum)
            {
                // Also reached for empty or unparsable text, since TryParse then leaves value at
                // 0; e.g. Minimum 1, Maximum 10 and text "0" or "abc" both give "1".
                inputText.Text = Minimum.ToString(CultureInfo.InvariantCulture);
            }
            else if (value > Maximum)
            {
                // A value above Maximum lands here, e.g. 15 with Maximum 10 gives "10"; so does
                // failed parsing when Maximum is negative.
                inputText.Text = Maximum.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // Reached only when parsing failed and Minimum < 0 <= Maximum, so the text becomes
                // "0".
                inputText.Text = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Adds Steps when the value, rounded to Precision, is below Maximum; at Maximum with
        /// IsRoundRobin set it wraps to Minimum. Unparsable text is left alone.
        /// </summary>
        private void Increment()
        {
            double value = 0d;

            if (Double.TryParse(inputText.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
            {
                if (Math.Round(value, Precision) < Math.Round(Maximum, Precision))
                {
                    // The sum is not clamped: with Maximum 10 and Steps 3, 9 becomes 12, and
                    // Validate on focus loss pulls it back to 10.
                    value += Steps;
                    if (this.IsTwoDigitFormat)
                    {
                        inputText.Text = value.ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        inputText.Text = value.ToString(_valueFormatter, CultureInfo.InvariantCulture);
                    }
                }
                else if (IsRoundRobin && Math.Round(value, Precision) == Math.Round(Maximum, Precision))
                {
                    value = Minimum;
                    if (this.IsTwoDigitFormat)
                    {
                        inputText.Text = value.ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        inputText.Text = value.ToString(_valueFormatter, CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of Increment: subtracts Steps above Minimum and wraps to Maximum at Minimum under
        /// IsRoundRobin.
        /// </summary>
        private void Decrement()
        {
            double value = 0d;

            if (Double.TryParse(inputText.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
            {
                if (Math.Round(value, Precision) > Math.Round(Minimum, Precision))
                {
                    value -= Steps;
                    if (this.IsTwoDigitFormat)
                    {
                        inputText.Text = value.ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        inputText.Text = value.ToString(_valueFormatter, CultureInfo.InvariantCulture);
                    }
                }
                else if (IsRoundRobin && Math.Round(value, Precision) == Math.Round(Minimum, Precision))
                {
                    value = Maximum;
                    if (this.IsTwoDigitFormat)
                    {
                        inputText.Text = value.ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        inputText.Text = value.ToString(_valueFormatter, CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        private void inputText_LostFocus(object sender, RoutedEventArgs e)
        {
            // Validate runs first so RaiseValueChanged commits a value already clamped and
            // snapped.
            Validate();
            RaiseValueChanged();
        }

        /// <summary>
        /// Each text input is matched as a single character and rejected by setting Handled.
        /// Integer mode admits digits and '-', and decimal mode admits digits and '.', so a
        /// negative decimal cannot be typed. Neither position nor count is checked, so text such as
        /// "1-2" can appear; Validate then treats it as unparsable.
        /// </summary>
        private void inputText_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (IsInteger)
            {
                if (!Regex.IsMatch(e.Text, "^[-0-9]$"))
                {
                    e.Handled = true;
                }
            }
            else
            {
                if (!Regex.IsMatch(e.Text, "^[.0-9]$"))
                {
                    e.Handled = true;
                }
            }
        }
    }
}
