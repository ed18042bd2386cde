/*
 * Drives the login form the way a user would: a wrong password must leave the form visible,
 * unverified and with no main window, and the administrator's password must dispose the form and
 * let Program.MainWindow return a window whose title holds the user name. Answer fills the form's
 * private controls through reflection and calls its OK handler directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CDMS_Explorer;
using MELNOVO.CDMS.Common;
using Xunit;

namespace CDMS.Tests
{
    public class ClientStartTests
    {
        [Fact]
        public void WrongPasswordStaysAtLoginAndAdminReachesMainWindow()
        {
            fmLogin login = Program.Login(Program.GetDBManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Program.SettingsFile)));
            login.Show();

            Answer(login, TestDb.AdminName, "wrong");
            Assert.False(login.PassLoginVerify);
            Assert.True(login.Visible);
            Assert.Null(Program.MainWindow(login));

            Answer(login, TestDb.AdminName, TestDb.AdminPassword);
            Assert.True(login.IsDisposed);
            using (frmCDMSMain main = Program.MainWindow(login))
            {
                main.Show();
                Assert.Contains(TestDb.AdminName, main.Text);
            }
        }

        /// <summary>Picks the first data source, types user and password and clicks OK; closes the message box a refusal shows.</summary>
        static void Answer(fmLogin login, string user, string password)
        {
            Func<string, Control> field = name => (Control)typeof(fmLogin).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(login);
            ((ComboBox)field("cbDBSource")).SelectedIndex = 0;
            field("cmbUserName").Text = user;
            field("tbPwd").Text = password;
            // A Windows Forms timer ticks only while messages are pumped, so it can fire inside
            // the modal loop of a message box the handler opens, closing it so the handler can
            // return.
            Timer timer = new Timer { Interval = 300 };
            timer.Tick += delegate { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().DeclaringType == typeof(MessageBox)).ToList()) f.Close(); };
            timer.Start();
            typeof(fmLogin).GetMethod("btnSure_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(login, new object[] { null, EventArgs.Empty });
            timer.Dispose();
        }
    }
}
