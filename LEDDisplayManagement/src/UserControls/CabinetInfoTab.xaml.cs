/*
 * Lets the user drag the scrollViewer's content vertically with the left mouse button. A press
 * stores the pointer position and the current offset, each move scrolls by the distance from that
 * point, and a release or leaving the viewer ends the drag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for CabinetInfoTab.xaml
    /// </summary>
    public partial class CabinetInfoTab : UserControl
    {
        public CabinetInfoTab()
        {
            InitializeComponent();
        }

        private bool mouseLeftButtonDown;
        private Point mouseLeftButtonDownPoint;
        /// <summary>
        /// Offset at the moment of the press; every move scrolls relative to it rather than adding
        /// up small steps.
        /// </summary>
        private double vOffset = 1;

        private void scrollViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseLeftButtonDownPoint = e.GetPosition(scrollViewer);
            vOffset = scrollViewer.VerticalOffset;
            mouseLeftButtonDown = true;
        }

        private void scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (mouseLeftButtonDown)
            {
                if (!(e.OriginalSource is Thumb))
                {
                    if (mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y != 0)
                    {
                        // Example: pressed at Y=200 with offset 50, moving to Y=150 gives offset
                        // 100, so dragging up scrolls the content down.
                        scrollViewer.ScrollToVerticalOffset(vOffset + (mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y));
                    }
                }
            }
        }

        private void scrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mouseLeftButtonDown = false;
        }

        private void scrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            // Without this, a button released outside the viewer would leave the drag active when
            // the pointer returns.
            mouseLeftButtonDown = false;
        }
    }
}
