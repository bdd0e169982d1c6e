/*
 * A numeric text box that keeps its committed value in the string dependency property
 * InputBoxValue, while inputText shows what is being typed. PreviewTextInput filters keystrokes.
 * Every edit that parses to at least Minimum, and every loss of focus, runs Validate, which clamps
 * the text to Minimum..Maximum and snaps it down onto the Steps grid. RaiseValueChanged then
 * copies the text into InputBoxValue and raises ValueChanged only when the number differs. A
 * change to InputBoxValue from a binding flows the other way and reformats the text through the
 * property callback; Precision and IsTwoDigitFormat choose the format in both directions.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using LEDDisplayManagement.Helpers;
using System.Diagnostics.CodeAnalysis;

namespace LEDDisplayManagement.Controls
{
    /// <summary>
    /// Interaction logic for InputBox.xaml
    /// </summary>
    public partial class InputBox : UserControl
    {
        /// <summary>
        /// Raised after a committed change has been written to InputBoxValue, never for a value
        /// equal to the one already held.
        /// </summary>
        public delegate void ValueChangedHandler(object sender, EventArgs e);
        public event ValueChangedHandler ValueChanged;

        public static readonly DependencyProperty TextWidthProperty = DependencyProperty.Register(
            "TextWidth", typeof(double), typeof(InputBox), new PropertyMetadata((double)30));

        public static readonly DependencyProperty InputBoxMaxLengthProperty = DependencyProperty.Register(
            "InputBoxMaxLength", typeof(int), typeof(InputBox), new PropertyMetadata(10));

        public static readonly DependencyProperty StepsProperty = DependencyProperty.Register(
            "Steps", typeof(double), typeof(InputBox), new PropertyMetadata((double)1));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(double), typeof(InputBox), new PropertyMetadata((double)0));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double), typeof(InputBox), new PropertyMetadata((double)0));

        /// <summary>
        /// Default "0". The callback reformats the visible text on every change, so InputBoxValue
        /// must hold an invariant-culture number, since Double.Parse throws otherwise.
        /// </summary>
        public static readonly DependencyProperty InputBoxValueProperty = DependencyProperty.Register(
            "InputBoxValue", typeof(string), typeof(InputBox), new PropertyMetadata(("0"), new PropertyChangedCallback(InputBoxValueChangedCallback)));

        public static readonly DependencyProperty IsRoundRobinProperty = DependencyProperty.RegisterAttached(
            "IsRoundRobin", typeof(bool), typeof(InputBox), new UIPropertyMetadata(false));

        /// <summary>
        /// When true, values show at least two integer digits and no decimals, e.g. 5 becomes "05"
        /// and 7.6 becomes "08".
        /// </summary>
        public static readonly DependencyProperty IsTwoDigitFormatProperty = DependencyProperty.RegisterAttached(
            "IsTwoDigitFormat", typeof(bool), typeof(InputBox), new UIPropertyMetadata(false));

        string _valueFormatter = "0";
        string _twoDigitValueFormatter = "00";
        int _precision;
        double oldValue;

        /// <summary>
        /// A plain CLR property, so it cannot be bound; it only changes which characters
        /// PreviewTextInput lets through.
        /// </summary>
        public bool IsInteger { get; set; }

        /// <summary>
        /// OldValue and NewValue hold the before and after numbers of the last comparison in
        /// RaiseValueChanged, or the number read in Loaded.
        /// </summary>
        public double OldValue
        {
            get
            {
                return oldValue;
            }

            set
            {
                oldValue = value;
            }
        }

        double newValue;

        public double NewValue
        {
            get
            {
                return newValue;
            }

            set
            {
                newValue = value;
            }
        }

        public int Precision
        {
            get
            {
                return _precision;
            }
            set
            {
                // Rebuilds the format string: 0 gives "0" and 2 gives "0.00", so 3.14159 shows as
                // "3.14". A negative value is treated like 0.
                _precision = value;
                _valueFormatter = "0";
                if (value > 0)
                {
                    _valueFormatter += ".";
                    for (int index = 1; index <= value; index++)
                    {
                        _valueFormatter += "0";
                    }
                }
            }
        }

        public double TextWidth
        {
            get
            {
                return (double)this.GetValue(TextWidthProperty);
            }
            set
            {
                this.SetValue(TextWidthProperty, value);
            }
        }

        public int InputBoxMaxLength
        {
            get
            {
                return (int)this.GetValue(InputBoxMaxLengthProperty);
            }
            set
            {
                this.SetValue(InputBoxMaxLengthProperty, value);
            }
        }

        public double Steps
        {
            get
            {
                return (double)this.GetValue(StepsProperty);
            }
            set
            {
                this.SetValue(StepsProperty, value);
            }
        }

        public double Maximum
        {
            get
            {
                return (double)this.GetValue(MaximumProperty);
            }
            set
            {
                this.SetValue(MaximumProperty, value);
            }
        }

        public double Minimum
        {
            get
            {
                return (double)this.GetValue(MinimumProperty);
            }
            set
            {
                this.SetValue(MinimumProperty, value);
            }
        }

        public string InputBoxValue
        {
            get
            {
                return (string)this.GetValue(InputBoxValueProperty);
            }
            set
            {
                this.SetValue(InputBoxValueProperty, value);
            }
        }

        public bool IsRoundRobin
        {
            get
            {
                return (bool)this.GetValue(IsRoundRobinProperty);
            }
            set
            {
                this.SetValue(IsRoundRobinProperty, value);
            }
        }

        public bool IsTwoDigitFormat
        {
            get
            {
                return (bool)GetValue(IsTwoDigitFormatProperty);
            }
            set
            {
                SetValue(IsTwoDigitFormatProperty, value);
            }
        }

        public InputBox()
        {
            this.InitializeComponent();
            this.Precision = 0;
            this.Steps = 1;
            // The first text is Minimum in the current format, e.g. "0" or "00" with the default
            // Minimum of 0.
            if (this.IsTwoDigitFormat)
            {
                this.inputText.Text = this.Minimum.ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
            }
            else
            {
                this.inputText.Text = this.Minimum.ToString(_valueFormatter, CultureInfo.InvariantCulture);
            }
            this.Loaded += new RoutedEventHandler(InputBox_Loaded);
            DataObject.AddCopyingHandler(inputText, NoDragCopy);
           
        }

        void InputBox_Loaded(object sender, RoutedEventArgs e)
        {
            double tempVal;
            // Text that parses and lies below Minimum raises both the text and InputBoxValue to
            // Minimum; text that does not parse is left unchanged.
            if (double.TryParse(this.inputText.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out tempVal) && tempVal < this.Minimum)
            {
                if (this.IsTwoDigitFormat)
                {
                    this.inputText.Text = this.Minimum.ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
                    this.InputBoxValue = this.Minimum.ToString(_twoDigitValueFormatter,CultureInfo.InvariantCulture);
                }
                else
                {
                    this.inputText.Text = this.Minimum.ToString(_valueFormatter, CultureInfo.InvariantCulture);
                    this.InputBoxValue = this.Minimum.ToString(_valueFormatter, CultureInfo.InvariantCulture);
                }
            }
            // Two-digit mode reformats from InputBoxValue, which already holds Minimum if the
            // clamp above ran.
            if (this.IsTwoDigitFormat)
            {
                this.inputText.Text = Double.Parse(this.InputBoxValue, CultureInfo.InvariantCulture).ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
            }
            // tempVal is the number parsed at the top, before any clamp, or 0 if the text did not
            // parse.
            OldValue = tempVal;
            NewValue = tempVal;

        }

        /// <summary>
        /// Cancels only copies made by dragging selected text out of the box; keyboard and menu
        /// copies still go through.
        /// </summary>
        private void NoDragCopy(object sender, DataObjectCopyingEventArgs e)
        {
            if (e.IsDragDrop)
            {
                e.CancelCommand();
            }
        }

        static void InputBoxValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var inputBox = d as InputBox;
            if (inputBox == null)
            {
                return;
            }
            inputBox.OnInputBoxValueChange();
        }

        private void inputText_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

            // e.Text is checked as a single character. Integer mode allows digits and '-', the
            // other mode digits and '.', so a minus sign cannot be typed in decimal mode, and a
            // composition of several characters is rejected as a whole. Repeated signs or points
            // are not stopped here; text that then fails to parse is handled by Validate.
            if (this.IsInteger)
            {
                if (!new Regex(@"^[-0-9]$").IsMatch(e.Text))
                {
                    e.Handled = true;
                }
            }
            else
            {
                if (!new Regex(@"^[.0-9]$").IsMatch(e.Text))
                {
                    e.Handled = true;
                }
            }

        }

        void OnInputBoxValueChange()
        {
            // Setting Text fires TextChanged. When the value is in range and on a step,
            // RaiseValueChanged finds it equal to InputBoxValue and raises no event.
            if (this.IsTwoDigitFormat)
            {
                this.inputText.Text = Double.Parse(this.InputBoxValue, CultureInfo.InvariantCulture).ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
            }
            else
            {
                this.inputText.Text = Double.Parse(this.InputBoxValue, CultureInfo.InvariantCulture).ToString(_valueFormatter, CultureInfo.InvariantCulture);
            }

        }

        void Validate()
        {
            double val = 0;
            // Empty or unparsable text leaves val at 0 and takes the same branch as an
            // out-of-range value.
            if (string.IsNullOrEmpty(this.inputText.Text) || !double.TryParse(this.inputText.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out val) || val < this.Minimum || val > this.Maximum)
            {

                // With Minimum 10 and Maximum 50, "7" becomes "10" and "80" becomes "50"; a failed
                // parse (val 0) also gives Minimum when Minimum is 0 or more. Clamped text uses
                // default number formatting, not the Precision format.
                if (val <= this.Minimum)
                {
                    this.inputText.Text = this.Minimum.ToString(CultureInfo.InvariantCulture);
                }
                else if (val > this.Maximum)
                {
                    this.inputText.Text = this.Maximum.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    // Reached only when parsing failed and 0 lies above Minimum and within Maximum
                    // (e.g. Minimum -5), so the box shows "0".
                    this.inputText.Text = val.ToString(CultureInfo.InvariantCulture);
                }
            }
            else
            {
                // Snaps down onto the grid Minimum + k*Steps; a Steps of 0 skips this. Decimal
                // arithmetic keeps steps such as 0.1 exact, where double's % would leave a tiny
                // remainder. E.g. Minimum 0, Steps 5, text "12": 12 % 5 = 2, so the text becomes
                // "10".
                if (this.Steps != 0 && ((decimal)val - (decimal)this.Minimum) % (decimal)this.Steps != 0)
                {
                    // Move the value down to match the closest step available
                    val -= (double)(((decimal)val - (decimal)this.Minimum) % (decimal)this.Steps);
                    this.inputText.Text = val.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        private void RaiseValueChanged()
        {
            if (!string.IsNullOrEmpty(this.inputText.Text))
            {
                try
                {
                    this.OldValue = Convert.ToDouble(this.InputBoxValue, CultureInfo.InvariantCulture);
                    this.NewValue = Convert.ToDouble(this.inputText.Text, CultureInfo.InvariantCulture);
                    if (this.OldValue != newValue)
                    {
                        if (this.IsTwoDigitFormat)
                        {
                            // Writing InputBoxValue fires its change callback, which already
                            // rewrites the text; the next line sets the same formatted string
                            // again.
                            this.InputBoxValue = newValue.ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
                            this.inputText.Text = Double.Parse(this.InputBoxValue, CultureInfo.InvariantCulture).ToString(_twoDigitValueFormatter, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            this.InputBoxValue = newValue.ToString(_valueFormatter, CultureInfo.InvariantCulture);
                            this.inputText.Text = Double.Parse(this.InputBoxValue, CultureInfo.InvariantCulture).ToString(_valueFormatter, CultureInfo.InvariantCulture);
                        }
                        if (ValueChanged != null)
                        {
                            ValueChanged(this, new EventArgs());
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failed conversion is logged and swallowed, so no event is raised and
                    // InputBoxValue keeps its old value.
                    Logger.Log(ex);
                }
            }
            
        }

        private void inputText_LostFocus(object sender, RoutedEventArgs e)
        {
            // Validate must correct the text before RaiseValueChanged commits it.
            Validate();
            RaiseValueChanged();
        }

        private void inputText_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        private void inputText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text that is empty, not yet a number or still below Minimum is left for LostFocus
            // to validate, so a value can be typed digit by digit.
            if (double.TryParse(this.inputText.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double val) && val >= this.Minimum)
            {
                Validate();
                RaiseValueChanged();
            }
        }
    }
}
