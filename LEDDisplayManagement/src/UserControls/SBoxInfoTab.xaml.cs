/*
 * Gives the scroll viewer drag-to-scroll behaviour. A left-button press records the pointer
 * position and the current vertical offset, each later move scrolls by how far the pointer has
 * travelled since that press, and releasing the button or leaving the viewer ends the drag.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for SBoxInfoTab.xaml
    /// </summary>
    public partial class SBoxInfoTab : UserControl
    {
        private bool mouseLeftButtonDown = false;
        private System.Windows.Point mouseLeftButtonDownPoint;
        /// <summary>
        /// Overwritten on every press before any move reads it, so this starting value never
        /// affects scrolling.
        /// </summary>
        private double vOffset = 1;
        public SBoxInfoTab()
        {
            this.InitializeComponent();
        }
        private void scrollViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.mouseLeftButtonDownPoint = e.GetPosition(this.scrollViewer);
            this.vOffset = this.scrollViewer.VerticalOffset;
            this.mouseLeftButtonDown = true;
        }

        private void scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Moves over a scroll bar Thumb are skipped, so dragging the thumb keeps its usual
            // behaviour.
            if (this.mouseLeftButtonDown && !(e.OriginalSource is System.Windows.Controls.Primitives.Thumb))
            {
                if ((this.mouseLeftButtonDownPoint.Y - e.GetPosition(this.scrollViewer).Y) != 0)
                {
                    // Dragging up scrolls further down: a press at Y=200 with offset 50, then a
                    // move to Y=170, scrolls to 50 + 30 = 80.
                    this.scrollViewer.ScrollToVerticalOffset(this.vOffset + (this.mouseLeftButtonDownPoint.Y - e.GetPosition(this.scrollViewer).Y));
                }
            }
        }

        private void scrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.mouseLeftButtonDown = false;
        }

        private void scrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            this.mouseLeftButtonDown = false;
        }
    }
}
