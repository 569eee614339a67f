/*
 * Lists the account databases registered in UFTSystem and applies the DBPatch scripts to the one
 * the user picks. The constructor first tries a local Windows-authenticated lookup. If that fails,
 * the server, user and password fields appear, and the same handler retries with SQL
 * authentication. The static conStr and the visibility of lblserverIp are the shared state; the
 * visibility chooses which connection-string form both handlers build. The upgrade button requires
 * a loaded list, runs both scripts through ExecuteSql and reports the error text.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace SetCALLALIO
{
    public partial class Form1 : Form
    {
        public static string conStr =  "";
        public Form1()
        {
            // Default target for the automatic first lookup: the local default instance, the
            // UFTSystem catalog and the current Windows account.
            conStr = "Data Source=.;Initial Catalog=UFTSystem;Integrated Security=True";
            InitializeComponent();
            // Hiding first makes the call below use this default string; any failure then reveals
            // the credential fields.
            this.hidelab();
            btnGo_Click(null,null);
        }
        public void hidelab()
        {
            this.lblserverIp.Visible = false;
            this.lblUser.Visible = false;
            this.lblPass.Visible = false;
            this.txtserverIP.Visible = false;
            this.txtUser.Visible = false;
            this.txtPass.Visible = false;
            this.btnGo.Visible = false;
        }
        public void showlab()
        {
            this.lblserverIp.Visible = true;
            this.lblUser.Visible = true;
            this.lblPass.Visible = true;
            this.txtserverIP.Visible = true;
            this.txtUser.Visible = true;
            this.txtPass.Visible = true;
            this.btnGo.Visible = true;
        }
        private void btnGo_Click(object sender, EventArgs e)
        {
            DataTable dtData = new DataTable();//加载默认的账套信息
            // Name pairs the number with the name for display, so number 3 and name Demo give "3
            // Demo". DsName becomes SelectedValue, the database the upgrade connects to.
            string _sql = "select CONVERT(nvarchar,cAcc_Num)  +' '+ cAcc_Name Name,DsName from dbo.EAP_Account order by cAcc_Num ";
            string err = "";
            if (lblserverIp.Visible==true)
            {
                conStr = string.Format("server={0};database=UFTSystem;uid={1};pwd={2}", txtserverIP.Text, txtUser.Text, txtPass.Text);
            }
            dtData = QueryData(_sql, conStr, ref err);
            // showlab runs before the visibility test, so on any error the fields appear and the
            // message is shown.
            if (err != "")
            {
                this.showlab();
                if (lblserverIp.Visible == true)
                {
                    MessageBox.Show(err);
                }
            }
            else
            {
                // With no rows, the combo keeps whatever binding it had before.
                if (dtData.Rows.Count < 1)
                {
                    MessageBox.Show("没有账套");
                    return;
                }
                comDataBase.DataSource = dtData;
                comDataBase.DisplayMember = "Name";
                comDataBase.ValueMember = "DsName";
                // Index 0 exists because the empty case returned above.
                comDataBase.SelectedIndex = 0;
            }
        }
        private void btnExec_Click(object sender, EventArgs e)
        {
            // Empty Text means no list was loaded and nothing was typed.
            if (comDataBase.Text == "")
            {
                MessageBox.Show("请先获取数据库信息!");
                return;
            }
            else
            {
                if (lblserverIp.Visible == true)
                {
                    // Placeholders are out of order: {0} is the server, {1} the user, {2} the
                    // password and {3} the selected DsName.
                    conStr = string.Format("server={0};database={3};uid={1};pwd={2}", txtserverIP.Text, txtUser.Text, txtPass.Text, comDataBase.SelectedValue);
                }
                else
                {
                    conStr = @"Data Source=.;Initial Catalog="+comDataBase.SelectedValue+@";Integrated Security=True";
                }
                string err = "";
                // Both scripts run even if the first fails, each in its own transaction, and err
                // is not cleared between them. A Menu failure therefore still reaches the message
                // box even though the table script may have committed.
                this.ExecuteSql(DBPatch.Menu, conStr, ref err);

                this.ExecuteSql(DBPatch.table, conStr, ref err);
                if (err == "")
                {
                    MessageBox.Show("升级完成.");
                }
                else
                {
                    MessageBox.Show(err);
                }
            }
        }
        /// <summary>
        /// Returns the first result set, or an empty table with error set when a SqlException
        /// occurs; other exceptions propagate. error is written only on failure, so callers pass an
        /// empty string and compare against it.
        /// </summary>
        public DataTable QueryData(string SQLString, string connectionString, ref string error)
        {
            DataTable data = new DataTable();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                DataSet ds = new DataSet();
                try
                {
                    connection.Open();
                    SqlDataAdapter adapter = new SqlDataAdapter(SQLString, connection);
                    adapter.Fill(ds, "ds");
                    data = ds.Tables[0];
                    return data;
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    error = ex.Message;
                }
            }
            return data;
        }
        /// <summary>
        /// Runs the whole multi-statement script as one command inside one transaction. Any
        /// exception rolls it back, sets error and returns 0, so the caller must check error rather
        /// than the count. The row count is the total reported by all the statements. A SqlException
        /// from Open sets error too and returns 0.
        /// </summary>
        public int ExecuteSql(string SQLString, string connectionString, ref string error)
        {
            int rows = 0;
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    error = ex.Message;
                    return rows;
                }
                using (SqlTransaction trans = connection.BeginTransaction())
                {
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        try
                        {
                            cmd.Transaction = trans;
                            cmd.Connection = connection;
                            cmd.CommandText = SQLString;
                            rows =cmd.ExecuteNonQuery();
                            trans.Commit();
                            return rows;
                        }
                        catch (System.Exception ex)
                        {
                            error = ex.Message;
                            trans.Rollback();
                        }
                        finally
                        {
                            // Runs on both the commit-and-return path and the rollback path; the
                            // enclosing using blocks then dispose objects that are already closed.
                            connection.Close();
                        }
                    }
                }
            }
            return rows;
        }
    }
}
