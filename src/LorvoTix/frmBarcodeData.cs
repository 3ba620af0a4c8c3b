/*
 * A Windows CE data-entry form for barcode scans. It subscribes to the shared barcode handler on
 * Load and cleans each scan in get_barcode. If the current data preference defines no custom
 * fields, the scan is saved at once. Otherwise it is held in gBC until the user fills the shown
 * fields and presses Save or Done. SaveBarcode writes each saved record to the handler store,
 * appends it to a CSV file and rebuilds the list view from that file, so the list always mirrors
 * the CSV and not the store. Deletions rewrite the CSV through a temporary file, and BarcodeDone
 * reports the new row count after every save, delete or purge.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;

using Error_Reporting;
using Microsoft.WindowsCE.Forms;
using Data_Mapper;
using Data_Collector;
using Preference_Handler;

namespace LorvoTix
{
    public partial class frmBarcodeData : Form
    {
        /// <summary>
        /// Signature of BarcodeDone subscribers; the args carry barCount, the list view's row count
        /// once the change is done.
        /// </summary>
        public delegate void BarEventHandler(object sender, BarcodeEventsArgs e);
        /// <summary>
        /// Raised after a scan is saved, after row deletions (with the rows left) and after a purge
        /// (with 0). It is invoked only when a subscriber exists.
        /// </summary>
        public event BarEventHandler BarcodeDone;
 
        /// <summary>
        /// The CSV sits in a Data folder beside the running assembly; the CodeBase URI is turned
        /// into a local path before the folder is taken from it.
        /// </summary>
        private string csvFileName = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath) + "\\Data\\barcodes.csv";
        /// <summary>
        /// Rename target used while ReplaceHeader and RemoveCSVItem rewrite the CSV. It is deleted
        /// once each rewrite ends.
        /// </summary>
        private string tempCsvFileName = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath) + "\\Data\\temp.csv";

        /// <summary>
        /// Filled in Load, in order txtField1 through txtField5 and lblField1 through lblField5, so
        /// index i pairs a box with its label. They hold nulls until then, so any method using them
        /// must run after Load.
        /// </summary>
        private TextBox[] customTxtFields = new TextBox[5];
        private Label[] customFieldLabels = new Label[5];

        /// <summary>
        /// 1 while search mode is on, 0 otherwise; only btnSearch_Click changes it.
        /// </summary>
        private int searchMode;
        /// <summary>
        /// Shared handler that supplies scans through BarcodeReceived and keeps the stored records
        /// this form inserts, removes and purges.
        /// </summary>
        private cBarcodeDataHandler bc_handler;
        /// <summary>
        /// Values returned by getScanMode: fast when the current preference has no custom field
        /// names, normal when it has some.
        /// </summary>
        private int SCAN_MODE_FAST = 1;
        private int SCAN_MODE_NORMAL = 2;
        /// <summary>
        /// The start of the CSV header line; the custom field labels follow it.
        /// </summary>
        private const string CSV_HEADER = "Description, Date, Time, Barcode";
        /// <summary>
        /// Read from the current preference by InitializeBarcodeDataForm and copied onto the
        /// handler before each scan is processed; 0 under the default preference.
        /// </summary>
        private uint gMaxBarcodes;
        /// <summary>
        /// The pending scan that waits for custom field values, or null when none waits. Load sets
        /// it to null, so the instance created here is never used.
        /// </summary>
        private cBarcodeData gBC = new cBarcodeData();
        private bool gAllowDuplicates = true;
        private PreferenceHandler prefHandler;
        private BarcodeMapper mapper;
        
        /// <summary>
        /// The singletons are fetched only after InitializeComponent has built the controls.
        /// </summary>
        public frmBarcodeData()
        {
             InitializeComponent();
            //get instance of the handler to gain access.
            bc_handler = cBarcodeDataHandler.Instance;
            prefHandler = PreferenceHandler.Instance;
            mapper = new BarcodeMapper();
        }

        //sys key detection
        private void frmBarcodeData_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing this key starts the reader through the handler. Marking the key handled
            // keeps it from being processed further; KeyPreview lets the form see it before the
            // focused control.
            switch (e.KeyCode)
            {
                case (Keys)244: //right softkey
                    bc_handler.TriggerPress();
                    e.Handled = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Releasing the same key stops the reader, pairing with the press in KeyDown.
        /// </summary>
        private void frmBarcodeData_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case (Keys)244: //right softkey
                    bc_handler.TriggerRelease();
                    e.Handled = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Brings the form in line with the current data preference: custom fields are shown or
        /// hidden, their labels are set, and the limits are read. Any parse error propagates to
        /// frmBarcodeData_GotFocus, which logs it.
        /// </summary>
        private void InitializeBarcodeDataForm()
        {

            PreferenceHandler pHandler = PreferenceHandler.Instance;
            DataPreference dp = pHandler.GetCurrentDataPreference();
            // Fields past this preference's own, all of them for the default, are hidden, so those
            // of an earlier preference do not stay.
            for (int i = 0; i < 5; i++)
            {
                if (dp.Name == "DefaultDataPreference" || i >= dp.MetaDataList.Count)
                {
                    this.customTxtFields[i].Visible = false;
                    this.customFieldLabels[i].Visible = false;
                }
            }
            // The default preference puts gMaxBarcodes back at 0, allows duplicates and shows no
            // custom field.
            gMaxBarcodes = 0;
            gAllowDuplicates = true;
            if (dp.Name == "DefaultDataPreference") return;//no other preferences set

            // These table values must parse as a UInt32 and a bool, or the exception leaves
            // gMaxBarcodes at 0 and the custom fields unset.
            gMaxBarcodes = UInt32.Parse(dp.DataPreferenceTable["MaxBarcodeRetained"].ToString());
            gAllowDuplicates = bool.Parse(dp.DataPreferenceTable["AllowBarcodeDuplicates"].ToString());
            // Names are assigned in list order. For example, two names show txtField1 and
            // txtField2 with those label texts, while fields three to five stay hidden from the
            // loop above.
            for (int i = 0; i < dp.MetaDataList.Count; i++)
            {
                this.customTxtFields[i].Visible = true;
                this.customFieldLabels[i].Visible = true;
                this.customFieldLabels[i].Text = dp.MetaDataList[i];
            } //end for
            //initialize the listview according to field count and this current date if listview is empty
            initializeListView();
        }

        /// <summary>
        /// Runs once, before the Shown handler, so the arrays it fills are ready when
        /// InitializeBarcodeDataForm first reads them.
        /// </summary>
        private void frmBarcodeData_Load(object sender, EventArgs e)
        {
            // Check boxes mark the rows that Delete Items, Select All and Unselect All act on.
            listView1.CheckBoxes = true;
            //subscribing to the barcode datanotify event in the handler class
            this.bc_handler.BarcodeReceived += new BarcodeReceivedHandler(get_barcode);

            // No scan waits when the form opens.
            this.gBC = null;
            this.ClearAll();
            // The reader is switched on only if the handler reports it off.
            if (!this.bc_handler.BarcodeReaderEnabled)
            {
                this.bc_handler.BarcodeReaderEnabled = true;
            }

            UpdateBarcodeCount();
        
            // These assignments must come before updateListView and initializeListView below,
            // because both read the arrays.
            customTxtFields[0] = this.txtField1;
            customTxtFields[1] = this.txtField2;
            customTxtFields[2] = this.txtField3;
            customTxtFields[3] = this.txtField4;
            customTxtFields[4] = this.txtField5;
            customFieldLabels[0] = this.lblField1;
            customFieldLabels[1] = this.lblField2;
            customFieldLabels[2] = this.lblField3;
            customFieldLabels[3] = this.lblField4;
            customFieldLabels[4] = this.lblField5;
                   
            // With an existing file, the list is filled from its rows. Without one, only the
            // columns are prepared, and that happens only in fast mode.
            if (File.Exists(this.csvFileName))
            {
                updateListView();
            }
            else
            {
                initializeListView();
            } //updates the listview with barcode data from the .csv file
        } // End frmBarcodeData_Load(object sender, EventArgs e)

        /// <summary>
        /// Returns the index of the first visible custom box whose trimmed text is empty, or -1
        /// when every visible box has text. For example, with boxes 0 and 1 shown and only box 1
        /// blank, it returns 1.
        /// </summary>
        private int checkFields()
        {
            int field = -1;

            for (int i = 0; i < 5; i++)
            {
                if (customTxtFields[i].Visible && customTxtFields[i].Text.Trim() == string.Empty)
                {//field visible, but no value
                    field = i;
                    break;
                }
            }
            return field;
        } //end method

        /// <summary>
        /// Handler for each scan. Search mode only looks the scan up. Otherwise the scan gets a
        /// description and is either saved at once or held pending, depending on whether any custom
        /// box is shown.
        /// </summary>
        private void get_barcode(object sender, EventArgs e, cBarcodeData bc)
        {
            //remove all characters that are unreadable if any exist
            string newBarcode = "";
            // Keeps only printable ASCII, space through tilde, so "AB" followed by a carriage
            // return and line feed becomes "AB". The cleaned text replaces barcode_data on the
            // scan object itself.
            for (int i = 0; i < bc.barcode_data.Length; i++)
            {
                char c = bc.barcode_data[i];
                if (c >= ' ' && c <= '~')
                {
                    newBarcode += c;
                }
            }
            bc.barcode_data = newBarcode;

            // In search mode the scan is shown and searched for but never saved, and the reader is
            // released at once.
            if (searchMode == 1)
            {
                this.txtBarcode.Text = bc.barcode_data;
                SearchBarcode(this.txtBarcode.Text.Trim());
                bc_handler.TriggerRelease();
                return;
            }
            

            // The current preference's limits are copied onto the handler before this scan can be
            // inserted.
            bc_handler.max_barcodes = this.gMaxBarcodes;
            bc_handler.allow_duplicates = this.gAllowDuplicates;

            // Any earlier pending scan is dropped, so a new scan replaces one whose fields were
            // never saved.
            this.gBC = null;
            try
            {
                string lookUp;

                // When the mapper finds no value (null), the cleaned barcode itself becomes the
                // description.
                lookUp = mapper.LookupValue(bc);
                this.txtDesc.Text = string.Empty; //reset the desc field

                if (lookUp == null ){
                    lookUp = bc.barcode_data;
                }

                this.txtDesc.Text = lookUp;
                bc.description = lookUp;

                // With any custom box shown, the scan is kept in gBC until Save or Done. Save
                // turns green to show a record waits, and focus goes to the first shown box in
                // order 1 to 5.
                if (this.txtField1.Visible || this.txtField2.Visible || this.txtField3.Visible || this.txtField4.Visible || this.txtField5.Visible)
                {
                    this.txtDesc.Enabled = true;
                    this.gBC = bc;
                    this.btnSave.BackColor = Color.LightGreen;

                    if (this.txtField1.Visible)
                    {
                        txtField1.Focus();
                    }
                    else if (this.txtField2.Visible)
                    {
                        txtField2.Focus();
                    }
                    else if (this.txtField3.Visible)
                    {
                        txtField3.Focus();
                    }
                    else if (this.txtField4.Visible)
                    {
                        txtField4.Focus();
                    }
                    else if (this.txtField5.Visible)
                    {
                        txtField5.Focus();
                    }
                }
                else
                {
                    this.txtDesc.Enabled = false;
                    // A scan that is empty after cleaning is neither saved nor reported.
                    if (bc.barcode_data.Trim() != string.Empty)
                    {
                        this.SaveBarcode(bc);
                        BarcodeEventsArgs ne = new BarcodeEventsArgs();
                        // The count is taken after SaveBarcode has reloaded the list, so it
                        // includes this scan.
                        ne.barCount = listView1.Items.Count;
                        if (BarcodeDone != null)
                        {
                            BarcodeDone(this, ne);
                        }
                    }
                }

                // The barcode box keeps its earlier text when the cleaned scan is empty.
                if (bc.barcode_data.Length > 0)
                {
                    this.txtBarcode.Text = bc.barcode_data;
                }
            }
            catch (Exception eGeneral)
            {
                // Mapper or save failures are logged with the stack trace and shown, and the form
                // stays open.
                string errMsg = eGeneral.Message + "\n" + eGeneral.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show("Error: " + eGeneral.Message + "\n" + eGeneral.InnerException);
            }
        } //end method

        /// <summary>
        /// Order matters: the record goes to the handler store, is appended to the CSV, and the
        /// list is rebuilt from the CSV. Only then is it scrolled to the last row, where the new
        /// record lands. Failures are logged and shown, not rethrown.
        /// </summary>
        private void SaveBarcode(cBarcodeData bc)
        {
            try
            {
                bc_handler.InsertData(bc);
                saveCSVFile(bc);
                updateListView();

                // Appended rows are the file's last lines, so the last list index is the record
                // just saved.
                listView1.EnsureVisible(listView1.Items.Count - 1);
            }
            catch (IOException ioe)
            {
                string errMsg = ioe.Message + "\n" + ioe.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show(ioe.Message);
            }
            catch (Exception e)
            {
                string errMsg = e.Message + "\n" + e.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Counts list rows, which are the CSV's data lines, not the records in the handler store.
        /// </summary>
        private void UpdateBarcodeCount()
        {
            this.lblCount.Text = "Saved: " + listView1.Items.Count.ToString();
        }

        /// <summary>
        /// Closes the form. In normal mode with a barcode present, it first either saves the
        /// pending scan or asks before a required field is left empty.
        /// </summary>
        private void btnDone_Click(object sender, EventArgs e)
        {
            int field = checkFields();
            string barcode = txtBarcode.Text.Trim();
            string desc = txtDesc.Text;
            string[] customValues = new string[5];
            // Fast mode closes at once, since every scan there was already saved on arrival.
            if (getScanMode() != this.SCAN_MODE_NORMAL)
            {
                this.Close();
                return;
            }

            if(barcode.Trim().Length > 0)
            {    
                // A visible empty box exists. The prompt defaults to No, which keeps the form open
                // with the cursor in that box; Yes falls through to Close without saving.
                if (field >= 0)
                {// scan mode normal 
                    DialogResult action = MessageBox.Show("You must enter a value for \"" + customFieldLabels[field].Text + "\" field.\n\nAre you sure you want to exit without saving?", "Exit Without Saving?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                    if (action == DialogResult.No)
                    {
                        //save values of textboxes in a temp array, then clear all textboxes
                        for (int i = 0; i < 5; i++)
                        {
                            customValues[i] = customTxtFields[i].Text;
                        }
                        this.txtBarcode.Text = barcode;
                        this.txtDesc.Text = desc;
                        for (int i = 0; i < 5; i++)
                        {
                            customTxtFields[i].Text = customValues[i];
                        }

                        
                            customTxtFields[field].Focus();
                            return;        
                    }
                } //end if
                else if (this.gBC != null)
                {
                    // All visible fields are filled, so the pending record is saved before
                    // closing. With an empty barcode, or a scan already saved at once because no
                    // custom box is shown, the form closes without saving.
                    this.btnSave_Click(null, null);
                }
            }
            // Reached after a save, after Yes to leaving unsaved, or when no barcode is entered.
            this.Close();
        } //end method

        /// <summary>
        /// Saves the pending scan with the typed description and custom values, then clears the
        /// form. A blank visible box stops the save and takes focus back to it.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Only a pending scan is saved: none after a search-mode scan or a save.
            if (this.gBC == null || this.txtBarcode.Text.Trim() == string.Empty)
            {
                MessageBox.Show("Please scan a barcode.", "Invalid Entry");
                return;
            }
            cBarcodeData.user_field custom_field;
            custom_field = new cBarcodeData.user_field();

            // Kept so the boxes can be restored if a field check fails below.
            string barcode = this.txtBarcode.Text;
            string desc = this.txtDesc.Text.Trim();

            // An empty description box leaves the description set from the lookup in get_barcode.
            if (desc != string.Empty)
            { //user set the description
                gBC.description = desc;
            }

            // Each filled visible box is written into the scan at the same index, named by its
            // label. Checking stops at the first empty visible box.
            for (int i = 0; i < 5; i++)
            {//check visible fields if user has manually added values
                if (customTxtFields[i].Visible)
                {//check if field has a value
                    if (customTxtFields[i].Text.Trim() != string.Empty)
                    {

                        custom_field.name = customFieldLabels[i].Text;
                        custom_field.value = customTxtFields[i].Text.Trim();
                        gBC.setCustom_fields(i, custom_field);                       
                    }
                    else
                    {
                        // The save stops here; earlier filled boxes are written back from the
                        // values already stored in gBC.
                        MessageBox.Show("Please enter a value for \"" + customFieldLabels[i].Text + "\" Field.", "Invalid Field Value");
                        this.txtBarcode.Text = barcode;
                        this.txtDesc.Text = desc;
                        //re-assign values from class to form
                        for (int j = 0; j < i; j++)
                        {
                            // Only indices below i are restored, those already checked in this
                            // pass.
                            customTxtFields[j].Text = gBC.getCustom_fields(j).value;
                        }

                        //make focus on missing field
                        customTxtFields[i].Focus();
                        return;
                    }
                }
            } //end for each custom field

            // gBC was checked non-null on entry, so this block runs whenever the field checks
            // pass.
            if (this.gBC != null)
            {
                this.SaveBarcode(gBC);
                UpdateBarcodeCount();
                // Save goes back to Done's colour to show that no record waits.
                this.btnSave.BackColor = this.btnDone.BackColor;
                BarcodeEventsArgs ne = new BarcodeEventsArgs();
                ne.barCount = listView1.Items.Count;
                if (BarcodeDone != null)
                {
                    BarcodeDone(this, ne);
                }
                // The boxes are emptied and gBC is dropped, so a second Save press asks for a new
                // scan.
                this.ClearAll();
                this.gBC = null;
            }
        }        

        /// <summary>
        /// Empties every text box; visibility, label texts and gBC stay as they are.
        /// </summary>
        private void ClearAll()
        {
            this.txtBarcode.Text = "";
            this.txtDesc.Text = "";
            this.txtField1.Text = "";
            this.txtField2.Text = "";
            this.txtField3.Text = "";
            this.txtField4.Text = "";
            this.txtField5.Text = "";
        }

        private void mnuDisplayAll_Click(object sender, EventArgs e)
        {
            FindAll();
        }

        /// <summary>
        /// Steps through every record in the handler store, one message box each, showing only the
        /// first two custom fields. Cancel stops early; an empty store shows one notice.
        /// </summary>
        private void FindAll()
        {
            try
            {
                List<IData> dataList = bc_handler.RetrieveAllData();
                int listCount = dataList.Count();
                if (listCount < 1)
                {
                    MessageBox.Show("No records found. List is empty.","No Records found");
                    return;
                }

                for (int i = 0; i < listCount; i++)
                {
                    cBarcodeData bc = (cBarcodeData)dataList[i];
                    // Each record is cast to cBarcodeData, so the store is expected to hold only
                    // that type here.
                    string data = "data: " + bc.barcode_data + "\ndate: " + bc.date + "\ntime: " + bc.time + 
                                    "\nGUID: " + bc.guid + "\ndesc: " + bc.description + "\nfld1:" + 
                                    bc.getCustom_fields(0).name + "  Val:" + bc.getCustom_fields(0).value + "\nfld2:"+
                                    bc.getCustom_fields(1).name + "  Val:" + bc.getCustom_fields(1).value;

                    DialogResult res = MessageBox.Show(data, "Item: " + (i+1).ToString() + " Of " + dataList.Count(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (res == DialogResult.Cancel) break;
                }
            }
            catch (IOException ioe)
            {
                string errMsg = ioe.Message + "\n" + ioe.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show(ioe.Message);
            }
            catch (Exception e)
            {
                string errMsg = e.Message + "\n" + e.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Runs when the form is first shown and each time it regains focus, so preference changes
        /// made elsewhere take effect here. Save is shown only when custom fields exist.
        /// </summary>
        private void frmBarcodeData_GotFocus(object sender, EventArgs e)
        {
            // The boxes are emptied on every activation, so text typed before switching away is
            // lost. With the barcode box empty, Save then asks for a scan.
            this.ClearAll();
            try
            {
                InitializeBarcodeDataForm();
                UpdateBarcodeCount();
                // Save and the description box are usable only when some custom box is shown,
                // matching how get_barcode treats scans.
                if (this.txtField1.Visible || this.txtField2.Visible || this.txtField3.Visible || this.txtField4.Visible || this.txtField5.Visible)
                {
                    this.btnSave.Visible = true;
                    this.txtDesc.Enabled = true;
                }
                else
                {
                    this.btnSave.Visible = false;
                    this.txtDesc.Enabled = false;
                }
            }
            catch (Exception eGeneral)
            {
                string errMsg = eGeneral.Message + "\n" + eGeneral.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show(eGeneral.Message);
            }
        }

        private void mnuFindBarcode_Click(object sender, EventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Treats the barcode box text as a GUID, removes that record from the handler store and
        /// confirms by looking it up again. Neither the CSV nor the list is changed.
        /// </summary>
        private void mnuRemoveGuid_Click(object sender, EventArgs e)
        {
            try
            {
                // Text that is not a GUID throws FormatException, caught below with its own
                // message.
                Guid guidOut = new Guid(this.txtBarcode.Text.Trim());
                bc_handler.RemoveData(guidOut);
                cBarcodeData bcData = (cBarcodeData)bc_handler.RetrieveData(guidOut);

                // The success notice appears only when the lookup returns null; if the record is
                // still found, nothing is shown.
                if (bcData == null)
                {
                    MessageBox.Show("GUID: " + guidOut.ToString() + " has been removed", "Success");
                    UpdateBarcodeCount();
                    return;
                }
            }
            catch (FormatException fe)
            {
                string errMsg = fe.Message + "\n" + fe.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show("The input guid string is either empty or incorrectly formatted.", fe.Message);
            }
            catch (Exception eRetrValue)
            {
                string errMsg = eRetrValue.Message + "\n" + eRetrValue.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show(eRetrValue.Message);
            }
        }

        /// <summary>
        /// A value holding a comma or a quote is written in quotes, its quotes doubled, so it stays
        /// one column.
        /// </summary>
        private static string CSVField(string value)
        {
            // Example: Box "A" becomes "Box ""A""" with outer quotes, and a,b becomes "a,b". A
            // null or plain value is returned unchanged.
            if (value != null && (value.Contains(",") || value.Contains("\"")))
            {
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            }
            return value;
        }

        /// <summary>
        /// Splits a CSV line on the commas outside quoted fields and unquotes those fields.
        /// </summary>
        private static string[] SplitCSVLine(string line)
        {
            // Each match starts at the line start or after a comma. A quoted field captures its
            // inner text with doubled quotes undone; otherwise the field runs to the next comma.
            // Example: "Box ""A"", big",x gives Box "A", big and x, and a trailing comma adds an
            // empty last field.
            return Regex.Matches(line, "(?<=^|,)(?:\"((?:[^\"]|\"\")*)\"|([^,]*))").Cast<Match>()
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value.Replace("\"\"", "\"") : m.Groups[2].Value).ToArray();
        }

        /// <summary>
        /// Appends one row for the record and returns 0, or -1 on an IOException and -2 on any
        /// other error, after logging and showing it. In normal mode the existing header line is
        /// then rewritten to the current labels.
        /// </summary>
        int saveCSVFile(cBarcodeData bc)
        {
            FileStream fileStreamWriter = null;
            StreamWriter myDataWriter = null;

            try
            {
                // Append mode creates the file when it is missing, and the stream starts at the
                // end of any existing content.
                fileStreamWriter = new FileStream(csvFileName, FileMode.Append, System.IO.FileAccess.Write, FileShare.ReadWrite);

                myDataWriter = new StreamWriter(fileStreamWriter);

                string header = CSV_HEADER;
                // Row layout is description, date, time, barcode, then one value per custom field
                // with a non-null name. A value holding a comma or a quote is quoted (CSVField).
                string data = CSVField(bc.description) + "," + bc.date + "," + bc.time + "," + CSVField(bc.barcode_data);

                // A zero length means a new or empty file, so the header is written before the
                // first row. It is the fixed header plus each visible label, for example
                // Description, Date, Time, Barcode,Lot,Qty.
                if (fileStreamWriter.Length == 0)
                {
                    //write csv header (field names)
                    for (int i = 0; i < 5; i++)
                    {
                        if (customFieldLabels[i].Visible)
                        {
                            header += "," + customFieldLabels[i].Text;
                        }
                    }
                    // A trailing comma, left when the last visible label is blank, is removed.
                    if (header.EndsWith("," ))
                    {
                        header = header.Remove((header.Length -1), 1);
                    }

                    myDataWriter.WriteLine(header);
                }
                else if (getScanMode() == SCAN_MODE_NORMAL)
                {
                    // For an existing file in normal mode, the same header is built but not
                    // written here; ReplaceHeader uses it after the row is added.
                    for (int i = 0; i < 5; i++)
                    {
                        if (customFieldLabels[i].Visible)
                        {
                            header += "," + customFieldLabels[i].Text;
                        }
                    }

                    if (header.EndsWith(","))
                    {
                        header = header.Remove((header.Length - 1), 1);
                    }
                }

                // Only custom fields with a name set contribute a value, in index order, so the
                // row has as many extra columns as named fields.
                for (int i = 0; i < 5; i++)
                {
                    if (bc.getCustom_fields(i).name != null)
                    {
                        data += "," + CSVField(bc.getCustom_fields(i).value);
                    }
                }

                myDataWriter.WriteLine(data);

                // The file must be closed before ReplaceHeader can move it. The finally block
                // closes these objects again.
                myDataWriter.Close();
                fileStreamWriter.Close();

                // In fast mode the header line is never rewritten, so custom labels from an
                // earlier preference stay in it.
                if (getScanMode() == SCAN_MODE_NORMAL)
                {
                    ReplaceHeader(header);
                }
                return 0;
            }
            catch (IOException ioe)
            {
                string errMsg = ioe.Message + "\n" + ioe.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show("Error writing to CSV file.\n" + ioe.Message);
                return -1;
            }
            catch (Exception eForm)
            {
                string errMsg = eForm.Message + "\n" + eForm.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show("Error: " + eForm.Message);
                return -2;
            }
            finally
            {
                if (myDataWriter != null)
                {
                    myDataWriter.Close();
                }
                if (fileStreamWriter != null)
                {
                    fileStreamWriter.Close();
                }
            }
        }

        /// <summary>
        /// Rewrites the CSV with every line that starts with the fixed header replaced by the given
        /// header. The file is moved to the temporary name and copied back line by line, then the
        /// temporary file is deleted. An IOException, such as one from the move, is logged and
        /// shown.
        /// </summary>
        private void ReplaceHeader(string header)
        {
            if (!File.Exists(csvFileName))
            {
                return;
            }

            try
            {

                // Same rename-and-copy scheme as RemoveCSVItem. A line that starts as the header
                // does is the header and is replaced; a description holding "Description" stays.
                File.Move(csvFileName, tempCsvFileName);

                // A new file is written under the original name while the moved copy is read.
                using (StreamWriter sw = new StreamWriter(csvFileName))
                {
                    using (StreamReader sr = File.OpenText(tempCsvFileName))
                    {
                        string s = "";
                        while ((s = sr.ReadLine()) != null)
                        {

                            if (s.StartsWith(CSV_HEADER))
                            {
                                sw.WriteLine(header);
                            }
                            else
                            {
                                sw.WriteLine(s);
                            }
                        }
                    } //end StreamReader
                } //end StreamWriter
                File.Delete(tempCsvFileName);
            }
            catch (IOException ioe)
            {
                string errMsg = ioe.Message + "\n" + ioe.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show(ioe.Message);
            }
        }

        /// <summary>
        /// After a confirmation that defaults to Cancel, this empties the handler store, deletes
        /// the CSV and clears the list. Then the count is refreshed, BarcodeDone reports 0 and a
        /// notice is shown. Any failure logs, shows the message and skips those last steps.
        /// </summary>
        private void mnuPurgeStorage_Click(object sender, EventArgs e)
        {
            DialogResult action = MessageBox.Show("This action removes ALL barcode data from file.\nDo you want to continue?",
                "Remove All Data?", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2);

            if (action == DialogResult.OK)
            {
                try
                {
                    // Store first, then file. If deleting the file throws, the store is already
                    // empty.
                    bc_handler.PurgeStorage(); //clear/remove all barcode data instances in the serialized file
                    File.Delete(csvFileName);
                    listView1.Items.Clear();
                    // With the file gone, this only rebuilds the columns in fast mode and leaves
                    // the rows empty.
                    updateListView();
                }
                catch (FileNotFoundException fEx)
                {
                    string errMsg = fEx.Message + "\n" + fEx.StackTrace;
                    ErrorLog.CreateLog(errMsg);
                    MessageBox.Show(fEx.Message);
                    return;
                }
                catch (IOException ioEx)
                {
                    string errMsg = ioEx.Message + "\n" + ioEx.StackTrace;
                    ErrorLog.CreateLog(errMsg);
                    MessageBox.Show(ioEx.Message);
                    return;
                }
                catch (Exception eForm)
                {
                    string errMsg = eForm.Message + "\n" + eForm.StackTrace;
                    ErrorLog.CreateLog(errMsg);
                    MessageBox.Show(eForm.Message);
                    return;
                }
                UpdateBarcodeCount();
                BarcodeEventsArgs emptyArg = new BarcodeEventsArgs();
                emptyArg.barCount = 0;
                if (BarcodeDone != null)
                {
                    BarcodeDone(this, emptyArg);
                }
                MessageBox.Show("All data has been removed", "Data Removed");
            }
        } //end method

        /// <summary>
        /// Unsubscribing stops scans from reaching a closed form. A new delegate on the same method
        /// and target matches the one added in Load.
        /// </summary>
        private void frmBarcodeData_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.bc_handler.BarcodeReceived -= new BarcodeReceivedHandler(get_barcode);
        }

        /// <summary>
        /// Sets the columns for fast mode: Description, Date, Time, Barcode, plus one per visible
        /// custom box. Normal mode keeps its current columns until updateListView reads a data row.
        /// </summary>
        private void initializeListView()
        {
            if (getScanMode() == SCAN_MODE_FAST)
            {
                this.listView1.Columns.Clear();
                this.listView1.Columns.Add("Description", 120, HorizontalAlignment.Left);
                this.listView1.Columns.Add("Date", 70, HorizontalAlignment.Left);
                this.listView1.Columns.Add("Time", 70, HorizontalAlignment.Left);
                this.listView1.Columns.Add("Barcode", 70, HorizontalAlignment.Left);

                for (int i = 0; i < 5; i++)
                {
                    if (customTxtFields[i].Visible)
                    {
                        this.listView1.Columns.Add(customFieldLabels[i].Text, 70, HorizontalAlignment.Left);                          
                        customFieldLabels[i].Visible = true;
                    }
                } 
            }
        } //end method

        /// <summary>
        /// Rebuilds the list from the CSV. Header lines and blank lines are skipped, and the
        /// columns are set when the first data row appears. Rows missing a column raise
        /// IndexOutOfRangeException, which is logged and shown.
        /// </summary>
        private void updateListView()
        {

            StreamReader myDataReader = null;
            FileStream fs = null;
            int i = 0;  //counter

            if (File.Exists(csvFileName) == false)
            {
                initializeListView();
                return;
            }
            this.listView1.Visible = true;
            try
            {
                fs = new FileStream(this.csvFileName, FileMode.Open, FileAccess.Read);
                myDataReader = new StreamReader(fs);

                // Clear removes the columns as well as the rows, so the columns are rebuilt by
                // WriteListHeader.
                listView1.Clear();
                string readLine;
                string[] strFileRecord;

                while (myDataReader.EndOfStream != true)
                {
                    readLine = myDataReader.ReadLine();
                    // A header line is detected by its fixed start, so a header rewritten with
                    // more labels is still skipped.
                    if ( readLine.StartsWith(CSV_HEADER)|| readLine == string.Empty) {
                        //skip row
                    }
                    else
                    {
                        strFileRecord = SplitCSVLine(readLine);

                        ListViewItem item = new ListViewItem();
                        i++;

                        // Columns are written only once, before the first data row is added.
                        if (i == 1)
                        {
                            this.WriteListHeader();
                            listView1.Update();
                        }

                        
                        item.Text = strFileRecord[0];
                        //if in normal mode, rows have extra fields
                        if (getScanMode() == SCAN_MODE_NORMAL)
                        {
                            // In normal mode the list order is description, custom values, date,
                            // time, barcode. A four-field row saved without custom values gets one
                            // blank cell per current custom name, so date stays third from last.
                            if (strFileRecord.Length == 4)
                            {
                                //insert blank cells depending on count of extra fields
                                for (int j = 0; j < prefHandler.GetCurrentDataPreference().MetaDataList.Count; j++)
                                {
                                    item.SubItems.Add(string.Empty);
                                }
                            } //end if

                            // The extra CSV columns after the barcode become the cells that follow
                            // the description.
                            for (int j = 4; j < strFileRecord.Length; j++)
                            {
                                item.SubItems.Add(strFileRecord[j].Trim());
                            }
                        } //end child if
                        // Date, time and barcode come last, so the barcode is always the final
                        // cell, which SearchBarcode and RemoveCSVItem depend on.
                        item.SubItems.Add(strFileRecord[1].Trim());
                        item.SubItems.Add(strFileRecord[2].Trim());
                        item.SubItems.Add(strFileRecord[3].Trim());
                        
                        listView1.Items.Add(item);
                    } //end if comment
                } //end while
                myDataReader.Close();
                fs.Close();

                this.UpdateBarcodeCount(); //update listed data count

            }
            catch (IOException ioe)
            {
                string errMsg = ioe.Message + "\n" + ioe.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show("Error reading csv file. " + ioe.ToString(), "Error reading file");
            }
            catch (IndexOutOfRangeException idre)
            {
                // A row with fewer than four fields reaches here, and the rows before it stay in
                // the list.
                string errMsg = idre.Message + "\n" + idre.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show("Unable to read the CSV file.\nPossible causes:\n1. The file may be corrupted. Save your data then delete the file\n2. Remove any special suffixes that you might've added to the barcode.", "Error: Index out of Range");
            }
            finally
            {
                if (myDataReader != null)
                {
                    myDataReader.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
            }
        } //end method

        /// <summary>
        /// returns closed type normal mode or fast mode
        /// </summary>
        /// <returns></returns>
        private int getScanMode()
        {
            // The preference is read on every call, so the mode follows whatever preference is
            // current at that moment.
            DataPreference dp = prefHandler.GetCurrentDataPreference();
            if (dp.MetaDataList.Count == 0)
            {
                return this.SCAN_MODE_FAST;
            }
            else
            {
                return this.SCAN_MODE_NORMAL;
            }

        }

        /// <summary>
        /// Builds columns from a split record: its first field, then any non-empty extra fields in
        /// normal mode, then the non-empty fields at positions 1 to 3.
        /// </summary>
        private void WriteListHeader(string[] strRecord)
        {
            this.listView1.Columns.Clear();
            this.listView1.Columns.Add(strRecord[0], 70, HorizontalAlignment.Left);
            if (getScanMode() == this.SCAN_MODE_NORMAL )
            {//print extra fields
                for (int i = 4; i < strRecord.Length; i++)
                {
                    if (strRecord[i] != string.Empty)
                    {
                        listView1.Columns.Add(strRecord[i], 70, HorizontalAlignment.Left);
                    }
                }
            } //end child if
            for (int i = 1; i < 4; i++)
            {
                if (strRecord[i] != string.Empty)
                {
                    this.listView1.Columns.Add(strRecord[i], 70, HorizontalAlignment.Left);
                }
            }
        } //end method

        /// <summary>
        /// Builds the columns from the current preference. Normal mode puts Description first, one
        /// column per custom name, then Date, Time and Barcode, matching the cell order
        /// updateListView uses.
        /// </summary>
        private void WriteListHeader()
        {
            this.listView1.Columns.Clear();
            if (this.getScanMode() == this.SCAN_MODE_NORMAL)
            {
                listView1.Columns.Add("Description", 120, HorizontalAlignment.Left);
                
                for (int i = 0; i < prefHandler.GetCurrentDataPreference().MetaDataList.Count; i++)
                {
                    listView1.Columns.Add(prefHandler.GetCurrentDataPreference().MetaDataList[i], 70, HorizontalAlignment.Left);
                }
                listView1.Columns.Add("Date", 70, HorizontalAlignment.Left);
                this.listView1.Columns.Add("Time", 70, HorizontalAlignment.Left);
                this.listView1.Columns.Add("Barcode", 70, HorizontalAlignment.Left);
                                                       
            }
            else
            {
                this.listView1.Columns.Add("Description", 120, HorizontalAlignment.Left);
                this.listView1.Columns.Add("Date", 70, HorizontalAlignment.Left);
                this.listView1.Columns.Add("Time", 70, HorizontalAlignment.Left);
                this.listView1.Columns.Add("Barcode", 70, HorizontalAlignment.Left);
            }
        }

        private void contextMnuDelete_Click(object sender, EventArgs e)
        {
            // Uses the focused row, not the checked rows. The handler store is left as it is.
            int selected = listView1.Items.IndexOf(listView1.FocusedItem);

            if (selected == -1)
            {
                MessageBox.Show("Please select a row to delete", "Invalid Row");
                return;
            }
            DialogResult action = MessageBox.Show("Are you sure you want to delete row " + (selected + 1).ToString() + "?", "Delete Row", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (action == DialogResult.Yes)
            {
                // The CSV line is removed first because RemoveCSVItem reads this row's cells,
                // which RemoveAt would discard.
                RemoveCSVItem(selected);
                listView1.Items.RemoveAt(selected);
                UpdateBarcodeCount();
                BarcodeEventsArgs ne = new BarcodeEventsArgs();
                ne.barCount = listView1.Items.Count;
                if (BarcodeDone != null)
                {
                    BarcodeDone(this, ne);
                }
            }
        }  //end method

        private void contextMnuSearch_Click(object sender, EventArgs e)
        {
            btnSearch_Click(null, null);
        } //end method

        /// <summary>
        /// Searches only the rows in the list, which come from the CSV, not the handler store.
        /// </summary>
        private void SearchBarcode(string barcode)
        {
            bool searchFlag = false;

            // Compares the given text exactly with each row's barcode, its last column, and stops at
            // the first match.
            for (int i = 0; i < listView1.Items.Count; i++)
            {
                if (listView1.Items[i].SubItems[listView1.Items[i].SubItems.Count - 1].Text == barcode)
                {
                    System.Windows.Forms.MessageBox.Show("Item found at row " + (listView1.Items.IndexOf(listView1.Items[i]) + 1).ToString(), "Item Found");
                    searchFlag = true;
                    // The found row is selected and scrolled into view.
                    listView1.Items[i].Selected = true;
                    listView1.EnsureVisible(i);
                    break;
                }
            }
            if (!searchFlag)
            {
                MessageBox.Show("Barcode: " + barcode + "\nwas not found on list.", "Item Not Found");
            }
        }

        /// <summary>
        /// The button's text doubles as the on/off state: Search Mode means search is off. Turning
        /// search on warns that scans will not be saved, and turning it off restores Done's colour.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            Color revertColor = this.btnDone.BackColor;
            if (btnSearch.Text == "Search Mode")
            {
                btnSearch.Text = "End Search";
                this.searchMode = 1;
                btnSearch.BackColor = System.Drawing.Color.LightGreen;
                System.Windows.Forms.MessageBox.Show("Search Mode enabled. " +
                                            "You can search for previously scanned barcodes.\n" +
                                            "Scanned barcodes are not saved in this mode\n" +
                                            "Click End Search to go back to normal scan mode","Search Mode");
            }
            else
            {
                this.btnSearch.Text = "Search Mode";
                searchMode = 0;
                btnSearch.BackColor = revertColor;
            }
        }

        /// <summary>
        /// Gathers the text of each checked row and shows each one in a message box; the gathered
        /// list is discarded when the method ends.
        /// </summary>
        private void RemoveItemFromFile()
        {
            ArrayList output = new ArrayList();

            for (int i = 0; i < listView1.Items.Count; i++)
            {
                if (listView1.Items[i].Checked == true)
                {
                    output.Add(listView1.Items[i].Text);
                    MessageBox.Show(listView1.Items[i].Text);
                }
            }
        } //end method

        /// <summary>
        /// Deletes every checked row from the CSV and the list after a confirmation that defaults
        /// to No, then refreshes the count and reports it. Entries in the handler store are left as
        /// they are.
        /// </summary>
        private void mnuDeleteSelectedItems_Click(object sender, EventArgs e)
        {
            //check if any checkbox is selected
            int checkedCount = 0;
            foreach (ListViewItem item in listView1.Items)
            {
                if (item.Checked)
                {
                    checkedCount++;
                } //end if
            } //end foreach

            if (checkedCount == 0)
            {
                MessageBox.Show("Please select item(s) to be deleted.", "Select Items");
                return;
            } //end if

            DialogResult action = MessageBox.Show("This action permanently deletes all selected items.\n\nAre you sure you want to continue?",
                                                        "Delete " + checkedCount.ToString() + " Items?", 
                                                        MessageBoxButtons.YesNo, MessageBoxIcon.Hand, 
                                                        MessageBoxDefaultButton.Button2);
            if (action == DialogResult.No) return;

            // Each row's CSV line is removed before the row itself, since RemoveCSVItem reads the
            // row's cells.
            for (int i = listView1.Items.Count - 1; i >= 0; i--)
            {
                //iterate through list backwards since remove method happens while iterating
                if (listView1.Items[i].Checked)
                {
                    RemoveCSVItem(i);
                    listView1.Items.RemoveAt(i);
                } //end if ckecked
            } //end for

            UpdateBarcodeCount();
            BarcodeEventsArgs ne = new BarcodeEventsArgs();
            ne.barCount = listView1.Items.Count;
            if (BarcodeDone != null)
            {
                BarcodeDone(this, ne);
            }
        } //end method

        /// <summary>
        /// Reads the row's date, time and barcode cells and removes the matching CSV line. The cell
        /// positions depend on the scan mode at the time of the call.
        /// </summary>
        private void RemoveCSVItem(int i)
        {
            string date = string.Empty, time = string.Empty;

            if (getScanMode() == SCAN_MODE_FAST)
            {   //get indices
                date = listView1.Items[i].SubItems[1].Text;
                time = listView1.Items[i].SubItems[2].Text;                            
            }
            else
            {
                // In normal mode the custom cells sit between description and date, so date and
                // time are taken from the end. For example, with two custom fields the cells are
                // description, f1, f2, date, time, barcode; the count is 6, so date is cell 3 and
                // time is cell 4.
                int subCount = listView1.Items[i].SubItems.Count;
                date = listView1.Items[i].SubItems[subCount - 3].Text;
                time = listView1.Items[i].SubItems[subCount - 2].Text;          
            }

            // The barcode is the row's last column in both modes.
            RemoveCSVItem(date, time, listView1.Items[i].SubItems[listView1.Items[i].SubItems.Count - 1].Text);
        }

        /// <summary>
        /// Matches on CSV positions 1, 2 and 3, which hold date, time and barcode in every row
        /// regardless of mode. A missing file leaves nothing to remove.
        /// </summary>
        private void RemoveCSVItem(string date, string time, string barcode)
        {
            if (!File.Exists(csvFileName))
            {
                return;
            }

            try
            {

                // Uses the same move, copy and delete scheme as ReplaceHeader; an IOException, for
                // example from the move, is logged and shown.
                File.Move(csvFileName, tempCsvFileName);

                using (StreamWriter sw = new StreamWriter(csvFileName))
                {
                    using (StreamReader sr = File.OpenText(tempCsvFileName))
                    {
                        string s = "";
                        bool removed = false;
     
                        while ((s = sr.ReadLine()) != null)
                        {

                            // Only the first line whose date, time and barcode fields are the
                            // row's is dropped, so an identical row's line stays. The header's
                            // fields are its labels.
                            string[] fields = SplitCSVLine(s);
                            if (removed || fields.Length < 4 || fields[1].Trim() != date || fields[2].Trim() != time || fields[3].Trim() != barcode)
                            {
                                sw.WriteLine(s);
                            }
                            else
                            {
                                removed = true;
                            }
                        }
                    } //end StreamReader
                } //end StreamWriter
                // Once the copy is closed, the moved original is no longer needed.
                File.Delete(tempCsvFileName);
            }
            catch (IOException ioe)
            {
                string errMsg = ioe.Message + "\n" + ioe.StackTrace;
                ErrorLog.CreateLog(errMsg);
                MessageBox.Show(ioe.Message);
            }
        }

        /// <summary>
        /// Checks every row, so Delete Items then acts on all of them.
        /// </summary>
        private void mnuSelectAll_Click(object sender, EventArgs e)
        {
            foreach(ListViewItem item in listView1.Items)
            {
                item.Checked = true;
            }
        }

        private void mnuUnselectAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listView1.Items)
            {
                item.Checked = false;
            }
        }

        /// <summary>
        /// The soft keyboard is shown while the description box or a custom box has focus and
        /// hidden when that box loses focus.
        /// </summary>
        private void txtDesc_GotFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = true;
        }
        
        private void txtDesc_LostFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = false;
        }

        private void txtField1_GotFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = true;
        }

        private void txtField1_LostFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = false;
        }

        private void txtField2_GotFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = true;
        }

        private void txtField2_LostFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = false;
        }

        private void txtField3_GotFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = true;
        }

        private void txtField3_LostFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = false;
        }

        private void txtField4_GotFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = true;
        }

        private void txtField4_LostFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = false;
        }

        private void txtField5_GotFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = true;
        }

        private void txtField5_LostFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = false;
        }

    } //end class
} //end namespace
