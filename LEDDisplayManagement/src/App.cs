using System.Windows;
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;

namespace LEDDisplayManagement
{
	public partial class App
	{
		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);

			// The language dictionary is merged before any window or UIHelpers reads a string.
			LanguageHelper.SetApplicationLanguage();

			// StartUp's constructor goes on to MainWindow (or shuts the application down) itself.
			new StartUp();
		}
	}
}
