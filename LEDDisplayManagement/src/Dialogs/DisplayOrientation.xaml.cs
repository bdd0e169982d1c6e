/*
 * Shows the display orientation settings that the view model reads, and asks for confirmation
 * before a change in any orientation combo box takes effect. The load handler and the three
 * selection handlers share the handleEvent flag. Each clears it while it loads values or changes
 * selections in code, so those changes raise no prompt. OK applies the view model's values and
 * then closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;

namespace LEDDisplayManagement.Dialogs
{
    public partial class DisplayOrientation : BasePopupWindow
    {
        private DisplayOrientationVM displayOrientationVM;
        /// <summary>
        /// Guard flag: while it is false, the selection handlers ignore SelectionChanged. This
        /// stops nested prompts when a handler's own UpdateTarget call or SelectedValue assignment
        /// raises the event again.
        /// </summary>
        private bool handleEvent = true;
        private const string warningMessage = "Do you also want to change all screens and content orientations to optimize the layout for {0} mode?";

        public DisplayOrientation()
        {
            InitializeComponent();
            displayOrientationVM = new DisplayOrientationVM();
            // The combo box bindings resolve against this view model, so the handlers' binding
            // expressions read from it and write to it.
            this.DataContext = displayOrientationVM;
            this.Loaded += ledPictureSize_Loaded;
        }

        private void ledPictureSize_Loaded(Object sender, RoutedEventArgs e)
        {
            this.handleEvent = false; // showing the values read is no change to confirm
            displayOrientationVM.ReadDisplayOrientation();
            this.handleEvent = true;
        }

        private void button_OK_Click(Object sender, RoutedEventArgs e)
        {
            // Writes the view model's current orientation values out before the window closes.
            this.displayOrientationVM.ApplyDisplayOrientation();
            this.Close();
            this.displayOrientationVM = null;
        }

        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            // An empty RemovedItems means a first selection rather than a change from a previous
            // value, so no prompt is shown for it. AddedItems[0] below is the newly chosen
            // orientation.
            if (this.handleEvent && e.RemovedItems.Count > 0 && comboBox != null)
            {
                this.handleEvent = false;

                if ((LEDMessageBox.Show(string.Format(LanguageHelper.GetString("Info_Message_42"), e.AddedItems[0]), LEDMessageBoxType.YesNo)) == LEDMessageBoxResult.Yes)
                {
                    // Yes pushes the new selection into the bound view-model property.
                    comboBox.GetBindingExpression(Selector.SelectedItemProperty).UpdateSource();
                }
                else
                {
                    // No reads the view-model value back into the combo box, which restores the
                    // previous selection. The SelectionChanged this raises is skipped because
                    // handleEvent is still false.
                    comboBox.GetBindingExpression(Selector.SelectedItemProperty).UpdateTarget();
                }

                this.handleEvent = true;
            }
        }
        private void comboBox_ContentOrientationChange(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (this.handleEvent && e.RemovedItems.Count > 0 && comboBox != null)
            {
                this.handleEvent = false;

                if ((LEDMessageBox.Show(string.Format(LanguageHelper.GetString("Info_Message_43"), e.AddedItems[0]), LanguageHelper.GetString("LBL_DisplayOrientation_WarningMessage"), LEDMessageBoxType.YesNo)) == LEDMessageBoxResult.Yes)
                {
                    // Setting both combo boxes keeps content and menu orientation in step. The
                    // SelectionChanged events these assignments raise are ignored because
                    // handleEvent is false.
                    this.cbContentOrientation.SelectedValue = e.AddedItems[0];
                    this.cbMenuOrientation.SelectedValue = e.AddedItems[0];
                }
                else
                {
                    comboBox.GetBindingExpression(Selector.SelectedItemProperty).UpdateTarget();
                }

                this.handleEvent = true;
            }
        }
        private void comboBox_MenuOrientationChange(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (this.handleEvent && e.RemovedItems.Count > 0 && comboBox != null)
            {
                this.handleEvent = false;

                // Same flow as the content handler but with its own caption. A Yes sets both combo
                // boxes to the chosen value, so content and menu orientation change together from
                // either box.
                if ((LEDMessageBox.Show(string.Format(LanguageHelper.GetString("Info_Message_42"), e.AddedItems[0]), LanguageHelper.GetString("LBL_DisplayOrientation_WarningMessage1"), LEDMessageBoxType.YesNo)) == LEDMessageBoxResult.Yes)
                {
                    this.cbContentOrientation.SelectedValue = e.AddedItems[0];
                    this.cbMenuOrientation.SelectedValue = e.AddedItems[0];
                }
                else
                {
                    comboBox.GetBindingExpression(Selector.SelectedItemProperty).UpdateTarget();
                }

                this.handleEvent = true;
            }
        }
    }
}
