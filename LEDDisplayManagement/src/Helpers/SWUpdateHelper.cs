/*
 * Runs the software-update flow. CheckforUpdate shows a searching progress bar and asks the
 * downloader to look up a product URL for the current version. The downloader's events come back
 * through handlers that run their work on the UI dispatcher. If a URL is found and the user
 * agrees, the download starts while a modal DownloadProgress dialog is open, and progress and
 * completion events update that dialog. The completion handler stores the result and a callback on
 * the dialog, and the callback runs after the dialog closes. A successful download can shut the
 * application down and start the downloaded file, while declining or failing at startup returns
 * control through the StartUp object.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using SWUpdaterUtilityCLIWrapper;
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using System.Net.NetworkInformation;
using System.Threading;
using System.Globalization;

namespace LEDDisplayManagement.Helpers
{
    class SWUpdateHelper
    {
        #region Variables
        /// <summary>
        /// Created only once the user accepts the update; the progress and completion handlers use
        /// it without a null check, so they rely on the download having been started from
        /// URLDownloader_DownloadUrlFound.
        /// </summary>
        private DownloadProgress downloadProgress;
        /// <summary>
        /// Set by CheckforUpdate and cleared to null as soon as the search result arrives.
        /// </summary>
        private ProgressBar progressBar;
        private readonly StartUp startUpObj;
        /// <summary>
        /// True when the check runs during startup: declining or failing then continues to the main
        /// app through startUpObj, and the close-on-update confirmation is skipped.
        /// </summary>
        private bool isStartUpUpdate{ get; set; }

        private readonly ManagedURLDownloader urlDownloader = new ManagedURLDownloader();
        #endregion
        /// <summary>
        /// Each instance owns its own downloader and subscribes to its three events once, so the
        /// handlers only see results of calls made through this instance.
        /// </summary>
        public SWUpdateHelper(bool isStartUp, StartUp startUp = null)
        {
            isStartUpUpdate = isStartUp;
            startUpObj = startUp;
            urlDownloader.Initialize();
            urlDownloader.DownloadUrlFound += URLDownloader_DownloadUrlFound;
            urlDownloader.DownloadFileProgressChanged += URLDownloader_DownloadProgressChanged;
            urlDownloader.DownloadFileCompleted += URLDownloader_DownloadFileCompleted;
        }

        public void CheckforUpdate()
        {
            // The bar exists before the lookup starts, so the DownloadUrlFound handler always has
            // a bar to close.
            progressBar = new ProgressBar(LanguageHelper.GetString("IDS_MSG_SEARCHING_FOR_LATEST_VERSION"), false, null, true);

            if (progressBar != null)
            {
                string currentVersion = CommonHelper.GetCurrentSWVersion();
                // The result does not come back from this call but through the DownloadUrlFound
                // event.
                urlDownloader.FindProductUrl("010L07", currentVersion);
                progressBar.ShowProgress();
            }
        }
        private void URLDownloader_DownloadUrlFound(object sender, DownloadUrlFoundEventArgs e)
        {
            // Invoke runs synchronously on the UI thread, so the thread raising the event waits
            // until every message box and the download dialog opened here are dismissed.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Blocks the UI thread for 2000 ms before closing the searching bar, so the bar
                // stays visible for at least that long after the result arrives.
                Thread.Sleep(2000);
                progressBar.CloseProgress();
                progressBar = null;

                // The failure branch outside startup tells the two messages apart only by network
                // availability: no network gives the no-connection text, otherwise the up-to-date
                // text.
                if (e.IsSuccess == true)
                {
                    LEDMessageBoxResult res = LEDMessageBox.Show(
                         LanguageHelper.GetString("IDS_MSG_UPDATE_AVL_WANT_TO_UPDATE"),
                         LanguageHelper.GetString("IDS_MSG_NEW_UPDATE_AVL_FOR_LSM"), LEDMessageBoxType.YesNo);

                    if (res == LEDMessageBoxResult.Yes)
                    {
                        downloadProgress = new DownloadProgress();
                        downloadProgress.OnCancelling = new Action(urlDownloader.CancelDownload);
                        urlDownloader.StartDownload();
                        // ShowDialog blocks until the dialog closes. The completion handler may
                        // meanwhile set DownloadCompleted and args, so the callback runs only if
                        // completion was reported before the dialog was closed.
                        downloadProgress.ShowDialog();
                        if (downloadProgress.DownloadCompleted != null)
                        {
                            downloadProgress.DownloadCompleted.Invoke(downloadProgress.args);
                        }
                    }
                    else
                    {
                        if (isStartUpUpdate && startUpObj != null)
                        {
                            startUpObj.GoToMainApp();
                        }
                    }
                }
                else
                {
                    if (isStartUpUpdate && startUpObj != null)
                    {
                        startUpObj.GoToMainApp();
                    }
                    else
                    {
                        if (!NetworkInterface.GetIsNetworkAvailable())
                        {
                            LEDMessageBox.Show(LanguageHelper.GetString("IDS_MSG_NO_INTERNET_CONNECTION"));
                        }
                        else
                        {
                            LEDMessageBox.Show(LanguageHelper.GetString("IDS_MSG_LSM_IS_UP_TO_DATE"));
                        }
                    }

                }
            });
        }
        private void URLDownloader_DownloadProgressChanged(object sender, DownloadProgressEventArgs e)
        {
            try
            {
                // BeginInvoke posts the update without waiting, so the downloader thread is not
                // held up by the UI.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Skips events until both counts are positive, which avoids a division by
                    // zero. For example, 2,500,000 of 10,000,000 bytes sets Maximum to 10,000,000
                    // and Value to 2,500,000, and shows "25%".
                    if (e.TotalBytesToReceive > 0 && e.BytesReceived > 0)
                    {
                        System.Windows.Controls.ProgressBar barPercentComplted = downloadProgress.barPercentCompleted;

                        barPercentComplted.Maximum = e.TotalBytesToReceive;

                        double receive = Convert.ToDouble(e.BytesReceived);
                        double total = Convert.ToDouble(e.TotalBytesToReceive);
                        double percentage = receive / total * 100;
                        // The cast truncates, so 99.9 percent is shown as 99%.
                        int percentageCompleted = (int)percentage;
                        string percentageCompletedInString = percentageCompleted.ToString(CultureInfo.CurrentCulture);

                        barPercentComplted.Value = e.BytesReceived;
                        downloadProgress.lblPercentCompleted.Content = (percentageCompletedInString + "%");
                    }
                }));
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }
        /// <summary>
        /// Both branches turn the Cancel button into OK and arm the same callback, and differ only
        /// in the status text. The callback runs after the user closes the dialog, not here.
        /// </summary>
        private void URLDownloader_DownloadFileCompleted(object sender, DownloadCompletedEventArgs e)
        {
            if (e.IsSuccess == false)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    downloadProgress.btnCancel.Content = LanguageHelper.GetString("IDS_BTN_OK");
                    downloadProgress.txtStatus.Text = LanguageHelper.GetString("IDS_MSG_UNABLE_TO_DOWNLOAD_THE_FILE");
                    downloadProgress.args = e;
                    downloadProgress.DownloadCompleted = Software_DownloadCompleted;
                }));
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    downloadProgress.btnCancel.Content = LanguageHelper.GetString("IDS_BTN_OK");
                    downloadProgress.txtStatus.Text = LanguageHelper.GetString("IDS_MSG_DWONLOAD_SUCCESSFULLY");
                    downloadProgress.args = e;
                    downloadProgress.DownloadCompleted = Software_DownloadCompleted;
                }));
            }
        }
        private void Software_DownloadCompleted(DownloadCompletedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (e.IsSuccess)
                {
                    LEDMessageBoxResult res = LEDMessageBoxResult.Yes;

                    // At startup res stays Yes, so a successful startup download proceeds without
                    // asking.
                    if (isStartUpUpdate == false)
                    {
                        res = LEDMessageBox.Show(LanguageHelper.GetString("IDS_MSG_LSM_WILL_CLOSE_ON_UPDATE"), LEDMessageBoxType.YesNo);
                    }

                    string exePath = e.FilePath;

                    if (res == LEDMessageBoxResult.Yes)
                    {
                        // Logs the end, stops support threads, uninitializes the view model and
                        // requests shutdown, all before the downloaded file at e.FilePath is
                        // started.
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, "localhost", string.Format(CultureInfo.InvariantCulture, "LED Signage Manager end."), true);
                        ApplicationVM.Instance.SupportVM.StopThreads();
                        ApplicationVM.Instance.UnInitialize();
                        Application.Current.Shutdown();
                        Process.Start(exePath);
                    }
                    else
                    {
                        if (isStartUpUpdate && startUpObj != null)
                        {
                            startUpObj.GoToMainApp();
                        }
                    }
                }
                else
                {
                    // Outside startup nothing more happens on failure, because the dialog already
                    // showed the failure text.
                    if (isStartUpUpdate && startUpObj != null)
                    {
                        startUpObj.GoToMainApp();
                    }
                }
            }));
        }
    }
}
