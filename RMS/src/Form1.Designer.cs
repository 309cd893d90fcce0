namespace RMS
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtPasswordNsefo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtUserIdNsefo;
        private System.Windows.Forms.TextBox txtMemberIdNsefo;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtBaseAddressNsefo;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chknsecd;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtBaseAddressNsecd;
        private System.Windows.Forms.TextBox txtUserIdNsecd;
        private System.Windows.Forms.TextBox txtMemberIdNsecd;
        private System.Windows.Forms.TextBox txtPasswordNsecd;
        private System.Windows.Forms.CheckBox chknsecm;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtBaseAddressNsecm;
        private System.Windows.Forms.TextBox txtUserIdNsecm;
        private System.Windows.Forms.TextBox txtMemberIdNsecm;
        private System.Windows.Forms.TextBox txtPasswordNsecm;
        private System.Windows.Forms.CheckBox chknsefo;
        private System.Windows.Forms.TextBox txtTimeIntervalNsecd;
        private System.Windows.Forms.TextBox txtTimeIntervalNsecm;
        private System.Windows.Forms.TextBox txtTimeIntervalNsefo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label lblnsecd;
        private System.Windows.Forms.Label lblnsecm;
        private System.Windows.Forms.Label lblnsefo;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lblnsecd = new System.Windows.Forms.Label();
            this.lblnsecm = new System.Windows.Forms.Label();
            this.lblnsefo = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.txtTimeIntervalNsecd = new System.Windows.Forms.TextBox();
            this.txtTimeIntervalNsecm = new System.Windows.Forms.TextBox();
            this.txtTimeIntervalNsefo = new System.Windows.Forms.TextBox();
            this.chknsecd = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtBaseAddressNsecd = new System.Windows.Forms.TextBox();
            this.txtUserIdNsecd = new System.Windows.Forms.TextBox();
            this.txtMemberIdNsecd = new System.Windows.Forms.TextBox();
            this.txtPasswordNsecd = new System.Windows.Forms.TextBox();
            this.chknsecm = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtBaseAddressNsecm = new System.Windows.Forms.TextBox();
            this.txtUserIdNsecm = new System.Windows.Forms.TextBox();
            this.txtMemberIdNsecm = new System.Windows.Forms.TextBox();
            this.txtPasswordNsecm = new System.Windows.Forms.TextBox();
            this.chknsefo = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtBaseAddressNsefo = new System.Windows.Forms.TextBox();
            this.txtUserIdNsefo = new System.Windows.Forms.TextBox();
            this.txtMemberIdNsefo = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPasswordNsefo = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lblnsecd);
            this.splitContainer1.Panel1.Controls.Add(this.lblnsecm);
            this.splitContainer1.Panel1.Controls.Add(this.lblnsefo);
            this.splitContainer1.Panel1.Controls.Add(this.button1);
            this.splitContainer1.Panel1.Controls.Add(this.label6);
            this.splitContainer1.Panel1.Controls.Add(this.txtTimeIntervalNsecd);
            this.splitContainer1.Panel1.Controls.Add(this.txtTimeIntervalNsecm);
            this.splitContainer1.Panel1.Controls.Add(this.txtTimeIntervalNsefo);
            this.splitContainer1.Panel1.Controls.Add(this.chknsecd);
            this.splitContainer1.Panel1.Controls.Add(this.label8);
            this.splitContainer1.Panel1.Controls.Add(this.txtBaseAddressNsecd);
            this.splitContainer1.Panel1.Controls.Add(this.txtUserIdNsecd);
            this.splitContainer1.Panel1.Controls.Add(this.txtMemberIdNsecd);
            this.splitContainer1.Panel1.Controls.Add(this.txtPasswordNsecd);
            this.splitContainer1.Panel1.Controls.Add(this.chknsecm);
            this.splitContainer1.Panel1.Controls.Add(this.label7);
            this.splitContainer1.Panel1.Controls.Add(this.txtBaseAddressNsecm);
            this.splitContainer1.Panel1.Controls.Add(this.txtUserIdNsecm);
            this.splitContainer1.Panel1.Controls.Add(this.txtMemberIdNsecm);
            this.splitContainer1.Panel1.Controls.Add(this.txtPasswordNsecm);
            this.splitContainer1.Panel1.Controls.Add(this.chknsefo);
            this.splitContainer1.Panel1.Controls.Add(this.label5);
            this.splitContainer1.Panel1.Controls.Add(this.label4);
            this.splitContainer1.Panel1.Controls.Add(this.txtBaseAddressNsefo);
            this.splitContainer1.Panel1.Controls.Add(this.txtUserIdNsefo);
            this.splitContainer1.Panel1.Controls.Add(this.txtMemberIdNsefo);
            this.splitContainer1.Panel1.Controls.Add(this.label3);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1.Controls.Add(this.txtPasswordNsefo);
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.listBox1);
            this.splitContainer1.Size = new System.Drawing.Size(935, 470);
            this.splitContainer1.SplitterDistance = 166;
            this.splitContainer1.TabIndex = 0;
            // 
            // lblnsecd
            // 
            this.lblnsecd.AutoSize = true;
            this.lblnsecd.Location = new System.Drawing.Point(813, 109);
            this.lblnsecd.Name = "lblnsecd";
            this.lblnsecd.Size = new System.Drawing.Size(0, 13);
            this.lblnsecd.TabIndex = 33;
            // 
            // lblnsecm
            // 
            this.lblnsecm.AutoSize = true;
            this.lblnsecm.Location = new System.Drawing.Point(813, 84);
            this.lblnsecm.Name = "lblnsecm";
            this.lblnsecm.Size = new System.Drawing.Size(0, 13);
            this.lblnsecm.TabIndex = 32;
            // 
            // lblnsefo
            // 
            this.lblnsefo.AutoSize = true;
            this.lblnsefo.Location = new System.Drawing.Point(813, 52);
            this.lblnsefo.Name = "lblnsefo";
            this.lblnsefo.Size = new System.Drawing.Size(0, 13);
            this.lblnsefo.TabIndex = 31;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(848, 140);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 30;
            this.button1.Text = "Close";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(726, 23);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 13);
            this.label6.TabIndex = 29;
            this.label6.Text = "label6";
            // 
            // txtTimeIntervalNsecd
            // 
            this.txtTimeIntervalNsecd.Location = new System.Drawing.Point(718, 105);
            this.txtTimeIntervalNsecd.Name = "txtTimeIntervalNsecd";
            this.txtTimeIntervalNsecd.Size = new System.Drawing.Size(56, 20);
            this.txtTimeIntervalNsecd.TabIndex = 28;
            // 
            // txtTimeIntervalNsecm
            // 
            this.txtTimeIntervalNsecm.Location = new System.Drawing.Point(718, 79);
            this.txtTimeIntervalNsecm.Name = "txtTimeIntervalNsecm";
            this.txtTimeIntervalNsecm.Size = new System.Drawing.Size(56, 20);
            this.txtTimeIntervalNsecm.TabIndex = 27;
            // 
            // txtTimeIntervalNsefo
            // 
            this.txtTimeIntervalNsefo.Location = new System.Drawing.Point(718, 50);
            this.txtTimeIntervalNsefo.Name = "txtTimeIntervalNsefo";
            this.txtTimeIntervalNsefo.Size = new System.Drawing.Size(56, 20);
            this.txtTimeIntervalNsefo.TabIndex = 26;
            // 
            // chknsecd
            // 
            this.chknsecd.AutoSize = true;
            this.chknsecd.Location = new System.Drawing.Point(780, 107);
            this.chknsecd.Name = "chknsecd";
            this.chknsecd.Size = new System.Drawing.Size(15, 14);
            this.chknsecd.TabIndex = 25;
            this.chknsecd.UseVisualStyleBackColor = true;
            this.chknsecd.Click += new System.EventHandler(this.chknsecd_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 105);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(47, 13);
            this.label8.TabIndex = 24;
            this.label8.Text = "NSE CD";
            // 
            // txtBaseAddressNsecd
            // 
            this.txtBaseAddressNsecd.Location = new System.Drawing.Point(349, 102);
            this.txtBaseAddressNsecd.Name = "txtBaseAddressNsecd";
            this.txtBaseAddressNsecd.Size = new System.Drawing.Size(363, 20);
            this.txtBaseAddressNsecd.TabIndex = 23;
            // 
            // txtUserIdNsecd
            // 
            this.txtUserIdNsecd.Location = new System.Drawing.Point(148, 102);
            this.txtUserIdNsecd.Name = "txtUserIdNsecd";
            this.txtUserIdNsecd.Size = new System.Drawing.Size(86, 20);
            this.txtUserIdNsecd.TabIndex = 21;
            // 
            // txtMemberIdNsecd
            // 
            this.txtMemberIdNsecd.Location = new System.Drawing.Point(65, 102);
            this.txtMemberIdNsecd.Name = "txtMemberIdNsecd";
            this.txtMemberIdNsecd.Size = new System.Drawing.Size(77, 20);
            this.txtMemberIdNsecd.TabIndex = 20;
            // 
            // txtPasswordNsecd
            // 
            this.txtPasswordNsecd.Location = new System.Drawing.Point(243, 102);
            this.txtPasswordNsecd.Name = "txtPasswordNsecd";
            this.txtPasswordNsecd.PasswordChar = '*';
            this.txtPasswordNsecd.Size = new System.Drawing.Size(100, 20);
            this.txtPasswordNsecd.TabIndex = 22;
            // 
            // chknsecm
            // 
            this.chknsecm.AutoSize = true;
            this.chknsecm.Location = new System.Drawing.Point(780, 81);
            this.chknsecm.Name = "chknsecm";
            this.chknsecm.Size = new System.Drawing.Size(15, 14);
            this.chknsecm.TabIndex = 18;
            this.chknsecm.UseVisualStyleBackColor = true;
            this.chknsecm.Click += new System.EventHandler(this.chknsecm_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 79);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(48, 13);
            this.label7.TabIndex = 17;
            this.label7.Text = "NSE CM";
            // 
            // txtBaseAddressNsecm
            // 
            this.txtBaseAddressNsecm.Location = new System.Drawing.Point(349, 77);
            this.txtBaseAddressNsecm.Name = "txtBaseAddressNsecm";
            this.txtBaseAddressNsecm.Size = new System.Drawing.Size(363, 20);
            this.txtBaseAddressNsecm.TabIndex = 16;
            // 
            // txtUserIdNsecm
            // 
            this.txtUserIdNsecm.Location = new System.Drawing.Point(148, 76);
            this.txtUserIdNsecm.Name = "txtUserIdNsecm";
            this.txtUserIdNsecm.Size = new System.Drawing.Size(86, 20);
            this.txtUserIdNsecm.TabIndex = 14;
            // 
            // txtMemberIdNsecm
            // 
            this.txtMemberIdNsecm.Location = new System.Drawing.Point(65, 76);
            this.txtMemberIdNsecm.Name = "txtMemberIdNsecm";
            this.txtMemberIdNsecm.Size = new System.Drawing.Size(77, 20);
            this.txtMemberIdNsecm.TabIndex = 13;
            // 
            // txtPasswordNsecm
            // 
            this.txtPasswordNsecm.Location = new System.Drawing.Point(243, 76);
            this.txtPasswordNsecm.Name = "txtPasswordNsecm";
            this.txtPasswordNsecm.PasswordChar = '*';
            this.txtPasswordNsecm.Size = new System.Drawing.Size(100, 20);
            this.txtPasswordNsecm.TabIndex = 15;
            // 
            // chknsefo
            // 
            this.chknsefo.AutoSize = true;
            this.chknsefo.Location = new System.Drawing.Point(780, 50);
            this.chknsefo.Name = "chknsefo";
            this.chknsefo.Size = new System.Drawing.Size(15, 14);
            this.chknsefo.TabIndex = 10;
            this.chknsefo.UseVisualStyleBackColor = true;
            this.chknsefo.CheckedChanged += new System.EventHandler(this.chknsefo_CheckedChanged);
            this.chknsefo.Click += new System.EventHandler(this.chknsefo_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 53);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(46, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "NSE FO";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(492, 23);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Base Address";
            // 
            // txtBaseAddressNsefo
            // 
            this.txtBaseAddressNsefo.Location = new System.Drawing.Point(349, 50);
            this.txtBaseAddressNsefo.Name = "txtBaseAddressNsefo";
            this.txtBaseAddressNsefo.Size = new System.Drawing.Size(363, 20);
            this.txtBaseAddressNsefo.TabIndex = 7;
            // 
            // txtUserIdNsefo
            // 
            this.txtUserIdNsefo.Location = new System.Drawing.Point(148, 50);
            this.txtUserIdNsefo.Name = "txtUserIdNsefo";
            this.txtUserIdNsefo.Size = new System.Drawing.Size(86, 20);
            this.txtUserIdNsefo.TabIndex = 1;
            // 
            // txtMemberIdNsefo
            // 
            this.txtMemberIdNsefo.Location = new System.Drawing.Point(65, 50);
            this.txtMemberIdNsefo.Name = "txtMemberIdNsefo";
            this.txtMemberIdNsefo.Size = new System.Drawing.Size(77, 20);
            this.txtMemberIdNsefo.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(266, 23);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Password";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(73, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Member Id";
            // 
            // txtPasswordNsefo
            // 
            this.txtPasswordNsefo.Location = new System.Drawing.Point(243, 50);
            this.txtPasswordNsefo.Name = "txtPasswordNsefo";
            this.txtPasswordNsefo.PasswordChar = '*';
            this.txtPasswordNsefo.Size = new System.Drawing.Size(100, 20);
            this.txtPasswordNsefo.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(171, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "User Id";
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(0, 0);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(935, 300);
            this.listBox1.TabIndex = 0;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(935, 470);
            this.Controls.Add(this.splitContainer1);
            this.Name = "Form1";
            this.Text = "NOTIS API";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
