/*
 * Code-behind that loads the gradation layout view and binds it to the shared group layout view
 * model that the group layout control also uses.
 */
using LEDDisplayManagement.ViewModel;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for ViewportGradationLayout.xaml
    /// </summary>
    public partial class ViewportGradationLayout
    {
        #region Constructors
        public ViewportGradationLayout()
        {
            InitializeComponent();
            this.DataContext = ApplicationVM.Instance.GroupLayoutVM;
        }

        #endregion
    }
}
