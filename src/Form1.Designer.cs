namespace SetCALLALIO
{
    partial class Form1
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.lblserverIp = new System.Windows.Forms.Label();
            this.txtserverIP = new System.Windows.Forms.TextBox();
            this.lblDataBase = new System.Windows.Forms.Label();
            this.btnGo = new System.Windows.Forms.Button();
            this.comDataBase = new System.Windows.Forms.ComboBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblPass = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.txtPass = new System.Windows.Forms.TextBox();
            this.btnExec = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblserverIp
            // 
            this.lblserverIp.AutoSize = true;
            this.lblserverIp.Location = new System.Drawing.Point(56, 52);
            this.lblserverIp.Name = "lblserverIp";
            this.lblserverIp.Size = new System.Drawing.Size(59, 12);
            this.lblserverIp.TabIndex = 0;
            this.lblserverIp.Text = "服务器IP:";
            // 
            // txtserverIP
            // 
            this.txtserverIP.Location = new System.Drawing.Point(122, 48);
            this.txtserverIP.Name = "txtserverIP";
            this.txtserverIP.Size = new System.Drawing.Size(100, 21);
            this.txtserverIP.TabIndex = 1;
            this.txtserverIP.Text = ".";
            // 
            // lblDataBase
            // 
            this.lblDataBase.AutoSize = true;
            this.lblDataBase.Location = new System.Drawing.Point(51, 167);
            this.lblDataBase.Name = "lblDataBase";
            this.lblDataBase.Size = new System.Drawing.Size(71, 12);
            this.lblDataBase.TabIndex = 2;
            this.lblDataBase.Text = "账套数据库:";
            // 
            // btnGo
            // 
            this.btnGo.BackColor = System.Drawing.Color.LightGray;
            this.btnGo.Location = new System.Drawing.Point(242, 124);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(75, 23);
            this.btnGo.TabIndex = 4;
            this.btnGo.Text = "获取数据库";
            this.btnGo.UseVisualStyleBackColor = false;
            this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
            // 
            // comDataBase
            // 
            this.comDataBase.FormattingEnabled = true;
            this.comDataBase.Location = new System.Drawing.Point(122, 163);
            this.comDataBase.Name = "comDataBase";
            this.comDataBase.Size = new System.Drawing.Size(167, 20);
            this.comDataBase.TabIndex = 5;
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(59, 89);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(47, 12);
            this.lblUser.TabIndex = 6;
            this.lblUser.Text = "用户名:";
            // 
            // lblPass
            // 
            this.lblPass.AutoSize = true;
            this.lblPass.Location = new System.Drawing.Point(60, 127);
            this.lblPass.Name = "lblPass";
            this.lblPass.Size = new System.Drawing.Size(35, 12);
            this.lblPass.TabIndex = 7;
            this.lblPass.Text = "密码:";
            // 
            // txtUser
            // 
            this.txtUser.Location = new System.Drawing.Point(122, 86);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(100, 21);
            this.txtUser.TabIndex = 8;
            this.txtUser.Text = "sa";
            // 
            // txtPass
            // 
            this.txtPass.Location = new System.Drawing.Point(122, 123);
            this.txtPass.Name = "txtPass";
            this.txtPass.PasswordChar = '*';
            this.txtPass.Size = new System.Drawing.Size(100, 21);
            this.txtPass.TabIndex = 0;
            // 
            // btnExec
            // 
            this.btnExec.BackColor = System.Drawing.Color.Gainsboro;
            this.btnExec.Location = new System.Drawing.Point(133, 204);
            this.btnExec.Name = "btnExec";
            this.btnExec.Size = new System.Drawing.Size(134, 23);
            this.btnExec.TabIndex = 10;
            this.btnExec.Text = "确认升级所选账套";
            this.btnExec.UseVisualStyleBackColor = false;
            this.btnExec.Click += new System.EventHandler(this.btnExec_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.txtserverIP);
            this.panel1.Controls.Add(this.btnExec);
            this.panel1.Controls.Add(this.lblserverIp);
            this.panel1.Controls.Add(this.txtPass);
            this.panel1.Controls.Add(this.lblDataBase);
            this.panel1.Controls.Add(this.txtUser);
            this.panel1.Controls.Add(this.btnGo);
            this.panel1.Controls.Add(this.lblPass);
            this.panel1.Controls.Add(this.comDataBase);
            this.panel1.Controls.Add(this.lblUser);
            this.panel1.Location = new System.Drawing.Point(-2, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(372, 299);
            this.panel1.TabIndex = 11;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(214)))), ((int)(((byte)(214)))));
            this.ClientSize = new System.Drawing.Size(368, 298);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "";
            this.Text = "U订货数据升级程序";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label lblserverIp;
        private System.Windows.Forms.TextBox txtserverIP;
        private System.Windows.Forms.Label lblDataBase;
        private System.Windows.Forms.Button btnGo;
        private System.Windows.Forms.ComboBox comDataBase;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label lblPass;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.TextBox txtPass;
        private System.Windows.Forms.Button btnExec;
        private System.Windows.Forms.Panel panel1;
    }
}
