/*
 * Binds the home tab to the application's tree view model and replaces the scroll viewer's input.
 * The wheel scrolls by the raw delta unless MouseOverChildDataGrid is true. A left-button drag
 * scrolls by the vertical distance moved. Button up or leaving the viewer ends the drag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LEDDisplayManagement.ViewModel;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for HomeTab.xaml
    /// </summary>
    public partial class HomeTab
    {

        /// <summary>
        /// While true, wheel events pass through to the inner grid unhandled.
        /// </summary>
        private bool _mouseOverChildDataGrid;
        private bool _mouseLeftButtonDown;
        private Point _mouseLeftButtonDownPoint;
        private double _vOffset = 1;
        public HomeTab()
        {
            InitializeComponent();
            DataContext = ApplicationVM.Instance.TreeViewVM;
        }

        public bool MouseOverChildDataGrid
        {
            get => _mouseOverChildDataGrid;
            set => _mouseOverChildDataGrid = value;
        }

        void scrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!MouseOverChildDataGrid)
            {
                var scrollViewer = (ScrollViewer)sender;
                // With offset 200 and delta -120, the offset becomes 320. Marking the event
                // handled stops the viewer's own wheel scrolling.
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
                e.Handled = true;
            }
        }

        private void scrollViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _mouseLeftButtonDownPoint = e.GetPosition(scrollViewer);
            _vOffset = scrollViewer.VerticalOffset;
            _mouseLeftButtonDown = true;
        }

        private void scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Thumb sources are skipped so that dragging the scrollbar thumb doesn't also drag the
            // content.
            if (_mouseLeftButtonDown && !(e.OriginalSource is System.Windows.Controls.Primitives.Thumb))
            {
                if (_mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y != 0)
                {
                    // Starting at offset 50, moving from Y 300 to Y 260 scrolls to 90.
                    scrollViewer.ScrollToVerticalOffset(_vOffset + (_mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y));
                }
            }
        }

        private void scrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _mouseLeftButtonDown = false;
        }

        private void scrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            _mouseLeftButtonDown = false;
        }

        private void HomeDevice_OnSetVideoPath(object sender, System.EventArgs e)
        {
            homeTabListView.Visibility = Visibility.Hidden;
            homeTabListView.Visibility = Visibility.Visible;
        }
    }
}
