namespace printer
{
    partial class ManagerForm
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
            this.statusLabel = new System.Windows.Forms.Label();
            this.portLabel = new System.Windows.Forms.Label();
            this.portInput = new System.Windows.Forms.NumericUpDown();
            this.restartButton = new System.Windows.Forms.Button();
            this.messageLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.portInput)).BeginInit();
            this.SuspendLayout();
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(20, 20);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(200, 20);
            // 
            // portLabel
            // 
            this.portLabel.Location = new System.Drawing.Point(20, 50);
            this.portLabel.Name = "portLabel";
            this.portLabel.Size = new System.Drawing.Size(200, 20);
            // 
            // portInput
            // 
            this.portInput.Location = new System.Drawing.Point(20, 80);
            this.portInput.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.portInput.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.portInput.Name = "portInput";
            this.portInput.Size = new System.Drawing.Size(100, 21);
            // 
            // restartButton
            // 
            this.restartButton.Location = new System.Drawing.Point(130, 78);
            this.restartButton.Name = "restartButton";
            this.restartButton.Size = new System.Drawing.Size(90, 23);
            this.restartButton.Text = "重启服务";
            this.restartButton.Click += new System.EventHandler(this.restartService);
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new System.Drawing.Point(20, 110);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(250, 20);
            // 
            // ManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(290, 145);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.portLabel);
            this.Controls.Add(this.portInput);
            this.Controls.Add(this.restartButton);
            this.Controls.Add(this.messageLabel);
            this.Name = "ManagerForm";
            this.Text = "服务管理";
            ((System.ComponentModel.ISupportInitialize)(this.portInput)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Label portLabel;
        private System.Windows.Forms.NumericUpDown portInput;
        private System.Windows.Forms.Button restartButton;
        private System.Windows.Forms.Label messageLabel;
    }
}
