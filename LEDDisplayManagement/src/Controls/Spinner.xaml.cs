/*
 * Provides a numeric up/down entry made of a text box and two repeat buttons, where the text box
 * holds the value being edited and the SpinnerValue dependency property holds the committed value.
 * Buttons, arrow keys and the mouse wheel call Increment or Decrement, which rewrite the text
 * within Minimum and Maximum and can wrap around. Typing is filtered per keystroke, and Validate
 * snaps bad or out-of-range text back to a limit or to the committed value. RaiseValueChanged
 * commits the text into SpinnerValue and raises ValueChanged only when the number differs. Key-up,
 * button release and wheel events reach it through a shared timer that is restarted on every
 * event, so a burst of events yields one notification.
 */
using LEDDisplayManagement.Helpers;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace LEDDisplayManagement.Controls
{
    public partial class Spinner : UserControl
    {
        /// <summary>
        /// Number of decimal places; Increment and Decrement round to it before comparing against
        /// the limits.
        /// </summary>
        private int _precision;
        /// <summary>
        /// Last committed and last typed numbers, filled by Spinner_Loaded and RaiseValueChanged so
        /// ValueChanged subscribers can read both.
        /// </summary>
        private double oldValue, newValue;
        /// <summary>
        /// Display format for ordinary values; the Precision setter extends it with decimal zeros,
        /// so Precision 2 gives "0.00" and 3.14159 shows as "3.14".
        /// </summary>
        private string _valueFormatter = "0";
        /// <summary>
        /// Pads to at least two digits when IsTwoDigitFormat is set, so 5 shows as "05".
        /// </summary>
        private string _twoDigitValueFormatter = "00";
        /// <summary>
        /// One shared timer delays ValueChanged; each restart pushes the notification further out.
        /// </summary>
        private readonly DispatcherTimer _eventNotificationDelayMilliSecondsTimer = new DispatcherTimer();

        /// <summary>
        /// Sets defaults and seeds the text with Minimum; limits and format flags set later in
        /// markup are applied again once the control is loaded.
        /// </summary>
        public Spinner()
        {
            InitializeComponent();
            Precision = 0;
            Steps = 1;
            if (IsTwoDigitFormat)
            {
                SpinnerText = Minimum.ToString(_twoDigitValueFormatter, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                SpinnerText = GetFormattedValue(Minimum.ToString(_valueFormatter, System.Globalization.CultureInfo.InvariantCulture));
            }
            // Limits and flags from markup are only final once loaded, so the text is checked
            // again there.
            Loaded += Spinner_Loaded;
            // Dragging the selected text out of the box is cancelled by NoDragCopy.
            DataObject.AddCopyingHandler(spinnerText, NoDragCopy);
        }

        /// <summary>
        /// Lifts text below Minimum up to it, re-pads two-digit values and records the starting
        /// number as both the old and new value.
        /// </summary>
        private void Spinner_Loaded(object sender, RoutedEventArgs e)
        {
            // If the text does not parse, number stays 0 and that is what OldValue and NewValue
            // receive below.
            if (double.TryParse((SpinnerText), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double number) && number < Minimum)
            {
                if (IsTwoDigitFormat)
                {
                    SpinnerText = Minimum.ToString(_twoDigitValueFormatter, System.Globalization.CultureInfo.InvariantCulture);
                    SpinnerValue = Minimum.ToString(_twoDigitValueFormatter, System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    SpinnerText = Minimum.ToString(_valueFormatter, System.Globalization.CultureInfo.InvariantCulture);
                    SpinnerValue = Minimum.ToString(_valueFormatter, System.Globalization.CultureInfo.InvariantCulture);
                }
                number = Minimum;
            }
            // Applies the padding to the committed value, which may have come from a binding after
            // construction.
            if (IsTwoDigitFormat)
            {
                SpinnerText = (double.Parse(SpinnerValue, System.Globalization.CultureInfo.InvariantCulture)).ToString(_twoDigitValueFormatter, System.Globalization.CultureInfo.InvariantCulture);
            }
            OldValue = number;
            NewValue = number;
        }

        /// <summary>
        /// Cancels only drag-and-drop copies; ordinary clipboard copying still goes through.
        /// </summary>
        private void NoDragCopy(object sender, DataObjectCopyingEventArgs e)
        {
            if (e.IsDragDrop)
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// Restarts the delay: each call cancels a pending notification and schedules a new one, so
        /// three quick arrow presses give one ValueChanged.
        /// </summary>
        private void startEventNotificationDelayMilliSecondsTimer(int interval)
        {
            _eventNotificationDelayMilliSecondsTimer.Stop();
            // Removing before adding keeps exactly one Tick handler however often this runs;
            // without it each call would add a handler and raise the event again.
            _eventNotificationDelayMilliSecondsTimer.Tick -= eventNotificationDelayMilliSecondsTimer_Tick;
            _eventNotificationDelayMilliSecondsTimer.Tick += eventNotificationDelayMilliSecondsTimer_Tick;
            _eventNotificationDelayMilliSecondsTimer.Interval = TimeSpan.FromMilliseconds(getNotificationDelay(interval));
            _eventNotificationDelayMilliSecondsTimer.Start();
        }

        /// <summary>
        /// Uses EventNotificationDelayMilliSeconds when it has been set; otherwise the given
        /// default interval.
        /// </summary>
        private int getNotificationDelay(int defaultInterval)
        {
            return DependencyPropertyHelper.GetValueSource(this, EventNotificationDelayMilliSecondsProperty).BaseValueSource == BaseValueSource.Default
                ? defaultInterval
                : EventNotificationDelayMilliSeconds;
        }

        /// <summary>
        /// Raises once, then stops so the timer does not fire again until restarted.
        /// </summary>
        private void eventNotificationDelayMilliSecondsTimer_Tick(object sender, EventArgs e)
        {
            RaiseValueChanged();
            _eventNotificationDelayMilliSecondsTimer.Stop();
        }

        #region Public Properties

        /// <summary>
        /// Allows datatype of Spinner value to double or int
        /// </summary>
        public bool IsInteger { get; set; }

        public double OldValue
        {
            get { return oldValue; }
            set { oldValue = value; }
        }

        public double NewValue
        {
            get { return newValue; }
            set { newValue = value; }
        }

        /// <summary>
        /// The setter rebuilds the formatter with that many decimals; Precision 0 leaves "0", which shows
        /// whole numbers.
        /// </summary>
        public int Precision
        {
            get { return _precision; }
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

        public bool IsSpinnerVisible
        {
            get { return (bool)GetValue(IsSpinnerVisibleProperty); }
            set { SetValue(IsSpinnerVisibleProperty, value); }
        }

        public double TextWidth
        {
            get { return (double)GetValue(TextWidthProperty); }
            set { SetValue(TextWidthProperty, value); }
        }

        public int SpinnerMaxLength
        {
            get { return (int)GetValue(SpinnerMaxLengthProperty); }
            set { SetValue(SpinnerMaxLengthProperty, value); }
        }

        public double Steps
        {
            get { return (double)GetValue(StepsProperty); }
            set { SetValue(StepsProperty, value); }
        }

        public bool IsIrregularStepAllowed
        {
            get { return (bool)GetValue(IsIrregularStepAllowedProperty); }
            set { SetValue(IsIrregularStepAllowedProperty, value); }
        }

        public bool IsBypassStepsCalculation
        {
            get { return (bool)GetValue(IsBypassStepsCalculationProperty); }
            set { SetValue(IsBypassStepsCalculationProperty, value); }
        }

        public bool Is24HourFormat
        {
            get { return (bool)GetValue(Is24HourFormatProperty); }
            set { SetValue(Is24HourFormatProperty, value); }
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

        /// <summary>
        /// Reads strip the ":00" suffix in 24-hour mode; writes clamp into Minimum..Maximum before
        /// storing, so with range 0..59 the string "75" is stored as "59".
        /// </summary>
        public string SpinnerValue
        {
            // Every set triggers SpinnerValueChangedCallback, which rewrites the visible text from
            // this value. A set keeps a binding on SpinnerValue (a one-way one too).
            get { return GetUnformattedValue((string)GetValue(SpinnerValueProperty)); }
            set
            {
                value = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture) < Minimum ? Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture) : value;
                value = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture) > Maximum ? Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture) : value;
                SetCurrentValue(SpinnerValueProperty, GetFormattedValue(value));
            }
        }

        /// <summary>
        /// Text box contents without any ":00" suffix; Increment, Decrement and Validate read and
        /// write through this.
        /// </summary>
        public string SpinnerText
        {
            get { return GetUnformattedValue(spinnerText.Text); }
            set { spinnerText.Text = GetFormattedValue(value); }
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

        public int EventNotificationDelayMilliSeconds
        {
            get { return (int)GetValue(EventNotificationDelayMilliSecondsProperty); }
            set { SetValue(EventNotificationDelayMilliSecondsProperty, value); }
        }

        #endregion Public Properties

        #region Events

        /// <summary>
        /// Only non-empty text that does not parse is checked while typing, so digits and an
        /// in-progress number are left alone until focus is lost or Return is pressed.
        /// </summary>
        private void OnTextChange(object sender, TextChangedEventArgs e)
        {
            if (!double.TryParse(SpinnerText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double number))
            {
                if (!string.IsNullOrEmpty(SpinnerText))
                {
                    Validate();
                }
            }
        }

        /// <summary>
        /// Swallows the space key for the whole control, since the text filter and the buttons have
        /// no use for it.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Runs for every change of SpinnerValue, whether from a binding or from RaiseValueChanged,
        /// and mirrors it into the text box.
        /// </summary>
        private static void SpinnerValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var spinner = d as Spinner;
            if (spinner is null)
            {
                return;
            }

            spinner.OnSpinnerValueChange();
        }

        public delegate void ValueChangedHandler(object sender, EventArgs e);

        public event ValueChangedHandler ValueChanged;

        /// <summary>
        /// Leaving the box validates the typed text first so only an in-range value is committed
        /// and announced.
        /// </summary>
        private void spinnerText_LostFocus(object sender, RoutedEventArgs e)
        {
            Validate();
            RaiseValueChanged();
        }

        /// <summary>
        /// Filters one typed character: integer mode accepts digits and '-', otherwise digits and
        /// '.'; anything else is marked handled and never reaches the box.
        /// </summary>
        private void spinnerText_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (IsInteger)
            {
                if (!Regex.IsMatch(e.Text, "^[-0-9]$"))
                {
                    e.Handled = true;
                }
            }
            else if (!Regex.IsMatch(e.Text, "^[.0-9]$"))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Blocks pasting, since pasted text would skip the per-character filter.
        /// </summary>
        private void spinnerText_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        private void RepeatButton_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                RaiseValueChanged();
            }
        }

        /// <summary>
        /// Releasing a repeat button schedules the notification 250 ms later, so holding the button
        /// only announces the final value.
        /// </summary>
        private void repeatButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            startEventNotificationDelayMilliSecondsTimer(250);
        }

        /// <summary>
        /// Reformats the committed value into the display using the current padding or precision
        /// format.
        /// </summary>
        private void OnSpinnerValueChange()
        {
            if (IsTwoDigitFormat)
            {
                SpinnerText = (double.Parse(SpinnerValue, System.Globalization.CultureInfo.InvariantCulture)).ToString(_twoDigitValueFormatter, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                SpinnerText = (double.Parse(SpinnerValue, System.Globalization.CultureInfo.InvariantCulture)).ToString(_valueFormatter, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        private void OnValueIncrease(object sender, RoutedEventArgs e)
        {
            Increment();
        }

        private void OnValueDecrease(object sender, RoutedEventArgs e)
        {
            Decrement();
        }

        #endregion Events

        #region Private Methods

        /// <summary>
        /// Steps the displayed number up without committing it; the commit comes later through
        /// RaiseValueChanged. Example: Steps 5, Maximum 12, text 10 gives 15, which is cut back to
        /// 12.
        /// </summary>
        private void Increment()
        {
            if (double.TryParse(SpinnerText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double number))
            {
                // Both sides are rounded to Precision, so with Precision 2 and Maximum 10 the text
                // 9.999 counts as already at the maximum.
                if (Math.Round(number, Precision) < Math.Round(Maximum, Precision))
                {
                    // The first step up from Minimum adds the integer in Tag instead of Steps;
                    // with Minimum 0 and Tag 3, 0 goes to 3.
                    if (number == Minimum && Tag != null && !string.IsNullOrEmpty(Tag.ToString()))
                    {
                        number += int.Parse(Tag.ToString());
                    }
                    else if (number == 3000)
                    {
                        number = 3200;
                    }
                    else if (number == 3200)
                    {
                        number = 3500;
                    }
                    else
                    {
                        number += Steps;
                    }

                    if (number > Maximum)
                    {
                        number = Maximum;
                    }

                    if (IsTwoDigitFormat)
                    {
                        SpinnerText = number.ToString(_twoDigitValueFormatter, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        SpinnerText = number.ToString(_valueFormatter, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else if (IsRoundRobin && (Math.Round(number, Precision) == Math.Round(Maximum, Precision)))
                {
                    number = Minimum;

                    if (IsTwoDigitFormat)
                    {
                        SpinnerText = number.ToString(_twoDigitValueFormatter, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        SpinnerText = number.ToString(_valueFormatter, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                // Keeps the caret after the last character once the text is rewritten.
                spinnerText.CaretIndex = SpinnerText.Length;
            }
        }

        /// <summary>
        /// Mirror of Increment downward: fixed jumps from 3500 and 3200, otherwise subtract Steps
        /// and clamp at Minimum, wrapping to Maximum when IsRoundRobin is set. Tag plays no part
        /// here.
        /// </summary>
        private void Decrement()
        {
            if (double.TryParse(SpinnerText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double number))
            {
                if (Math.Round(number, Precision) > Math.Round(Minimum, Precision))
                {
                    if (number == 3500)
                    {
                        number = 3200;
                    }
                    else if (number == 3200)
                    {
                        number = 3000;
                    }
                    else
                    {
                        number -= Steps;
                    }

                    if (number < Minimum)
                    {
                        number = Minimum;
                    }

                    if (IsTwoDigitFormat)
                    {
                        SpinnerText = number.ToString(_twoDigitValueFormatter, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        SpinnerText = number.ToString(_valueFormatter, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else if (IsRoundRobin && (Math.Round(number, Precision) == Math.Round(Minimum, Precision)))
                {
                    number = Maximum;

                    if (IsTwoDigitFormat)
                    {
                        SpinnerText = number.ToString(_twoDigitValueFormatter, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        SpinnerText = number.ToString(_valueFormatter, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                spinnerText.CaretIndex = SpinnerText.Length;
            }
        }

        /// <summary>
        /// Corrects the typed text without committing it: unparseable text reverts to the committed
        /// value, out-of-range text snaps to the nearest limit, and off-step text is handled by the
        /// step rules.
        /// </summary>
        private void Validate()
        {
            if (!double.TryParse(SpinnerText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double number))
            {
                // If minimum is negative & only a dash was entered
                // Do nothing. That is allowed.
                // This way we can key in numbers after a dash
                if (Minimum < 0 && SpinnerText.Equals("-"))
                {
                    return;
                }
                else
                {
                    // Any other unparseable text is replaced by the last committed value.
                    number = Convert.ToDouble(SpinnerValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                SpinnerText = number.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                // Tag shifts the origin for step alignment to Minimum + Tag.
                var tagValue = Tag != null && !string.IsNullOrWhiteSpace(Tag.ToString())
                                   ? int.Parse(Tag.ToString())
                                   : 0;

                // Text equal to Minimum is rewritten too, which also normalizes its form.
                if (number <= Minimum)
                {
                    SpinnerText = Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (number > Maximum)
                {
                    SpinnerText = Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    spinnerText.CaretIndex = SpinnerText.Length;
                }
                else if (!IsIrregularStepAllowed && (number != 3200) && ((((decimal)number - ((decimal)Minimum + tagValue)) % (decimal)Steps) != 0))
                {
                    // If irregular is not allowed & the steps are not matching then restore the last value
                    if (!IsBypassStepsCalculation)
                    {
                        // With IsBypassStepsCalculation set, the off-step number is kept and only
                        // rewritten in invariant form.
                        number = Convert.ToDouble(SpinnerValue, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    SpinnerText = number.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Commits the text only when it differs from SpinnerValue: the formatted number goes into
        /// SpinnerValue and is written back to the box, then ValueChanged fires. Equal values raise
        /// nothing.
        /// </summary>
        private void RaiseValueChanged()
        {
            if (!string.IsNullOrEmpty(SpinnerText))
            {
                try
                {
                    // SpinnerValue still holds the previous commit here, so it becomes OldValue
                    // before being overwritten below.
                    OldValue = Convert.ToDouble(SpinnerValue, System.Globalization.CultureInfo.InvariantCulture);
                    NewValue = Convert.ToDouble(SpinnerText, System.Globalization.CultureInfo.InvariantCulture);
                    if (OldValue != NewValue)
                    {
                        if (IsTwoDigitFormat)
                        {
                            SpinnerValue = NewValue.ToString(_twoDigitValueFormatter, System.Globalization.CultureInfo.InvariantCulture);
                            SpinnerText = (double.Parse(SpinnerValue, System.Globalization.CultureInfo.InvariantCulture)).ToString(_twoDigitValueFormatter, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            SpinnerValue = NewValue.ToString(_valueFormatter, System.Globalization.CultureInfo.InvariantCulture);
                            SpinnerText = (double.Parse(SpinnerValue, System.Globalization.CultureInfo.InvariantCulture)).ToString(_valueFormatter, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        if (ValueChanged != null)
                        {
                            ValueChanged(this, new EventArgs());
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                }
            }
        }

        /// <summary>
        /// Up and Down have already changed the text on key down; key up schedules the single
        /// delayed notification. Return validates on key down and commits here.
        /// </summary>
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up ||
                e.Key == Key.Down ||
                e.Key == Key.Return)
            {
                startEventNotificationDelayMilliSecondsTimer(250);
            }
        }

        /// <summary>
        /// Wired to the text box PreviewKeyDown, so arrows change the value before the text box
        /// handles the key.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    Increment();
                    break;

                case Key.Down:
                    Decrement();
                    break;

                case Key.Return:
                    Validate();
                    break;
            }
        }

        /// <summary>
        /// The wheel only acts while the text box has focus; otherwise the event passes on
        /// untouched.
        /// </summary>
        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((sender is TextBox) && spinnerText.IsFocused)
            {
                if (e.Delta > 0)
                {
                    Increment();
                }
                else if (e.Delta < 0)
                {
                    Decrement();
                }

                // Marking the event handled stops an enclosing scroll view from also scrolling;
                // the longer 500 ms delay covers a sequence of wheel notches.
                e.Handled = true;
                startEventNotificationDelayMilliSecondsTimer(500);
            }
        }

        /// <summary>
        /// In 24-hour mode "7" becomes "7:00"; otherwise the string is returned unchanged.
        /// </summary>
        private string GetFormattedValue(string value)
        {
            if (Is24HourFormat)
            {
                return value + ":00";
            }
            return value;
        }

        /// <summary>
        /// Inverse of GetFormattedValue: keeps the text before the first colon, so "7:00" gives
        /// "7".
        /// </summary>
        private string GetUnformattedValue(string value)
        {
            if (Is24HourFormat)
            {
                return (value.Split(':'))[0];
            }
            return value;
        }

        #endregion Private Methods

        #region DependancyProperties

        public static readonly DependencyProperty IsSpinnerVisibleProperty =
            DependencyProperty.Register("IsSpinnerVisible", typeof(bool), typeof(Spinner), new PropertyMetadata(true));

        public static readonly DependencyProperty TextWidthProperty =
            DependencyProperty.Register("TextWidth", typeof(double), typeof(Spinner), new PropertyMetadata(30d));

        public static readonly DependencyProperty SpinnerMaxLengthProperty =
            DependencyProperty.Register("SpinnerMaxLength", typeof(int), typeof(Spinner), new PropertyMetadata(10));

        public static readonly DependencyProperty StepsProperty =
            DependencyProperty.Register("Steps", typeof(double), typeof(Spinner), new PropertyMetadata(1.0));

        public static readonly DependencyProperty IsIrregularStepAllowedProperty =
            DependencyProperty.RegisterAttached("IsIrregularStepAllowed", typeof(bool), typeof(Spinner), new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsBypassStepsCalculationProperty =
            DependencyProperty.RegisterAttached("IsBypassStepsCalculation", typeof(bool), typeof(Spinner), new UIPropertyMetadata(false));

        public static readonly DependencyProperty Is24HourFormatProperty =
            DependencyProperty.RegisterAttached("Is24HourFormat", typeof(bool), typeof(Spinner), new UIPropertyMetadata(false));

        /// <summary>
        /// Maximum and Minimum both default to 0, so until one is set every step and validation
        /// keeps the value at 0.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(Spinner), new PropertyMetadata(0.0));

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(Spinner), new PropertyMetadata(0.0));

        /// <summary>
        /// Committed value, stored as a string with the display format applied; default "0".
        /// </summary>
        public static readonly DependencyProperty SpinnerValueProperty =
            DependencyProperty.Register("SpinnerValue", typeof(string), typeof(Spinner), new PropertyMetadata("0", new PropertyChangedCallback(SpinnerValueChangedCallback)));

        public static readonly DependencyProperty IsRoundRobinProperty =
            DependencyProperty.RegisterAttached("IsRoundRobin", typeof(bool), typeof(Spinner), new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsTwoDigitFormatProperty =
            DependencyProperty.RegisterAttached("IsTwoDigitFormat", typeof(bool), typeof(Spinner), new UIPropertyMetadata(false));

        public static readonly DependencyProperty EventNotificationDelayMilliSecondsProperty =
            DependencyProperty.Register("EventNotificationDelayMilliSeconds", typeof(int), typeof(Spinner), new PropertyMetadata(10));

        #endregion DependancyProperties
    }
}
