/*
 * Shows whether PrintService is running and on which port, and restarts it on the port picked in
 * the spinner; the button handler checks the port, restarts the listener, saves the port to
 * settings, then reruns showStatus.
 */
using System;
using System.Windows.Forms;

namespace printer
{
    /// <summary>
    /// 服务管理：查看服务状态和端口，换端口重启服务
    /// </summary>
    public partial class ManagerForm : Form
    {
        public ManagerForm()
        {
            InitializeComponent();
            this.showStatus();
        }

        private void showStatus()
        {
            this.statusLabel.Text = "服务状态：" + (PrintService.IsRunning() ? "运行中" : "已停止");
            this.portLabel.Text = "服务端口：" + PrintService.GetPort();
            this.portInput.Value = PrintService.GetPort();
        }

        private void restartService(object sender, EventArgs e)
        {
            int newport = Convert.ToInt32(this.portInput.Value);
            // An occupied port returns here, so the listener and the saved setting keep their old
            // port.
            if (PrintDevice.PortInUse(newport))
            {
                this.messageLabel.Text = "端口" + newport + "已被占用";
                return;
            }
            PrintService.RestartListener(newport);
            Properties.Settings.Default.端口 = newport;
            Properties.Settings.Default.Save();
            this.messageLabel.Text = "服务已在端口" + newport + "重启";
            this.showStatus();
        }
    }
}
