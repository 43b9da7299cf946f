/*
 * Object bound to the page. Each getter sends a fixed command name to the host's GetSettings
 * delegate, and each setter sends a command name and a value to SetSettings. Until the host
 * assigns the delegates, getters return a placeholder text and setters only write to the console.
 */
using System;

namespace CefSharp.WinForms.Example
{
    // 定义委托类型
    public delegate string GetConfigBySettingsDelegate(string type,string settings);
    public delegate string GetConfigDelegate(string type);
    public delegate void SetConfigDelegate(string type,string config);
    /// <summary>
    /// The host decides what each command name means. This class only chooses the name and passes
    /// the result back.
    /// </summary>
    public class JsBridge
    {
        // 委托属性，用于回调 Form1 的方法
        public GetConfigDelegate GetSettings { get; set; }
        public SetConfigDelegate SetSettings { get; set; }


        /// <summary>
        /// Asks the host with "GetConfig". Without a delegate, this returns the placeholder text
        /// instead of null, so the page always receives a string.
        /// </summary>
        public string GetConfig()
        {
            if (GetSettings != null)
            {
                return GetSettings.Invoke("GetConfig");
            }
            else
            {
                return "GetConfig is not set!";
            }
        }
        /// <summary>
        /// GetConfigTags, GetTags and GetTag all work like GetConfig, sending their own command
        /// names. They return the same placeholder text when no delegate is set.
        /// </summary>
        public string GetConfigTags()
        {
            if (GetSettings != null)
            {
                return GetSettings.Invoke("GetConfigTags");
            }
            else
            {
                return "GetConfig is not set!";
            }
        }
        public string GetTags()
        {
            if (GetSettings != null)
            {
                return GetSettings.Invoke("GetTags");
            }
            else
            {
                return "GetConfig is not set!";
            }
        }
        public string GetTag()
        {
            if (GetSettings != null)
            {
                return GetSettings.Invoke("GetTag");
            }
            else
            {
                return "GetConfig is not set!";
            }
        }
        /// <summary>
        /// Sends the config under "SaveConfig". If no delegate is set, the value is dropped after
        /// logging.
        /// </summary>
        public void SetConfig(string config)
        {
            if (SetSettings != null)
            {
                SetSettings.Invoke("SaveConfig",config);
            }
            else
            {
                Console.WriteLine("SetConfigDelegate is not set!");
            }
        }

        /// <summary>
        /// Sends the tags under "SaveConfigTags", with the same drop-and-log behaviour as
        /// SetConfig.
        /// </summary>
        public void SetConfigTags(string tags)
        {
            if (SetSettings != null)
            {
                SetSettings.Invoke("SaveConfigTags", tags);
            }
            else
            {
                Console.WriteLine("SetConfigDelegate is not set!");
            }
        }
    }
}
