/*
 * State object bound to the page as "syncBridge". The page reads the stored config, the tag lists
 * and the language. When it saves a config or a tag selection, the value is stored first and then
 * an event is raised. Script checks and tag lookups raise an event whose handler must fill
 * ValidMsg or TagInfo before returning, and the bridge returns that field to the page.
 */
using System;
using System.Windows.Forms;

namespace CefSharp.WinForms.Example
{
    public class SyncBridge
    {
        public event EventHandler Config_Changed;
        public event EventHandler TagList_Changed;
        public event EventHandler Valid_Script;
        public event EventHandler Get_TagInfo;
        public string Config { get; set; }

        public string Language { get; set; }
        public string JsonAllTags { get; set; }
        public string JsonSelectTags { get; set; }
        public string ValidScript { get; set; }
        public string ValidMsg { get; set; }
        public string TagInfo { get; set; }

        public string GetTags()
        {
            return JsonAllTags;
        }

        public void onTagListChanged(string json_selected_tags)
        {
        }

        public string LoadConfig()
        {
            return Config;
        }

        // JS调用此方法自动CONFIG
        public void SaveConfig(string json_string)
        {
            // The value is stored before the event is raised, so handlers read the new config from
            // Config. The sender is always null.
            Config = json_string;
            
            if (Config_Changed != null)
            {
                Config_Changed(null, new EventArgs()); // 触发事件
            }
        }

        public string LoadSelectTags()
        {
            return JsonSelectTags;
        }

        public void SaveSelectTags(string json_string)
        {
            // Stored before TagList_Changed is raised, so handlers read the new selection from
            // JsonSelectTags.
            JsonSelectTags = json_string;

            if (TagList_Changed != null)
            {
                TagList_Changed(null, new EventArgs()); // 触发事件
            }
        }

        public string GetCurrentLanguage()
        {
            return Language;
        }

        /// <summary>
        /// Stores the script for handlers to read and raises Valid_Script. It then returns ValidMsg
        /// as it stands after the handlers finish. Without a subscriber, it returns a fixed
        /// message.
        /// </summary>
        public string SimulationRun(string script)
        {
            ValidScript = script;
            string notBoundMsg = "The validator has not been correctly bound.";
            if (Valid_Script != null)
            {
                Valid_Script(null, new EventArgs()); // 触发事件
                return ValidMsg;
            }
            return notBoundMsg;
        }
        /// <summary>
        /// The tag name goes to handlers as the sender. Without a subscriber, an empty string is
        /// returned.
        /// </summary>
        public string GetTagInfo(string tagName)
        {
            if (Get_TagInfo != null)
            {
                Get_TagInfo(tagName, new EventArgs()); // 触发事件
                return TagInfo;
            }
            return "";
        }
    }
}
