namespace RMS.UI.Master
{
    partial class frmUpdaterate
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
            this.button1 = new System.Windows.Forms.Button();
            this.rbnseeq = new System.Windows.Forms.RadioButton();
            this.txtpath = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbmcxcd = new System.Windows.Forms.RadioButton();
            this.rbmcx = new System.Windows.Forms.RadioButton();
            this.rbnsecd = new System.Windows.Forms.RadioButton();
            this.rbbsecd = new System.Windows.Forms.RadioButton();
            this.rbnsefo = new System.Windows.Forms.RadioButton();
            this.cmbspot = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbcmmtm = new System.Windows.Forms.CheckBox();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(395, 166);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Update";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // rbnseeq
            // 
            this.rbnseeq.AutoSize = true;
            this.rbnseeq.Location = new System.Drawing.Point(17, 18);
            this.rbnseeq.Name = "rbnseeq";
            this.rbnseeq.Size = new System.Drawing.Size(70, 19);
            this.rbnseeq.TabIndex = 0;
            this.rbnseeq.TabStop = true;
            this.rbnseeq.Text = "NSEEQ";
            this.rbnseeq.UseVisualStyleBackColor = true;
            this.rbnseeq.CheckedChanged += new System.EventHandler(this.rbnseeq_CheckedChanged);
            // 
            // txtpath
            // 
            this.txtpath.Location = new System.Drawing.Point(63, 114);
            this.txtpath.Name = "txtpath";
            this.txtpath.Size = new System.Drawing.Size(210, 20);
            this.txtpath.TabIndex = 2;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(279, 113);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 3;
            this.button2.Text = "Select File";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "NIFTY",
            "BANKNIFTY",
            "FINNIFTY",
            "MIDCPNIFTY",
            "SENSEX",
            "BANKEX"});
            this.comboBox1.Location = new System.Drawing.Point(380, 113);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(121, 21);
            this.comboBox1.TabIndex = 4;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(380, 140);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(121, 20);
            this.textBox1.TabIndex = 5;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbmcxcd);
            this.groupBox2.Controls.Add(this.rbmcx);
            this.groupBox2.Controls.Add(this.rbnsecd);
            this.groupBox2.Controls.Add(this.rbnseeq);
            this.groupBox2.Controls.Add(this.rbbsecd);
            this.groupBox2.Controls.Add(this.rbnsefo);
            this.groupBox2.Location = new System.Drawing.Point(65, 19);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(534, 50);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Exchange";
            // 
            // rbmcxcd
            // 
            this.rbmcxcd.AutoSize = true;
            this.rbmcxcd.Location = new System.Drawing.Point(372, 19);
            this.rbmcxcd.Name = "rbmcxcd";
            this.rbmcxcd.Size = new System.Drawing.Size(72, 19);
            this.rbmcxcd.TabIndex = 4;
            this.rbmcxcd.TabStop = true;
            this.rbmcxcd.Text = "MCXCD";
            this.rbmcxcd.UseVisualStyleBackColor = true;
            this.rbmcxcd.CheckedChanged += new System.EventHandler(this.rbmcxcd_CheckedChanged);
            // 
            // rbmcx
            // 
            this.rbmcx.AutoSize = true;
            this.rbmcx.Location = new System.Drawing.Point(473, 19);
            this.rbmcx.Name = "rbmcx";
            this.rbmcx.Size = new System.Drawing.Size(55, 19);
            this.rbmcx.TabIndex = 3;
            this.rbmcx.TabStop = true;
            this.rbmcx.Text = "MCX";
            this.rbmcx.UseVisualStyleBackColor = true;
            this.rbmcx.CheckedChanged += new System.EventHandler(this.rbmcx_CheckedChanged);
            // 
            // rbnsecd
            // 
            this.rbnsecd.AutoSize = true;
            this.rbnsecd.Location = new System.Drawing.Point(278, 19);
            this.rbnsecd.Name = "rbnsecd";
            this.rbnsecd.Size = new System.Drawing.Size(70, 19);
            this.rbnsecd.TabIndex = 2;
            this.rbnsecd.TabStop = true;
            this.rbnsecd.Text = "NSECD";
            this.rbnsecd.UseVisualStyleBackColor = true;
            this.rbnsecd.CheckedChanged += new System.EventHandler(this.rbnsecd_CheckedChanged);
            // 
            // rbbsecd
            // 
            this.rbbsecd.AutoSize = true;
            this.rbbsecd.Location = new System.Drawing.Point(188, 19);
            this.rbbsecd.Name = "rbbsecd";
            this.rbbsecd.Size = new System.Drawing.Size(69, 19);
            this.rbbsecd.TabIndex = 1;
            this.rbbsecd.TabStop = true;
            this.rbbsecd.Text = "BSECD";
            this.rbbsecd.UseVisualStyleBackColor = true;
            this.rbbsecd.CheckedChanged += new System.EventHandler(this.rbbsecd_CheckedChanged);
            this.rbbsecd.Click += new System.EventHandler(this.rbbsecd_Click);
            // 
            // rbnsefo
            // 
            this.rbnsefo.AutoSize = true;
            this.rbnsefo.Location = new System.Drawing.Point(96, 19);
            this.rbnsefo.Name = "rbnsefo";
            this.rbnsefo.Size = new System.Drawing.Size(69, 19);
            this.rbnsefo.TabIndex = 0;
            this.rbnsefo.TabStop = true;
            this.rbnsefo.Text = "NSEFO";
            this.rbnsefo.UseVisualStyleBackColor = true;
            this.rbnsefo.CheckedChanged += new System.EventHandler(this.rbnsefo_CheckedChanged);
            // 
            // cmbspot
            // 
            this.cmbspot.AutoSize = true;
            this.cmbspot.Location = new System.Drawing.Point(380, 75);
            this.cmbspot.Name = "cmbspot";
            this.cmbspot.Size = new System.Drawing.Size(155, 19);
            this.cmbspot.TabIndex = 8;
            this.cmbspot.Text = "Spot Rate & Index Reate";
            this.cmbspot.UseVisualStyleBackColor = true;
            this.cmbspot.CheckedChanged += new System.EventHandler(this.cmbspot_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(264, 229);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 15);
            this.label1.TabIndex = 9;
            this.label1.Text = "label1";
            // 
            // cbcmmtm
            // 
            this.cbcmmtm.AutoSize = true;
            this.cbcmmtm.Location = new System.Drawing.Point(63, 75);
            this.cbcmmtm.Name = "cbcmmtm";
            this.cbcmmtm.Size = new System.Drawing.Size(127, 19);
            this.cbcmmtm.TabIndex = 10;
            this.cbcmmtm.Text = "CM MTM PRICES";
            this.cbcmmtm.UseVisualStyleBackColor = true;
            // 
            // frmUpdaterate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(653, 286);
            this.Controls.Add(this.cbcmmtm);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbspot);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.txtpath);
            this.Controls.Add(this.button1);
            this.Name = "frmUpdaterate";
            this.Text = "Update Rate Mannual";
            this.Load += new System.EventHandler(this.frmUpdaterate_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.RadioButton rbnseeq;
        private System.Windows.Forms.TextBox txtpath;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbmcx;
        private System.Windows.Forms.RadioButton rbnsecd;
        private System.Windows.Forms.RadioButton rbbsecd;
        private System.Windows.Forms.RadioButton rbnsefo;
        private System.Windows.Forms.CheckBox cmbspot;
        private System.Windows.Forms.RadioButton rbmcxcd;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbcmmtm;
    }
}
