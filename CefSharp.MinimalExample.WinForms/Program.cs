/*
 * Starts the engine with default settings, then runs the WinForms message loop on one BrowserForm
 * until that form closes.
 */
namespace CefSharp.MinimalExample.WinForms
{
    using System;
    using System.Windows.Forms;
    using CefSharp.WinForms;

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Cef.Initialize(new CefSettings());

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new BrowserForm());
        }
    }
}
