/*
 * PIN entry: a PasswordBox (tbPIN) kept in step with the PIN of the Helpers.PINHelper given as
 * DataContext, both ways, since a PasswordBox cannot be data-bound.
 */
using LEDDisplayManagement.Helpers;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace LEDDisplayManagement.Controls
{
    /// <summary>
    /// Interaction logic for PINControl.xaml
    /// </summary>
    public partial class PINControl : UserControl
    {
        public PINControl()
        {
            InitializeComponent();
            DataContextChanged += PINControl_DataContextChanged;
        }

        private void PINControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is PINHelper oldHelper)
            {
                oldHelper.PropertyChanged -= PINHelper_PropertyChanged;
            }
            if (e.NewValue is PINHelper newHelper)
            {
                newHelper.PropertyChanged += PINHelper_PropertyChanged;
                tbPIN.Password = newHelper.PIN;
            }
        }

        private void PINHelper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string pin = (sender as PINHelper).PIN;
            Dispatcher.Invoke(() =>
            {
                if (tbPIN.Password != pin)
                {
                    tbPIN.Password = pin;
                }
            });
        }

        private void tbPIN_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is PINHelper helper && helper.PIN != tbPIN.Password)
            {
                helper.PIN = tbPIN.Password;
            }
        }
    }
}
