/*
 * Lets the user scroll the license text by dragging with the left mouse button. A press records
 * the pointer position and the current vertical offset. Each later move scrolls by the distance
 * from that starting point, and releasing the button or leaving the viewer ends the drag.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using LEDDisplayManagement.Helpers;


namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for LicensePopup.xaml
    /// </summary>
    public partial class LicensePopup : BasePopupWindow
    {
        /// <summary>
        /// Offset captured at press time; each move scrolls relative to it rather than to the
        /// current offset.
        /// </summary>
        private double vOffset = 1;
        private bool mouseLeftButtonDown;
        private Point mouseLeftButtonDownPoint;

        public LicensePopup()
        {
            InitializeComponent();
        }

        private void scrollViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseLeftButtonDownPoint = e.GetPosition(scrollViewer);
            vOffset = scrollViewer.VerticalOffset;
            mouseLeftButtonDown = true;
        }

        private void scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Drags that start on the scrollbar thumb are left to the scrollbar itself.
            if (mouseLeftButtonDown && !(e.OriginalSource is Thumb))
            {
                if ((mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y) != 0)
                    scrollViewer.ScrollToVerticalOffset(vOffset + (mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y));
            }
        }

        private void scrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mouseLeftButtonDown = false;
        }

        void scrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            // Also ends the drag on leaving, so a button released outside the viewer does not
            // leave dragging active.
            mouseLeftButtonDown = false;
        }
    }
}
