/*
 * Exercises the recipient pop-up, the address book and the send path against a contacts file that
 * the constructor rewrites before each test. Tests in the "Program" collection share the Emailer
 * singleton, so its connection is closed both before the file is rewritten and again in Dispose.
 * The pop-up tests call private key and click handlers by reflection and capture the
 * insertAddEvent payload. The address book tests check both the on-screen list and what a
 * reconnected session reads back. The last tests zip attachments, send through the main window,
 * and inspect the written outbox file and the sent flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Data_Collector;
using ICSharpCode.SharpZipLib.Zip;
using Message_Transport;
using Xunit;

namespace LorvoTix.Tests
{
    /// <summary>
    /// Recipients, the address book over the Outlook stand-in's contacts, and sending what was
    /// collected from the main window.
    /// </summary>
    [Collection("Program")]
    public class EmailTests : IDisposable
    {
        /// <summary>
        /// Rewritten by every test's constructor, so each test starts from the same three contacts.
        /// </summary>
        private readonly string contactsFile = ProgramFolder.Combine("Contacts.xml");

        public EmailTests()
        {
            // The singleton outlives each test, so its connection is closed before the contacts
            // file under it is replaced.
            Emailer.EmailerInstance.CleanupConnection();
            // The third contact has an empty address. The address book lists only Ann and Carl,
            // yet StoredContacts returns all three first names, as the later asserts for 2 items
            // and 3 names show.
            File.WriteAllText(contactsFile, "<Contacts>" +
                "<Contact FirstName=\"Carl\" LastName=\"Gauss\" Email1Address=\"carl@example.com\" />" +
                "<Contact FirstName=\"Ann\" LastName=\"Lee\" Email1Address=\"ann@example.com\" />" +
                "<Contact FirstName=\"Nobody\" LastName=\"Blank\" Email1Address=\"\" />" +
                "</Contacts>");
        }

        public void Dispose()
        {
            Emailer.EmailerInstance.CleanupConnection();
        }

        /// <summary>
        /// The contacts as a new session reads them, as after a restart.
        /// </summary>
        private static string[] StoredContacts()
        {
            // Closing and reopening the connection makes the list come from what was stored, not
            // from the current session's copy.
            Emailer.EmailerInstance.CleanupConnection();
            Emailer.EmailerInstance.GetConnection();
            return Emailer.EmailerInstance.GetAllContacts().Select(c => c.FirstName).ToArray();
        }

        /// <summary>
        /// Returns null when OK raised no insertAddEvent, which is how a refused entry shows.
        /// Otherwise it returns the To list and then the CC list.
        /// </summary>
        private static List<string>[] PressOk(Address_PopUp popUp)
        {
            List<string>[] lists = null;
            // Only the handler assigns lists, so it stays null if the pop-up refuses the input.
            popUp.insertAddEvent += delegate(EmailAddressEventArgs args, object sender) { lists = new[] { args.ToList, args.CcList }; };
            Ui.Click(popUp, "button_OK");
            return lists;
        }

        /// <summary>
        /// Keys typed into a recipient box: the pop-up's completion first, then the box itself,
        /// which puts a key the completion left unhandled in place of the selection.
        /// </summary>
        private static void Type(Address_PopUp popUp, TextBox box, string keys)
        {
            foreach (char key in keys)
            {
                KeyPressEventArgs args = new KeyPressEventArgs(key);
                // The box is passed as the sender, so the one private handler works on whichever
                // text box the caller hands in.
                typeof(Address_PopUp).GetMethod("textBox_TO_KeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(popUp, new object[] { box, args });
                // A key the handler did not handle replaces the current selection, as a text box's
                // own key processing would, so the completion's selected tail is overwritten.
                if (!args.Handled)
                {
                    box.SelectedText = key.ToString();
                }
            }
        }

        [Fact]
        public void PopUpHandsOnTheTypedRecipientsAndRefusesBadOnes()
        {
            using (Address_PopUp popUp = new Address_PopUp())
            using (MessageBoxes boxes = new MessageBoxes())
            {
                Ui.Show(popUp);
                TextBox to = Ui.Field<TextBox>(popUp, "textBox_TO");
                TextBox cc = Ui.Field<TextBox>(popUp, "textBox_CC");

                // An empty To box is refused first; its message is the first entry in boxes.Texts.
                Assert.Null(PressOk(popUp));
                to.Text = "ann@example.com;bad..address@example.com";
                // The valid first address does not save the list: the malformed second one still
                // refuses it and names the address in the message.
                Assert.Null(PressOk(popUp));
                Assert.Equal(new[] { "Enter valid to address", "Invalid to address: bad..address@example.com" }, boxes.Texts);

                Ui.Click(popUp, "button_Clear");
                Assert.Equal("", to.Text + cc.Text);
                // Each key keeps the suggestion, the typed part before the selected tail.
                Type(popUp, to, "ca");
                // After "c" and then "a", the box holds the completed address. The selection
                // starts at 2, the length typed so far, so the next key replaces the suggested
                // tail.
                Assert.Equal("carl@example.com", to.Text);
                Assert.Equal(2, to.SelectionStart);
                // A key typed before an address is only typed in.
                to.Text = "ann@example.com;";
                to.Select(0, 0);
                Type(popUp, to, "c");
                // With the caret at 0 nothing is completed, and the key is inserted ahead of the
                // existing text.
                Assert.Equal("cann@example.com;", to.Text);
                to.Text = "ann@example.com;";
                to.SelectionStart = to.Text.Length;
                Type(popUp, to, "ca");
                Assert.Equal("ann@example.com;carl@example.com", to.Text);
                // 16 existing characters plus the 2 typed give 18, where the suggested tail
                // begins.
                Assert.Equal(18, to.SelectionStart);
                // Mixed ';' and ',' separators, a space and a trailing separator are used; the CC
                // list below still comes out as exactly two addresses.
                cc.Text = "ann@example.com; carl@example.com, ";

                List<string>[] lists = PressOk(popUp);
                Assert.Equal(new[] { "ann@example.com", "carl@example.com" }, lists[0]);
                Assert.Equal(new[] { "ann@example.com", "carl@example.com" }, lists[1]);
                // An accepted OK also hides the pop-up.
                Assert.False(popUp.Visible);
            }
        }

        [Fact]
        public void CancelClosesThePopUpWithoutRecipients()
        {
            using (Address_PopUp popUp = new Address_PopUp())
            {
                Ui.Show(popUp);
                bool raised = false;
                popUp.insertAddEvent += delegate { raised = true; };
                Ui.Field<TextBox>(popUp, "textBox_TO").Text = "ann@example.com";

                // Cancel hides the pop-up without raising insertAddEvent, although the To box
                // holds a valid address.
                Ui.Click(popUp, "button_cancel");

                Assert.False(raised);
                Assert.False(popUp.Visible);
            }
        }

        [Fact]
        public void AddressBookInsertsTheCheckedContactsIntoTheCcBox()
        {
            using (Address_PopUp popUp = new Address_PopUp())
            using (MessageBoxes boxes = new MessageBoxes())
            {
                Ui.Show(popUp);
                string[] listed = null;
                // The callback runs when an AddressBook is shown as a dialog while the returned
                // object is undisposed, so only the link click below is covered.
                using (Ui.OnDialog<AddressBook>(book =>
                {
                    ListView list = Ui.Field<ListView>(book, "listView1");
                    listed = list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    // A tap sets the check state, which raises CheckStateChanged under Mono.
                    Ui.Field<CheckBox>(book, "selectBox").CheckState = CheckState.Checked;
                    Ui.Click(book, "Insert");
                }))
                {
                    // The CC link's private handler is invoked directly, with a null sender and
                    // empty arguments.
                    typeof(Address_PopUp).GetMethod("link_AddressBookCC_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(popUp, new object[] { null, EventArgs.Empty });
                }

                // The contact with an empty address is not listed, and the two that are appear in
                // first-name order.
                Assert.Equal(new[] { "Ann", "Carl" }, listed);
                // Checked contacts are joined with ';' and no spaces into the CC box only; the To
                // box stays empty.
                Assert.Equal("ann@example.com;carl@example.com", Ui.Field<TextBox>(popUp, "textBox_CC").Text);
                Assert.Equal("", Ui.Field<TextBox>(popUp, "textBox_TO").Text);
            }
        }

        [Fact]
        public void AddressBookRemovesAndAddsContactsThatStaySo()
        {
            // Opened once before in this run.
            new AddressBook().Dispose();
            using (AddressBook book = new AddressBook())
            using (new MessageBoxes())
            {
                Ui.Show(book);
                ListView list = Ui.Field<ListView>(book, "listView1");
                // Item 0 is Ann, as the list is in first-name order.
                list.Items[0].Checked = true;
                Ui.Click(book, "removeMenu");
                // Only the checked contact is removed.
                Assert.Equal(new[] { "Carl" }, list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
                // Completion no longer offers the removed address.
                Assert.DoesNotContain("ann@example.com", Emailer.EmailerInstance.GetAutoCompletionAddress());

                using (Ui.OnDialog<AddContact>(dialog =>
                {
                    Ui.Field<TextBox>(dialog, "txtFirstName").Text = "Bea";
                    Ui.Field<TextBox>(dialog, "txtLastName").Text = "Ray";
                    Ui.Field<TextBox>(dialog, "txtEmail").Text = "bea@example.com";
                    Ui.Click(dialog, "OK");
                }))
                {
                    Ui.Click(book, "newMenu");
                }
                // The new contact takes its sorted place ahead of Carl.
                Assert.Equal(new[] { "Bea", "Carl" }, list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
            }

            // A reconnected session sees the removal and the addition, and still holds the contact
            // without an address that was never listed.
            Assert.Equal(new[] { "Bea", "Carl", "Nobody" }, StoredContacts());
        }

        [Fact]
        public void CancelledNewContactAddsNothing()
        {
            using (AddressBook book = new AddressBook())
            {
                Ui.Show(book);
                using (Ui.OnDialog<AddContact>(dialog => Ui.Click(dialog, "Cancel")))
                {
                    Ui.Click(book, "newMenu");
                }

                // Cancel leaves the two listed contacts unchanged.
                Assert.Equal(2, Ui.Field<ListView>(book, "listView1").Items.Count);
            }
            // The store still holds all three contacts.
            Assert.Equal(3, StoredContacts().Length);
        }

        [Fact]
        public void ZipHoldsTheExistingFilesByName()
        {
            string first = ProgramFolder.Combine("zip-one.txt");
            File.WriteAllText(first, "one");

            // One of the two paths names a file that does not exist.
            string zip = Emailer.EmailerInstance.ZipAttachments(new List<string> { first, ProgramFolder.Combine("zip-missing.txt") });

            using (ZipFile archive = new ZipFile(zip))
            {
                // Only the existing file is archived, and its entry is its bare file name without
                // the folder.
                Assert.Equal(new[] { "zip-one.txt" }, archive.Cast<ZipEntry>().Select(e => e.Name).ToArray());
            }
        }

        [Fact]
        public void SendingThroughAnUnknownAccountFails()
        {
            Emailer mailer = Emailer.EmailerInstance;
            mailer.GetConnection();
            EmailInformation info = new EmailInformation("body", "subject", new List<string>(), false);
            info.To = new List<string> { "ann@example.com" };
            info.AccountName = "Hotmail";
            // The transport info must be set before SendMessage, which reads the account name from
            // it.
            mailer.InitializeTransportInfo(info);

            // xUnit's Throws<T> matches the exact type, so a subclass of Exception would fail this
            // test.
            Exception e = Assert.Throws<Exception>(() => mailer.SendMessage());
            Assert.StartsWith("Emailer: Cannot send message", e.Message);
        }

        [Fact]
        public void SendMailsTheUnsentDataAndFlagsIt()
        {
            // An email preference is stored and made current so that the main window's Send uses
            // its subject, note and BCC.
            Preference_Handler.EmailPreference preference = new Preference_Handler.EmailPreference("Office");
            preference.Subject = "Collected today";
            preference.Note = "See the archive.";
            preference.OutlookAccountName = "ActiveSync";
            preference.BCCAddressList.Add("archive@example.com");
            Preference_Handler.PreferenceHandler.Instance.UpdateTransportPreference(preference);
            Preference_Handler.PreferenceHandler.Instance.SetCurrentEmailPreference("Office");
            // The outbox is emptied so that Single() below finds just this send's file.
            if (Directory.Exists(ProgramFolder.Combine("Outbox")))
            {
                Directory.Delete(ProgramFolder.Combine("Outbox"), true);
            }
            ImageDataHandler.Instance.PurgeStorage();
            // Leaves the barcode file with only its header line.
            File.WriteAllText(ProgramFolder.Combine("Data", "barcodes.csv"), "Description, Date, Time, Barcode\n");
            SignatureHandler signatures = new SignatureHandler();
            signatures.PurgeStorage();
            string signature = ProgramFolder.Combine("Data", "signed.bmp");
            File.WriteAllText(signature, "BM");
            // One unsent signature record with a matching bitmap file, so the first send attaches
            // it.
            signatures.InsertData(new SignatureData(signature + ".txt", signature, DateTime.Now, "Ann Lee"));

            using (LorvoTix_View view = new LorvoTix_View())
            using (MessageBoxes boxes = new MessageBoxes())
            {
                Ui.Show(view);
                string image = Capture(view);
                // The first zip holds the barcode file, the signature and the captured picture.
                Assert.Equal(new[] { "barcodes.csv", "signed.bmp", Path.GetFileName(image) }, Send(view, "ann@example.com"));
                Assert.Equal("The collected data has been sent.", boxes.Texts.Last());

                string eml = File.ReadAllText(Directory.GetFiles(ProgramFolder.Combine("Outbox")).Single());
                Assert.Contains("To: ann@example.com", eml);
                Assert.Contains("Subject: Collected today", eml);
                Assert.Contains("See the archive.", eml);
                // After a successful send, every image record and the signature record are flagged
                // sent.
                Assert.True(ImageDataHandler.Instance.RetrieveAllData().All(d => d.IsSent));
                Assert.True(signatures.RetrieveAllData().Single().IsSent);

                string second = Capture(view);
                // The second zip drops the signature and the first picture, both already flagged
                // sent, and adds only the new capture next to the barcode file.
                Assert.Equal(new[] { "barcodes.csv", Path.GetFileName(second) }, Send(view, "ann@example.com"));
                view.Close();
            }
            // Closing the main window released the scanner with its handler; the next read builds
            // a fresh one.
            cBarcodeDataHandler.Instance = null;
            // Restores the default so other tests do not send with this preference.
            Preference_Handler.PreferenceHandler.Instance.SetCurrentEmailPreference("DefaultEmailPreference");
        }

        private static string Capture(LorvoTix_View view)
        {
            Ui.Click(view, "btnImage");
            // The newest record by creation time is the one this click made.
            return ImageDataHandler.Instance.RetrieveAllData().Cast<ImageData>().OrderBy(d => d.GetCreationTime()).Last().GetPath();
        }

        /// <summary>
        /// Sends through the main window's Send button and returns the names in the attached zip.
        /// </summary>
        private static string[] Send(LorvoTix_View view, string to)
        {
            using (Ui.OnDialog<Address_PopUp>(popUp =>
            {
                Ui.Field<TextBox>(popUp, "textBox_TO").Text = to;
                Ui.Click(popUp, "button_OK");
            }))
            {
                Ui.Click(view, "btnSend");
            }
            // Several sends may leave zips in Temp, so the one written last is taken.
            string zip = Directory.GetFiles(ProgramFolder.Combine("Temp"), "*.zip").OrderBy(File.GetLastWriteTime).Last();
            using (ZipFile archive = new ZipFile(zip))
            {
                return archive.Cast<ZipEntry>().Select(e => e.Name).ToArray();
            }
        }
    }
}
