using System;
using System.Windows.Forms;
using day.Plugins;

namespace DBStat
{
    /// <summary>
    /// Edits the MyApp settings and the plug-in's LocalSettings flags; 保存 saves both.
    /// </summary>
    public class 设置窗口 : Form
    {
        private LocalSettings localSettings = new LocalSettings();
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox textBox1;
        private Label label2;
        private TextBox textBox2;
        private Label label3;
        private TextBox textBox3;
        private Label label4;
        private TextBox textBox4;
        private Label label5;
        private TextBox textBox5;
        private Label label6;
        private TextBox textBox6;
        private Label label7;
        private TextBox textBox7;
        private Label label8;
        private ComboBox comboBox1;
        private CheckBox checkBox1;
        private CheckBox checkBox2;
        private Button button1;

        public 设置窗口(IPublicContext publicContext)
        {
            InitializeComponent();
            foreach (var bot in publicContext.GetAllBotInfos())
            {
                comboBox1.Items.Add(bot.CharacterName);
            }
            var settings = MyApp.Default;
            textBox1.Text = settings.emailAddress;
            textBox2.Text = settings.smtpAddress;
            textBox3.Text = settings.emailPwd;
            textBox4.Text = settings.machineName;
            textBox5.Text = settings.dbDir;
            textBox6.Text = settings.gameDir;
            textBox7.Text = settings.MailServer;
            comboBox1.SelectedItem = settings.monitorChar;
            checkBox1.Checked = localSettings.Config.isSceneTimedOut;
            checkBox2.Checked = localSettings.Config.isLowGoldNotify;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            var settings = MyApp.Default;
            settings.emailAddress = textBox1.Text;
            settings.smtpAddress = textBox2.Text;
            settings.emailPwd = textBox3.Text;
            settings.machineName = textBox4.Text;
            settings.dbDir = textBox5.Text;
            settings.gameDir = textBox6.Text;
            settings.MailServer = textBox7.Text;
            settings.monitorChar = comboBox1.SelectedItem as string ?? "";
            settings.Save();
            localSettings.Config.isSceneTimedOut = checkBox1.Checked;
            localSettings.Config.isLowGoldNotify = checkBox2.Checked;
            localSettings.Save();
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBox6 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBox7 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "邮箱地址";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(110, 15);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(220, 21);
            this.textBox1.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 48);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "SMTP服务器";
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(110, 45);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(220, 21);
            this.textBox2.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 78);
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            this.label3.Text = "邮箱密码";
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(110, 75);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(220, 21);
            this.textBox3.TabIndex = 5;
            this.textBox3.UseSystemPasswordChar = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 108);
            this.label4.Name = "label4";
            this.label4.TabIndex = 6;
            this.label4.Text = "机器名";
            // 
            // textBox4
            // 
            this.textBox4.Location = new System.Drawing.Point(110, 105);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new System.Drawing.Size(220, 21);
            this.textBox4.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 138);
            this.label5.Name = "label5";
            this.label5.TabIndex = 8;
            this.label5.Text = "数据库目录";
            // 
            // textBox5
            // 
            this.textBox5.Location = new System.Drawing.Point(110, 135);
            this.textBox5.Name = "textBox5";
            this.textBox5.Size = new System.Drawing.Size(220, 21);
            this.textBox5.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 168);
            this.label6.Name = "label6";
            this.label6.TabIndex = 10;
            this.label6.Text = "游戏目录";
            // 
            // textBox6
            // 
            this.textBox6.Location = new System.Drawing.Point(110, 165);
            this.textBox6.Name = "textBox6";
            this.textBox6.Size = new System.Drawing.Size(220, 21);
            this.textBox6.TabIndex = 11;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 198);
            this.label7.Name = "label7";
            this.label7.TabIndex = 12;
            this.label7.Text = "邮件服务器";
            // 
            // textBox7
            // 
            this.textBox7.Location = new System.Drawing.Point(110, 195);
            this.textBox7.Name = "textBox7";
            this.textBox7.Size = new System.Drawing.Size(220, 21);
            this.textBox7.TabIndex = 13;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 228);
            this.label8.Name = "label8";
            this.label8.TabIndex = 14;
            this.label8.Text = "监控角色";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Location = new System.Drawing.Point(110, 225);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(220, 20);
            this.comboBox1.TabIndex = 15;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(14, 258);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.TabIndex = 16;
            this.checkBox1.Text = "场景超时提醒";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Location = new System.Drawing.Point(14, 283);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.TabIndex = 17;
            this.checkBox2.Text = "金币不足邮件提醒";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(255, 310);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 18;
            this.button1.Text = "保存";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // 设置窗口
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(344, 345);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBox3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBox4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBox5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBox6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textBox7);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.checkBox2);
            this.Controls.Add(this.button1);
            this.Name = "设置窗口";
            this.Text = "设置";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
