using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Data_Collector;
using Error_Reporting;
using H1xSDK;
using Message_Transport;
using Preference_Handler;

namespace LorvoTix
{
    /// <summary>
    /// Main window: one button a job (barcodes, signature, image, send) beside the number of
    /// records each store holds. Exit releases the devices and the Outlook session.
    /// </summary>
    public class LorvoTix_View : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem mnuMain;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.Button btnBarcodes;
        private System.Windows.Forms.Button btnSignature;
        private System.Windows.Forms.Button btnImage;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.Label lblBarcodeCount;
        private System.Windows.Forms.Label lblSignatureCount;
        private System.Windows.Forms.Label lblImageCount;

        private cBarcodeDataHandler barcodeHandler;
        private SignatureHandler signatureHandler;
        private ImageDataHandler imageHandler;
        private Emailer mailer;

        /// <summary>
        /// The records attached to the message being sent, flagged once it has gone.
        /// </summary>
        private List<KeyValuePair<IDataHandler, IData>> sentData = new List<KeyValuePair<IDataHandler, IData>>();

        public LorvoTix_View()
        {
            InitializeComponent();
            barcodeHandler = cBarcodeDataHandler.Instance;
            signatureHandler = new SignatureHandler();
            imageHandler = ImageDataHandler.Instance;
            mailer = Emailer.EmailerInstance;
            mailer.messageSentEvent += new MessageSentEventHandler(mailer_messageSentEvent);

            this.lblBarcodeCount.Text = "Saved: " + barcodeHandler.GetNumElements();
            UpdateSignatureCount(null);
            UpdateImageCount();
        }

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
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuMain = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.btnBarcodes = new System.Windows.Forms.Button();
            this.btnSignature = new System.Windows.Forms.Button();
            this.btnImage = new System.Windows.Forms.Button();
            this.btnSend = new System.Windows.Forms.Button();
            this.lblBarcodeCount = new System.Windows.Forms.Label();
            this.lblSignatureCount = new System.Windows.Forms.Label();
            this.lblImageCount = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuMain);
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.Add(this.mnuExit);
            this.mnuMain.Text = "Menu";
            // 
            // mnuExit
            // 
            this.mnuExit.Text = "Exit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // btnBarcodes
            // 
            this.btnBarcodes.Location = new System.Drawing.Point(6, 20);
            this.btnBarcodes.Name = "btnBarcodes";
            this.btnBarcodes.Size = new System.Drawing.Size(110, 30);
            this.btnBarcodes.TabIndex = 0;
            this.btnBarcodes.Text = "Barcodes";
            this.btnBarcodes.Click += new System.EventHandler(this.btnBarcodes_Click);
            // 
            // btnSignature
            // 
            this.btnSignature.Location = new System.Drawing.Point(6, 70);
            this.btnSignature.Name = "btnSignature";
            this.btnSignature.Size = new System.Drawing.Size(110, 30);
            this.btnSignature.TabIndex = 1;
            this.btnSignature.Text = "Signature";
            this.btnSignature.Click += new System.EventHandler(this.btnSignature_Click);
            // 
            // btnImage
            // 
            this.btnImage.Location = new System.Drawing.Point(6, 120);
            this.btnImage.Name = "btnImage";
            this.btnImage.Size = new System.Drawing.Size(110, 30);
            this.btnImage.TabIndex = 2;
            this.btnImage.Text = "Image";
            this.btnImage.Click += new System.EventHandler(this.btnImage_Click);
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(6, 170);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(110, 30);
            this.btnSend.TabIndex = 3;
            this.btnSend.Text = "Send";
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // lblBarcodeCount
            // 
            this.lblBarcodeCount.Location = new System.Drawing.Point(124, 27);
            this.lblBarcodeCount.Name = "lblBarcodeCount";
            this.lblBarcodeCount.Size = new System.Drawing.Size(110, 20);
            // 
            // lblSignatureCount
            // 
            this.lblSignatureCount.Location = new System.Drawing.Point(124, 77);
            this.lblSignatureCount.Name = "lblSignatureCount";
            this.lblSignatureCount.Size = new System.Drawing.Size(110, 20);
            // 
            // lblImageCount
            // 
            this.lblImageCount.Location = new System.Drawing.Point(124, 127);
            this.lblImageCount.Name = "lblImageCount";
            this.lblImageCount.Size = new System.Drawing.Size(110, 20);
            // 
            // LorvoTix_View
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.lblImageCount);
            this.Controls.Add(this.lblSignatureCount);
            this.Controls.Add(this.lblBarcodeCount);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnImage);
            this.Controls.Add(this.btnSignature);
            this.Controls.Add(this.btnBarcodes);
            this.Font = new System.Drawing.Font("Tahoma", 7.5F, System.Drawing.FontStyle.Bold);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "LorvoTix_View";
            this.Text = "LorvoTix";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.LorvoTix_View_Closing);
            this.ResumeLayout(false);
        }

        private void btnBarcodes_Click(object sender, EventArgs e)
        {
            frmBarcodeData barcodeForm = new frmBarcodeData();
            barcodeForm.BarcodeDone += new frmBarcodeData.BarEventHandler(barcodeForm_BarcodeDone);
            barcodeForm.ShowDialog();
            barcodeForm.Dispose();
        }

        private void barcodeForm_BarcodeDone(object sender, BarcodeEventsArgs e)
        {
            this.lblBarcodeCount.Text = "Saved: " + e.barCount;
        }

        private void btnSignature_Click(object sender, EventArgs e)
        {
            SignatureCapture signatureForm = new SignatureCapture();
            signatureForm.SignatureDone += new UpdateSignDataHandler(UpdateSignatureCount);
            signatureForm.ShowDialog();
            signatureForm.Dispose();
        }

        private void UpdateSignatureCount(SignatureData data)
        {
            // There is no list until the first signature is saved.
            List<IData> signatures = signatureHandler.RetrieveAllData();
            this.lblSignatureCount.Text = "Saved: " + (signatures == null ? 0 : signatures.Count);
        }

        /// <summary>
        /// Captures a picture with the current data preference's image settings and stores it.
        /// </summary>
        private void btnImage_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                DataPreference dp = PreferenceHandler.Instance.GetCurrentDataPreference();
                CaptureImage.ImageFormat imageType;
                switch ((string)dp.DataPreferenceTable[DataPreference.IMAGE_TYPE])
                {
                    case "BMP":
                        imageType = CaptureImage.ImageFormat.BMPFormat;
                        break;
                    case "TIF":
                    case "TIFF":
                        imageType = CaptureImage.ImageFormat.TIFFormat;
                        break;
                    default:
                        imageType = CaptureImage.ImageFormat.JPEGFormat;
                        break;
                }
                CaptureImage.Resolutions resolution = (CaptureImage.Resolutions)Enum.Parse(typeof(CaptureImage.Resolutions), (string)dp.DataPreferenceTable[DataPreference.IMAGE_RESOLUTION], true);
                CaptureImage.BitsPerPix bitsPerPixel = (CaptureImage.BitsPerPix)uint.Parse((string)dp.DataPreferenceTable[DataPreference.IMAGE_BPP]);
                uint quality = uint.Parse((string)dp.DataPreferenceTable[DataPreference.IMAGE_QUALITY]);

                imageHandler.isSaved = false;
                string imagePath = imageHandler.generateImage(DateTime.Now.ToString("MM_dd_yyyy_HHmmssfff"), imageType, bitsPerPixel, resolution, quality);
                // The imager reports the last packet through isSaved; a picture that never comes
                // is given up after ten seconds.
                DateTime giveUp = DateTime.Now.AddSeconds(10);
                while (!imageHandler.isSaved && DateTime.Now < giveUp)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                imageHandler.SaveImage(imagePath);
                UpdateImageCount();
            }
            catch (Exception ex)
            {
                string errMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show("Error: " + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void UpdateImageCount()
        {
            this.lblImageCount.Text = "Saved: " + imageHandler.RetrieveAllData().Count;
        }

        /// <summary>
        /// Asks for the recipients, starting from the current email preference's lists.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            try
            {
                EmailPreference emailPref = PreferenceHandler.Instance.GetCurrentEmailPreference();
                Address_PopUp addressPopUp = new Address_PopUp();
                addressPopUp.PopulateToAddress(emailPref.ToAddressList);
                addressPopUp.populateCcAddress(emailPref.CCAddressList);
                addressPopUp.insertAddEvent += new InsertAddressEventHandler(SendCollectedData);
                addressPopUp.ShowDialog();
                addressPopUp.Dispose();
            }
            catch (Exception ex)
            {
                string errMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Sends one archive of the barcode CSV and the signature and image files not sent yet.
        /// </summary>
        private void SendCollectedData(EmailAddressEventArgs args, Object sender)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                EmailPreference emailPref = PreferenceHandler.Instance.GetCurrentEmailPreference();
                mailer.GetConnection();

                List<string> files = new List<string>();
                files.Add(Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath), Path.Combine("Data", "barcodes.csv")));
                sentData.Clear();
                foreach (IDataHandler handler in new IDataHandler[] { barcodeHandler, signatureHandler, imageHandler })
                {
                    List<IData> records = handler.RetrieveAllData();
                    if (records == null)
                    {
                        continue;
                    }
                    foreach (IData data in records)
                    {
                        if (handler.IsSent(data))
                        {
                            continue;
                        }
                        sentData.Add(new KeyValuePair<IDataHandler, IData>(handler, data));
                        if (data is SignatureData)
                        {
                            files.Add(((SignatureData)data).getImageFilePath());
                        }
                        else if (data is ImageData)
                        {
                            files.Add(((ImageData)data).GetPath());
                        }
                    }
                }

                EmailInformation emailInfo = new EmailInformation(emailPref.Note, emailPref.Subject,
                    new List<string>(new string[] { mailer.ZipAttachments(files) }), true);
                emailInfo.To = args.ToList ?? new List<string>();
                emailInfo.CC = args.CcList;
                emailInfo.BCC = emailPref.BCCAddressList;
                emailInfo.AccountName = emailPref.OutlookAccountName;
                mailer.InitializeTransportInfo(emailInfo);
                mailer.SendMessage();
                MessageBox.Show("The collected data has been sent.", "Data Sent");
            }
            catch (Exception ex)
            {
                string errMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show("The collected data could not be sent.\n" + ex.Message, "Not Sent");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void mailer_messageSentEvent(object sender, EmailSentEventArgs args)
        {
            foreach (KeyValuePair<IDataHandler, IData> sent in sentData)
            {
                sent.Key.UpdateDataAfterSent(sent.Value);
            }
            sentData.Clear();
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void LorvoTix_View_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            foreach (IDataHandler handler in new IDataHandler[] { barcodeHandler, signatureHandler, imageHandler })
            {
                handler.CleanUp();
            }
            mailer.CleanupConnection();
        }
    }
}
