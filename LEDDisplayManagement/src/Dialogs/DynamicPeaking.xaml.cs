/*
 * Dialog for dynamic peaking data: the view model loads the data when the window is shown, and the
 * buttons import, export or apply it. The scroll viewer also scrolls by dragging. Mouse-down
 * records the start point and offset, and mouse-move scrolls by the vertical distance moved.
 * Releasing the button or leaving the viewer ends the drag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;

namespace LEDDisplayManagement.Dialogs
{
    public partial class DynamicPeaking : BasePopupWindow
    {        
        #region Members

        private readonly DynamicPeakingVM dynamicPeakingVM = new DynamicPeakingVM();

        /// <summary>
        /// True between a left-button press on the scroll viewer and its release or the mouse
        /// leaving, that is, while a drag-scroll is in progress.
        /// </summary>
        private bool mouseLeftButtonDown = false;
        private double vOffset = 1;
        /// <summary>
        /// Position of the press relative to the scroll viewer. Each move scrolls relative to this
        /// point and vOffset, not relative to the previous move.
        /// </summary>
        private Point mouseLeftButtonDownPoint;
        #endregion

        #region Constructor

        public DynamicPeaking()
        {
            InitializeComponent();
            this.DataContext = dynamicPeakingVM;
            this.Loaded += new RoutedEventHandler(this.DynamicPeaking_Loaded);
        }
        #endregion
        
        #region Events
        private void DynamicPeaking_Loaded(Object sender, RoutedEventArgs e)
        {
            dynamicPeakingVM.LoadDynamicPeakingData();
        }

        private void button_Import_Click(Object sender, RoutedEventArgs e)
        {
            dynamicPeakingVM.ImportDynamicPeakingData();
        }

        private void button_Export_Click(Object sender, RoutedEventArgs e)
        {
            dynamicPeakingVM.ExportDynamicPeakingData();
        }

        private void button_OK_Click(Object sender, RoutedEventArgs e)
        {
            dynamicPeakingVM.ApplyDynamicPeakingData();
        }

        private void scrollViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.mouseLeftButtonDownPoint = e.GetPosition(this.scrollViewer);
            this.vOffset = this.scrollViewer.VerticalOffset;
            this.mouseLeftButtonDown = true;
        }

        private void scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Moves whose source is a Thumb, such as the scrollbar thumb, are left to the
            // scrollbar's own dragging.
            if (this.mouseLeftButtonDown && !(e.OriginalSource is Thumb))
            {
                if ((this.mouseLeftButtonDownPoint.Y - e.GetPosition(this.scrollViewer).Y) != 0)
                {
                    // New offset = start offset + (press Y − current Y). Pressing at Y=200 with
                    // offset 50 and moving up to Y=170 scrolls to 80, so the content follows the
                    // pointer.
                    scrollViewer.ScrollToVerticalOffset(this.vOffset + (this.mouseLeftButtonDownPoint.Y - e.GetPosition(this.scrollViewer).Y));
                }
            }
        }

        private void scrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.mouseLeftButtonDown = false;
        }

        private void scrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            // Ending the drag on leave means that after a release outside the viewer, the drag
            // does not resume when the pointer comes back.
            this.mouseLeftButtonDown = false;
        }
        #endregion
    }
}
