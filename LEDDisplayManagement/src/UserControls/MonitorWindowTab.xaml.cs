/*
 * Code-behind for a WPF tab that shows the log list of the shared monitor view model from
 * ApplicationVM.Instance. The constructor binds that view model as DataContext and hands it a
 * callback, so the view model can scroll the list without holding the control. The buttons forward
 * filter, clear, export and IP-filter actions to the same instance, and Ctrl+C copies the selected
 * log lines to the clipboard.
 */
using LEDDisplayManagement.ViewModel;
using System.Windows.Controls;
using System.Windows;
using LEDDisplayManagement.Dialogs;
using System;
using LEDDisplayManagement.Helpers;
using static LEDDisplayManagement.ViewModel.MonitorWindowVM;

namespace LEDDisplayManagement.UserControls
{
	/// <summary>
	/// Interaction logic for MonitorWindowTab.xaml
	/// </summary>
	public partial class MonitorWindowTab : UserControl
	{
		public MonitorWindowTab()
		{
			InitializeComponent();
			this.DataContext = ApplicationVM.Instance.MonitorWindowVM;
			ApplicationVM.Instance.MonitorWindowVM.ScrollToBottom = ScrollToBottom;
		}

		private void ToggleButton_VideoWall_Checked(object sender, RoutedEventArgs e)
		{
			// GetValueOrDefault treats an indeterminate (null) state as unchecked, so the
			// Communications filter is then switched off.
			if ((sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked.GetValueOrDefault())
				ApplicationVM.Instance.MonitorWindowVM.UpdateLogFilter(LogType.Communications, true);
			else
				ApplicationVM.Instance.MonitorWindowVM.UpdateLogFilter(LogType.Communications, false);
		}

		private void ToggleButton_MDCPacket_Checked(object sender, RoutedEventArgs e)
		{
			if ((sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked.GetValueOrDefault())
				ApplicationVM.Instance.MonitorWindowVM.UpdateLogFilter(LogType.MDCCommands, true);
			else
				ApplicationVM.Instance.MonitorWindowVM.UpdateLogFilter(LogType.MDCCommands, false);
		}

		private void ButtonIPFilter_Click(object sender, RoutedEventArgs e)
		{
			var ipFilterPopup = new IPFilterPopup();
			ipFilterPopup.Owner = Application.Current.MainWindow;
			ipFilterPopup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			// Set before ShowDialog so the popup opens with the filter shown as on whenever not
			// every IP is selected; ShowDialog blocks until the popup closes.
			ApplicationVM.Instance.MonitorWindowVM.IsIPFilterChecked = !ApplicationVM.Instance.MonitorWindowVM.AllIPSelected;
			ipFilterPopup.ShowDialog();
		}

		private void ButtonClearLog_Click(object sender, RoutedEventArgs e)
		{
			ApplicationVM.Instance.MonitorWindowVM.ClearLog();
		}

		private void ButtonExportLog_Click(object sender, RoutedEventArgs e)
		{
			MonitorWindowVM.MonitorWindow_LogDataListExportXLSX();
		}

		private void logListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

		}
		private void ScrollToBottom()
		{
			// The helper may find no ScrollViewer, for example before the list's template is
			// applied, hence the null check.
			var scrollViewer = CommonHelper.GetScrollViewer(logListBox);
			if (scrollViewer != null)
			{
				scrollViewer.ScrollToBottom();
			}
		}

		private void logListBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// Reads live key state rather than e.Key, and only the left Ctrl key counts.
			if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) && System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.C))
			{
				try
				{
					string SelectedItems = string.Empty;
					var table = (ListBox)sender;
					if (table != null)
					{
						foreach (LogItem item in table.SelectedItems)
						{
							// Each selected item's LogString ends with CRLF, so three selected
							// items give three lines.
							SelectedItems = SelectedItems + item.LogString + "\r\n";
						}
						// Skipping empty text keeps the clipboard unchanged when nothing is
						// selected.
						if (!string.IsNullOrEmpty(SelectedItems) && !string.IsNullOrWhiteSpace(SelectedItems))
							Clipboard.SetText(SelectedItems);
					}
				}
				catch (Exception ex)
				{
					// Failures, such as a clipboard access error or a cast failure, are logged
					// instead of propagating out of the key handler.
					Logger.Log(ex);
				}
			}
		}
	}
}
