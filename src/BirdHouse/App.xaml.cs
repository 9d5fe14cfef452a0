/*
 * Starts EngineApp from silver.env with demo mode allowed, shows its error and exits with code -1
 * if startup fails, and stops EngineApp on exit.
 */
using System.Windows;
using SilverSharp;

namespace BirdHouse
{
    public partial class App : Application
    {
		
		private void Application_Startup(object sender, StartupEventArgs e)
		{

			EngineApp.AllowDemoMode = true;

			if (!EngineApp.StartUp("silver.env")) {
				
				MessageBox.Show(EngineApp.ErrorMessage, "ERROR");
				Shutdown(-1);
			}
			
		}

		private void Application_Exit(object sender, ExitEventArgs e)
		{
			EngineApp.Exit();
		}

    }
}
