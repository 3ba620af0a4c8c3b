using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Message_Transport;

namespace LorvoTix
{
    /// <summary>
    /// Address book form that lists stored contacts with an email address. Checked addresses go to
    /// subscribers of insertAddEvent, and checked contacts can be removed from the store. Its
    /// constructor throws if the contacts cannot be read.
    /// </summary>
    public class AddressBook : Form
    {
        /// <summary>
        /// Declaration of a event handler for inserting an email address
        /// </summary>
        /// <param name="args"> contains data about the new email address transaction</param>
        /// <param name="sender">represents the object that raised the event</param>
        public delegate void InsertAddressEventHandler(AddressBookEventArgs args, Object sender);
        
        public event InsertAddressEventHandler insertAddEvent;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Button Insert;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.MenuItem removeMenu;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.CheckBox selectBox;
        private System.Windows.Forms.MenuItem newMenu;

        private List<OIBContact> contactList;

       
        internal OIBContact newContact;

        /// <summary>
        /// Shared Emailer instance that every action on this form goes through.
        /// </summary>
        private Emailer mailer = Emailer.EmailerInstance;

        private List<String> emailList = new List<string>();

        public AddressBook()
        {
            InitializeComponent();
            
            InitializeListView(); //initialize listView

        }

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

        /// <summary>
        /// Builds the menu, buttons, select all box and contact list of the form
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.removeMenu = new System.Windows.Forms.MenuItem();
            this.newMenu = new System.Windows.Forms.MenuItem();
            this.Insert = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.selectBox = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.removeMenu);
            this.mainMenu1.MenuItems.Add(this.newMenu);
            // 
            // removeMenu
            // 
            this.removeMenu.Text = "Remove";
            this.removeMenu.Click += new System.EventHandler(this.removeMenu_Click);
            // 
            // newMenu
            // 
            this.newMenu.Text = "New Contact";
            this.newMenu.Click += new System.EventHandler(this.newMenu_Click);
            // 
            // Insert
            // 
            this.Insert.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.Insert.Location = new System.Drawing.Point(4, 39);
            this.Insert.Name = "Insert";
            this.Insert.Size = new System.Drawing.Size(94, 20);
            this.Insert.TabIndex = 1;
            this.Insert.Text = "Insert Contact";
            this.Insert.Click += new System.EventHandler(this.Insert_Click);
            // 
            // Cancel
            // 
            this.Cancel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.Cancel.Location = new System.Drawing.Point(143, 39);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(94, 20);
            this.Cancel.TabIndex = 2;
            this.Cancel.Text = "Cancel";
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // listView1
            // 
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.Add(this.columnHeader1);
            this.listView1.Columns.Add(this.columnHeader2);
            this.listView1.Columns.Add(this.columnHeader3);
            this.listView1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new System.Drawing.Point(4, 77);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(237, 188);
            this.listView1.TabIndex = 3;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView1_ItemCheck);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "First Name";
            this.columnHeader1.Width = 77;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Last Name";
            this.columnHeader2.Width = 79;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Email";
            this.columnHeader3.Width = 150;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.selectBox);
            this.panel1.Controls.Add(this.listView1);
            this.panel1.Controls.Add(this.Insert);
            this.panel1.Controls.Add(this.Cancel);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 268);
            // 
            // selectBox
            // 
            this.selectBox.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.selectBox.Location = new System.Drawing.Point(4, 13);
            this.selectBox.Name = "selectBox";
            this.selectBox.Size = new System.Drawing.Size(100, 20);
            this.selectBox.TabIndex = 21;
            this.selectBox.Text = "Select all";
            this.selectBox.CheckStateChanged += new System.EventHandler(this.selectBox_CheckStateChanged);
            // 
            // AddressBook
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "AddressBook";
            this.Text = "AddressBook";
            this.TopMost = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AddressBook_Closing);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Retrieves the contacts and their email addresses and stores them in the listview 
        /// </summary>
        private void InitializeListView()
        {
            try
            {
                //initializing list view control 
                mailer.GetConnection();

                //Stores a list of contact objects in to a list
                contactList = mailer.GetAllContacts();

                //foream item in contact list that isn't blank adds a item to the list view
                ListViewItem itemAdd;

                foreach (OIBContact item in contactList)
                {
                    // Contacts whose email is empty are not listed and get no entry in emailList.
                    if (item.Email != string.Empty)
                    {
                        itemAdd = new ListViewItem(item.FirstName);
                        itemAdd.SubItems.Add(item.LastName);
                        itemAdd.SubItems.Add(item.Email);

                        this.listView1.Items.Add(itemAdd);

                        this.emailList.Add(item.Email);
                    }
                }

                this.listView1.Update();
                InitializeMenu();
            }
            catch (Exception ex)
            {
                // Releases the connection before the error leaves the constructor.
                mailer.CleanupConnection();
                 throw new Exception("AddressBook: Cannot retreive contacts " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the same list instance this form appends to, not a copy.
        /// </summary>
        internal List<string> GetEmailList()
        {
            return emailList;
        }

        /// <summary>
        /// When clicked retrieves the action on the listview and inserts the email address
        /// of the selected contacts
        /// </summary>
        private void Insert_Click(object sender, EventArgs e)
        {
            try
            {
                //activates hour glass icon or please wait cursor while the address book is being inserted
                Cursor.Current = Cursors.WaitCursor;

                // Disabled while the click is handled. It is enabled again on both the empty
                // return and the success path.
                this.Insert.Enabled = false;
                //retrieves the list of all the contacts
                ListView.ListViewItemCollection list = listView1.Items;

                List<string> insertList = new List<string>();
                //finds the email address of each contact that was selected
                foreach (ListViewItem item in list)
                {
                    if (item.Checked)
                    {
                        insertList.Add(item.SubItems[2].Text);
                        // Rows are unchecked as their addresses are collected.
                        item.Checked = false;
                    }
                }

                //tells the user to select a contact 
                if (insertList.Count == 0)
                {
                    MessageBox.Show("Please check the contacts to add ");
                    this.Insert.Enabled = true;
                    return;
                }

                // Raised only when at least one address was checked; the null test covers a form
                // with no subscribers.
                if (insertAddEvent != null)
                {
                    insertAddEvent(new AddressBookEventArgs(insertList), this);
                }

                if (selectBox.Checked)
                {
                    selectBox.Checked = false;
                }

                this.Insert.Enabled = true;
                MessageBox.Show("Your contacts have been added sucessfully");
                this.Close();
            }
            catch(Exception ex)
            {
                this.Close();
                throw new Exception("AddressBook: Cannot insert new address " + ex.Message);
            }
            finally
            {
                //returns cursor back to normal 
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// closes address book 
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            mailer.CleanupConnection();
            this.Close();
        }

        private void removeMenu_Click(object sender, EventArgs e)
        {
            try
            {
                removeMenu.Enabled = false;
                ListView.ListViewItemCollection list = this.listView1.Items;

                List<ListViewItem> itemToDelete = new List<ListViewItem>();
                OIBContact oibContact;
                foreach (ListViewItem item in list)
                {
                    if (item.Checked)
                    {
                        //builds the contact object from the list view item
                        oibContact = new OIBContact(item.SubItems[0].Text,
                            item.SubItems[1].Text,item.SubItems[2].Text);

                        // Each contact is deleted from the store as it is found. Rows leave the
                        // view only after the loop, so a failure part way closes the form with
                        // earlier deletions already made.
                        mailer.RemoveContact(ref oibContact); //deletes the stored contact
                        this.emailList.Remove(oibContact.Email);

                        itemToDelete.Add(item);//marks the list view item for removal

                    }
                }

                // Nothing was checked, so the Remove and Insert controls disabled for this action
                // are enabled again.
                if (itemToDelete.Count == 0)
                {
                    MessageBox.Show("Please check the contacts to remove ");
                    this.Insert.Enabled = true;
                    this.removeMenu.Enabled = true;
                    return;
                }

                //removes the listview item from the list view 
                listView1.BeginUpdate();

                foreach (ListViewItem item in itemToDelete)
                {
                    this.listView1.Items.Remove(item);
                }

                listView1.EndUpdate();

                if (selectBox.Checked)
                {
                    selectBox.Checked = false;
                }


                // Re-evaluates the controls; removing the last row disables Remove, Insert and
                // "Select all".
                InitializeMenu();
            }
            catch(Exception ex)
            {
                mailer.CleanupConnection();
                this.Close();
                throw new Exception("AddressBook: Cannot remove contacts " + ex.Message);
            }
        }

             /// <summary>
        /// Initialize the select all option and the items in the menu 
        /// </summary>
        private void InitializeMenu()
        {
            //if the items are empty disable select all and clear the items in the elements in the menu
            if (listView1.Items.Count == 0)
            {
                removeMenu.Enabled = false;
                Insert.Enabled = false;
                selectBox.Enabled = false;
                return;
            }

            //else enables check box and menu items
            selectBox.Enabled = true;
            removeMenu.Enabled = true;
            Insert.Enabled = true;
        }

        /// <summary>
        /// Selects or unselects that contacts so that the address 
        /// can be inserted into the message
        /// </summary>
        /// <param name="sender">Represents the object that raised the event</param>
        /// <param name="e">The type of event that occurred</param>
        private void selectBox_CheckStateChanged(object sender, EventArgs e)
        {
            // Detached so the bulk check changes below do not run the per-item handler for every
            // row. It is reattached once all rows are set.
            listView1.ItemCheck -= listView1_ItemCheck;

            if (selectBox.Checked)
            {
                foreach (ListViewItem item in listView1.Items)
                {
                    item.Checked = true;
                }
            }
            else
            {
                foreach (ListViewItem item in listView1.Items)
                {
                    item.Checked = false;
                }
            }

            listView1.Update();

            listView1.ItemCheck += listView1_ItemCheck;

        }

        /// <summary>
        /// Event handler for when the item has been changed
        /// </summary>
        /// <param name="sender">Represents the object that raised the event</param>
        /// <param name="e">The type of event that occurred</param>
        private void listView1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.NewValue == CheckState.Unchecked)
            {
                if (this.selectBox.Checked)
                {
                    // Detached while clearing "Select all"; otherwise selectBox_CheckStateChanged
                    // would run and uncheck every other row along with this one.
                    this.selectBox.CheckStateChanged -= this.selectBox_CheckStateChanged;

                    this.selectBox.Checked = false;

                    this.selectBox.CheckStateChanged += this.selectBox_CheckStateChanged;
                }

            }

        }


        /// <summary>
        /// Also runs after Cancel and the error paths that call Close, so CleanupConnection can be
        /// called twice.
        /// </summary>
        private void AddressBook_Closing(object sender, CancelEventArgs e)
        {
            this.mailer.CleanupConnection();
        }

        private void newMenu_Click(object sender, EventArgs e)
        {
            AddContact newAddress = new AddContact();

            //connects this form with the new contact window
            newAddress.Owner = this;
            try
            {
                newAddress.ShowDialog();

                // newContact must be non-null here and in the finally block. A null FirstName after
                // the dialog closes means no contact was entered.
                if (newContact.FirstName != null)
                {
                    string firstName = this.newContact.FirstName;
                        string lastName = this.newContact.LastName;
                        string email = this.newContact.Email;

                        ListViewItem item = new ListViewItem(firstName);
                        item.SubItems.Add(lastName);
                        item.SubItems.Add(email);

                        this.emailList.Add(email);

                        foreach (ListViewItem insertBefore in listView1.Items)
                        {

                            // Inserts before the first row whose first name is equal to or sorts
                            // after the new one, or is empty. Example: with rows "Ann" and "Carl",
                            // "Bob" goes in at index 1. The order of emailList is not affected.
                            if (insertBefore.Text.CompareTo(firstName) == 0 || insertBefore.Text == string.Empty
                                || insertBefore.Text.CompareTo(firstName) > 0)
                            {
                                listView1.Items.Insert(insertBefore.Index, item);
                                break;
                            }
                        }

                        // Still absent only when no row qualified in the loop above, so the new
                        // row goes last.
                        if (!listView1.Items.Contains(item))
                        {
                            listView1.Items.Add(item);
                        }

                        // The row is shown before the store call. If AddContact throws, the catch
                        // closes the form.
                        mailer.AddContact(ref newContact);

                        listView1.Update();
                        InitializeMenu();
                        //sets scroll bar to the bottom
                        this.AutoScrollPosition = new Point(0, 74);
                    
                }
            }
            catch
            {
                this.mailer.CleanupConnection();
                this.Close();
                throw;
            }
            finally
            {
                // Reset so the next dialog starts from a null FirstName and an earlier entry is
                // not added again.
                this.newContact.FirstName = null;
                this.newContact.LastName = null;
                this.newContact.Email = null;

                // A form shown with ShowDialog is hidden, not disposed, when it closes.
                if (!newAddress.IsDisposed)
                {
                    newAddress.Dispose();
                }
            }
        }
    }
}
