namespace RMS.UI.Master
{
    partial class frmClientDeposit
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
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.gridControl1 = new DevExpress.DalratraGrid.GridControl();
            this.bandedGridView1 = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridView();
            this.Clients = new DevExpress.DalratraGrid.Views.BandedGrid.GridBand();
            this.Client = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.Deposits = new DevExpress.DalratraGrid.Views.BandedGrid.GridBand();
            this.NSEEQ_D = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.NSEFO_D = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.NSECD_D = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.BSEEQ_D = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.BSEFO_D = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.BSECD_D = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.MCXEQ_D = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.MCXFO_D = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.MCXCD_D = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.MCX_D = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.NCDEX_D = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.Collaterals = new DevExpress.DalratraGrid.Views.BandedGrid.GridBand();
            this.NSEEQ_C = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.NSEFO_C = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.NSECD_C = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.BSEEQ_C = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.BSEFO_C = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.BSECD_C = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.MCXEQ_C = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.MCXFO_C = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.MCXCD_C = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.MCX_C = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.NCDEX_C = new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.bandedGridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(1052, 415);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.DalratraGrid.Views.Base.BaseView[] {
            this.bandedGridView1});
            // 
            // bandedGridView1
            // 
            this.bandedGridView1.Bands.AddRange(new DevExpress.DalratraGrid.Views.BandedGrid.GridBand[] {
            this.Clients,
            this.Deposits,
            this.Collaterals});
            this.bandedGridView1.Columns.AddRange(new DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.Client,
            this.NSEEQ_D,
            this.NSEFO_D,
            this.NSECD_D,
            this.BSEEQ_D,
            this.BSEFO_D,
            this.BSECD_D,
            this.MCXEQ_D,
            this.MCXFO_D,
            this.MCXCD_D,
            this.MCX_D,
            this.NCDEX_D,
            this.NSEEQ_C,
            this.NSEFO_C,
            this.NSECD_C,
            this.BSEEQ_C,
            this.BSEFO_C,
            this.BSECD_C,
            this.MCXEQ_C,
            this.MCXFO_C,
            this.MCXCD_C,
            this.MCX_C,
            this.NCDEX_C});
            this.bandedGridView1.CustomizationFormBounds = new System.Drawing.Rectangle(1066, 470, 222, 212);
            this.bandedGridView1.GridControl = this.gridControl1;
            this.bandedGridView1.Name = "bandedGridView1";
            this.bandedGridView1.OptionsView.ShowAutoFilterRow = true;
            this.bandedGridView1.OptionsView.ShowGroupPanel = false;
            this.bandedGridView1.RowClick += new DevExpress.DalratraGrid.Views.Grid.RowClickEventHandler(this.bandedGridView1_RowClick);
            // 
            // Clients
            // 
            this.Clients.Caption = "Clients";
            this.Clients.Columns.Add(this.Client);
            this.Clients.Name = "Clients";
            this.Clients.RowCount = 2;
            this.Clients.Width = 75;
            // 
            // Client
            // 
            this.Client.Caption = "Client";
            this.Client.FieldName = "CLIENTCD";
            this.Client.Name = "Client";
            this.Client.Visible = true;
            // 
            // Deposits
            // 
            this.Deposits.AppearanceHeader.Options.UseTextOptions = true;
            this.Deposits.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.Deposits.AppearanceHeader.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.Deposits.Caption = "Deposits";
            this.Deposits.Columns.Add(this.NSEEQ_D);
            this.Deposits.Columns.Add(this.NSEFO_D);
            this.Deposits.Columns.Add(this.NSECD_D);
            this.Deposits.Columns.Add(this.BSEEQ_D);
            this.Deposits.Columns.Add(this.BSEFO_D);
            this.Deposits.Columns.Add(this.BSECD_D);
            this.Deposits.Columns.Add(this.MCXEQ_D);
            this.Deposits.Columns.Add(this.MCXFO_D);
            this.Deposits.Columns.Add(this.MCXCD_D);
            this.Deposits.Columns.Add(this.MCX_D);
            this.Deposits.Columns.Add(this.NCDEX_D);
            this.Deposits.Name = "Deposits";
            this.Deposits.Width = 825;
            // 
            // NSEEQ_D
            // 
            this.NSEEQ_D.Caption = "NSEEQ";
            this.NSEEQ_D.FieldName = "DEPOSIT_NSEEQ";
            this.NSEEQ_D.Name = "NSEEQ_D";
            this.NSEEQ_D.Visible = true;
            // 
            // NSEFO_D
            // 
            this.NSEFO_D.Caption = "NSEFO";
            this.NSEFO_D.FieldName = "DEPOSIT_NSEFO";
            this.NSEFO_D.Name = "NSEFO_D";
            this.NSEFO_D.Visible = true;
            // 
            // NSECD_D
            // 
            this.NSECD_D.Caption = "NSECD";
            this.NSECD_D.FieldName = "DEPOSIT_NSECD";
            this.NSECD_D.Name = "NSECD_D";
            this.NSECD_D.Visible = true;
            // 
            // BSEEQ_D
            // 
            this.BSEEQ_D.Caption = "BSEEQ";
            this.BSEEQ_D.FieldName = "DEPOSIT_BSEEQ";
            this.BSEEQ_D.Name = "BSEEQ_D";
            this.BSEEQ_D.Visible = true;
            // 
            // BSEFO_D
            // 
            this.BSEFO_D.Caption = "BSEFO";
            this.BSEFO_D.FieldName = "DEPOSIT_BSEFO";
            this.BSEFO_D.Name = "BSEFO_D";
            this.BSEFO_D.Visible = true;
            // 
            // BSECD_D
            // 
            this.BSECD_D.Caption = "BSECD";
            this.BSECD_D.FieldName = "DEPOSIT_BSECD";
            this.BSECD_D.Name = "BSECD_D";
            this.BSECD_D.Visible = true;
            // 
            // MCXEQ_D
            // 
            this.MCXEQ_D.Caption = "MCXEQ";
            this.MCXEQ_D.FieldName = "DEPOSIT_MCXEQ";
            this.MCXEQ_D.Name = "MCXEQ_D";
            this.MCXEQ_D.Visible = true;
            // 
            // MCXFO_D
            // 
            this.MCXFO_D.Caption = "MCXFO";
            this.MCXFO_D.FieldName = "DEPOSIT_MCXFO";
            this.MCXFO_D.Name = "MCXFO_D";
            this.MCXFO_D.Visible = true;
            // 
            // MCXCD_D
            // 
            this.MCXCD_D.Caption = "MCXCD";
            this.MCXCD_D.FieldName = "DEPOSIT_MCXCD";
            this.MCXCD_D.Name = "MCXCD_D";
            this.MCXCD_D.Visible = true;
            // 
            // MCX_D
            // 
            this.MCX_D.Caption = "MCX";
            this.MCX_D.FieldName = "DEPOSIT_MCX";
            this.MCX_D.Name = "MCX_D";
            this.MCX_D.Visible = true;
            // 
            // NCDEX_D
            // 
            this.NCDEX_D.Caption = "NCDEX";
            this.NCDEX_D.FieldName = "DEPOSIT_NCDEX";
            this.NCDEX_D.Name = "NCDEX_D";
            this.NCDEX_D.Visible = true;
            // 
            // Collaterals
            // 
            this.Collaterals.AppearanceHeader.Options.UseTextOptions = true;
            this.Collaterals.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.Collaterals.AppearanceHeader.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.Collaterals.Caption = "Collaterals";
            this.Collaterals.Columns.Add(this.NSEEQ_C);
            this.Collaterals.Columns.Add(this.NSEFO_C);
            this.Collaterals.Columns.Add(this.NSECD_C);
            this.Collaterals.Columns.Add(this.BSEEQ_C);
            this.Collaterals.Columns.Add(this.BSEFO_C);
            this.Collaterals.Columns.Add(this.BSECD_C);
            this.Collaterals.Columns.Add(this.MCXEQ_C);
            this.Collaterals.Columns.Add(this.MCXFO_C);
            this.Collaterals.Columns.Add(this.MCXCD_C);
            this.Collaterals.Columns.Add(this.MCX_C);
            this.Collaterals.Columns.Add(this.NCDEX_C);
            this.Collaterals.Name = "Collaterals";
            this.Collaterals.Width = 825;
            // 
            // NSEEQ_C
            // 
            this.NSEEQ_C.Caption = "NSEEQ";
            this.NSEEQ_C.FieldName = "COLLATERAL_NSEEQ";
            this.NSEEQ_C.Name = "NSEEQ_C";
            this.NSEEQ_C.Visible = true;
            // 
            // NSEFO_C
            // 
            this.NSEFO_C.Caption = "NSEFO";
            this.NSEFO_C.FieldName = "COLLATERAL_NSEFO";
            this.NSEFO_C.Name = "NSEFO_C";
            this.NSEFO_C.Visible = true;
            // 
            // NSECD_C
            // 
            this.NSECD_C.Caption = "NSECD";
            this.NSECD_C.FieldName = "COLLATERAL_NSECD";
            this.NSECD_C.Name = "NSECD_C";
            this.NSECD_C.Visible = true;
            // 
            // BSEEQ_C
            // 
            this.BSEEQ_C.Caption = "BSEEQ";
            this.BSEEQ_C.FieldName = "COLLATERAL_BSEEQ";
            this.BSEEQ_C.Name = "BSEEQ_C";
            this.BSEEQ_C.Visible = true;
            // 
            // BSEFO_C
            // 
            this.BSEFO_C.Caption = "BSEFO";
            this.BSEFO_C.FieldName = "COLLATERAL_BSEFO";
            this.BSEFO_C.Name = "BSEFO_C";
            this.BSEFO_C.Visible = true;
            // 
            // BSECD_C
            // 
            this.BSECD_C.Caption = "BSECD";
            this.BSECD_C.FieldName = "COLLATERAL_BSECD";
            this.BSECD_C.Name = "BSECD_C";
            this.BSECD_C.Visible = true;
            // 
            // MCXEQ_C
            // 
            this.MCXEQ_C.Caption = "MCXEQ";
            this.MCXEQ_C.FieldName = "COLLATERAL_MCXEQ";
            this.MCXEQ_C.Name = "MCXEQ_C";
            this.MCXEQ_C.Visible = true;
            // 
            // MCXFO_C
            // 
            this.MCXFO_C.Caption = "MCXFO";
            this.MCXFO_C.FieldName = "COLLATERAL_MCXFO";
            this.MCXFO_C.Name = "MCXFO_C";
            this.MCXFO_C.Visible = true;
            // 
            // MCXCD_C
            // 
            this.MCXCD_C.Caption = "MCXCD";
            this.MCXCD_C.FieldName = "COLLATERAL_MCXCD";
            this.MCXCD_C.Name = "MCXCD_C";
            this.MCXCD_C.Visible = true;
            // 
            // MCX_C
            // 
            this.MCX_C.Caption = "MCX";
            this.MCX_C.FieldName = "COLLATERAL_MCX";
            this.MCX_C.Name = "MCX_C";
            this.MCX_C.Visible = true;
            // 
            // NCDEX_C
            // 
            this.NCDEX_C.Caption = "NCDEX";
            this.NCDEX_C.FieldName = "COLLATERAL_NCDEX";
            this.NCDEX_C.Name = "NCDEX_C";
            this.NCDEX_C.Visible = true;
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
            this.splitContainer1.Panel1.Controls.Add(this.button3);
            this.splitContainer1.Panel1.Controls.Add(this.button2);
            this.splitContainer1.Panel1.Controls.Add(this.button4);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gridControl1);
            this.splitContainer1.Size = new System.Drawing.Size(1052, 486);
            this.splitContainer1.SplitterDistance = 67;
            this.splitContainer1.TabIndex = 1;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(247, 21);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 11;
            this.button3.Text = "Add";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(328, 21);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 10;
            this.button2.Text = "Delete";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(409, 21);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 9;
            this.button4.Text = "UPDATE";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // frmClientDeposit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1052, 486);
            this.Controls.Add(this.splitContainer1);
            this.Name = "frmClientDeposit";
            this.Text = "Client Deposit Editor";
            this.Load += new System.EventHandler(this.frmClientDeposit_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.DalratraGrid.GridControl gridControl1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridView bandedGridView1;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn Client;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn NSEEQ_D;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn NSEFO_D;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn NSECD_D;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn BSEEQ_D;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn BSEFO_D;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn BSECD_D;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn MCXEQ_D;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn MCXFO_D;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn MCXCD_D;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn MCX_D;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn NCDEX_D;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn NSEEQ_C;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn NSEFO_C;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn NSECD_C;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn BSEEQ_C;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn BSEFO_C;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn BSECD_C;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn MCXEQ_C;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn MCXFO_C;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn MCXCD_C;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn MCX_C;
        private DevExpress.DalratraGrid.Views.BandedGrid.BandedGridColumn NCDEX_C;
        private DevExpress.DalratraGrid.Views.BandedGrid.GridBand Clients;
        private DevExpress.DalratraGrid.Views.BandedGrid.GridBand Deposits;
        private DevExpress.DalratraGrid.Views.BandedGrid.GridBand Collaterals;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button4;
    }
}
