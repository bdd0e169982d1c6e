/*
 * Start-up window that gates the application: its constructor requires admin privilege and a
 * single running instance, and shuts the application down if either check fails. When both pass,
 * the "AutoUpdate" flag of the "Version" app setting decides the next step. If it is set, an
 * SWUpdateHelper is given this window and checks for updates; otherwise the main window opens at
 * once. No_Click also opens the main window, while Yes_Click only closes this one.
 */
using System;
using System.Threading;
using System.Windows;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for StartUp.xaml
    /// </summary>
    public partial class StartUp : BasePopupWindow
    {
        public StartUp()
        {
            InitializeComponent();

            bool isError = false;

            if (CommonHelper.CheckForAdminPrivilege())
            {
                // The single-instance check runs only with admin rights, and its failure shuts
                // down without a message here, unlike the missing-privilege case.
                if (!CommonHelper.EnsureSingleInstance())
                {
                    isError = true;
                }
            }
            else
            {
                LEDMessageBox.Show(LanguageHelper.GetString(1911));
                isError = true;
            }

            if (isError)
            {
                if (Application.Current != null)
                {
                    Application.Current.Shutdown();
                }
            }
            else
            {
                // Reads row 0 of the "Version" setting; its "AutoUpdate" text must parse as a
                // boolean ("True" or "False" in any case), and an empty table or other text throws
                // here.
                if (Convert.ToBoolean(LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetAppSettingData("Version").Rows[0]["AutoUpdate"].ToString(), System.Globalization.CultureInfo.CurrentCulture))
                {
                    var updateHelper = new SWUpdateHelper(true, this);
                    updateHelper.CheckforUpdate();
                }
                else
                {
                    GoToMainApp();
                }
            }
        }

        private void No_Click(object sender, RoutedEventArgs e)
        {
            GoToMainApp();
        }

        public void GoToMainApp()
        {
                try
                {
                    MainWindow mainWindow = new MainWindow();
                    mainWindow.Width = ApplicationVM.Instance.SupportVM.AppWidth;
                    mainWindow.Height = ApplicationVM.Instance.SupportVM.AppHeight;

                    // The new window takes the current Application.MainWindow's position only if
                    // that rectangle is on screen, and otherwise opens at the top-left corner.
                    if (ViewModel.SupportVM.IsOnScreen((int)Application.Current.MainWindow.Left, (int)Application.Current.MainWindow.Top, (int)Application.Current.MainWindow.Width, (int)Application.Current.MainWindow.Height))
                    {
                        mainWindow.Left = Application.Current.MainWindow.Left;
                        mainWindow.Top = Application.Current.MainWindow.Top;
                    }
                    else
                    {
                        mainWindow.Left = 0;
                        mainWindow.Top = 0;
                    }

                    // The new window is shown before this one closes, so a window stays open
                    // throughout; under WPF's default shutdown mode, closing the last open window
                    // ends the application.
                    mainWindow.Show();
                    this.Close();
                }
                catch (NotSupportedException ee)
                {
                    LEDMessageBox.Show("Some exception occured while loading the app. Please check your system configuration.");
                    Logger.Log(ee);
                    Thread.Sleep(3000);
                    System.Windows.Application.Current.Shutdown();
                }
        }

        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
