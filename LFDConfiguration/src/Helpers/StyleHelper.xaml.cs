/*
 * Gives the popups their shared window behaviour. StyleHelper backs a resource dictionary whose
 * CloseButtonStyle routes button clicks to CClose, which shuts the application down only when the
 * main window is the active window. BasePopupWindow is the base of every message box. Its
 * constructor applies a shared style, hooks key and mouse handlers, and centres the window once
 * Loaded reports its real size.
 */
namespace LEDDisplayManagement.Helpers
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Linq;

    #region StyleHelper

    public partial class StyleHelper : ResourceDictionary
    {
        /// <summary>
        /// Clicks made while another window is active, or while no window is active, do nothing.
        /// </summary>
        public void CClose(object sender, RoutedEventArgs e)
        {
            var win = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive);
            if (win != null && win == Application.Current.MainWindow)
            {
                Application.Current.Shutdown();
            }
        }
    }

    #endregion StyleHelper

    #region BasePopupWindow

    public abstract class BasePopupWindow : Window
    {
        private readonly MainWindow mainWindow;
        private const int TWO = 2;

        protected BasePopupWindow()
        {
            this.Style = FindResource("CustomPopupWindowStyle") as Style;
            mainWindow = Application.Current.MainWindow as MainWindow;
            Closing += this.BasePopupWindow_Closing;
            PreviewKeyDown += this.HandleEsc;
            MouseLeftButtonDown += this.OnLeftButtonDown;
			
			// ActualWidth and ActualHeight are zero until layout has run, so centring waits for
			// Loaded.
			Loaded += delegate
            {
                if (Owner != null)
                {
                    if (Owner.WindowState == WindowState.Maximized)
                    {
                        this.Left = SystemParameters.WorkArea.Left + (Owner.ActualWidth - this.ActualWidth) / TWO;
                        this.Top = SystemParameters.WorkArea.Top + (Owner.ActualHeight - this.ActualHeight) / TWO;
                    }
                    else
                    {
                        // Example: Owner.Left 100, Owner.Width 800 and popup ActualWidth 400 give
                        // Left = 100 + (800 - 400) / 2 = 300.
                        this.Left = Owner.Left + (Owner.Width - this.ActualWidth) / TWO;
                        this.Top = Owner.Top + (Owner.Height - this.ActualHeight) / TWO;
                    }
                }
                else
                {
                    // With no owner the popup centres in the work area: a work area 1920 wide
                    // starting at 0 and a popup 400 wide give Left = 0 + (1920 - 400) / 2 = 760.
                    this.Left = SystemParameters.WorkArea.Left + (SystemParameters.WorkArea.Width - this.ActualWidth) / TWO;
                    this.Top = SystemParameters.WorkArea.Top + (SystemParameters.WorkArea.Height - this.ActualHeight) / TWO;
                }
            };
		}

        private void BasePopupWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// With Alt held, WPF reports Key.System and puts the real key in SystemKey, which is why
        /// the Alt combinations test SystemKey.
        /// </summary>
        private void HandleEsc(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape || (Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.F4))
            {
                Close();
            }

            if (e.Key == System.Windows.Input.Key.F1)
            {
                if (mainWindow != null)
                {
                    e.Handled = true;
                }
            }

            if (Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.Space)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Dragging starts from any left-button press that child controls leave unhandled.
        /// </summary>
        void OnLeftButtonDown(object sender, System.Windows.Input.MouseEventArgs e)
        {
            DragMove();
        }
    }

    #endregion BasePopupWindow
}
