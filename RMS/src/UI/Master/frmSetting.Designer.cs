namespace RMS.UI.Master
{
    partial class frmSetting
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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.button1 = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.gridControl1 = new DevExpress.DalratraGrid.GridControl();
            this.gridView1 = new DevExpress.DalratraGrid.Views.Grid.GridView();
            this.vKey = new DevExpress.DalratraGrid.Columns.GridColumn();
            this.vValue = new DevExpress.DalratraGrid.Columns.GridColumn();
            this.VValue1 = new DevExpress.DalratraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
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
            this.splitContainer1.Panel1.Controls.Add(this.button1);
            this.splitContainer1.Panel1.Controls.Add(this.btnSave);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gridControl1);
            this.splitContainer1.Size = new System.Drawing.Size(1323, 733);
            this.splitContainer1.SplitterDistance = 69;
            this.splitContainer1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Location = new System.Drawing.Point(447, 20);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(342, 35);
            this.button1.TabIndex = 1;
            this.button1.Text = "Refresh Configuration  from Database ";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnSave
            // 
            this.btnSave.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.Location = new System.Drawing.Point(908, 21);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(362, 35);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Save Running Configuration to Database ";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(1323, 660);
            this.gridControl1.TabIndex = 2;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.DalratraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.DalratraGrid.Columns.GridColumn[] {
            this.vKey,
            this.vValue,
            this.VValue1});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsLayout.Columns.AddNewColumns = false;
            this.gridView1.OptionsView.ShowAutoFilterRow = true;
            this.gridView1.OptionsView.ShowFooter = true;
            this.gridView1.CellValueChanged += new DevExpress.DalratraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
            // 
            // vKey
            // 
            this.vKey.Caption = "Setting Key";
            this.vKey.FieldName = "Key";
            this.vKey.Name = "vKey";
            this.vKey.OptionsColumn.AllowEdit = false;
            this.vKey.OptionsColumn.ReadOnly = true;
            this.vKey.Visible = true;
            this.vKey.VisibleIndex = 0;
            this.vKey.Width = 275;
            // 
            // vValue
            // 
            this.vValue.Caption = "Value In DataBase";
            this.vValue.FieldName = "vVAlue";
            this.vValue.Name = "vValue";
            this.vValue.Visible = true;
            this.vValue.VisibleIndex = 1;
            this.vValue.Width = 529;
            // 
            // VValue1
            // 
            this.VValue1.Caption = "Value In Ruuning App";
            this.VValue1.FieldName = "vVAlue1";
            this.VValue1.Name = "VValue1";
            this.VValue1.OptionsColumn.AllowEdit = false;
            this.VValue1.OptionsColumn.ReadOnly = true;
            this.VValue1.Visible = true;
            this.VValue1.VisibleIndex = 2;
            this.VValue1.Width = 501;
            // 
            // frmSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1323, 733);
            this.Controls.Add(this.splitContainer1);
            this.Name = "frmSetting";
            this.Text = "ConFiguration Setting";
            this.Load += new System.EventHandler(this.frmSetting_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button btnSave;
        private DevExpress.DalratraGrid.GridControl gridControl1;
        private DevExpress.DalratraGrid.Views.Grid.GridView gridView1;
        private DevExpress.DalratraGrid.Columns.GridColumn vKey;
        private DevExpress.DalratraGrid.Columns.GridColumn vValue;
        private DevExpress.DalratraGrid.Columns.GridColumn VValue1;
        private System.Windows.Forms.Button button1;
    }
}
