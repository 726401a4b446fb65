using System;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace GearChange
{
    /// <summary>
    /// The main window of GearChange.exe: lists the rules of Equipable.json and opens
    /// 高级拾取小助手 for a new rule or for the selected one.
    /// </summary>
    public class 装备分数设定 : Form
    {
        public AdvancedItemSettings Equipable = new AdvancedItemSettings();
        private System.ComponentModel.IContainer components = null;
        private ListBox listBox1;
        private Button button1;
        private Button button2;

        public 装备分数设定()
        {
            InitializeComponent();
            RefreshEquipList();
        }

        /// <summary>
        /// Reads Equipable.json again and lists each rule's title, in file order, so a list index
        /// is also the index of the rule in ItemRules.
        /// </summary>
        public void RefreshEquipList()
        {
            Equipable = JsonConvert.DeserializeObject<AdvancedItemSettings>(File.ReadAllText(Application.StartupPath + "\\Equipable.json"));
            listBox1.Items.Clear();
            foreach (var rule in Equipable.ItemRules)
            {
                listBox1.Items.Add(rule.Title);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            new 高级拾取小助手(Equipable, Guid.NewGuid().ToString()) { Owner = this }.Show();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (listBox1.SelectedIndex >= 0)
            {
                new 高级拾取小助手(Equipable, Equipable.ItemRules[listBox1.SelectedIndex].Id) { Owner = this }.Show();
            }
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
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 12;
            this.listBox1.Location = new System.Drawing.Point(12, 12);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(360, 388);
            this.listBox1.TabIndex = 0;
            this.listBox1.DoubleClick += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(12, 410);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "新建";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(93, 410);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "编辑";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // 装备分数设定
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 445);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.listBox1);
            this.Name = "装备分数设定";
            this.Text = "装备分数设定";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
