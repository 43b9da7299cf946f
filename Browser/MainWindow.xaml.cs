/*
 * Hosts a Chromium browser that sets its zoom from the size setting after each frame load and
 * reloads the page when the window is shown again after its first display. Its buttons hide the
 * window, return to the stored site address, or start and stop an osk.exe process.
 */
namespace Browser
{
    using System;
    using System.Diagnostics;
    using System.Windows;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private const uint WM_SHOWWINDOW = 0x00000018;

        private Process osk;
        private bool shown;
        private bool created;

        public MainWindow()
        {
            InitializeComponent();
            try
            {
                // The guard skips Initialize when CEF is already set up in this process, so a
                // later window does not initialize it again.
                if (!CefSharp.Cef.IsInitialized)
                {
                    var settings = new CefSharp.Wpf.CefSettings();
                    settings.CachePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CEF";
                    CefSharp.Cef.Initialize(settings);
                }
                this.IsVisibleChanged += MainWindow_IsVisibleChanged;
                browser_window.FrameLoadEnd += Browser_window_FrameLoadEnd;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        private void Browser_window_FrameLoadEnd(object sender, CefSharp.FrameLoadEndEventArgs e)
        {
            var browser = (CefSharp.Wpf.ChromiumWebBrowser) sender;
            // FrameLoadEnd may arrive off the UI thread, hence Dispatcher.Invoke; size 100 gives
            // zoom level 0, and 150 gives (150-100)/25 = 2.
            this.Dispatcher.Invoke(new Action(() => browser.SetZoomLevel((((double)Browser.Properties.Settings.Default.size) -100)/25)));
        }

        private void MainWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // shown flips on every visibility change; the first show only sets created, and each
            // later show reloads the page.
            shown = !shown;
            if (shown && created)
            {
                browser_window.ReloadCommand.Execute(true);
            }
            created = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (osk?.HasExited == false)
            {
                osk?.Kill();
            }
            this.Hide();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            browser_window.Address = Settings.site_url;
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // A press while the process is running kills it and returns instead of starting
            // another.
            if (osk?.HasExited == false)
            {
                osk.Kill();
                return;
            }
            osk?.Dispose();
            osk = new Process();
            osk.StartInfo = new ProcessStartInfo(@"osk.exe");
            osk.Start();
        }

        private void Window_Activated(object sender, EventArgs e)
        {

        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            
        }
    }
}
