/*
 * Startup copies four command-line values into the static Settings class, shutting down if the
 * count differs, and appends any unhandled exception to a log file.
 */
namespace Browser
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows;

    public partial class App : Application
    {
        public App()
        {
            AppDomain.CurrentDomain.UnhandledException +=
            CurrentDomain_UnhandledException;
            string[] args = Environment.GetCommandLineArgs().Skip(1).ToArray();
            // Skip(1) drops the executable path, so exactly four user arguments are needed, in the
            // order assigned below.
            if (args.Count() != 4)
            {
                MessageBox.Show("Error!");
                Current.Shutdown();
                return;
            }
            Settings.site_url = args[0];
            Settings.exit_text = args[1];
            Settings.keyboard_text = args[2];
            Settings.home_text = args[3];
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The true flag appends, so error.log in the working directory keeps earlier entries.
            using (StreamWriter errorLog = new StreamWriter("error.log", true, System.Text.Encoding.UTF8))
            {
                errorLog.WriteLine($"{DateTime.Now} - {e.ToString()}");
                errorLog.WriteLine($"{DateTime.Now} - {e.ExceptionObject.ToString()}");
            }
            // Continue with normal unhandled exception processing
        }
    }
}
