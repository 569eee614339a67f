/*
 * Tests show a Form1, fill in its password box, press btnGo or btnExec and read the message box
 * that the click opens. They then check the form's controls, or query the test server's databases
 * through the form's own QueryData. A timer closes each message box, so no user is needed. The
 * server starts once for the whole class, so every test works on the same databases.
 */
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SetCALLALIO.Tests
{
    /// <summary>
    /// Drives Form1 as Program starts it, against the SQL Server stand-in of stubs/SqlServer
    /// started here with its defaults (port 1433, login sa, password 123456, its data folder).
    /// </summary>
    public class Form1Tests
    {
        /// <summary>
        /// Runs once, before the class is first used, so every test shares one server; an upgrade
        /// made by one test is still there for the tests after it.
        /// </summary>
        static Form1Tests()
        {
            SqlServer.Program.Start(new string[0]);
        }

        static Control Find(Form1 form, string name)
        {
            return form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Clicks the button and closes the message box that it shows, returning its text. Under
        /// Mono a SqlException's message repeats the server's message on a second line.
        /// </summary>
        static string Click(Form1 form, string button)
        {
            string shown = null;
            // The timer fires on the UI thread while the click's message box runs its own message
            // loop, so the box can be read and closed with no user; if no box opens, shown stays
            // null, and if several open, the last one read wins.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        // Mono's message box keeps its text in this field
                        shown = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                        box.Close();
                    }
                };
                timer.Start();
                ((Button)Find(form, button)).PerformClick();
            }
            return shown;
        }

        static Form1 Start(string password)
        {
            Form1 form = new Form1();
            form.Show();
            Find(form, "txtPass").Text = password;
            return form;
        }

        static string[] Query(Form1 form, string database, string sql)
        {
            string err = "";
            DataTable data = form.QueryData(sql, "server=.;database=" + database + ";uid=sa;pwd=123456", ref err);
            Assert.Equal("", err);
            // The cast to string holds because the test server sends every value as text, numbers
            // included.
            return data.Rows.Cast<DataRow>().Select(r => (string)r[0]).ToArray();
        }

        [Fact]
        public void StartShowsTheLoginFieldsWhenWindowsLoginFails()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                foreach (string name in new[] { "txtserverIP", "txtUser", "txtPass", "btnGo" })
                {
                    Assert.True(Find(form, name).Visible, name);
                }
                Assert.Equal(".", Find(form, "txtserverIP").Text);
                Assert.Equal("sa", Find(form, "txtUser").Text);
            }
        }

        [Fact]
        public void GetDatabasesListsTheLedgersByNumber()
        {
            using (Form1 form = Start("123456"))
            {
                Assert.Null(Click(form, "btnGo"));
                ComboBox ledgers = (ComboBox)Find(form, "comDataBase");
                // 2 comes before 10, so the ledgers are ordered by number; sorted as text, '10'
                // would come first.
                Assert.Equal(new[] { "2 演示账套", "10 测试账套" }, ledgers.Items.Cast<object>().Select(ledgers.GetItemText));
                Assert.Equal("UFTData002", ledgers.SelectedValue);
            }
        }

        [Fact]
        public void GetDatabasesWithAWrongPasswordShowsTheLoginFailure()
        {
            using (Form1 form = Start("654321"))
            {
                Assert.StartsWith("Login failed for user 'sa'.", Click(form, "btnGo"));
                Assert.Empty(((ComboBox)Find(form, "comDataBase")).Items);
            }
        }

        [Fact]
        public void UpgradeAddsTheMenuAndTheTablesAndRunsAgain()
        {
            using (Form1 form = Start("123456"))
            {
                Click(form, "btnGo");
                // Running the upgrade twice must succeed both times, and the six distinct codes
                // below show that the second run adds no duplicate menu rows.
                Assert.Equal("升级完成.", Click(form, "btnExec"));
                Assert.Equal("升级完成.", Click(form, "btnExec"));
                Assert.Equal(new[] { "SA", "UDH", "UDH001", "UDH00101", "UDH00102", "UDH00103" }, Query(form, "UFTData002", "select Code from EAP_Menu order by Code"));
                Assert.Equal(5, Query(form, "UFTData002", "select menucode from EAP_FunctionAuth").Length);
                Assert.Equal(7, Query(form, "UFTData002", "select name from sysobjects").Count(n => n.StartsWith("nsc_")));
            }
        }

        [Fact]
        public void UpgradeWithNoLedgerListedAsksForTheList()
        {
            using (Form1 form = Start("123456"))
            {
                Assert.Equal("请先获取数据库信息!", Click(form, "btnExec"));
            }
        }

        [Fact]
        public void UpgradeWithAFailingLoginShowsTheFailure()
        {
            using (Form1 form = Start("123456"))
            {
                Click(form, "btnGo");
                // The password changes only after the list is loaded, so it is the upgrade's own
                // connection that fails.
                Find(form, "txtPass").Text = "654321";
                Assert.StartsWith("Login failed for user 'sa'.", Click(form, "btnExec"));
            }
        }

        [Fact]
        public void UpgradeRollsBackAFailedMenuScriptAndStillAddsTheTables()
        {
            using (Form1 form = Start("123456"))
            {
                Click(form, "btnGo");
                ((ComboBox)Find(form, "comDataBase")).SelectedValue = "UFTData010";
                Assert.StartsWith("Invalid object name 'EAP_FunctionAuth'.", Click(form, "btnExec"));
                // Only SA is left: the menu rows of the failed script were rolled back, while the
                // seven nsc_ tables checked next are still present.
                Assert.Equal(new[] { "SA" }, Query(form, "UFTData010", "select Code from EAP_Menu"));
                Assert.Equal(7, Query(form, "UFTData010", "select name from sysobjects").Count(n => n.StartsWith("nsc_")));
            }
        }
    }
}
