/*
 * Drives MainForm's tray menu as a user would, reading private controls by reflection and clicking
 * them with PerformClick, then checks the service state, the saved port and the about text.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace printer.Tests
{
    /// <summary>
    /// 主窗口和托盘菜单
    /// </summary>
    public class TrayMenuTests : IDisposable
    {
        private readonly MainForm mainForm = new MainForm();

        public void Dispose()
        {
            PrintService.StopListener();
            mainForm.Dispose();
        }

        private static T Field<T>(object owner, string name)
        {
            // Looks up a private field by its declared name, so renaming a control breaks these
            // tests; an unknown name throws NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static T OpenForm<T>() where T : Form
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form is T found)
                {
                    return found;
                }
            }
            return null;
        }

        private static bool Answers(int port)
        {
            try
            {
                // Any 200 counts as the service answering; a refused connection comes out of
                // .Result as AggregateException and counts as no answer.
                return TestData.Post(port, "/printDialog", true, "template", TestData.Templet).StatusCode == HttpStatusCode.OK;
            }
            catch (AggregateException)
            {
                return false;
            }
        }

        [Fact]
        public void StartShowsTheTrayAndStartsTheService()
        {
            // Stopped first, so only showing the form can have started it.
            PrintService.StopListener();
            mainForm.Show();

            Assert.True(Field<NotifyIcon>(mainForm, "notifyIcon1").Visible);
            Assert.True(PrintService.IsRunning());
            Assert.True(Answers(PrintService.GetPort()));
        }

        [Fact]
        public void ExitStopsTheService()
        {
            PrintService.RestartListener(TestData.FreePort());

            Field<ToolStripMenuItem>(mainForm, "exit").PerformClick();

            Assert.False(PrintService.IsRunning());
            // Nothing may answer on the port GetPort reports after exit.
            Assert.False(Answers(PrintService.GetPort()));
            Assert.False(Field<NotifyIcon>(mainForm, "notifyIcon1").Visible);
        }

        [Fact]
        public void ManagerRestartsTheServiceOnANewPortAndSavesIt()
        {
            PrintService.RestartListener(TestData.FreePort());
            int newport = TestData.FreePort();

            ManagerForm manager = Restart(newport);

            Assert.Equal(newport, PrintService.GetPort());
            Assert.True(Answers(newport));
            // Reload rereads stored settings, so this proves Save wrote the port.
            Properties.Settings.Default.Reload();
            Assert.Equal(newport, Properties.Settings.Default.端口);
            manager.Close();
        }

        [Fact]
        public void ManagerRefusesAPortInUse()
        {
            int port = TestData.FreePort();
            PrintService.RestartListener(port);
            // Port 0 yields a free port that this listener then holds, making it busy for the
            // manager.
            TcpListener other = new TcpListener(IPAddress.Loopback, 0);
            other.Start();
            int used = ((IPEndPoint)other.LocalEndpoint).Port;

            ManagerForm manager = Restart(used);

            Assert.Contains("已被占用", Field<Label>(manager, "messageLabel").Text);
            Assert.Equal(port, PrintService.GetPort());
            Assert.True(Answers(port));
            other.Stop();
            manager.Close();
        }

        private ManagerForm Restart(int port)
        {
            Field<ToolStripMenuItem>(mainForm, "服务管理ToolStripMenuItem").PerformClick();
            // OpenForm must find the manager right after the click, so the click has to return
            // while it is open.
            ManagerForm manager = OpenForm<ManagerForm>();
            Field<NumericUpDown>(manager, "portInput").Value = port;
            Field<Button>(manager, "restartButton").PerformClick();
            return manager;
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            string shown = null;
            // If the about box is shown modally, the click returns only after it closes; a Windows
            // Forms timer ticks on the dialog's message loop, so it reads the label and closes the
            // box.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                AboutSystemForm about = OpenForm<AboutSystemForm>();
                if (about != null)
                {
                    timer.Stop();
                    shown = Field<Label>(about, "infoLabel").Text;
                    about.Close();
                }
            };
            timer.Start();

            Field<ToolStripMenuItem>(mainForm, "关于软件ToolStripMenuItem").PerformClick();

            // shown stays null if the box never opened, and Contains then fails.
            Assert.Contains(SystemConstant.Version, shown);
        }
    }
}
