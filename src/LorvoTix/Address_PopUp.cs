/*
 * Collects TO and CC recipients in a borderless modal form and hands them to whoever subscribes to
 * insertAddEvent. Addresses reach the two text boxes in three ways: typed with inline completion
 * from the shared Emailer list, picked in a modal AddressBook whose event appends them, or
 * preloaded by the owner through PopulateToAddress and populateCcAddress. On OK each box is split
 * on ';' or ',', trimmed and stripped of empty entries, and each address is checked by
 * IsValidEmailId. The first failure shows a message and leaves the form open; otherwise the event
 * fires and the form closes. Enabling or disabling inputPanel1 moves the form up or down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Drawing;
using Message_Transport;
using Error_Reporting;

namespace LorvoTix
{
    /// <summary>
    /// Modal recipient entry. On OK it raises insertAddEvent with the parsed TO and CC lists, then
    /// closes.
    /// </summary>
    public class Address_PopUp : System.Windows.Forms.Form
    {
        /// <summary>
        /// Owns the three input panels, which are released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Panel panel_to;
        private LinkLabel link_AddressBook_TO;
        private Label Caption;
        private LinkLabel link_AddressBookCC;
        private TextBox textBox_TO;
        private Label label_TO;
        private TextBox textBox_CC;
        private Label label_CC;
        private Button button_OK;
        private Button button_cancel;
        /// <summary>
        /// Backing delegate for insertAddEvent. When nothing has subscribed it is null, and OK
        /// closes the form without reporting any addresses.
        /// </summary>
        private InsertAddressEventHandler insertAddressHandler;

        /// <summary>
        /// Holds the most recently opened AddressBook. UpdateTo and UpdateCc read it to
        /// unsubscribe, so it must be assigned before ShowDialog.
        /// </summary>
        private AddressBook addressBook;
        /// <summary>
        /// Replaced by the list delivered from the address book and emptied once its entries are
        /// copied into the box.
        /// </summary>
        private List<string> emailToList;
        private List<string> emailCcList;
        /// <summary>
        /// Completion candidates, fetched again on every key press in either box.
        /// </summary>
        private List<string> emailList;
        private Emailer mailer;
        private Button button_Clear;
        /// <summary>
        /// Only this panel is toggled in code: GotFocus enables it, while closing or opening the
        /// address book disables it.
        /// </summary>
        private InputPanel inputPanel1;
        private InputPanel inputPanel2;
        private InputPanel inputPanel3;
        private MainMenu mainMenu1;
       
        public Address_PopUp()
        {
            InitializeComponent();
            // The lists start empty; UpdateTo and UpdateCc later replace them with the address
            // book's own lists.
            this.emailToList = new List<string>();
            this.emailCcList = new List<string>();
            // The shared mailer supplies the completion list, which is reread on every key press.
            mailer = Message_Transport.Emailer.EmailerInstance;
            // Runs once at construction, before any key press asks the mailer for completion
            // addresses.
            mailer.GetConnection();
        }

       /// <summary>
       /// Custom accessors store the handlers in the private delegate, so button_OK_Click can test
       /// it for null and invoke it with the arguments first and the sender second.
       /// </summary>
       public event InsertAddressEventHandler insertAddEvent
        {
            add { insertAddressHandler += value; }
            remove { insertAddressHandler -= value; }
        }

        /// <summary>
        /// The soft keyboard is disabled before the book opens, so the form drops back to its lower
        /// position. The finally block disposes the book even when ShowDialog throws.
        /// </summary>
        private void link_AddressBook_TO_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                addressBook = new AddressBook();
                addressBook.insertAddEvent += new AddressBook.InsertAddressEventHandler(UpdateTo);
                
                Cursor.Current = Cursors.Default;
                addressBook.Owner = this;
                inputPanel1.Enabled = false;
                // UpdateTo runs during this modal call, so addressBook is still valid when it
                // unsubscribes. It is disposed only after the dialog returns.
                addressBook.ShowDialog();
            }
            finally
            {
                if (addressBook != null)
                {
                    addressBook.Dispose();
                }
            }
        }

        /// <summary>
        /// CC counterpart of the TO link: same sequence, but it subscribes UpdateCc.
        /// </summary>
        private void link_AddressBookCC_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                addressBook = new AddressBook();
                addressBook.insertAddEvent += new AddressBook.InsertAddressEventHandler(UpdateCc);
                Cursor.Current = Cursors.Default;
                addressBook.Owner = this;
                inputPanel1.Enabled = false;
                addressBook.ShowDialog();
            }
            finally
            {
                if (addressBook != null)
                {
                    addressBook.Dispose();
                }
            }
        }

        void UpdateTo(AddressBookEventArgs e, Object sender)
        {
            // e.AddressList is the same list object, so the Clear below also empties the caller's
            // list.
            this.emailToList = e.AddressList;
            if (this.emailToList!=null)
            {
                foreach (string s in emailToList)
                {
                    if (textBox_TO.Text == string.Empty)
                    {
                        textBox_TO.Text += s;
                    }
                    else
                    {
                        // Entries are joined with ';'. No separator goes before the first entry of
                        // an empty box.
                        textBox_TO.Text += ";" + s;
                    }
                }
                emailToList.Clear();
            }
           
           addressBook.insertAddEvent -= new AddressBook.InsertAddressEventHandler(UpdateTo);
           // Repaints so the appended text shows while control is still inside the modal address
           // book.
           this.Refresh();
        }

        /// <summary>
        /// Same steps as UpdateTo, applied to the CC box and emailCcList.
        /// </summary>
        void UpdateCc(AddressBookEventArgs e, Object sender)
        {
            this.emailCcList = e.AddressList;
            if (this.emailCcList != null)
            {
                foreach (string s in emailCcList)
                {
                    if (textBox_CC.Text == string.Empty)
                    {
                        textBox_CC.Text += s;
                    }
                    else
                    {
                        textBox_CC.Text += ";" + s;
                    }
                }
                emailCcList.Clear();
            }
            addressBook.insertAddEvent -= new AddressBook.InsertAddressEventHandler(UpdateCc);
            this.Refresh();
        }
		
        /// <summary>
        /// Appends to whatever the box already holds; it does not clear it first.
        /// </summary>
        public void PopulateToAddress(List<string> to)
        {
            if (to != null)
            {
                foreach (string t in to)
                {
                    if (textBox_TO.Text == string.Empty)
                    {
                        textBox_TO.Text += t;
                    }
                    else
                    {
                        textBox_TO.Text += ";" + t;
                    }
                }
            }
        }
        /// <summary>
        /// CC counterpart of PopulateToAddress; a null list is ignored.
        /// </summary>
        public void populateCcAddress(List<string>cc)
        {
            if (cc != null)
            {
                foreach (string c in cc)
                {
                    if (textBox_CC.Text == string.Empty)
                    {
                        textBox_CC.Text += c;
                    }
                    else
                    {
                        textBox_CC.Text += ";" + c;
                    }
                }
            }
        }
		
        /// <summary>
        /// Every validation failure returns before Close, so the user can correct the text. Any
        /// exception is logged with its message and stack trace, and the form stays open.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            try
            {
                List<string> toAddresses=null;
                List<string> ccAddresses=null;
                // Only the case where both boxes are empty is rejected; one empty box is allowed
                // and leaves its list null.
                if (textBox_TO.Text == string.Empty && textBox_CC.Text == string.Empty)
                {
                    MessageBox.Show("Enter valid to address");
                    return;
                }
                if (textBox_TO.Text != string.Empty)
                {
                    // Only one trailing separator or space is cut. Each entry is trimmed, so a space
                    // after a separator is no part of an address, and empty entries are removed below.
                    if (textBox_TO.Text.EndsWith(";") || textBox_TO.Text.EndsWith(",") || textBox_TO.Text.EndsWith(" "))
                    {
                        // Writing the shortened text back to the box fires TextChanged, which
                        // moves focus into the box.
                        textBox_TO.Text = textBox_TO.Text.Substring(0, textBox_TO.Text.Length - 1);
                    }
                    toAddresses = textBox_TO.Text.Split(';', ',').Select(to => to.Trim()).ToList<string>();
                }
                if (textBox_CC.Text != string.Empty)
                {
                    if (textBox_CC.Text.EndsWith(";") || textBox_CC.Text.EndsWith(",") || textBox_CC.Text.EndsWith(" "))
                    {
                        textBox_CC.Text = textBox_CC.Text.Substring(0, textBox_CC.Text.Length - 1);
                    }
                    ccAddresses = textBox_CC.Text.Split(';', ',').Select(cc => cc.Trim()).ToList<string>();
                }
                if (toAddresses != null)
                {
                    for (int i = 0; i < toAddresses.Count; i++)
                    {
                        // Step back after removing so the element shifted into slot i is checked
                        // too.
                        if (toAddresses[i] == string.Empty)
                        {
                            // Example: for ["a", "", "", "b"], removing index 1 shifts the second
                            // "" into slot 1. The decrement makes the loop check slot 1 again,
                            // leaving ["a", "b"].
                            toAddresses.RemoveAt(i);
                            i--;
                        }
                    }
                    // Validation stops at the first bad address, so no event is raised and the
                    // boxes keep their text.
                    foreach (string to in toAddresses)
                    {
                        if (IsValidEmailId(to) == false)
                        {
                            MessageBox.Show("Invalid to address: " + to);
                            return;
                        }
                    }
                }
                if (ccAddresses != null)
                {
                    for (int i = 0; i < ccAddresses.Count; i++)
                    {
                        if (ccAddresses[i] == string.Empty)
                        {
                            ccAddresses.RemoveAt(i);
                            i--;
                        }
                    }
                    foreach (string cc in ccAddresses)
                    {
                        if (IsValidEmailId(cc) == false)
                        {
                            MessageBox.Show("Invalid to address: " + cc);
                            return;
                        }
                    }
                }
                // Either list is null when its box was empty; at least one is non-null after the
                // check above.
                if (insertAddressHandler != null)
                {
                    // The arguments come before the sender, matching the delegate's parameter
                    // order.
                    insertAddressHandler(new EmailAddressEventArgs(toAddresses, ccAddresses), this);
                }
				
                // Clearing fires TextChanged, and its Focus call can enable the input panel
                // through GotFocus. Disabling the panel afterwards returns the form to its lower
                // position before it closes.
                textBox_CC.Text = String.Empty;
                textBox_TO.Text = string.Empty;
                inputPanel1.Enabled = false;
                this.Close();
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(errorMessage);
            }
            finally
            {
                // Restores the cursor even when an exception was logged.
                Cursor.Current = Cursors.Default;
            }
            
        }
        /// <summary>
        /// Structural check only. It rejects null or empty input, "..", ".@" and unquoted spaces.
        /// It then needs an '@' that is not first, and a last '.' that comes after the first '@'
        /// but is not the final character.
        /// </summary>
        private bool IsValidEmailId(string emailAd)
        {
            if (emailAd == null || emailAd.Length == 0)
            {
                return false;
            }
            if (emailAd.Contains("..") == true)
            {
                return false;
            }
            if (emailAd.Contains(".@") == true)
            {
                return false;
            }
            int quoteIndex = emailAd.IndexOf("\"");
            if (quoteIndex != -1)
            {//there is at least one quote;
                // Splitting on n quotes gives n+1 parts, so an even part count means an odd number
                // of quotes. Spaces are allowed only when the quotes are balanced.
                string [] quoteSplitAr = emailAd.Split(new Char [] { '\"' });
                if (quoteSplitAr.Length % 2 == 0)
                {
                    if (emailAd.Contains(" ") == true)
                    {
                        return false;
                    }
                }
            }
            else
            {//quote is not there; look for space;
                if (emailAd.Contains(" ") == true)
                {
                    return false;
                }
            }
            if (emailAd.IndexOf("@") > -1 && emailAd.LastIndexOf('.') > emailAd.IndexOf("@") && emailAd.IndexOf("@") > 0 && emailAd.LastIndexOf('.') < (emailAd.Length - 1))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Cancel clears both boxes and closes without raising insertAddEvent.
        /// </summary>
        private void button_cancel_Click(object sender, EventArgs e)
        {
            textBox_TO.Text = string.Empty;
            textBox_CC.Text = string.Empty;
            inputPanel1.Enabled = false;
            this.Close();
        }

        /// <summary>
        /// Clear All empties the boxes but keeps the form open.
        /// </summary>
        private void button_Clear_Click(object sender, EventArgs e)
        {
            textBox_TO.Text = string.Empty;
            textBox_CC.Text = string.Empty;
        }

        /// <summary>
        /// Shared by the TO and CC boxes. KeyPress fires before the key reaches the text, so the
        /// typed character is added to the fragment by hand. Backspace, '.' and Enter are left to
        /// the box with no completion.
        /// </summary>
        private void textBox_TO_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The list is fetched before the early returns, so even skipped keys reread it.
            emailList = mailer.GetAutoCompletionAddress();
            // Casting Keys.Back to char gives the backspace character, and '\r' is Enter.
            if (e.KeyChar == (char)Keys.Back || e.KeyChar == '.' || e.KeyChar == '\r')
            {
                return;
            }
            TextBox box = (TextBox)sender;
            // Completion applies only when nothing follows the selection; otherwise the key is
            // left to the box.
            if (box.SelectionStart + box.SelectionLength < box.Text.Length)
            {
                return;
            }
            // The fragment is the text before the selection; a selected completed tail is what
            // the key replaces.
            string typedText = box.Text.Substring(0, box.SelectionStart);
            string recipientMatched = null;
            int selectionIndex = box.SelectionStart;
            string enteredString = null;
            // The fragment begins after whichever separator, ';' or ',', appears later. When
            // neither is present both indexes are -1, and startIndex becomes 0.
            int lastIndexOfSemicolon = typedText.LastIndexOf(';');
            int lastIndexOfComma = typedText.LastIndexOf(',');
            int startIndex = 0;
            if (lastIndexOfSemicolon > lastIndexOfComma)
            {
                startIndex = lastIndexOfSemicolon + 1;
            }
            else
            {
                startIndex = lastIndexOfComma + 1;
            }
            if (startIndex == typedText.Length)
            {
                enteredString = "";
            }
            else
            {
                enteredString = typedText.Substring(startIndex);
            }

            enteredString += e.KeyChar;

            // The caret moves past the typed character, so the completed tail selected below is
            // overwritten by the next key.
            selectionIndex++;
            for (int i = 0; i < emailList.Count; i++)
            {
                // The first candidate in list order wins, compared case-insensitively under the
                // current culture.
                if (emailList[i].StartsWith(enteredString, StringComparison.CurrentCultureIgnoreCase))
                {
                    recipientMatched = emailList[i];
                    break;
                }
            }
            if (recipientMatched == null)
            {
                // With no match the key is not handled and the box inserts it normally.
                return;
            }
            else
            {
                if (startIndex != 0)
                {
                    box.Text = typedText.Remove(startIndex, enteredString.Length - 1) + recipientMatched;
                }
                else
                {
                    // With no separator the whole text is the fragment, so it is replaced by the
                    // match.
                    box.Text = recipientMatched;
                }
                box.SelectionStart = selectionIndex;
                box.SelectionLength = box.Text.Length - box.SelectionStart;
                // The typed character is already part of the match, so the box must not insert it
                // again.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles TextChanged for the TO box only.
        /// </summary>
        private void textBox_TO_TextChanged(object sender, EventArgs e)
        {
            // Keeps focus in the box after text is set from the address book or by completion.
            textBox_TO.Focus();
        }

        /// <summary>
        /// Handles TextChanged for the CC box, mirroring the TO handler.
        /// </summary>
        private void textBox_CC_TextChanged(object sender, EventArgs e)
        {
            textBox_CC.Focus();
        }

        private void Address_PopUp_Load(object sender, EventArgs e)
        {
            // Focusing OK keeps the input panel, which is enabled on text-box focus, hidden at
            // open.
            button_OK.Focus();
        }

        /// <summary>
        /// Both boxes share this handler, so focusing either one raises the soft keyboard.
        /// </summary>
        private void textBox_GotFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = true;
        }

        /// <summary>
        /// Fires on every change of inputPanel1.Enabled, whether triggered by focus, the
        /// address-book links, OK or Cancel.
        /// </summary>
        private void inputPanel1_EnabledChanged(object sender, EventArgs e)
        {
            if (inputPanel1.Enabled)
            {
                // Raise the form while the soft keyboard is up. 50 matches the starting Location
                // set in InitializeComponent.
                this.Location = new Point(20, 5);
            }
            else
            {
                this.Location = new Point(20, 50);
            }
        }

       

        /// <summary>
        /// Disposing components also releases the input panels created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the layout. Both text boxes share the same KeyPress and GotFocus handlers, and
        /// only inputPanel1 has an EnabledChanged handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel_to = new System.Windows.Forms.Panel();
            this.button_Clear = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.textBox_CC = new System.Windows.Forms.TextBox();
            this.label_CC = new System.Windows.Forms.Label();
            this.label_TO = new System.Windows.Forms.Label();
            this.textBox_TO = new System.Windows.Forms.TextBox();
            this.link_AddressBookCC = new System.Windows.Forms.LinkLabel();
            this.link_AddressBook_TO = new System.Windows.Forms.LinkLabel();
            this.Caption = new System.Windows.Forms.Label();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.inputPanel2 = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.inputPanel3 = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.panel_to.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_to
            // 
            this.panel_to.BackColor = System.Drawing.Color.LightBlue;
            this.panel_to.Controls.Add(this.button_Clear);
            this.panel_to.Controls.Add(this.button_cancel);
            this.panel_to.Controls.Add(this.button_OK);
            this.panel_to.Controls.Add(this.textBox_CC);
            this.panel_to.Controls.Add(this.label_CC);
            this.panel_to.Controls.Add(this.label_TO);
            this.panel_to.Controls.Add(this.textBox_TO);
            this.panel_to.Controls.Add(this.link_AddressBookCC);
            this.panel_to.Controls.Add(this.link_AddressBook_TO);
            this.panel_to.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_to.Location = new System.Drawing.Point(0, 0);
            this.panel_to.Name = "panel_to";
            this.panel_to.Size = new System.Drawing.Size(200, 220);
            // 
            // button_Clear
            // 
            this.button_Clear.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.button_Clear.Location = new System.Drawing.Point(76, 193);
            this.button_Clear.Name = "button_Clear";
            this.button_Clear.Size = new System.Drawing.Size(48, 17);
            this.button_Clear.TabIndex = 12;
            this.button_Clear.Text = "Clear All";
            this.button_Clear.Click += new System.EventHandler(this.button_Clear_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.button_cancel.Location = new System.Drawing.Point(140, 193);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(48, 17);
            this.button_cancel.TabIndex = 9;
            this.button_cancel.Text = "Cancel";
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // button_OK
            // 
            this.button_OK.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.button_OK.Location = new System.Drawing.Point(8, 193);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(48, 17);
            this.button_OK.TabIndex = 6;
            this.button_OK.Text = "OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // textBox_CC
            // 
            this.textBox_CC.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox_CC.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.textBox_CC.Location = new System.Drawing.Point(8, 125);
            this.textBox_CC.Multiline = true;
            this.textBox_CC.Name = "textBox_CC";
            this.textBox_CC.Size = new System.Drawing.Size(180, 62);
            this.textBox_CC.TabIndex = 5;
            this.textBox_CC.TextChanged += new System.EventHandler(this.textBox_CC_TextChanged);
            this.textBox_CC.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            this.textBox_CC.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_TO_KeyPress);
            // 
            // label_CC
            // 
            this.label_CC.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label_CC.Location = new System.Drawing.Point(4, 106);
            this.label_CC.Name = "label_CC";
            this.label_CC.Size = new System.Drawing.Size(33, 15);
            this.label_CC.Text = "CC :";
            // 
            // label_TO
            // 
            this.label_TO.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label_TO.Location = new System.Drawing.Point(3, 20);
            this.label_TO.Name = "label_TO";
            this.label_TO.Size = new System.Drawing.Size(34, 16);
            this.label_TO.Text = "TO :";
            // 
            // textBox_TO
            // 
            this.textBox_TO.BackColor = System.Drawing.Color.White;
            this.textBox_TO.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox_TO.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.textBox_TO.Location = new System.Drawing.Point(8, 38);
            this.textBox_TO.Multiline = true;
            this.textBox_TO.Name = "textBox_TO";
            this.textBox_TO.Size = new System.Drawing.Size(180, 62);
            this.textBox_TO.TabIndex = 2;
            this.textBox_TO.TextChanged += new System.EventHandler(this.textBox_TO_TextChanged);
            this.textBox_TO.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            this.textBox_TO.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_TO_KeyPress);
            // 
            // link_AddressBookCC
            // 
            this.link_AddressBookCC.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
            this.link_AddressBookCC.Location = new System.Drawing.Point(118, 106);
            this.link_AddressBookCC.Name = "link_AddressBookCC";
            this.link_AddressBookCC.Size = new System.Drawing.Size(73, 15);
            this.link_AddressBookCC.TabIndex = 1;
            this.link_AddressBookCC.Text = "Address Book";
            this.link_AddressBookCC.Click += new System.EventHandler(this.link_AddressBookCC_Click);
            // 
            // link_AddressBook_TO
            // 
            this.link_AddressBook_TO.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
            this.link_AddressBook_TO.Location = new System.Drawing.Point(118, 20);
            this.link_AddressBook_TO.Name = "link_AddressBook_TO";
            this.link_AddressBook_TO.Size = new System.Drawing.Size(73, 16);
            this.link_AddressBook_TO.TabIndex = 0;
            this.link_AddressBook_TO.Text = "Address Book";
            this.link_AddressBook_TO.Click += new System.EventHandler(this.link_AddressBook_TO_Click);
            // 
            // Caption
            // 
            this.Caption.Dock = System.Windows.Forms.DockStyle.Top;
            this.Caption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular);
            this.Caption.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.Caption.Location = new System.Drawing.Point(0, 0);
            this.Caption.Name = "Caption";
            this.Caption.Size = new System.Drawing.Size(200, 18);
            this.Caption.Text = "Email Address";
            // 
            // inputPanel1
            // 
            this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);
            // 
            // Address_PopUp
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.ClientSize = new System.Drawing.Size(200, 220);
            this.Controls.Add(this.Caption);
            this.Controls.Add(this.panel_to);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(20, 50);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "Address_PopUp";
            this.Text = "Email Address";
            this.Load += new System.EventHandler(this.Address_PopUp_Load);
            this.panel_to.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
