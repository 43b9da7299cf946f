using System;
using System.Drawing;
using System.Windows.Forms;

namespace CefSharp.WinForms.Example
{
    /// <summary>
    /// The example start plays the host's part: a window with AdvEdgeLogicBrowserTest on a sample config,
    /// tags and language, answering its script checks and tag questions and writing the config and tags it
    /// is sent to the console; Form2 shows beside it.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            var edgeLogic = new AdvEdgeLogicBrowserTest("{\"name\":\"sample\"}", "[\"tag1\"]", "[\"tag1\",\"tag2\",\"tag3\"]", "en-US");
            edgeLogic.Dock = DockStyle.Fill;
            edgeLogic.Config_Changed += (sender, e) => Console.WriteLine("Config: " + sender);
            edgeLogic.SelectedTags_Changed += (sender, e) => Console.WriteLine("Selected tags: " + sender);
            edgeLogic.Valid_Script += (sender, e) => edgeLogic.SetValidScript(string.IsNullOrWhiteSpace((string)sender) ? "The script is empty." : "Valid: " + sender);
            edgeLogic.Get_TagInfo += (sender, e) => edgeLogic.SetTagInfo(sender + ": a sample tag");

            var host = new Form { Text = "EdgeLogic host", Size = new Size(880, 520) };
            host.Controls.Add(edgeLogic);
            new Form2().Show();
            Application.Run(host);
            Cef.Shutdown();
        }
    }
}
