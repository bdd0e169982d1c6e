/*
 * Wires the auto-brightness dialog to the AutoBrightnessVM held by ApplicationVM.Instance. On
 * load, the view model is initialized, its prior brightness-control state is kept, and the dialog
 * is flagged open. OK sets IsApplyClicked before the apply starts. On closing, that flag decides
 * whether RefreshAutoBrightnessVM runs, and then the flag is reset.
 */
namespace LEDDisplayManagement.Dialogs
{
    using System.Windows;
    using System.Windows.Controls;

    using LEDDisplayManagement.Helpers;
    using LEDDisplayManagement.ViewModel;

    /// <summary>
    /// Auto Brightness class
    /// </summary>
    public partial class AutoBrightness : BasePopupWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AutoBrightness()
        {
            this.InitializeComponent();
            this.DataContext = ApplicationVM.Instance.AutoBrightnessVM;
            this.Loaded += this.AutoBrightness_Loaded;
            this.Closing += this.AutoBrightness_Closing;
            // The view model closes the dialog through this delegate; each new dialog overwrites
            // it with a closure over its own window.
            ApplicationVM.Instance.AutoBrightnessVM.CloseDialog = () => this.Close();
        }

        /// <summary>
        /// Closing event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">cancelEvent args</param>
        private void AutoBrightness_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ApplicationVM.Instance.AutoBrightnessVM.IsDialogOpen = false;
            ApplicationVM.Instance.RefreshInformationView();

            // Closing without OK runs RefreshAutoBrightnessVM on whatever state the dialog left;
            // closing after OK skips it.
            if (!ApplicationVM.Instance.AutoBrightnessVM.IsApplyClicked)
            {
                ApplicationVM.Instance.AutoBrightnessVM.RefreshAutoBrightnessVM();
            }

            // Cleared so a later close isn't treated as applied; Loaded clears it again for each
            // opening.
            ApplicationVM.Instance.AutoBrightnessVM.IsApplyClicked = false;
        }

        /// <summary>
        /// Loaded event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void AutoBrightness_Loaded(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.AutoBrightnessVM.Initialize();
            // Runs after Initialize, so it keeps the state that Initialize produced.
            ApplicationVM.Instance.AutoBrightnessVM.KeepPrevStateOfBrightnessControl();
            ApplicationVM.Instance.AutoBrightnessVM.IsDialogOpen = true;
            ApplicationVM.Instance.AutoBrightnessVM.IsApplyClicked = false;
        }

        /// <summary>
        /// CheckBox Checked and Unchecked event handle method
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void cb_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            // Checked and Unchecked both route here, so UpdateUI runs on either change.
            ApplicationVM.Instance.AutoBrightnessVM.UpdateUI();
        }

        /// <summary>
        /// Button Ok click event handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Set before the apply starts, so any Closing from then on skips
            // RefreshAutoBrightnessVM.
            ApplicationVM.Instance.AutoBrightnessVM.IsApplyClicked = true;
            ApplicationVM.Instance.AutoBrightnessVM.ApplyAutoBrightnessAsync();
        }
    }
}
