/*
 * Lets a user draw a signature and type a printed name. Save hands the trimmed name to the pad's
 * Save and passes the returned record to SignatureDone subscribers. Clear empties the pad and Done
 * closes the form. Errors during saving are logged and shown to the user.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.XPath;
using Message_Transport;
using System.Data.SqlClient;
using Data_Collector;
using Error_Reporting;

namespace LorvoTix
{
    public class SignEventArgs : EventArgs
    {
        /// <summary>
        /// No constructor sets this flag, so it stays false unless a handler sets it.
        /// </summary>
        public bool done;
    }

    public delegate void UpdateSignDataHandler(Data_Collector.SignatureData data);    

    /// <summary>
    /// Signature pad with a box for the printed name. Save stores the drawn signature through the
    /// SignatureHandler control and raises SignatureDone with the saved record; Done closes.
    /// </summary>
    public class SignatureCapture : Form
    {
        /// <summary>
        /// Raised only after a non-null save; with no subscriber, the record is not passed on.
        /// </summary>
        public event UpdateSignDataHandler SignatureDone;

        private System.ComponentModel.IContainer components = null;
        private Data_Collector.SignatureHandler signatureHandler1;
        private System.Windows.Forms.Label lblPrintName;
        private System.Windows.Forms.TextBox txtPrintName;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnDone;

        public SignatureCapture()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Controls sit at fixed pixel positions in a 240x268 client area and are scaled from 96
        /// DPI to the device's DPI.
        /// </summary>
        private void InitializeComponent()
        {
            this.signatureHandler1 = new Data_Collector.SignatureHandler();
            this.lblPrintName = new System.Windows.Forms.Label();
            this.txtPrintName = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnDone = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // signatureHandler1
            // 
            // signhere.png, the pad's background, has exactly this size.
            this.signatureHandler1.Location = new System.Drawing.Point(3, 3);
            this.signatureHandler1.Name = "signatureHandler1";
            this.signatureHandler1.Size = new System.Drawing.Size(234, 150);
            // 
            // lblPrintName
            // 
            this.lblPrintName.Font = new System.Drawing.Font("Tahoma", 7.5F, System.Drawing.FontStyle.Bold);
            this.lblPrintName.Location = new System.Drawing.Point(4, 164);
            this.lblPrintName.Name = "lblPrintName";
            this.lblPrintName.Size = new System.Drawing.Size(45, 20);
            this.lblPrintName.Text = "Name";
            this.lblPrintName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtPrintName
            // 
            this.txtPrintName.Location = new System.Drawing.Point(55, 162);
            this.txtPrintName.Name = "txtPrintName";
            this.txtPrintName.Size = new System.Drawing.Size(171, 21);
            this.txtPrintName.TabIndex = 0;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(6, 241);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(57, 24);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(90, 241);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(57, 24);
            this.btnClear.TabIndex = 2;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnDone
            // 
            this.btnDone.Location = new System.Drawing.Point(173, 241);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(57, 24);
            this.btnDone.TabIndex = 3;
            this.btnDone.Text = "Done";
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // SignatureCapture
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtPrintName);
            this.Controls.Add(this.lblPrintName);
            this.Controls.Add(this.signatureHandler1);
            this.Font = new System.Drawing.Font("Tahoma", 7.5F, System.Drawing.FontStyle.Bold);
            this.MinimizeBox = false;
            this.Name = "SignatureCapture";
            this.Text = "Signature";
            this.ResumeLayout(false);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // If Save returns another type the cast throws, and an exception from a SignatureDone
            // handler also lands in the catch below.
            try
            {
                // Save returns null when nothing was drawn, and then writes nothing.
                SignatureData data = (SignatureData)signatureHandler1.Save(txtPrintName.Text.Trim());
                if (data == null)
                {
                    MessageBox.Show("Please sign before saving.", "No Signature");
                    return;
                }
                if (SignatureDone != null)
                {
                    SignatureDone(data);
                }
            }
            catch (Exception ex)
            {
                // The log gets the message and stack trace, while the user sees only the message.
                string errMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show(ex.Message);
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Only the pad is cleared; the printed name stays in the text box.
            signatureHandler1.Clear(true);
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            // Closing does not save, so an unsaved drawing never reaches SignatureDone.
            this.Close();
        }
    }
}
