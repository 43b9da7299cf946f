// Stand-in for the WPF Chromium browser control (stubs/CefSharp.Wpf): Chromium can't be had here.
// It loads through the same code as the WinForms stand-in and shows the address and title as plain text,
// scaled by the zoom level. It builds here; WPF does not run here.
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CefSharp.Internals;

namespace CefSharp.Wpf
{
    public class CefSettings : CefSettingsBase
    {
    }

    public class ChromiumWebBrowser : ContentControl, IWebBrowser, IWebBrowserInternal
    {
        private readonly BrowserCore core;
        private string address;
        private string title = "";

        public ChromiumWebBrowser()
        {
            core = new BrowserCore(this);
            ReloadCommand = new Command(core.Reload);
        }

        /// <summary>
        /// Setting the address loads it.
        /// </summary>
        public string Address
        {
            get { return address; }
            set
            {
                address = value;
                core.Navigate(value, true);
            }
        }

        public IDownloadHandler DownloadHandler { get; set; }

        public ICommand ReloadCommand { get; private set; }

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public IBrowser GetBrowser()
        {
            return core;
        }

        /// <summary>
        /// Chromium zooms by a factor of 1.2 a level; the text is scaled the same way.
        /// </summary>
        public void SetZoomLevel(double zoomLevel)
        {
            var scale = Math.Pow(1.2, zoomLevel);
            LayoutTransform = new ScaleTransform(scale, scale);
        }

        private void ShowPage()
        {
            Dispatcher.BeginInvoke(new Action(() => Content = address + Environment.NewLine + title));
        }

        void IWebBrowserInternal.OnAddressChanged(AddressChangedEventArgs args)
        {
            address = args.Address;
            ShowPage();
        }

        void IWebBrowserInternal.OnTitleChanged(TitleChangedEventArgs args)
        {
            title = args.Title;
            ShowPage();
        }

        void IWebBrowserInternal.OnFrameLoadEnd(FrameLoadEndEventArgs args)
        {
            var handler = FrameLoadEnd;
            if (handler != null) handler(this, args);
        }

        // The kiosk window listens to none of these.
        void IWebBrowserInternal.OnLoadingStateChange(LoadingStateChangedEventArgs args)
        {
        }

        void IWebBrowserInternal.OnLoadError(LoadErrorEventArgs args)
        {
        }

        void IWebBrowserInternal.OnConsoleMessage(ConsoleMessageEventArgs args)
        {
        }

        void IWebBrowserInternal.OnStatusMessage(StatusMessageEventArgs args)
        {
        }

        private sealed class Command : ICommand
        {
            private readonly Action action;

            public Command(Action action)
            {
                this.action = action;
            }

            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                action();
            }
        }
    }
}
