using System.Windows.Controls;

using Microsoft.Win32;

using HostDiscoveryUtilityCLIWrapper;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for InformationView.xaml
    /// </summary>
    public partial class InformationView : UserControl
    {
        private static bool handleEvent = true;

        // Set by the combo_Preview*/MouseLeave handlers, so that only a selection made by the user
        // sends a command.
        private bool controlValueChangedByUser = false;
        private Dialogs.ProgressBar progressBarResetCabinet = null;

        // Drag-scroll state of scrollViewer.
        private bool mouseLeftButtonDown = false;
        private System.Windows.Point mouseLeftButtonDownPoint;
        private double vOffset = 1;

        public InformationView()
        {
            InitializeComponent();
            UpdateCombosItemsSource();
        }
    }
}
