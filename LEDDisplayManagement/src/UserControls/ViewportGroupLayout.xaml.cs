/*
 * Displays the current group's devices and lets the user reorder them by drag and drop, backed by
 * the shared group layout view model. Mouse down sets a press flag, and the next mouse move starts
 * a drag carrying the pressed device layout. Dropping it on another device swaps the two
 * LayoutIndex values and re-sorts the group's device list. Becoming visible, or the view model
 * raising its refresh event, updates the viewport label, the zoom factor and the item layout.
 */
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.ViewModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LEDDisplayManagement.UserControls
{

    public partial class ViewportGroupLayout : UserControl
    {
        #region Class Variables
        private bool mouseLButtonDown;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public ViewportGroupLayout()
        {
            InitializeComponent();
            DataContext = ApplicationVM.Instance.GroupLayoutVM;
            IsVisibleChanged += GroupLayout_IsVisibleChanged;
            // Lets the view model request the same refresh that becoming visible triggers.
            ApplicationVM.Instance.GroupLayoutVM.RefreshGroupLayoutView += RefreshGroupLayoutView;
        }
        #endregion

        private void scrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            // Hide the lower right corner to fix the ugly draw artefact
            var corner = scrollViewer.Template.FindName("Corner", scrollViewer);
            if (corner != null)
            {
                (corner as System.Windows.Shapes.Rectangle).Visibility = Visibility.Hidden;
            }
        }

        void GroupLayout_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                RefreshGroupLayoutView();
            }
            // All viewports are refreshed on both show and hide, while the group view is refreshed
            // only when it becomes visible.
            ApplicationVM.Instance.ViewPortVM.RefreshAllViewports();
        }

        private void RefreshGroupLayoutView()
        {
            ApplicationVM.Instance.GroupLayoutVM.UpdateViewPortLabel();
            ApplicationVM.Instance.GroupLayoutVM.UpdateZoomFactor();

            icLeds.UpdateLayout();
        }

        #region Properties
        public bool MouseLButtonDown
        {
            get { return mouseLButtonDown; }
            set { mouseLButtonDown = value; }
        }
        #endregion

        #region Events
        private void icLeds_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MouseLButtonDown = true;
        }

        /// <summary>
        /// Starts a drag only while the press flag is set. DoDragDrop does not return until the
        /// drag ends, and the payload is the sender under the key that the drop handler looks for.
        /// </summary>
        private void icLeds_MouseMove(object sender, MouseEventArgs e)
        {
            if (MouseLButtonDown == false) return;
            ViewportGroupDeviceLayout grid = sender as ViewportGroupDeviceLayout;

            DataObject data = new DataObject("ViewportGroupDeviceLayout", grid);
            DragDrop.DoDragDrop(icLeds, data, DragDropEffects.All);
        }

        /// <summary>
        /// Swaps the positions of the dragged and target devices in the current group. For example,
        /// dropping a device with LayoutIndex 2 onto one with 5 gives them 5 and 2, and after
        /// sorting they trade places.
        /// </summary>
        private void ledgridNew_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("ViewportGroupDeviceLayout"))
            {
                ViewportGroupDeviceLayout grid = e.Data.GetData("ViewportGroupDeviceLayout") as ViewportGroupDeviceLayout;
                ViewportGroupDeviceLayout target = sender as ViewportGroupDeviceLayout;

                var dragged = grid.DataContext as DeviceInfo;
                DeviceInfo target_o = null;

                if (target != null)
                {
                    target_o = target.DataContext as DeviceInfo;
                }

                GroupInfo group = (this.DataContext as GroupLayoutVM).CurrentGroup;

                int indexOne = group.SubDevices.IndexOf(dragged);
                int indexTwo = group.SubDevices.IndexOf(target_o);

                // Nothing changes when a device is dropped on itself, when the drop target is not
                // a device in the group (IndexOf gives -1), or when the dragged device is the
                // default one.
                if (!(indexOne == indexTwo))
                {
                    if (indexOne >= 0 && indexTwo >= 0)
                    {
                        if (dragged.IsDefault == false)
                        {
                            // Get the LayoutIndex for both ViewportGroupDeviceLayout which needs to Interchange.
                            int layoutIndexOne = dragged.LayoutIndex;
                            int layoutIndextwo = target_o.LayoutIndex;

                            // Assign the LayoutIndex position.
                            dragged.LayoutIndex = layoutIndextwo;
                            target_o.LayoutIndex = layoutIndexOne;

                            SortSubDevices();
                        }
                    }
                }
                // The flag is cleared here only when the drop carried a device layout; the
                // mouse-up handler also clears it.
                MouseLButtonDown = false;
            }
        }

        /// <summary>
        /// Reorders the group's existing SubDevices collection by ascending LayoutIndex, clearing
        /// and re-adding the items so the same collection object is kept rather than replaced.
        /// </summary>
        private void SortSubDevices()
        {
            GroupInfo group = (this.DataContext as GroupLayoutVM).CurrentGroup;
            // Sorting is done based on the LayoutIndex.
            System.Collections.Generic.List<DeviceInfo> sortedSubDevices = group.SubDevices.OrderBy(x => x.LayoutIndex).ToList();
            group.SubDevices.Clear();
            foreach (var device in sortedSubDevices)
            {
                group.SubDevices.Add(device);
            }
        }

        private void ledgridNew_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MouseLButtonDown = false;
        }

        /// <summary>
        /// Opens the test pattern dialog centered over the main window and waits until it is
        /// closed.
        /// </summary>
        private void button_TestPattern_Click(object sender, RoutedEventArgs e)
        {
            new TestPattern()
            {
                Owner = (Application.Current.MainWindow),
                WindowStartupLocation=WindowStartupLocation.CenterOwner
            }.ShowDialog();
        }

        #endregion
    }
}
