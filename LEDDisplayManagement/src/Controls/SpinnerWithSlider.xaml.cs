/*
 * A Slider and a Spinner sharing one value, ControlValue. Moving the slider or committing the
 * spinner updates ControlValue and raises OnValueChanged once (a slider drag raises it when the
 * drag ends); setting ControlValue from code or a binding moves both parts without raising it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LEDDisplayManagement.Controls
{
    /// <summary>
    /// Interaction logic for SpinnerWithSlider.xaml
    /// </summary>
    public partial class SpinnerWithSlider : UserControl
    {
        /// <summary>
        /// True between DragStarted and DragCompleted. While it is set, slider moves update
        /// ControlValue without raising OnValueChanged, so a drag reports once, when it ends.
        /// </summary>
        private bool isDragging;

        public SpinnerWithSlider()
        {
            InitializeComponent();
        }

        public event Spinner.ValueChangedHandler OnValueChanged;

        /// <summary>
        /// Binds two-way by default, so slider and spinner changes are written back to the binding
        /// source. The callback pushes every new value into both child controls.
        /// </summary>
        public static readonly DependencyProperty ControlValueProperty =
            DependencyProperty.Register("ControlValue", typeof(double), typeof(SpinnerWithSlider),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ControlValueChangedCallback));

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(SpinnerWithSlider), new PropertyMetadata(0.0));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(SpinnerWithSlider), new PropertyMetadata(100.0));

        public double ControlValue
        {
            get { return (double)GetValue(ControlValueProperty); }
            set { SetValue(ControlValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// WPF runs this only when the value actually changes. Setting slider.Value fires
        /// slider_ValueChanged, which finds the two values equal and does nothing, so a value set
        /// from code raises no event.
        /// </summary>
        private static void ControlValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (SpinnerWithSlider)d;
            control.slider.Value = control.ControlValue;
            control.spinner.SpinnerValue = control.ControlValue.ToString(CultureInfo.InvariantCulture);
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The equality check breaks the loop with ControlValueChangedCallback, which sets
            // slider.Value back to the same number.
            if (slider.Value != ControlValue)
            {
                ControlValue = slider.Value;
                if (!isDragging)
                {
                    OnValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private void slider_DragStarted(object sender, DragStartedEventArgs e)
        {
            isDragging = true;
        }

        private void slider_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            isDragging = false;
            // Raised even when the drag ends where it started.
            OnValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void spinner_ValueChanged(object sender, EventArgs e)
        {
            // SpinnerValue is parsed in the invariant culture, the format
            // ControlValueChangedCallback writes, and Double.Parse throws on any other text.
            // Setting ControlValue also writes the value back into the spinner through the
            // callback.
            ControlValue = double.Parse(spinner.SpinnerValue, CultureInfo.InvariantCulture);
            OnValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
