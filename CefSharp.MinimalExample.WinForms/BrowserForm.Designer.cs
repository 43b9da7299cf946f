namespace CefSharp.MinimalExample.WinForms
{
    partial class BrowserForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserForm));
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.statusLabel = new System.Windows.Forms.Label();
            this.outputLabel = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Info = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.Date2 = new System.Windows.Forms.DateTimePicker();
            this.Date1 = new System.Windows.Forms.DateTimePicker();
            this.radio_Gui2 = new System.Windows.Forms.RadioButton();
            this.radio_Gui1 = new System.Windows.Forms.RadioButton();
            this.Bnt_gui = new System.Windows.Forms.Button();
            this.Bnt_DsLoi = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioPage20 = new System.Windows.Forms.RadioButton();
            this.radioPage50 = new System.Windows.Forms.RadioButton();
            this.radioPage100 = new System.Windows.Forms.RadioButton();
            this.radioPage200 = new System.Windows.Forms.RadioButton();
            this.radioPage500 = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.HS_ID = new System.Windows.Forms.TextBox();
            this.Radio_Loi3 = new System.Windows.Forms.RadioButton();
            this.Radio_Loi4 = new System.Windows.Forms.RadioButton();
            this.Radio_Loi2 = new System.Windows.Forms.RadioButton();
            this.Radio_Loi1 = new System.Windows.Forms.RadioButton();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.statusLabel);
            this.toolStripContainer.ContentPanel.Controls.Add(this.outputLabel);
            this.toolStripContainer.ContentPanel.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.toolStripContainer.ContentPanel.Padding = new System.Windows.Forms.Padding(10);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(1025, 259);
            this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.Size = new System.Drawing.Size(1025, 284);
            this.toolStripContainer.TabIndex = 0;
            this.toolStripContainer.Text = "toolStripContainer1";
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.statusLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusLabel.Location = new System.Drawing.Point(10, 223);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(0, 13);
            this.statusLabel.TabIndex = 1;
            // 
            // outputLabel
            // 
            this.outputLabel.AutoSize = true;
            this.outputLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.outputLabel.Location = new System.Drawing.Point(10, 236);
            this.outputLabel.Name = "outputLabel";
            this.outputLabel.Size = new System.Drawing.Size(0, 13);
            this.outputLabel.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(12, 9);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(76, 90);
            this.button1.TabIndex = 2;
            this.button1.Text = "XÓA";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.Info);
            this.panel1.Controls.Add(this.groupBox4);
            this.panel1.Controls.Add(this.Bnt_DsLoi);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Location = new System.Drawing.Point(0, 290);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1022, 116);
            this.panel1.TabIndex = 3;
            // 
            // Info
            // 
            this.Info.AutoSize = true;
            this.Info.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Info.Location = new System.Drawing.Point(712, 13);
            this.Info.Name = "Info";
            this.Info.Size = new System.Drawing.Size(41, 20);
            this.Info.TabIndex = 4;
            this.Info.Text = "Info:";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.Date2);
            this.groupBox4.Controls.Add(this.Date1);
            this.groupBox4.Controls.Add(this.radio_Gui2);
            this.groupBox4.Controls.Add(this.radio_Gui1);
            this.groupBox4.Controls.Add(this.Bnt_gui);
            this.groupBox4.Location = new System.Drawing.Point(609, 51);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(246, 62);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Gởi hồ sơ giám định";
            // 
            // Date2
            // 
            this.Date2.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.Date2.Location = new System.Drawing.Point(155, 35);
            this.Date2.Name = "Date2";
            this.Date2.Size = new System.Drawing.Size(81, 20);
            this.Date2.TabIndex = 7;
            this.Date2.Value = new System.DateTime(2018, 4, 7, 12, 14, 26, 0);
            // 
            // Date1
            // 
            this.Date1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.Date1.Location = new System.Drawing.Point(155, 10);
            this.Date1.Name = "Date1";
            this.Date1.Size = new System.Drawing.Size(81, 20);
            this.Date1.TabIndex = 7;
            this.Date1.Value = new System.DateTime(2018, 4, 7, 12, 14, 26, 0);
            // 
            // radio_Gui2
            // 
            this.radio_Gui2.AutoSize = true;
            this.radio_Gui2.Checked = true;
            this.radio_Gui2.Location = new System.Drawing.Point(62, 42);
            this.radio_Gui2.Name = "radio_Gui2";
            this.radio_Gui2.Size = new System.Drawing.Size(91, 17);
            this.radio_Gui2.TabIndex = 6;
            this.radio_Gui2.TabStop = true;
            this.radio_Gui2.Text = "Gửi theo ngày";
            this.radio_Gui2.UseVisualStyleBackColor = true;
            // 
            // radio_Gui1
            // 
            this.radio_Gui1.AutoSize = true;
            this.radio_Gui1.Location = new System.Drawing.Point(62, 19);
            this.radio_Gui1.Name = "radio_Gui1";
            this.radio_Gui1.Size = new System.Drawing.Size(87, 17);
            this.radio_Gui1.TabIndex = 6;
            this.radio_Gui1.Text = "Gửi HS đúng";
            this.radio_Gui1.UseVisualStyleBackColor = true;
            // 
            // Bnt_gui
            // 
            this.Bnt_gui.Location = new System.Drawing.Point(6, 19);
            this.Bnt_gui.Name = "Bnt_gui";
            this.Bnt_gui.Size = new System.Drawing.Size(50, 32);
            this.Bnt_gui.TabIndex = 5;
            this.Bnt_gui.Text = "gởi";
            this.Bnt_gui.UseVisualStyleBackColor = true;
            // 
            // Bnt_DsLoi
            // 
            this.Bnt_DsLoi.Location = new System.Drawing.Point(609, 13);
            this.Bnt_DsLoi.Name = "Bnt_DsLoi";
            this.Bnt_DsLoi.Size = new System.Drawing.Size(88, 32);
            this.Bnt_DsLoi.TabIndex = 5;
            this.Bnt_DsLoi.Text = "Danh sách lỗi";
            this.Bnt_DsLoi.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioPage20);
            this.groupBox2.Controls.Add(this.radioPage50);
            this.groupBox2.Controls.Add(this.radioPage100);
            this.groupBox2.Controls.Add(this.radioPage200);
            this.groupBox2.Controls.Add(this.radioPage500);
            this.groupBox2.Location = new System.Drawing.Point(410, 13);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(168, 96);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Hiển thị";
            // 
            // radioPage20
            // 
            this.radioPage20.AutoSize = true;
            this.radioPage20.Checked = true;
            this.radioPage20.Enabled = false;
            this.radioPage20.Location = new System.Drawing.Point(97, 46);
            this.radioPage20.Name = "radioPage20";
            this.radioPage20.Size = new System.Drawing.Size(68, 17);
            this.radioPage20.TabIndex = 0;
            this.radioPage20.TabStop = true;
            this.radioPage20.Text = "20 Hồ sơ";
            this.radioPage20.UseVisualStyleBackColor = true;
            this.radioPage20.CheckedChanged += new System.EventHandler(this.radioPage20_CheckedChanged);
            // 
            // radioPage50
            // 
            this.radioPage50.AutoSize = true;
            this.radioPage50.Enabled = false;
            this.radioPage50.Location = new System.Drawing.Point(97, 19);
            this.radioPage50.Name = "radioPage50";
            this.radioPage50.Size = new System.Drawing.Size(68, 17);
            this.radioPage50.TabIndex = 0;
            this.radioPage50.Text = "50 Hồ sơ";
            this.radioPage50.UseVisualStyleBackColor = true;
            this.radioPage50.CheckedChanged += new System.EventHandler(this.radioPage50_CheckedChanged);
            // 
            // radioPage100
            // 
            this.radioPage100.AutoSize = true;
            this.radioPage100.Enabled = false;
            this.radioPage100.Location = new System.Drawing.Point(6, 65);
            this.radioPage100.Name = "radioPage100";
            this.radioPage100.Size = new System.Drawing.Size(74, 17);
            this.radioPage100.TabIndex = 0;
            this.radioPage100.Text = "100 Hồ sơ";
            this.radioPage100.UseVisualStyleBackColor = true;
            this.radioPage100.CheckedChanged += new System.EventHandler(this.radioPage100_CheckedChanged);
            // 
            // radioPage200
            // 
            this.radioPage200.AutoSize = true;
            this.radioPage200.Enabled = false;
            this.radioPage200.Location = new System.Drawing.Point(6, 42);
            this.radioPage200.Name = "radioPage200";
            this.radioPage200.Size = new System.Drawing.Size(74, 17);
            this.radioPage200.TabIndex = 0;
            this.radioPage200.Text = "200 Hồ sơ";
            this.radioPage200.UseVisualStyleBackColor = true;
            this.radioPage200.CheckedChanged += new System.EventHandler(this.radioPage200_CheckedChanged);
            // 
            // radioPage500
            // 
            this.radioPage500.AutoSize = true;
            this.radioPage500.Enabled = false;
            this.radioPage500.Location = new System.Drawing.Point(6, 19);
            this.radioPage500.Name = "radioPage500";
            this.radioPage500.Size = new System.Drawing.Size(76, 17);
            this.radioPage500.TabIndex = 0;
            this.radioPage500.Text = "500 Hồ Sơ";
            this.radioPage500.UseVisualStyleBackColor = true;
            this.radioPage500.CheckedChanged += new System.EventHandler(this.radioPage500_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.HS_ID);
            this.groupBox1.Controls.Add(this.Radio_Loi3);
            this.groupBox1.Controls.Add(this.Radio_Loi4);
            this.groupBox1.Controls.Add(this.Radio_Loi2);
            this.groupBox1.Controls.Add(this.Radio_Loi1);
            this.groupBox1.Location = new System.Drawing.Point(94, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(310, 95);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Tùy chọn";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(135, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Nhập ID";
            // 
            // HS_ID
            // 
            this.HS_ID.Location = new System.Drawing.Point(188, 49);
            this.HS_ID.Name = "HS_ID";
            this.HS_ID.Size = new System.Drawing.Size(100, 20);
            this.HS_ID.TabIndex = 1;
            // 
            // Radio_Loi3
            // 
            this.Radio_Loi3.AutoSize = true;
            this.Radio_Loi3.Location = new System.Drawing.Point(138, 21);
            this.Radio_Loi3.Name = "Radio_Loi3";
            this.Radio_Loi3.Size = new System.Drawing.Size(100, 17);
            this.Radio_Loi3.TabIndex = 0;
            this.Radio_Loi3.Text = "Xóa HS theo ID";
            this.Radio_Loi3.UseVisualStyleBackColor = true;
            // 
            // Radio_Loi4
            // 
            this.Radio_Loi4.AutoSize = true;
            this.Radio_Loi4.Location = new System.Drawing.Point(6, 68);
            this.Radio_Loi4.Name = "Radio_Loi4";
            this.Radio_Loi4.Size = new System.Drawing.Size(74, 17);
            this.Radio_Loi4.TabIndex = 0;
            this.Radio_Loi4.Text = "Xóa tất cả";
            this.Radio_Loi4.UseVisualStyleBackColor = true;
            // 
            // Radio_Loi2
            // 
            this.Radio_Loi2.AutoSize = true;
            this.Radio_Loi2.Location = new System.Drawing.Point(6, 42);
            this.Radio_Loi2.Name = "Radio_Loi2";
            this.Radio_Loi2.Size = new System.Drawing.Size(102, 17);
            this.Radio_Loi2.TabIndex = 0;
            this.Radio_Loi2.Text = "Chỉ xóa HS bị lỗi";
            this.Radio_Loi2.UseVisualStyleBackColor = true;
            // 
            // Radio_Loi1
            // 
            this.Radio_Loi1.AutoSize = true;
            this.Radio_Loi1.Checked = true;
            this.Radio_Loi1.Location = new System.Drawing.Point(6, 19);
            this.Radio_Loi1.Name = "Radio_Loi1";
            this.Radio_Loi1.Size = new System.Drawing.Size(116, 17);
            this.Radio_Loi1.TabIndex = 0;
            this.Radio_Loi1.TabStop = true;
            this.Radio_Loi1.Text = "Chỉ xóa HS bị trùng";
            this.Radio_Loi1.UseVisualStyleBackColor = true;
            // 
            // BrowserForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1022, 404);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStripContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BrowserForm";
            this.Text = "BrowserForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BrowserForm_FormClosed);
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ContentPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.Label outputLabel;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Button button1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox HS_ID;
        private System.Windows.Forms.RadioButton Radio_Loi3;
        private System.Windows.Forms.RadioButton Radio_Loi4;
        private System.Windows.Forms.RadioButton Radio_Loi2;
        private System.Windows.Forms.RadioButton Radio_Loi1;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.DateTimePicker Date2;
        private System.Windows.Forms.DateTimePicker Date1;
        private System.Windows.Forms.RadioButton radio_Gui2;
        private System.Windows.Forms.RadioButton radio_Gui1;
        private System.Windows.Forms.Button Bnt_gui;
        private System.Windows.Forms.Button Bnt_DsLoi;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radioPage20;
        private System.Windows.Forms.RadioButton radioPage50;
        private System.Windows.Forms.RadioButton radioPage100;
        private System.Windows.Forms.RadioButton radioPage200;
        private System.Windows.Forms.RadioButton radioPage500;
        private System.Windows.Forms.Label Info;
    }
}
