namespace CefSharp.MinimalExample.WinForms.Controls
{
    using System;
    using System.Windows.Forms;

    public static class ControlExtensions
    {
        /// <summary>
        /// Browser events arrive off the UI thread: from another thread the action is invoked on the
        /// control's thread, on that thread it runs at once.
        /// </summary>
        public static void InvokeOnUiThreadIfRequired(this Control control, Action action)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
