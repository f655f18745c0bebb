/*
 * Runs the program as a tray icon rather than a visible window. The constructor minimizes the form
 * and hides it from the taskbar, then builds the tray icon and its menu. Loading the form starts
 * the print listener. The three menu items open a manager window, show the about dialog, or stop
 * the listener and exit.
 */
using Newtonsoft.Json;
using PdfSharp.Drawing;
using System;
using System.Windows.Forms;

namespace printer
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            this.windowDisplay();
            InitializeComponent();
        }

        private void MainForm_Load(object sender, EventArgs e)
        { 
             // The listener is started on Load, so it only runs once the form and tray icon have
             // been built.
             PrintService.StartListener();
        }

        private void windowDisplay()
        {
            this.WindowState = FormWindowState.Minimized; //窗口最小化
            this.ShowInTaskbar = false;//任务栏不显示
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        private void exitSystem(object sender, EventArgs e)
        {
            // The listener is stopped before the application exits, so it does not keep working
            // after the tray icon is gone.
            PrintService.StopListener();
            this.notifyIcon1.Visible = false;//先隐藏托盘图标，否则Mono下进程退不出
            System.Windows.Forms.Application.Exit();
        }

        private void showForm(object sender, EventArgs e)
        {
            // A new ManagerForm is created on every click, so repeated clicks open several
            // windows.
            ManagerForm mf = new ManagerForm();
            mf.Show();  
        }

        private void 关于软件ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutSystemForm asf = new AboutSystemForm();
            // ShowDialog is modal: the about window blocks this form until the user closes it.
            asf.ShowDialog(); 
        }
    }
}
