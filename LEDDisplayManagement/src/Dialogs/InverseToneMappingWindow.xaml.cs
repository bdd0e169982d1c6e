/*
 * Lets the user load, import, export and apply inverse tone mapping data through a view model
 * created with the window. Data is loaded once the window has loaded, and each button passes its
 * work to the matching view model method. OK applies the data but does not close the window. Mouse
 * handlers on the scroll viewer drag the content vertically, sharing the press state in the fields
 * below.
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
    /// Interaction logic for InverseToneMapping.xaml
    /// </summary>
    public partial class InverseToneMapping : BasePopupWindow
    {
        InverseToneMappingVM inverseToneMappingVM = new InverseToneMappingVM();
        /// <summary>
        /// Set on press and cleared on release or when the mouse leaves. While it is set, mouse
        /// moves scroll relative to vOffset, the offset captured at the press.
        /// </summary>
        bool mouseLeftButtonDown = false;
        Point mouseLeftButtonDownPoint;
        double vOffset = 1;

        public InverseToneMapping()
        {
            InitializeComponent();
            this.DataContext = inverseToneMappingVM;
            this.Loaded += new RoutedEventHandler(InverseToneMapping_Loaded);
        }

        void InverseToneMapping_Loaded(object sender, RoutedEventArgs e)
        {
            inverseToneMappingVM.LoadInverseToneMappingData();
        }

        private void button_Import_Click(object sender, RoutedEventArgs e)
        {
            inverseToneMappingVM.ImportInverseToneMappingData();
        }

        private void button_Export_Click(object sender, RoutedEventArgs e)
        {
            inverseToneMappingVM.ExportInverseToneMappingData();
        }

        private void button_OK_Click(object sender, RoutedEventArgs e)
        {
            inverseToneMappingVM.ApplyInverseToneMappingData();
        }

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
                    // The offset changes by how far the pointer has moved up since the press. For
                    // example, a press at Y 300 with offset 10 scrolls to 50 when the pointer
                    // reaches Y 260. Moves over a Thumb are left to the scroll bar.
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
