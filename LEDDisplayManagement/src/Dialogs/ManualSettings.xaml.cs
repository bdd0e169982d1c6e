/*
 * Edits manual brightness schedules through the shared ManualSettingsVM on ApplicationVM.Instance
 * instead of a view model of its own. The schedule collection is cleared at construction and
 * refilled on load. Adding goes through the AddSchedule dialog, deleting is left to the view
 * model, and OK submits the schedules and closes.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;

using System;
using System.Windows;
using System.Windows.Controls;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for ManualSettings.xaml
    /// </summary>
    public partial class ManualSettings : BasePopupWindow
    {
        public ManualSettings()
        {
            InitializeComponent();
            this.Loaded += ManualSettings_Loaded;
            this.DataContext = ApplicationVM.Instance.ManualSettingsVM;
            // Because the view model is shared, entries left from an earlier opening are cleared
            // before LoadSchedules refills the collection.
            ApplicationVM.Instance.ManualSettingsVM.ManualScheduleCollection.Clear();
        }

        private void ManualSettings_Loaded(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.ManualSettingsVM.LoadSchedules();
        }

        private void btn_Add_Click(object sender, RoutedEventArgs e)
        {
            AddSchedule dia = new AddSchedule()
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            // The add dialog is centered on the application's main window rather than on this
            // dialog.
            var result = dia.ShowScheduleDialog();

            // A null result means the add dialog produced no schedule, so nothing is added.
            if (result != null)
            {
                ApplicationVM.Instance.ManualSettingsVM.AddSchedule(result.Hour, result.Minute, result.TimeZone, result.Brightness);
            }
        }

        private void btn_Delete_Click(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.ManualSettingsVM.DeleteSchedules();
        }

        private void btn_Ok_Click(object sender, RoutedEventArgs e)
        {
            // Within this dialog only OK calls SubmitSchedules; add and delete change only the
            // view model's collection.
            ApplicationVM.Instance.ManualSettingsVM.SubmitSchedules();

            this.Close();
        }
    }
}
