using System;

namespace CEFInterface
{
    /// <summary>
    /// The host program's view of an EdgeLogic browser control.
    /// </summary>
    public interface IEdgeLogic
    {
        /// <summary>
        /// The page saved its config; the sender is the config JSON.
        /// </summary>
        event EventHandler Config_Changed;

        /// <summary>
        /// The page saved its selected tags; the sender is their JSON.
        /// </summary>
        event EventHandler SelectedTags_Changed;

        /// <summary>
        /// The page asks for a script check; the sender is the script. The host answers through
        /// SetValidScript before the handler returns.
        /// </summary>
        event EventHandler Valid_Script;

        /// <summary>
        /// The page asks for a tag's info; the sender is the tag name. The host answers through
        /// SetTagInfo before the handler returns.
        /// </summary>
        event EventHandler Get_TagInfo;

        void SetConfig(string Config, string jsonTags, string language);
        string GetConfig();
        void UpdateAllTags(string jsonTags);
        string GetSelectedTags();
        void SetValidScript(string validScript);
        void SetTagInfo(string tagInfo);
    }
}
