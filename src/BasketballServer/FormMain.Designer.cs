namespace BasketballServer
{
    partial class FormMain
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
            this.components = new System.ComponentModel.Container();
            this.LblStatus = new System.Windows.Forms.Label();
            this.LblTrial = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.LbxClients = new System.Windows.Forms.ListBox();
            this.BtnVerify = new System.Windows.Forms.Button();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // LblStatus
            // 
            this.LblStatus.AutoSize = true;
            this.LblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblStatus.Location = new System.Drawing.Point(12, 12);
            this.LblStatus.Name = "LblStatus";
            this.LblStatus.Text = "Starting...";
            // 
            // LblTrial
            // 
            this.LblTrial.AutoSize = true;
            this.LblTrial.ForeColor = System.Drawing.Color.DarkRed;
            this.LblTrial.Location = new System.Drawing.Point(12, 36);
            this.LblTrial.Name = "LblTrial";
            this.LblTrial.Text = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 60);
            this.label1.Name = "label1";
            this.label1.Text = "Connected clients:";
            // 
            // LbxClients
            // 
            this.LbxClients.FormattingEnabled = true;
            this.LbxClients.Location = new System.Drawing.Point(12, 78);
            this.LbxClients.Name = "LbxClients";
            this.LbxClients.Size = new System.Drawing.Size(400, 108);
            // 
            // BtnVerify
            // 
            this.BtnVerify.Location = new System.Drawing.Point(272, 196);
            this.BtnVerify.Name = "BtnVerify";
            this.BtnVerify.Size = new System.Drawing.Size(140, 26);
            this.BtnVerify.Text = "Verify Graphics...";
            this.BtnVerify.Click += new System.EventHandler(this.BtnVerify_Click);
            // 
            // timerRefresh
            // 
            this.timerRefresh.Interval = 1000;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 234);
            this.Controls.Add(this.LblStatus);
            this.Controls.Add(this.LblTrial);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.LbxClients);
            this.Controls.Add(this.BtnVerify);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.Text = "Basketball Server";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label LblStatus;
        private System.Windows.Forms.Label LblTrial;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox LbxClients;
        private System.Windows.Forms.Button BtnVerify;
        private System.Windows.Forms.Timer timerRefresh;
    }
}
