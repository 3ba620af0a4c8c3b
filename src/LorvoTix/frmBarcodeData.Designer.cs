namespace LorvoTix
{
    partial class frmBarcodeData
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;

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
            this.components = new System.ComponentModel.Container();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuMain = new System.Windows.Forms.MenuItem();
            this.mnuPurgeStorage = new System.Windows.Forms.MenuItem();
            this.mnuDeleteSelectedItems = new System.Windows.Forms.MenuItem();
            this.mnuSelectAll = new System.Windows.Forms.MenuItem();
            this.mnuUnselectAll = new System.Windows.Forms.MenuItem();
            this.mnuDisplayAll = new System.Windows.Forms.MenuItem();
            this.mnuFindBarcode = new System.Windows.Forms.MenuItem();
            this.mnuRemoveGuid = new System.Windows.Forms.MenuItem();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.contextMnuDelete = new System.Windows.Forms.MenuItem();
            this.contextMnuSearch = new System.Windows.Forms.MenuItem();
            this.txtBarcode = new System.Windows.Forms.TextBox();
            this.txtDesc = new System.Windows.Forms.TextBox();
            this.txtField1 = new System.Windows.Forms.TextBox();
            this.txtField3 = new System.Windows.Forms.TextBox();
            this.txtField2 = new System.Windows.Forms.TextBox();
            this.txtField4 = new System.Windows.Forms.TextBox();
            this.txtField5 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblDesc = new System.Windows.Forms.Label();
            this.lblField1 = new System.Windows.Forms.Label();
            this.lblField2 = new System.Windows.Forms.Label();
            this.lblField3 = new System.Windows.Forms.Label();
            this.lblField4 = new System.Windows.Forms.Label();
            this.lblField5 = new System.Windows.Forms.Label();
            this.btnDone = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.colDesc = new System.Windows.Forms.ColumnHeader();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.colTime = new System.Windows.Forms.ColumnHeader();
            this.colBarcode = new System.Windows.Forms.ColumnHeader();
            this.lblCount = new System.Windows.Forms.Label();
            this.btnSearch = new System.Windows.Forms.Button();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuMain);
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.Add(this.mnuPurgeStorage);
            this.mnuMain.MenuItems.Add(this.mnuDeleteSelectedItems);
            this.mnuMain.MenuItems.Add(this.mnuSelectAll);
            this.mnuMain.MenuItems.Add(this.mnuUnselectAll);
            this.mnuMain.MenuItems.Add(this.mnuDisplayAll);
            this.mnuMain.MenuItems.Add(this.mnuFindBarcode);
            this.mnuMain.MenuItems.Add(this.mnuRemoveGuid);
            this.mnuMain.Text = "Menu";
            // 
            // mnuPurgeStorage
            // 
            this.mnuPurgeStorage.Text = "Delete All Data";
            this.mnuPurgeStorage.Click += new System.EventHandler(this.mnuPurgeStorage_Click);
            // 
            // mnuDeleteSelectedItems
            // 
            this.mnuDeleteSelectedItems.Text = "Delete Items";
            this.mnuDeleteSelectedItems.Click += new System.EventHandler(this.mnuDeleteSelectedItems_Click);
            // 
            // mnuSelectAll
            // 
            this.mnuSelectAll.Text = "Select All";
            this.mnuSelectAll.Click += new System.EventHandler(this.mnuSelectAll_Click);
            // 
            // mnuUnselectAll
            // 
            this.mnuUnselectAll.Text = "Unselect All";
            this.mnuUnselectAll.Click += new System.EventHandler(this.mnuUnselectAll_Click);
            // 
            // mnuDisplayAll
            // 
            this.mnuDisplayAll.Text = "Display All";
            this.mnuDisplayAll.Click += new System.EventHandler(this.mnuDisplayAll_Click);
            // 
            // mnuFindBarcode
            // 
            this.mnuFindBarcode.Text = "Find Barcode";
            this.mnuFindBarcode.Click += new System.EventHandler(this.mnuFindBarcode_Click);
            // 
            // mnuRemoveGuid
            // 
            this.mnuRemoveGuid.Text = "Remove GUID";
            this.mnuRemoveGuid.Click += new System.EventHandler(this.mnuRemoveGuid_Click);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.Add(this.contextMnuDelete);
            this.contextMenu1.MenuItems.Add(this.contextMnuSearch);
            // 
            // contextMnuDelete
            // 
            this.contextMnuDelete.Text = "Delete";
            this.contextMnuDelete.Click += new System.EventHandler(this.contextMnuDelete_Click);
            // 
            // contextMnuSearch
            // 
            this.contextMnuSearch.Text = "Search";
            this.contextMnuSearch.Click += new System.EventHandler(this.contextMnuSearch_Click);
            // 
            // txtBarcode
            // 
            this.txtBarcode.Location = new System.Drawing.Point(55, 14);
            this.txtBarcode.Name = "txtBarcode";
            this.txtBarcode.Size = new System.Drawing.Size(171, 21);
            this.txtBarcode.TabIndex = 0;
            // 
            // txtDesc
            // 
            this.txtDesc.Location = new System.Drawing.Point(55, 41);
            this.txtDesc.Multiline = true;
            this.txtDesc.Name = "txtDesc";
            this.txtDesc.Size = new System.Drawing.Size(171, 20);
            this.txtDesc.TabIndex = 1;
            this.txtDesc.GotFocus += new System.EventHandler(this.txtDesc_GotFocus);
            this.txtDesc.LostFocus += new System.EventHandler(this.txtDesc_LostFocus);
            // 
            // txtField1
            // 
            this.txtField1.Location = new System.Drawing.Point(55, 68);
            this.txtField1.Name = "txtField1";
            this.txtField1.Size = new System.Drawing.Size(51, 21);
            this.txtField1.TabIndex = 2;
            this.txtField1.Visible = false;
            this.txtField1.GotFocus += new System.EventHandler(this.txtField1_GotFocus);
            this.txtField1.LostFocus += new System.EventHandler(this.txtField1_LostFocus);
            // 
            // txtField3
            // 
            this.txtField3.Location = new System.Drawing.Point(55, 98);
            this.txtField3.Name = "txtField3";
            this.txtField3.Size = new System.Drawing.Size(51, 21);
            this.txtField3.TabIndex = 3;
            this.txtField3.Visible = false;
            this.txtField3.GotFocus += new System.EventHandler(this.txtField3_GotFocus);
            this.txtField3.LostFocus += new System.EventHandler(this.txtField3_LostFocus);
            // 
            // txtField2
            // 
            this.txtField2.Location = new System.Drawing.Point(175, 68);
            this.txtField2.Name = "txtField2";
            this.txtField2.Size = new System.Drawing.Size(51, 21);
            this.txtField2.TabIndex = 4;
            this.txtField2.Visible = false;
            this.txtField2.GotFocus += new System.EventHandler(this.txtField2_GotFocus);
            this.txtField2.LostFocus += new System.EventHandler(this.txtField2_LostFocus);
            // 
            // txtField4
            // 
            this.txtField4.Location = new System.Drawing.Point(175, 95);
            this.txtField4.Name = "txtField4";
            this.txtField4.Size = new System.Drawing.Size(51, 21);
            this.txtField4.TabIndex = 5;
            this.txtField4.Visible = false;
            this.txtField4.GotFocus += new System.EventHandler(this.txtField4_GotFocus);
            this.txtField4.LostFocus += new System.EventHandler(this.txtField4_LostFocus);
            // 
            // txtField5
            // 
            this.txtField5.Location = new System.Drawing.Point(55, 125);
            this.txtField5.Name = "txtField5";
            this.txtField5.Size = new System.Drawing.Size(51, 21);
            this.txtField5.TabIndex = 6;
            this.txtField5.Visible = false;
            this.txtField5.GotFocus += new System.EventHandler(this.txtField5_GotFocus);
            this.txtField5.LostFocus += new System.EventHandler(this.txtField5_LostFocus);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 7.5F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(4, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 21);
            this.label1.Text = "Barcode";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblDesc
            // 
            this.lblDesc.Font = new System.Drawing.Font("Tahoma", 7.5F, System.Drawing.FontStyle.Bold);
            this.lblDesc.Location = new System.Drawing.Point(4, 41);
            this.lblDesc.Name = "lblDesc";
            this.lblDesc.Size = new System.Drawing.Size(45, 20);
            this.lblDesc.Text = "Desc.";
            this.lblDesc.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblField1
            // 
            this.lblField1.Font = new System.Drawing.Font("Tahoma", 7.5F, System.Drawing.FontStyle.Bold);
            this.lblField1.Location = new System.Drawing.Point(0, 70);
            this.lblField1.Name = "lblField1";
            this.lblField1.Size = new System.Drawing.Size(49, 20);
            this.lblField1.Text = "Field1";
            this.lblField1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblField1.Visible = false;
            // 
            // lblField2
            // 
            this.lblField2.Font = new System.Drawing.Font("Tahoma", 7.5F, System.Drawing.FontStyle.Bold);
            this.lblField2.Location = new System.Drawing.Point(112, 69);
            this.lblField2.Name = "lblField2";
            this.lblField2.Size = new System.Drawing.Size(57, 20);
            this.lblField2.Text = "Field2";
            this.lblField2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblField2.Visible = false;
            // 
            // lblField3
            // 
            this.lblField3.Font = new System.Drawing.Font("Tahoma", 7.5F, System.Drawing.FontStyle.Bold);
            this.lblField3.Location = new System.Drawing.Point(1, 99);
            this.lblField3.Name = "lblField3";
            this.lblField3.Size = new System.Drawing.Size(48, 20);
            this.lblField3.Text = "Field3";
            this.lblField3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblField3.Visible = false;
            // 
            // lblField4
            // 
            this.lblField4.Font = new System.Drawing.Font("Tahoma", 7.5F, System.Drawing.FontStyle.Bold);
            this.lblField4.Location = new System.Drawing.Point(116, 99);
            this.lblField4.Name = "lblField4";
            this.lblField4.Size = new System.Drawing.Size(53, 20);
            this.lblField4.Text = "Field4";
            this.lblField4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblField4.Visible = false;
            // 
            // lblField5
            // 
            this.lblField5.Font = new System.Drawing.Font("Tahoma", 7.5F, System.Drawing.FontStyle.Bold);
            this.lblField5.Location = new System.Drawing.Point(2, 129);
            this.lblField5.Name = "lblField5";
            this.lblField5.Size = new System.Drawing.Size(47, 20);
            this.lblField5.Text = "Field5";
            this.lblField5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblField5.Visible = false;
            // 
            // btnDone
            // 
            this.btnDone.Location = new System.Drawing.Point(173, 241);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(57, 24);
            this.btnDone.TabIndex = 19;
            this.btnDone.Text = "Done";
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(6, 242);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(57, 23);
            this.btnSave.TabIndex = 43;
            this.btnSave.Text = "Save";
            this.btnSave.Visible = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 203);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(210, 28);
            this.label2.Visible = false;
            // 
            // listView1
            // 
            this.listView1.Columns.Add(this.colDesc);
            this.listView1.Columns.Add(this.colDate);
            this.listView1.Columns.Add(this.colTime);
            this.listView1.Columns.Add(this.colBarcode);
            this.listView1.ContextMenu = this.contextMenu1;
            this.listView1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new System.Drawing.Point(3, 153);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(234, 78);
            this.listView1.TabIndex = 51;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // colDesc
            // 
            this.colDesc.Text = "Description";
            this.colDesc.Width = 81;
            // 
            // colDate
            // 
            this.colDate.Text = "Date";
            this.colDate.Width = 42;
            // 
            // colTime
            // 
            this.colTime.Text = "Time";
            this.colTime.Width = 76;
            // 
            // colBarcode
            // 
            this.colBarcode.Text = "Barcode";
            this.colBarcode.Width = 50;
            // 
            // lblCount
            // 
            this.lblCount.Location = new System.Drawing.Point(159, 125);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(75, 23);
            this.lblCount.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(74, 241);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(87, 24);
            this.btnSearch.TabIndex = 60;
            this.btnSearch.Text = "Search Mode";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // frmBarcodeData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.lblField5);
            this.Controls.Add(this.lblField4);
            this.Controls.Add(this.lblField3);
            this.Controls.Add(this.lblField2);
            this.Controls.Add(this.lblField1);
            this.Controls.Add(this.lblDesc);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtField5);
            this.Controls.Add(this.txtField4);
            this.Controls.Add(this.txtField2);
            this.Controls.Add(this.txtField3);
            this.Controls.Add(this.txtField1);
            this.Controls.Add(this.txtDesc);
            this.Controls.Add(this.txtBarcode);
            this.Font = new System.Drawing.Font("Tahoma", 7.5F, System.Drawing.FontStyle.Bold);
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "frmBarcodeData";
            this.Text = "Barcode Data";
            this.Load += new System.EventHandler(this.frmBarcodeData_Load);
            this.Shown += new System.EventHandler(this.frmBarcodeData_GotFocus);
            this.Activated += new System.EventHandler(this.frmBarcodeData_GotFocus);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmBarcodeData_Closing);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmBarcodeData_KeyUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmBarcodeData_KeyDown);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TextBox txtBarcode;
        public System.Windows.Forms.TextBox txtDesc;
        public System.Windows.Forms.TextBox txtField1;
        public System.Windows.Forms.TextBox txtField3;
        public System.Windows.Forms.TextBox txtField2;
        private System.Windows.Forms.TextBox txtField4;
        private System.Windows.Forms.TextBox txtField5;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label lblDesc;
        public System.Windows.Forms.Label lblField1;
        public System.Windows.Forms.Label lblField2;
        public System.Windows.Forms.Label lblField3;
        private System.Windows.Forms.Label lblField4;
        private System.Windows.Forms.Label lblField5;
        private System.Windows.Forms.Button btnDone;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.MenuItem mnuMain;
        private System.Windows.Forms.MenuItem mnuPurgeStorage;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader colBarcode;
        private System.Windows.Forms.ColumnHeader colDesc;
        private System.Windows.Forms.ColumnHeader colDate;
        private System.Windows.Forms.ColumnHeader colTime;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.MenuItem mnuDeleteSelectedItems;
        private System.Windows.Forms.MenuItem mnuSelectAll;
        private System.Windows.Forms.MenuItem mnuUnselectAll;
        private System.Windows.Forms.MenuItem mnuDisplayAll;
        private System.Windows.Forms.MenuItem mnuFindBarcode;
        private System.Windows.Forms.MenuItem mnuRemoveGuid;
        private System.Windows.Forms.ContextMenu contextMenu1;
        private System.Windows.Forms.MenuItem contextMnuDelete;
        private System.Windows.Forms.MenuItem contextMnuSearch;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
    }
}
