/*
 * Base for popup windows that applies the shared popup style and hides the window from the
 * taskbar. It makes the application's main window the owner when that window is a MainWindow.
 * Escape or Alt+F4 closes the popup, F1 opens help, and Alt+Space is swallowed. The window can be
 * dragged by pressing the left mouse button within its top 57 units.
 */
using System.Windows;
using System.Windows.Input;

namespace LEDDisplayManagement.Helpers
{
    /// <summary>
    /// Base class for all popup windows
    /// </summary>
    public abstract class BasePopupWindow : Window
    {
        private const int TWO = 2;
        private readonly MainWindow mainWindow;

        protected BasePopupWindow()
        {
            // FindResource throws if the key is not found; "as" yields null if the resource is not
            // a Style.
            this.Style = this.FindResource("CustomPopupWindowStyle") as Style;
            ShowInTaskbar = false;

            //By default make the main window parent of every popup
            mainWindow = Application.Current.MainWindow as MainWindow;
            if (mainWindow != null && Owner == null)
            {
                Owner = mainWindow;
            }

            Closing += BasePopupWindow_Closing;
            PreviewKeyDown += HandleEsc;
            MouseLeftButtonDown += OnLeftButtonDown;
        }

        private void BasePopupWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            // Alt+F4 arrives as Key.System with the real key in SystemKey, which is why SystemKey
            // is compared here.
            if (e.Key == Key.Escape || (Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.F4))
            {
                Close();
            }
            // Help opens only when a MainWindow existed at construction, and the key is marked
            // handled so nothing else acts on this F1 press.
            if (e.Key == Key.F1 && mainWindow != null)
            {
                MainWindow.OpenHelpFile();
                e.Handled = true;
            }
            // Disable system menu. Alt+Space
            if (Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.Space)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// DragMove needs the left button to be held down, which is true while this handler runs.
        /// </summary>
        private void OnLeftButtonDown(object sender, MouseEventArgs e)
        {
            // Begin dragging the window
            if (e.GetPosition(this).Y <= 57)    // Height of custom title bar in CustomPopupWindowStyle
                DragMove();
        }
    }
}
