/*
 * Code-behind of the application's main window. The constructor registers the window as
 * Application.Current.MainWindow, binds it to the ApplicationVM singleton, logs start-up and calls
 * StartServerHTTP on a new Main. On load it sizes the window to its screen and, when no password
 * is in use, opens either the home tab with saved connections or the new-connection tab. Closing
 * asks for confirmation, then closes the other windows, stops the server and threads, and
 * uninitializes. The dehumidification stop runs one background worker per selected device behind
 * one shared progress dialog.
 */
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.EVBENOR;
using LEDDisplayManagement.UserControls;
using LEDDisplayManagement.ViewModel;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Point = System.Windows.Point;

namespace LEDDisplayManagement
{
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow : Window
  {
    /// <summary>
    /// Counts the dehumidification workers still running; the completion handler decrements it and
    /// closes the dialog when it reaches zero.
    /// </summary>
    private int progressBarCount;
    /// <summary>
    /// Set by any worker that fails, so a single error box is shown once all workers have ended.
    /// </summary>
    private bool dehumidificationStopFailed;
    private Dialogs.ProgressBar progressBar = null;
    private Main evbenorMain = null;
    /// <summary>
    /// Static because OpenHelpFile is static; while it is non-null, a further help error does not
    /// open a second box.
    /// </summary>
    private static OKMessageBox helpFileMessageBox = null;
    public bool CanMainWindowBeClosed { get; private set; }

    public Main EVBENORMain
    {
      get { return evbenorMain; }
      private set { evbenorMain = value; }
    }

    public MainWindow()
    {
      this.InitializeComponent();
      this.Loaded += MainWindow_Loaded;
      this.Closing += MainWindow_Closing;
      this.CanMainWindowBeClosed = true;
      this.DataContext = ApplicationVM.Instance;
      // Registering here, before any dialog is built, lets the progress dialogs find this window
      // and centre themselves on it as their owner.
      Application.Current.MainWindow = this;

      ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
              "localhost",
              string.Format(CultureInfo.InvariantCulture, "LED Signage Manager start [{0}].",
              ApplicationVM.Instance.SupportVM.CurrentVersion), true, false);

      this.EVBENORMain = new Main();
      if (this.evbenorMain != null)
      {
        this.evbenorMain.StartServerHTTP();
      }
      ApplicationVM.Instance.UpdateStartPage();
    }

    private void MainWindow_Loaded(object sender, RoutedEventArgs e)
    {
      var devices = System.Windows.Forms.Screen.AllScreens;
      Point point = this.PointToScreen(new Point(0, 0));
      // The window is maximized only when the saved app height and width are both at least the
      // working area of the screen containing its top-left corner. For example, a saved 1920x1040
      // on a 1920x1040 working area maximizes, while 1900x1040 does not.
      foreach (var device in devices)
      {
        if (device.Bounds.Contains(new System.Drawing.Point((int)point.X, (int)point.Y)))
        {
          if (ApplicationVM.Instance.SupportVM.AppHeight >= device.WorkingArea.Height)
          {
            if (ApplicationVM.Instance.SupportVM.AppWidth >= device.WorkingArea.Width)
            {
              this.WindowState = WindowState.Maximized;
              break;
            }
          }
        }
      }
      var source = PresentationSource.FromVisual(this);
      if (source != null)
      {
        var compositionTarget = source.CompositionTarget;
        if (compositionTarget != null)
        {
          var transformMatrix = compositionTarget.TransformToDevice;
          // M11 and M22 are the display scale factors. Above 1, the minimum becomes the current
          // size divided by the scale (1500 at 1.25 gives 1200); otherwise the fixed minimums
          // apply.
          if (transformMatrix.M11 > 1)
          {
            this.MinWidth = (this.ActualWidth / transformMatrix.M11);
          }
          else
          {
            this.MinWidth = 1288;
          }
          if (transformMatrix.M22 > 1)
          {
            this.MinHeight = (this.ActualHeight / transformMatrix.M22);
          }
          else
          {
            this.MinHeight = 744;
          }
        }
      }

      // Tabs and threads are set up here only when no password is in use. With saved devices, the
      // home tab opens and the connections and threads start; with none, the new-connection tab
      // opens.
      if (!ApplicationVM.Instance.SupportVM.UsePasswordChk)
      {
        if (ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.Count > 0)
        {
          ApplicationVM.Instance.ShowHideMainWindowTabs(Helpers.MainWindowTabs.HomeTab);
          ApplicationVM.Instance.ViewPortVM.EditLayoutParentTab = Helpers.MainWindowTabs.HomeTab;
          ApplicationVM.Instance.LoadConnections();
          ApplicationVM.Instance.SupportVM.StartThreads();
        }
        else
        {
          ApplicationVM.Instance.ShowHideMainWindowTabs(Helpers.MainWindowTabs.NewConnectionTab);
        }
      }
    }

    private void MainWindow_Closing(object sender, CancelEventArgs e)
    {
      // This stays false while the confirmation box is open; only a confirmed close sets it back
      // to true.
      this.CanMainWindowBeClosed = false;
      var result = LEDMessageBox.Show(LanguageHelper.GetString(1907), LanguageHelper.GetString(1906), LEDMessageBoxType.YesNo);
      // Only Yes lets the close go ahead. No and Cancel cancel it, and any other result leaves
      // e.Cancel as it was.
      switch (result)
      {
        case LEDMessageBoxResult.Yes:
          break;
        case LEDMessageBoxResult.No:
        case LEDMessageBoxResult.Cancel:
          e.Cancel = true;
          break;
      }

      if (e.Cancel == false)
      {
        // Close All Windows Except Main Window
        foreach (Window otherWindow in Application.Current.Windows)
        {
          // The main window is skipped because it is the one already closing.
          if (otherWindow != Application.Current.MainWindow)
          {
            otherWindow.Close();
          }
        }

        this.CanMainWindowBeClosed = true;
        if (this.evbenorMain != null)
        {
          this.evbenorMain.StopServerHTTP();
        }

        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
              "localhost",
              string.Format(CultureInfo.InvariantCulture, "LED Signage Manager end."), true, false);

        ApplicationVM.Instance.SupportVM.StopThreads();

        // While any device is still connecting, UnInitialize runs on a thread-pool task and
        // Shutdown is called without waiting for it. Otherwise it runs inline before Shutdown.
        if (ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.Any(x => x.IsConnecting == true))
        {
          Task.Run(() =>
          {
            ApplicationVM.Instance.UnInitialize();
          });
        }
        else
        {
          ApplicationVM.Instance.UnInitialize();
        }

        Application.Current.Shutdown();
      }
    }

    private void HomeButton_Click(object sender, RoutedEventArgs e)
    {
      ApplicationVM.Instance.ShowHideMainWindowTabs(MainWindowTabs.HomeTab);
    }

    private void DeviceButton_Click(object sender, RoutedEventArgs e)
    {
      ApplicationVM.Instance.ShowHideMainWindowTabs(MainWindowTabs.DeviceTab);
    }

    private void NewConnectionButton_Click(object sender, RoutedEventArgs e)
    {
      ApplicationVM.Instance.ShowHideMainWindowTabs(MainWindowTabs.NewConnectionTab);
    }

    private void ConfigButton_Click(object sender, RoutedEventArgs e)
    {
      // UseShellExecute lets the shell choose the handler for the address.
      Process.Start(new ProcessStartInfo("https://display-configurator.example/") { UseShellExecute = true });
    }

    private void SupportButton_Click(object sender, RoutedEventArgs e)
    {
      ApplicationVM.Instance.ShowHideMainWindowTabs(MainWindowTabs.SupportTab);
      // The home and device toggles are cleared so neither stays checked while the support tab
      // shows.
      HomeButton.IsChecked = false;
      DeviceButton.IsChecked = false;
    }

    private void HelpButton_Click(object sender, RoutedEventArgs e)
    {
      OpenHelpFile();
    }

    public static void OpenHelpFile()
    {
      string message = string.Empty;
      try
      {
        // The installed UI culture chooses the PDF. zh-CHS, zh-CN and zh-Hans* map to zh-SC, zh-TW
        // maps to zh-TC, and other names are used as they are; for example, en-US gives
        // lsm_help_en-US.pdf under HelpFiles beside the executable.
        string language = CultureInfo.InstalledUICulture.Name;

        if (language.Equals("zh-CHS", StringComparison.OrdinalIgnoreCase)
                || language.Equals("zh-CN", StringComparison.OrdinalIgnoreCase)
                || language.StartsWith("zh-Hans", StringComparison.OrdinalIgnoreCase))
        {
          language = "zh-SC";
        }
        else if (language.Equals("zh-TW", StringComparison.OrdinalIgnoreCase))
        {
          language = "zh-TC";
        }

        string fileName = string.Format("lsm_help_{0}.pdf", language);

        string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\HelpFiles\\" + fileName;

        // A missing file and a failed open give different messages. An exception anywhere above is
        // logged and reported as a failed open.
        if (File.Exists(path))
        {
          bool status = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().OpenHelpFile(path);
          if (status == false)
          {
            message = "Failed to open help file.";
          }
        }
        else
        {
          message = LanguageHelper.GetString(1905);
        }
      }
      catch (Exception exp)
      {
        Logger.Log(exp);
        message = "Failed to open help file.";
      }

      // A box is shown only when there is a message and no earlier help box is open. The field is
      // cleared after ShowDialog returns, so a later failure can show a box again.
      if (helpFileMessageBox == null && string.IsNullOrEmpty(message) == false
              && string.IsNullOrWhiteSpace(message) == false)
      {
        var header = LanguageHelper.GetString(1008);
        var msg = message;
        var result = LEDMessageBoxResult.Cancel;
        helpFileMessageBox = new OKMessageBox(msg, header,
                (sender, b) =>
                {
                  result = b;
                }, 227, 429);
        helpFileMessageBox.ShowDialog();
        helpFileMessageBox = null;
      }
    }

    public void UpdateToggleButtonState()
    {
      HomeButton.IsChecked = false;
      DeviceButton.IsChecked = false;
    }

    /// <summary>
    /// Mouse moves and left-button releases at window level are forwarded to the device grid
    /// viewport, so it also receives those that happen outside it.
    /// </summary>
    private void Window_MouseMove(object sender, MouseEventArgs e)
    {
      this.deviceTab.ledGrid.Viewport_MouseMove(sender, e);
    }

    private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      this.deviceTab.ledGrid.Viewport_PreviewMouseLeftButtonUp(sender, e);
    }

    /// <summary>
    /// Size and position are pushed to SupportVM on every change; the load handler compares
    /// AppWidth and AppHeight with the screen to decide whether to maximize.
    /// </summary>
    private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      ApplicationVM.Instance.SupportVM.UpdateAppWidthHeight(Application.Current.MainWindow.ActualWidth, Application.Current.MainWindow.ActualHeight);
    }

    private void Window_LocationChanged(object sender, EventArgs e)
    {
      ApplicationVM.Instance.SupportVM.UpdateAppOrigin(Application.Current.MainWindow.Left, Application.Current.MainWindow.Top);
    }

    private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.F1)
      {
        // Open Help File
        OpenHelpFile();
        e.Handled = true;
      }

      // Alt+F4 arrives as a system key, so e.SystemKey is checked. Calling Close sends it through
      // the confirmation in MainWindow_Closing.
      if (Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.F4)
      {
        this.Close();
        e.Handled = true;
      }
    }

    private void button_DehumidificationStop_Click(object sender, RoutedEventArgs e)
    {
      var result = LEDMessageBox.Show("Are you sure you want to stop dehumidification? If LED displays are not dehumidified and remain unused for a long time, this may have a critical impact on the displays.", LEDMessageBoxType.YesNo);

      if(result == LEDMessageBoxResult.Yes)
      {
        // A non-null progressBar means a stop run is still in progress, so further clicks are
        // ignored until its last worker ends.
        if (progressBar == null)
        {
          progressBarCount = 0;
          dehumidificationStopFailed = false;
          progressBar = new Dialogs.ProgressBar(LanguageHelper.GetString(1590), false, null, true);
          if (progressBar != null)
          {
            // Completion handlers run on the UI thread, which this loop is occupying, so none of
            // them can decrement the counter before every increment has been made.
            var deviceInfoList = TreeViewVM.GetSelectedDeviceList(true);
            foreach (var deviceInfo in deviceInfoList)
            {
              using (BackgroundWorker bgworker = new BackgroundWorker())
              {
                // The DoWork handler is the overload of the same name that takes DoWorkEventArgs.
                bgworker.DoWork += button_DehumidificationStop_Click;
                bgworker.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                bgworker.RunWorkerAsync(deviceInfo);
                progressBarCount++;
              }
            }

            if (progressBarCount > 0)
            {
              progressBar.ShowProgress();
            }
            else
            {
              // With no devices selected, nothing is shown and the field is cleared, so the next
              // click can start a new run.
              progressBar = null;
            }
          }
        }
      }
    }

    /// <summary>
    /// Runs on a worker thread once per selected device and sends the stop through that device's
    /// first connected sub-device. A device with no connected sub-device is skipped without an
    /// error.
    /// </summary>
    private void button_DehumidificationStop_Click(object sender, DoWorkEventArgs e)
    {
      var selectedDeviceInfo = e.Argument as DeviceInfo;
      if (selectedDeviceInfo != null)
      {
        var singleDeviceInfo = selectedDeviceInfo.SubDevices.FirstOrDefault(x => x.ConnectionStatus == true);
        if (singleDeviceInfo != null)
        {
          // Tizen cabinet groups are addressed through their parent IP and others through their
          // own. The local running flag and remaining hours and minutes are then cleared for that
          // address.
          string ipAddress = selectedDeviceInfo.IsTizenCabinetGroup ? selectedDeviceInfo.IPAddressParent : selectedDeviceInfo.IPAddress;
          LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetDehumidificationStatus(ipAddress, singleDeviceInfo.IPAddress,
          singleDeviceInfo.ZoneId, singleDeviceInfo.SetId, false);
          DeviceInfoHelper.GetDeviceInfo(ipAddress).DehumidificationRunning = false;
          DeviceInfoHelper.GetDeviceInfo(ipAddress).DehumidificationHourLeft = 0;
          DeviceInfoHelper.GetDeviceInfo(ipAddress).DehumidificationMinLeft = 0;
        }
      }
    }

    /// <summary>
    /// Runs on the UI thread once per worker, and e.Error holds any exception thrown in DoWork. At
    /// zero, the cursor is reset, the dialog closed, and one error box shown if any worker failed;
    /// for example, three devices with one failure give a single box after the third completion.
    /// </summary>
    private void bgworker_GroupCommands_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        Logger.Log(e.Error);
        dehumidificationStopFailed = true;
      }
      progressBarCount--;
      if (progressBarCount == 0)
      {
        CommonHelper.SetDefaultCursor();
        if (progressBar != null)
        {
          progressBar.CloseProgress();
          progressBar = null;
        }
        if (dehumidificationStopFailed)
        {
          // The flag is cleared before the box opens, so the next run starts with no recorded
          // failure.
          dehumidificationStopFailed = false;
          var errorMessageBox = new OKMessageBox("Failed to stop dehumidification.", LanguageHelper.GetString(1008),
                  (s, b) => { }, 227, 429);
          errorMessageBox.ShowDialog();
        }
      }
    }
  }
}
