/*
 * Shows calibration import/export options, bound to a view model that the caller passes in, and
 * reports whether the user confirmed. Checkbox changes ask the view model to refresh its UI. OK
 * sets DialogResult to true, so ShowImportExportCalibSettingsDialog returns true, and any other
 * way of closing returns false. Pressing, moving and releasing the mouse on the scroll viewer
 * drags its content vertically.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for ImportExportCalibSettings.xaml
    /// </summary>
    public partial class ImportExportCalibSettings : BasePopupWindow
    {
        public ImportExportCalibSettings(ImportExportCalibSettingsVM importExportCalibSettingsVM)
        {
            InitializeComponent();
            this.DataContext = importExportCalibSettingsVM;
        }

        private void cb_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ImportExportCalibSettingsVM).UpdateUI();
        }

        private void button_OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        public bool ShowImportExportCalibSettingsDialog()
        {
            if (this.ShowDialog() == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Drag state: set on press, read on move, and cleared on release or when the mouse leaves.
        /// vOffset holds the scroll offset captured at the press.
        /// </summary>
        bool mouseLeftButtonDown = false;
        Point mouseLeftButtonDownPoint;
        double vOffset = 1;

        private void scrollViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseLeftButtonDownPoint = e.GetPosition(scrollViewer);
            vOffset = scrollViewer.VerticalOffset;
            mouseLeftButtonDown = true;
        }

        private void scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (mouseLeftButtonDown && !(e.OriginalSource is Thumb))
            {
                if ((mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y) != 0)
                {
                    // The offset grows by how far the pointer has moved up since the press. For
                    // example, a press at Y 200 with offset 50, then a move to Y 150, scrolls to
                    // 100. Moves over a Thumb are skipped so the scroll bar's own drag is not
                    // applied twice.
                    scrollViewer.ScrollToVerticalOffset(vOffset + (mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y));
                }
            }
        }

        private void scrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mouseLeftButtonDown = false;
        }

        private void scrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            mouseLeftButtonDown = false;
        }
    }
}
