using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CefSharp;
using CefSharp.Example;
using CefSharp.WinForms.Example.Handlers;
using CEFInterface;

namespace CefSharp.WinForms.Example
{
    public partial class AdvEdgeLogicBrowser : UserControl,IEdgeLogic
    {
        public string jsonTags = "";
        public string ValidMsg = "";
        public string TagInfo = "";
        // 使用已有的SyncBridge
        private SyncBridge bridger = new SyncBridge(); //用于向js绑定的类

        private IContainer components = null;

        public event EventHandler Config_Changed;
        public event EventHandler SelectedTags_Changed;
        public event EventHandler Valid_Script;
        public event EventHandler Get_TagInfo;

        /// <summary>
        /// Same wiring as the test control, but with no text fields: events forward the bridge
        /// values straight to the host.
        /// </summary>
        public AdvEdgeLogicBrowser(string Config, string jsonSelectTags,string jsonAllTags,string language)
        {
            string url = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EdgeLogic", "index.html")).AbsoluteUri;

            //初始化绑定对象
            bridger.Config = string.IsNullOrEmpty(Config)? "{}": Config;
            bridger.JsonAllTags = jsonAllTags;
            bridger.JsonSelectTags = jsonSelectTags;
            bridger.Language = language;
            bridger.TagList_Changed += new EventHandler(on_TagList_Changed);
            bridger.Config_Changed += new EventHandler(on_Config_Changed);
            bridger.Valid_Script += new EventHandler(on_Valid_Script);
            bridger.Get_TagInfo += new EventHandler(on_Get_TagInfo);

            // 初始化CefSharp（如果尚未初始化）
            if (!Cef.IsInitialized)
            {
                CefSettings settings = new CefSettings();
#if DEBUG
                settings.RemoteDebuggingPort = 55555;
#endif
                settings.FocusedNodeChangedEnabled = true;
                settings.Locale = language;
                if (!Cef.Initialize(settings))
                {
                    throw new Exception("Unable to Initialize Cef");
                }
            }
            // panel1 is created here, so the browser must be added after this call.
            InitializeComponent(); 
                
            var advAppWebBrowser = new ChromiumWebBrowser(url)
            {
                Dock = DockStyle.Fill,
                BrowserSettings = new BrowserSettings
                {
                    FileAccessFromFileUrls = CefState.Enabled,
                    UniversalAccessFromFileUrls = CefState.Enabled
                }
            };

            // 需要设置右键菜单(处处理器Handlers)
            advAppWebBrowser.MenuHandler = new CefSharp.WinForms.Example.Handlers.MenuHandler();
            advAppWebBrowser.JsDialogHandler = new CefSharp.Example.JsDialogHandler();
            advAppWebBrowser.GeolocationHandler = new CefSharp.WinForms.Example.Handlers.GeolocationHandler();
            advAppWebBrowser.DownloadHandler = new CefSharp.Example.DownloadHandler();
            advAppWebBrowser.LifeSpanHandler = new CefSharp.WinForms.Example.Handlers.LifeSpanHandler();
            // 注册JS对象( 使用了自定义的 SyncBridge)
            advAppWebBrowser.JavascriptObjectRepository.Register("syncBridge", bridger, isAsync:false,options: BindingOptions.DefaultBinder);
            advAppWebBrowser.RenderProcessMessageHandler = new RenderProcessMessageHandler();
            // 处理页面显示问题
            advAppWebBrowser.DisplayHandler = new DisplayHandler();
            // 添加JS对象
            advAppWebBrowser.JavascriptObjectRepository.Register("bridge", new JsBridge(), isAsync: false, options: BindingOptions.DefaultBinder);

            panel1.Controls.Add(advAppWebBrowser);
        }



        #region JX同步桥的数据变更处理
        private void on_TagList_Changed(object sender, EventArgs e)
        {
            if (SelectedTags_Changed != null)
            {
                // Sender is the selected-tags JSON string.
                SelectedTags_Changed(bridger.JsonSelectTags, new EventArgs()); // 触发事件
            }
        }
        private void on_Config_Changed(object sender, EventArgs e)
        {
            if (Config_Changed != null)
            {
                Config_Changed(bridger.Config, new EventArgs()); // 触发事件
            }
        }
        private void on_Valid_Script(object sender, EventArgs e)
        {
            if (Valid_Script != null)
            {
                Valid_Script(bridger.ValidScript, new EventArgs()); // 触发事件
                // The host must call SetValidScript during the event; the value is copied into the
                // bridge as soon as the event returns.
                bridger.ValidMsg = ValidMsg;
            }
        }
        private void on_Get_TagInfo(object sender, EventArgs e)
        {
            if (Get_TagInfo != null)
            {
                // The sender is the tag name passed on from the bridge.
                Get_TagInfo(sender, new EventArgs()); // 触发事件
                bridger.TagInfo = TagInfo;
            }
        }
        #endregion
        #region IEdgeLogicInterface
        public void SetConfig(string Config, string jsonTags, string language)
        {
            this.jsonTags = jsonTags;
            bridger.Config = string.IsNullOrEmpty(Config)? "{}": Config;
            bridger.JsonSelectTags = jsonTags;
            bridger.Language = language;
        }
        public string GetConfig()
        {
            return bridger.Config;
        }
        /// <summary>
        /// The page reads the new list through GetTags.
        /// </summary>
        public void UpdateAllTags(string jsonTags)
        {
            bridger.JsonAllTags = jsonTags;
        }
        public string GetSelectedTags()
        {
            return bridger.JsonSelectTags;
        }

        public void SetValidScript(string validScript)
        {
            ValidMsg = validScript;
        }
        public void SetTagInfo(string tagInfo)
        {
            TagInfo = tagInfo;
        }
        #endregion
        #region 详细处理事件

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            panel1 = new Panel();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(853, 456);
            panel1.TabIndex = 3;
            // 
            // AdvEdgeLogicBrowser
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panel1);
            Name = "AdvEdgeLogicBrowser";
            Size = new Size(853, 456);
            ResumeLayout(false);

        }
        #endregion
        private Panel panel1;
    }


}
