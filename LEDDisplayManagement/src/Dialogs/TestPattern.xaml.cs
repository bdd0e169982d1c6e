using LEDDisplayManagement.Helpers;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Hosts the two test-pattern pages; each page sends its pattern to the selected devices.
    /// </summary>
    public partial class TestPattern : BasePopupWindow
    {
        public TestPattern()
        {
            InitializeComponent();
        }
    }
}
