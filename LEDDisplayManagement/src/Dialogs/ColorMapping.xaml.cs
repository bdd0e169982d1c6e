namespace LEDDisplayManagement.Dialogs
{
    using System.Windows;
    using System.Windows.Input;

    using LEDDisplayManagement.Helpers;
    using LEDDisplayManagement.ViewModel;

    /// <summary>
    /// Interaction logic for colormapping.xaml
    /// </summary>
    public partial class ColorMapping : BasePopupWindow
    {
        private bool mouseLeftButtonDown = false;

        private Point mouseLeftButtonDownPoint;

        private readonly ColorMappingVM colorMappingVM = new ColorMappingVM();

        private double vOffset = 1;

        /// <summary>
        /// Constructor
        /// </summary>
        public ColorMapping()
        {
            this.InitializeComponent();
            this.DataContext = this.colorMappingVM;
            this.Loaded += this.ColorMapping_Loaded;
        }

        /// <summary>
        /// Event handler for ColorMapping Loaded.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void ColorMapping_Loaded(object sender, RoutedEventArgs e)
        {
            this.colorMappingVM.LoadColorMappingData();
        }

        /// <summary>
        /// Event handler for Import button.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void button_Import_Click(object sender, RoutedEventArgs e)
        {
            this.colorMappingVM.ImportColorMappingData();
        }

        /// <summary>
        /// Event handler for Export button.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void button_Export_Click(object sender, RoutedEventArgs e)
        {
            this.colorMappingVM.ExportColorMappingData();
        }

        /// <summary>
        /// Event handler for OK button.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void button_OK_Click(object sender, RoutedEventArgs e)
        {
            this.colorMappingVM.ApplyColorMappingData();
        }

        /// <summary>
        /// Event handler for ScrollViewer PreviewMouseLeftButtonDown.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void scrollViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.mouseLeftButtonDownPoint = e.GetPosition(this.scrollViewer);
            this.vOffset = this.scrollViewer.VerticalOffset;
            this.mouseLeftButtonDown = true;
        }

        /// <summary>
        /// Event handler for ScrollViewer PreviewMouseMove.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (this.mouseLeftButtonDown)
            {
                if (!(e.OriginalSource is System.Windows.Controls.Primitives.Thumb))
                {
                    double num = this.mouseLeftButtonDownPoint.Y - e.GetPosition(this.scrollViewer).Y;
                    if (num != 0)
                    {
                        this.scrollViewer.ScrollToVerticalOffset(this.vOffset + num);
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for ScrollViewer PreviewMouseLeftButtonUp.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void scrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.mouseLeftButtonDown = false;
        }

        /// <summary>
        /// Event handler for ScrollViewer MouseLeave.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void scrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            this.mouseLeftButtonDown = false;
        }
    }
}
