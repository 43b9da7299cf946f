/*
 * A WinForms control that implements IEdgeLogic, shows the local page EdgeLogic/index.html in a
 * ChromiumWebBrowser, and exposes a SyncBridge to it as "syncBridge" and a JsBridge as "bridge".
 * When the page calls the bridge to save the config or the selected tags, the bridge raises an
 * event. The control copies the new value into a text box and raises its own event, with the JSON
 * string as the sender. For script checks and tag lookups, the host's handler must call
 * SetValidScript or SetTagInfo before it returns, because the control copies that reply into the
 * bridge, which returns it to the page. Test buttons raise the same events from the text boxes and
 * copy text to the clipboard.
 */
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
    public partial class AdvEdgeLogicBrowserTest : UserControl,IEdgeLogic
    {
        /// <summary>
        /// The selected tags the host last gave through SetConfig.
        /// </summary>
        public string jsonTags = "";
        /// <summary>
        /// Holds the reply the host gives through SetValidScript. It is copied to bridger.ValidMsg
        /// only after the Valid_Script handlers have returned.
        /// </summary>
        public string ValidMsg = "";
        /// <summary>
        /// Holds the reply from SetTagInfo. It is copied to bridger.TagInfo once the Get_TagInfo
        /// handlers return.
        /// </summary>
        public string TagInfo = "";
        // 使用已有的SyncBridge
        private SyncBridge bridger = new SyncBridge(); //用于向js绑定的类

        private IContainer components = null;

        /// <summary>
        /// Each of these events passes a string value as the sender, not this control, with empty
        /// EventArgs.
        /// </summary>
        public event EventHandler Config_Changed;
        public event EventHandler SelectedTags_Changed;
        public event EventHandler Valid_Script;
        public event EventHandler Get_TagInfo;

        /// <summary>
        /// The bridge is filled and wired before the browser is created, so the page's first
        /// LoadConfig, LoadSelectTags or GetTags call sees these values. A null or empty Config
        /// becomes "{}".
        /// </summary>
        public AdvEdgeLogicBrowserTest(string Config, string jsonSelectTags,string jsonAllTags,string language)
        {
            string url = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EdgeLogic", "index.html")).AbsoluteUri;

            //初始化绑定对象
            bridger.Config = string.IsNullOrEmpty(Config)? "{}": Config;
            bridger.JsonAllTags = jsonAllTags;
            bridger.JsonSelectTags = jsonSelectTags;
            bridger.Language = language;
            // These handlers stay subscribed for the bridge's lifetime. As a result, the bridge's
            // own event checks always find a subscriber, even when the host has not subscribed to
            // this control.
            bridger.TagList_Changed += new EventHandler(on_TagList_Changed);
            bridger.Config_Changed += new EventHandler(on_Config_Changed);
            bridger.Valid_Script += new EventHandler(on_Valid_Script);
            bridger.Get_TagInfo += new EventHandler(on_Get_TagInfo);

            // 初始化CefSharp（如果尚未初始化）
            if (!Cef.IsInitialized)
            {
                // These settings apply only when this is the first control to start Cef in the
                // process. Later instances keep the first locale and ignore their own language
                // here.
                CefSettings settings = new CefSettings();
                settings.RemoteDebuggingPort = 55555;
                settings.FocusedNodeChangedEnabled = true;
                settings.Locale = language;
                // If initialisation fails, the constructor throws and no control is built.
                if (!Cef.Initialize(settings))
                {
                    throw new Exception("Unable to Initialize Cef");
                }
            }
            // Creates panel1 and the text boxes, so it must run before they are filled below and
            // before the browser is added to panel1.
            InitializeComponent();
            txtConfig.Text = bridger.Config;
            txtTags.Text = bridger.JsonSelectTags;
                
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

            // panel1 sits below the two rows of buttons and is anchored on all sides, so the
            // browser resizes with the control.
            panel1.Controls.Add(advAppWebBrowser);
        }



        #region JX同步桥的数据变更处理
        /// <summary>
        /// Runs when the page calls SaveSelectTags. The bridge has already stored the new JSON, so
        /// the text box and the event both carry the saved value.
        /// </summary>
        private void on_TagList_Changed(object sender, EventArgs e)
        {
            txtTags.Text = bridger.JsonSelectTags;
            if (SelectedTags_Changed != null)
            {
                SelectedTags_Changed(txtTags.Text, new EventArgs()); // 触发事件
            }
        }
        /// <summary>
        /// Runs when the page calls SaveConfig. It mirrors the new config into txtConfig before
        /// raising Config_Changed.
        /// </summary>
        private void on_Config_Changed(object sender, EventArgs e)
        {
            txtConfig.Text = bridger.Config;
            if (Config_Changed != null)
            {
                Config_Changed(txtConfig.Text, new EventArgs()); // 触发事件
            }
        }
        /// <summary>
        /// Runs inside SimulationRun with the script already stored in bridger.ValidScript. If no
        /// host handler is attached, the bridge keeps its previous ValidMsg, and SimulationRun
        /// returns that.
        /// </summary>
        private void on_Valid_Script(object sender, EventArgs e)
        {
            if (Valid_Script != null)
            {
                Valid_Script(bridger.ValidScript, new EventArgs()); // 触发事件
                bridger.ValidMsg = ValidMsg;
            }
        }
        /// <summary>
        /// The sender is the tag name the page passed to GetTagInfo. Whatever SetTagInfo stored
        /// during the event is what the page receives.
        /// </summary>
        private void on_Get_TagInfo(object sender, EventArgs e)
        {
            if (Get_TagInfo != null)
            {
                Get_TagInfo(sender, new EventArgs()); // 触发事件
                bridger.TagInfo = TagInfo;
            }
        }
        #endregion
        #region IEdgeLogicInterface
        /// <summary>
        /// Replaces the bridge values and the text boxes but raises no events and does not notify
        /// the page. The page sees the change the next time it calls LoadConfig or LoadSelectTags.
        /// </summary>
        public void SetConfig(string Config, string jsonTags, string language)
        {
            this.jsonTags = jsonTags;
            bridger.Config = string.IsNullOrEmpty(Config)? "{}": Config;
            bridger.JsonSelectTags = jsonTags;
            bridger.Language = language;
            txtConfig.Text = bridger.Config;
            txtTags.Text = bridger.JsonSelectTags;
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
            // Only the bridge value changes. The page sees the new list when it next calls
            // GetTags.
            bridger.JsonAllTags = jsonTags;
        }
        public string GetSelectedTags()
        {
            return bridger.JsonSelectTags;
        }

        /// <summary>
        /// This is only useful while a Valid_Script handler is running. A call made outside that
        /// handler is copied into the bridge at the next check.
        /// </summary>
        public void SetValidScript(string validScript)
        {
            ValidMsg = validScript;
        }
        public void SetTagInfo(string tagInfo)
        {
            TagInfo = tagInfo;
        }
        #endregion

        /// <summary>
        /// Raises SelectedTags_Changed with the text box contents, which may have been edited by
        /// hand. The bridge's stored selection is left unchanged.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (SelectedTags_Changed != null)
            {
                SelectedTags_Changed(txtTags.Text, new EventArgs()); // 触发事件
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (Config_Changed != null)
            {
                Config_Changed(txtConfig.Text, new EventArgs()); // 触发事件
            }
        }

        /// <summary>
        /// Copies the text box contents to the clipboard.
        /// </summary>
        private void btnCopyTags_Click(object sender, EventArgs e)
        {
            Clipboard.SetDataObject(txtTags.Text);
        }

        private void btnCopyConfig_Click(object sender, EventArgs e)
        {
            Clipboard.SetDataObject(txtConfig.Text);
        }

        /// <summary>
        /// Follows the same path a page call to SimulationRun takes, using the script in textBox1,
        /// and then shows the host's reply. Nothing happens if no host handler is attached.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (Valid_Script != null)
            {
                bridger.ValidScript = textBox1.Text;
                Valid_Script(bridger.ValidScript, new EventArgs()); // 触发事件
                bridger.ValidMsg = ValidMsg;
                // 弹出消息
                MessageBox.Show(ValidMsg);
            }
        }

        /// <summary>
        /// Looks up the tag named in textBox2 through the host and shows the reply, storing it in
        /// the bridge just as a page request would.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            if (Get_TagInfo != null)
            {
                Get_TagInfo(textBox2.Text, new EventArgs()); // 触发事件
                bridger.TagInfo = TagInfo;
                MessageBox.Show(TagInfo);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            button1 = new Button();
            panel1 = new Panel();
            button2 = new Button();
            txtTags = new TextBox();
            txtConfig = new TextBox();
            btnCopyTags = new Button();
            btnCopyConfig = new Button();
            button3 = new Button();
            textBox1 = new TextBox();
            textBox2 = new TextBox();
            button4 = new Button();
            SuspendLayout();
            // 
            // button1
            // 
            button1.Location = new Point(4, 4);
            button1.Name = "button1";
            button1.Size = new Size(75, 23);
            button1.TabIndex = 0;
            button1.Text = "Save Tags";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // panel1
            // 
            panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel1.Location = new Point(4, 62);
            panel1.Name = "panel1";
            panel1.Size = new Size(846, 391);
            panel1.TabIndex = 3;
            // 
            // button2
            // 
            button2.Location = new Point(458, 4);
            button2.Name = "button2";
            button2.Size = new Size(88, 23);
            button2.TabIndex = 4;
            button2.Text = "Save Config";
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click;
            // 
            // txtTags
            // 
            txtTags.Location = new Point(85, 6);
            txtTags.Name = "txtTags";
            txtTags.Size = new Size(230, 21);
            txtTags.TabIndex = 5;
            // 
            // txtConfig
            // 
            txtConfig.Location = new Point(552, 6);
            txtConfig.Name = "txtConfig";
            txtConfig.Size = new Size(230, 21);
            txtConfig.TabIndex = 6;
            // 
            // btnCopyTags
            // 
            btnCopyTags.Location = new Point(321, 4);
            btnCopyTags.Name = "btnCopyTags";
            btnCopyTags.Size = new Size(44, 23);
            btnCopyTags.TabIndex = 7;
            btnCopyTags.Text = "copy";
            btnCopyTags.UseVisualStyleBackColor = true;
            btnCopyTags.Click += btnCopyTags_Click;
            // 
            // btnCopyConfig
            // 
            btnCopyConfig.Location = new Point(788, 4);
            btnCopyConfig.Name = "btnCopyConfig";
            btnCopyConfig.Size = new Size(44, 23);
            btnCopyConfig.TabIndex = 8;
            btnCopyConfig.Text = "copy";
            btnCopyConfig.UseVisualStyleBackColor = true;
            btnCopyConfig.Click += btnCopyConfig_Click;
            // 
            // button3
            // 
            button3.Location = new Point(7, 33);
            button3.Name = "button3";
            button3.Size = new Size(88, 23);
            button3.TabIndex = 9;
            button3.Text = "Valid Script";
            button3.UseVisualStyleBackColor = true;
            button3.Click += button3_Click;
            // 
            // textBox1
            // 
            textBox1.Location = new Point(101, 35);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(264, 21);
            textBox1.TabIndex = 10;
            textBox1.Text = "print('Hello!')";
            // 
            // textBox2
            // 
            textBox2.Location = new Point(552, 35);
            textBox2.Name = "textBox2";
            textBox2.Size = new Size(264, 21);
            textBox2.TabIndex = 12;
            textBox2.Text = "tag1";
            // 
            // button4
            // 
            button4.Location = new Point(458, 33);
            button4.Name = "button4";
            button4.Size = new Size(88, 23);
            button4.TabIndex = 11;
            button4.Text = "Get Tag Info";
            button4.UseVisualStyleBackColor = true;
            button4.Click += button4_Click;
            // 
            // AdvEdgeLogicBrowser
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(textBox2);
            Controls.Add(button4);
            Controls.Add(textBox1);
            Controls.Add(button3);
            Controls.Add(btnCopyConfig);
            Controls.Add(btnCopyTags);
            Controls.Add(txtConfig);
            Controls.Add(txtTags);
            Controls.Add(button2);
            Controls.Add(panel1);
            Controls.Add(button1);
            Name = "AdvEdgeLogicBrowser";
            Size = new Size(853, 456);
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion

        private Button button1;
        private Panel panel1;
        private Button button2;
        private TextBox txtTags;
        private TextBox txtConfig;
        private Button btnCopyTags;
        private Button btnCopyConfig;
        private Button button3;
        private TextBox textBox1;
        private TextBox textBox2;
        private Button button4;
    }
}
