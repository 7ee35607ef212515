namespace BasketballServer
{
    partial class FormVerify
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVerify));
            this.BtnClose = new System.Windows.Forms.Button();
            this.BtnStartStop = new System.Windows.Forms.Button();
            this.comboBoxLeague = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.bgWorkerVerify = new System.ComponentModel.BackgroundWorker();
            this.BtnSaveLog = new System.Windows.Forms.Button();
            this.LbxMsgs = new System.Windows.Forms.ListBox();
            this.saveFileDlg = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // BtnClose
            // 
            this.BtnClose.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BtnClose.BackColor = System.Drawing.Color.Transparent;
            this.BtnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnClose.Location = new System.Drawing.Point(319, 439);
            this.BtnClose.Name = "BtnClose";
            this.BtnClose.Size = new System.Drawing.Size(60, 26);
            this.BtnClose.TabIndex = 53;
            this.BtnClose.TabStop = false;
            this.BtnClose.Text = "Close";
            this.BtnClose.UseVisualStyleBackColor = false;
            this.BtnClose.Click += new System.EventHandler(this.BtnClose_Click);
            // 
            // BtnStartStop
            // 
            this.BtnStartStop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BtnStartStop.BackColor = System.Drawing.Color.Transparent;
            this.BtnStartStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnStartStop.Location = new System.Drawing.Point(264, 11);
            this.BtnStartStop.Name = "BtnStartStop";
            this.BtnStartStop.Size = new System.Drawing.Size(142, 26);
            this.BtnStartStop.TabIndex = 52;
            this.BtnStartStop.TabStop = false;
            this.BtnStartStop.Text = "Start Verification";
            this.BtnStartStop.UseVisualStyleBackColor = false;
            this.BtnStartStop.Click += new System.EventHandler(this.BtnStartStop_Click);
            // 
            // comboBoxLeague
            // 
            this.comboBoxLeague.BackColor = System.Drawing.Color.Black;
            this.comboBoxLeague.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLeague.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxLeague.ForeColor = System.Drawing.Color.GreenYellow;
            this.comboBoxLeague.FormattingEnabled = true;
            this.comboBoxLeague.Location = new System.Drawing.Point(78, 12);
            this.comboBoxLeague.Name = "comboBoxLeague";
            this.comboBoxLeague.Size = new System.Drawing.Size(125, 24);
            this.comboBoxLeague.TabIndex = 54;
            this.comboBoxLeague.SelectedIndexChanged += new System.EventHandler(this.comboBoxLeague_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(17, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 16);
            this.label1.TabIndex = 55;
            this.label1.Text = "League";
            // 
            // bgWorkerVerify
            // 
            this.bgWorkerVerify.WorkerReportsProgress = true;
            this.bgWorkerVerify.WorkerSupportsCancellation = true;
            this.bgWorkerVerify.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerVerify_DoWork);
            this.bgWorkerVerify.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgWorkerVerify_ProgressChanged);
            // 
            // BtnSaveLog
            // 
            this.BtnSaveLog.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BtnSaveLog.BackColor = System.Drawing.Color.Transparent;
            this.BtnSaveLog.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnSaveLog.Location = new System.Drawing.Point(574, 11);
            this.BtnSaveLog.Name = "BtnSaveLog";
            this.BtnSaveLog.Size = new System.Drawing.Size(114, 26);
            this.BtnSaveLog.TabIndex = 57;
            this.BtnSaveLog.TabStop = false;
            this.BtnSaveLog.Text = "Save Log...";
            this.BtnSaveLog.UseVisualStyleBackColor = false;
            this.BtnSaveLog.Click += new System.EventHandler(this.BtnSaveLog_Click);
            // 
            // LbxMsgs
            // 
            this.LbxMsgs.BackColor = System.Drawing.Color.Gainsboro;
            this.LbxMsgs.ForeColor = System.Drawing.Color.Black;
            this.LbxMsgs.FormattingEnabled = true;
            this.LbxMsgs.Location = new System.Drawing.Point(10, 47);
            this.LbxMsgs.Name = "LbxMsgs";
            this.LbxMsgs.ScrollAlwaysVisible = true;
            this.LbxMsgs.Size = new System.Drawing.Size(678, 381);
            this.LbxMsgs.TabIndex = 58;
            // 
            // saveFileDlg
            // 
            this.saveFileDlg.DefaultExt = "log";
            this.saveFileDlg.Filter = "Log file (*.log)|*.log|All Files|*.*";
            this.saveFileDlg.Title = "Save Verification Log file";
            // 
            // FormVerify
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(698, 477);
            this.Controls.Add(this.LbxMsgs);
            this.Controls.Add(this.BtnSaveLog);
            this.Controls.Add(this.comboBoxLeague);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.BtnClose);
            this.Controls.Add(this.BtnStartStop);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormVerify";
            this.Text = "Verify Graphics Tags & Resources";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormVerify_FormClosing);
            this.Load += new System.EventHandler(this.FormVerify_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button BtnClose;
        private System.Windows.Forms.Button BtnStartStop;
        private System.Windows.Forms.ComboBox comboBoxLeague;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.BackgroundWorker bgWorkerVerify;
        private System.Windows.Forms.Button BtnSaveLog;
        private System.Windows.Forms.ListBox LbxMsgs;
        private System.Windows.Forms.SaveFileDialog saveFileDlg;
    }
}
