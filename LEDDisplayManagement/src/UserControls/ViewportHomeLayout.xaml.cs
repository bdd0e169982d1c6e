/*
 * Code-behind that connects this WPF control's XAML bindings to the group layout view model
 * exposed by ApplicationVM.Instance.
 */
using System.Windows.Controls;
using LEDDisplayManagement.ViewModel;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for ViewportHomeLayout.xaml
    /// </summary>
    public partial class ViewportHomeLayout : UserControl
    {
        public ViewportHomeLayout()
        {
            InitializeComponent();
            // Assigned after InitializeComponent has loaded the XAML, so its bindings resolve
            // against this view model.
            DataContext = ApplicationVM.Instance.GroupLayoutVM;
        }
    }
}
