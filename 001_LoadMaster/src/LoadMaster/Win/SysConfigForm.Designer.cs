namespace LoadMaster.Win
{
    partial class SysConfigForm
    {
        private Telerik.WinControls.UI.GridViewTextBoxColumn LmDefPackModeName;
        private Telerik.WinControls.UI.GridViewCheckBoxColumn LmDefAllowed;
        private Telerik.WinControls.UI.GridViewCheckBoxColumn LmDefSupportsOthers;
        private Telerik.WinControls.UI.GridViewDecimalColumn LmDefMaxlayer;
        private Telerik.WinControls.UI.GridViewDecimalColumn LmDefMaxOverhang;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnOk = new Telerik.WinControls.UI.RadButton();
            this.btnCancel = new Telerik.WinControls.UI.RadButton();
            this.radPageView1 = new Telerik.WinControls.UI.RadPageView();
            this.radPageViewPage1 = new Telerik.WinControls.UI.RadPageViewPage();
            this.radPageViewPage2 = new Telerik.WinControls.UI.RadPageViewPage();
            this.radPageViewPage7 = new Telerik.WinControls.UI.RadPageViewPage();
            this.radPanel1 = new Telerik.WinControls.UI.RadPanel();
            this.radPageView2 = new Telerik.WinControls.UI.RadPageView();
            this.radPageViewPage6 = new Telerik.WinControls.UI.RadPageViewPage();
            this.radGridView1 = new Telerik.WinControls.UI.RadGridView();
            this.packConstrainBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.LmDefPackModeName = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            this.LmDefAllowed = new Telerik.WinControls.UI.GridViewCheckBoxColumn();
            this.LmDefSupportsOthers = new Telerik.WinControls.UI.GridViewCheckBoxColumn();
            this.LmDefMaxlayer = new Telerik.WinControls.UI.GridViewDecimalColumn();
            this.LmDefMaxOverhang = new Telerik.WinControls.UI.GridViewDecimalColumn();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.packConstrainBindingSource)).BeginInit();
            this.SuspendLayout();
            //
            // LmDef* columns: one row per orientation of the pack constraints
            //
            this.LmDefPackModeName.Name = "LmDefPackModeName";
            this.LmDefPackModeName.DataPropertyName = "LocType";
            this.LmDefPackModeName.ReadOnly = true;
            this.LmDefAllowed.Name = "LmDefAllowed";
            this.LmDefAllowed.DataPropertyName = "Allow";
            this.LmDefSupportsOthers.Name = "LmDefSupportsOthers";
            this.LmDefSupportsOthers.DataPropertyName = "Support";
            this.LmDefMaxlayer.Name = "LmDefMaxlayer";
            this.LmDefMaxlayer.DataPropertyName = "MaxLayer";
            this.LmDefMaxOverhang.Name = "LmDefMaxOverhang";
            this.LmDefMaxOverhang.DataPropertyName = "MaxOverhang";
            //
            // packConstrainBindingSource
            //
            this.packConstrainBindingSource.DataSource = typeof(LoadMaster.BusinessObject.PackConstrain);
            //
            // radGridView1
            //
            this.radGridView1.Name = "radGridView1";
            this.radGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radGridView1.AutoGenerateColumns = false;
            this.radGridView1.AllowUserToAddRows = false;
            this.radGridView1.AllowUserToDeleteRows = false;
            this.radGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                this.LmDefPackModeName, this.LmDefAllowed, this.LmDefSupportsOthers, this.LmDefMaxlayer, this.LmDefMaxOverhang});
            this.radGridView1.DataSource = this.packConstrainBindingSource;
            //
            // pages: the final stage, the interim stage and the pack constraints
            //
            this.radPageViewPage1.Name = "radPageViewPage1";
            this.radPageViewPage2.Name = "radPageViewPage2";
            this.radPageViewPage7.Name = "radPageViewPage7";
            this.radPageViewPage7.Controls.Add(this.radGridView1);
            this.radPageView1.Name = "radPageView1";
            this.radPageView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radPageView1.Controls.Add(this.radPageViewPage1);
            this.radPageView1.Controls.Add(this.radPageViewPage2);
            this.radPageView1.Controls.Add(this.radPageViewPage7);
            this.radPageViewPage6.Name = "radPageViewPage6";
            this.radPageViewPage6.Controls.Add(this.radPageView1);
            this.radPageView2.Name = "radPageView2";
            this.radPageView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radPageView2.Controls.Add(this.radPageViewPage6);
            //
            // radPanel1: the buttons
            //
            this.btnOk.Name = "btnOk";
            this.btnOk.Location = new System.Drawing.Point(440, 8);
            this.btnOk.Size = new System.Drawing.Size(90, 26);
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Location = new System.Drawing.Point(540, 8);
            this.btnCancel.Size = new System.Drawing.Size(90, 26);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.radPanel1.Name = "radPanel1";
            this.radPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.radPanel1.Height = 42;
            this.radPanel1.Controls.Add(this.btnOk);
            this.radPanel1.Controls.Add(this.btnCancel);
            //
            // SysConfigForm
            //
            this.Name = "SysConfigForm";
            this.ClientSize = new System.Drawing.Size(640, 600);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.radPageView2);
            this.Controls.Add(this.radPanel1);
            this.Load += new System.EventHandler(this.SysConfigForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.radGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.packConstrainBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
