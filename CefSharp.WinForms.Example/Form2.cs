/*
 * A form that fills itself with an AdvWebBrowser opened at a fixed web page with the language
 * "zh-CN". The control is added after InitializeComponent, so the form's settings are already in
 * place.
 */
using System.Windows.Forms;

namespace CefSharp.WinForms.Example
{
    public class Form2 : Form
    {
        private System.ComponentModel.IContainer components = null;
        public Form2()
        {
            InitializeComponent();
            var browser = new AdvWebBrowser("https://uutool.cn/file-any-size/", "zh-CN") ;
            browser.Dock = DockStyle.Fill;
            this.Controls.Add(browser);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "Form2";
        }

    }
}
