/*
 * Keeps one shared Pocket Outlook session for sending email and managing contacts. GetConnection
 * opens the session and loads the contacts sorted by first name. InitializeTransportInfo then
 * builds the outgoing message and picks the account, and SendMessage sends it, synchronizes that
 * account and raises messageSentEvent. The contact methods keep the Outlook collection, a list of
 * OIBContact values and a list of auto-completion addresses in step. ZipAttachments writes
 * archives into a Temp folder beside the assembly, and CleanupConnection disposes the session and
 * deletes that folder.
 */
using System;
using System.Collections.Generic;
using Microsoft.WindowsMobile.PocketOutlook;
using System.Collections;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using Error_Reporting;
using Message_Transport;

namespace Message_Transport
{
    public enum ConnectionStatus
    {
        SUCCESS = 0,
        NO_ACCOUNT = 1,
        UNKNOWN = 2,
    }

    /// <summary>
    /// Emailer's version needs GetConnection before SendMessage, because sending goes through the
    /// session GetConnection opens; CleanupConnection closes that session again.
    /// </summary>
    public interface ITransportHandler
    {
        void CleanupConnection();
        ConnectionStatus GetConnection();
        void SendMessage();
    }

    public delegate void MessageSentEventHandler(object sender, EmailSentEventArgs args);

    public class Emailer : ITransportHandler
    {
        // singleton class
        private static Emailer emailer = new Emailer();

        // the outlook session
        private OutlookSession session;

        /// <summary>
        /// Resolved once from the executing assembly's code base, so the Temp folder sits next to
        /// the binary. ZipAttachments creates it and CleanupConnection deletes it with everything
        /// inside.
        /// </summary>
        private string tempDirectoryName = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath) + "\\Temp";
        // the name of the account the module is sending through
        private string selectedAccountName;
        private EmailMessage message;

        private ArrayList accountList;
        /// <summary>
        /// Created only in GetAllContacts, so AddContact and RemoveContact need that call first.
        /// </summary>
        private List<OIBContact> oibContactList; 

        // used to set the Time Stamp for the recipients
        public event MessageSentEventHandler messageSentEvent;

        /// <summary>
        /// Set by GetConnection and refreshed by GetAllContacts; the contact edits and
        /// auto-completion read it, so a session must be open.
        /// </summary>
        ContactCollection contactCollection;
        /// <summary>
        /// Starts empty, so GetAutoCompletionAddress fills it lazily on first use; GetAllContacts
        /// replaces it with a new list.
        /// </summary>
        private List<string> contactEmailList = new List<string>(); 

        // for destroying the temp file
        private bool tempCreated = false;

        /// <summary>
        /// empty private consturctor to keep the singleton safe
        /// </summary>
        private Emailer()
        {
        }

        public static Emailer EmailerInstance
        {
            get
            {
                return emailer;
            }
        }

        /// <summary>
        /// Sends the Email
        /// </summary>
        public void SendMessage()
        {
            // Requires GetConnection and InitializeTransportInfo first. The account is looked up
            // by its stored name, and an unknown name or a null session or message ends in the
            // catch below.
            try
            {
                // specify the account to use
                session.EmailAccounts[this.selectedAccountName].Send(message);

                // this is to remove the mail protocol error 
                MessagingApplication.SwitchToAccount(selectedAccountName);
                MessagingApplication.Synchronize(selectedAccountName);
            }
            catch (Exception exp)
            {
                string error = exp.Message + "\n" + exp.StackTrace;
                ErrorLog.CreateLog(error);

                // The original exception is wrapped, so callers see only its message; the stack
                // trace is kept only in the log.
                throw new Exception("Emailer: Cannot send message " + exp.Message);
            }

            // to set the time stamp
            MessageSentEventHandler handler = messageSentEvent;
            // Reached only after a successful send, because the catch always throws. The delegate
            // is copied to a local first, so a subscriber removed between the check and the call
            // cannot cause a null invoke.
            if (handler != null)
                handler(this, new EmailSentEventArgs(message.LastModified));
        }

        /// <summary>
        /// Rebuilds message from scratch on each call, so recipients and attachments from an
        /// earlier message never carry over. Passing anything other than an EmailInformation fails
        /// the cast and ends in the catch.
        /// </summary>
        public void InitializeTransportInfo(TransportLayerInfo info)
        {
            // intiate the settings for sending messages
            try
            {
                // setup the transfer 
                EmailInformation emailInfo = (EmailInformation)info;

                this.selectedAccountName = emailInfo.AccountName;

                // setup email message
                message = new EmailMessage();

                foreach (string to in emailInfo.To)
                    message.To.Add(new Recipient(to));

                if (emailInfo.BCC != null)
                    foreach (string bcc in emailInfo.BCC)
                        message.Bcc.Add(new Recipient(bcc));

                if (emailInfo.CC != null)
                    foreach (string cc in emailInfo.CC)
                        message.CC.Add(new Recipient(cc));

                message.BodyText = emailInfo.Body;
                message.Subject = emailInfo.Subject;

                foreach (string attachment in emailInfo.Attachments)
                    message.Attachments.Add(new Attachment(attachment));
            }
            catch (Exception exp)
            {
                // Any failure here disposes the session and deletes the Temp folder before
                // rethrowing, including a wrong type or a null To or Attachments list.
                // GetConnection must then run again before the next send.
                this.CleanupConnection();

                string error = exp.Message + "\n" + exp.StackTrace;
                ErrorLog.CreateLog(error);

                throw new Exception("Emailer: cannot initialize transport information " + exp.Message);
            }
        }

        /// <summary>
        /// Zero-pads the month, day and 24-hour clock fields. For example, month 3, day 7, hour 9,
        /// minute 5 and second 4 give 03_07_YYYY_090504.zip, with the year in place of YYYY.
        /// </summary>
        public string CreateZipFileName(DateTime date)
        {
            string month, day, year, hour, min, sec;

            month = date.Month.ToString();
            day = date.Day.ToString();
            year = date.Year.ToString();
            hour = date.Hour.ToString();
            min = date.Minute.ToString();
            sec = date.Second.ToString();

            if (day.Length < 2)
                day = "0" + day;

            if (month.Length < 2)
                month = "0" + month;

            if (hour.Length < 2)
                hour = "0" + hour;

            if (min.Length < 2)
                min = "0" + min;

            if (sec.Length < 2)
                sec = "0" + sec;

            // The name changes only once per second, so two archives made in the same second get
            // the same name, and File.Create in ZipAttachments then overwrites the first.
            return month + "_" + day + "_" + year + "_" + hour + min + sec + ".zip";
        }

        /// <summary>
        /// Packs the listed files into one archive in the Temp folder and returns the archive's
        /// full path. The folder is created once and remembered through tempCreated until
        /// CleanupConnection resets that flag.
        /// </summary>
        public string ZipAttachments(List<string> attachments)
        {
            // create the temp directory
            try
            {
                if (!tempCreated)
                {
                    Directory.CreateDirectory(tempDirectoryName);

                    tempCreated = true;
                }
            }
            catch (Exception exp)
            {
                string error = exp.Message + "\n" + exp.StackTrace;
                ErrorLog.CreateLog(error);

                throw new Exception("Emailer: Cannot create temp folder " + exp.Message);
            }

            // create the zip file 
            try
            {
                string zipFileName = CreateZipFileName(DateTime.Now);
                string attachedZip = tempDirectoryName + "\\" + zipFileName;

                using (ZipOutputStream outputZip = new ZipOutputStream(File.Create(attachedZip)))
                {
                    // set speed vs. size -> 9 = size, higher the greater compression 
                    outputZip.SetLevel(9);

                    // add all the files to zip file
                    foreach (string file in attachments)
                    {

                        // Missing paths are skipped without notice, so a list with no existing
                        // files still produces an archive with no entries.
                        if (File.Exists(file))
                        {
                            FileStream fs = File.OpenRead(file);
                            byte[] buffer = new byte[fs.Length];
                            fs.Read(buffer, 0, buffer.Length);

                            // Only the file name becomes the entry name; the source folder is
                            // dropped.
                            ZipEntry entry = new ZipEntry(ZipEntry.CleanName(Path.GetFileName(file)));
                            entry.DateTime = DateTime.Now;
                            // set the size
                            entry.Size = fs.Length;

                            // close the file
                            fs.Close();

                            // add the entry to the output stream
                            outputZip.PutNextEntry(entry);
                            outputZip.Write(buffer, 0, buffer.Length);
                        }
                    } // end of foreach
                    // close the stream
                    outputZip.Finish();
                    outputZip.Close();
                } // end of using

                // return the zipname with direcoty
                return attachedZip;
            }
            catch (IOException exp)
            {
                string error = exp.Message + "\n" + exp.StackTrace;
                ErrorLog.CreateLog(error);

                // Only I/O and access errors are logged here, and they are rethrown unchanged;
                // other exception types pass up without logging.
                throw;
            }
            catch (UnauthorizedAccessException exp)
            {
                string error = exp.Message + "\n" + exp.StackTrace;
                ErrorLog.CreateLog(error);

                throw;
            }

        }

        /// <returns>The status of the connect</returns>
        public ConnectionStatus GetConnection()
        {
            // An open session is reused, so repeated calls keep the same contact collection; only
            // a new session loads and sorts the contacts.
            try
            {
                // only one session at time
                if (session == null)
                {
                    // connect to outlook
                    session = new OutlookSession();
                    contactCollection = session.Contacts.Items;
                    contactCollection.Sort("FirstName", false); 
                }

                return ConnectionStatus.SUCCESS;
            }
            catch (Exception exp)
            {
                string error = exp.Message + "\n" + exp.StackTrace;
                ErrorLog.CreateLog(error);

                throw new Exception("Emailer : cannot get a new connection " + exp.Message); 
            }
        }

        /// <summary>
        /// Rebuilds the list of account names on every call from the open session; a failure closes
        /// the session.
        /// </summary>
        public ArrayList GetAllAccounts()
        {
            try
            {
                this.accountList = new ArrayList();

                foreach (EmailAccount account in session.EmailAccounts)
                    accountList.Add(account.Name);

            }
            catch (Exception exp)
            {
                CleanupConnection();
                throw new Exception("Emailer: Cannot get all accounts " + exp.Message);
            }

            return accountList; 
        }

        /// <summary>
        /// Re-reads and re-sorts the contacts, then replaces both cached lists with new ones filled
        /// in the same order, so the two lists line up index by index.
        /// </summary>
        public List<OIBContact> GetAllContacts()
        {   
            try
            {
                contactCollection = session.Contacts.Items;

                // sort the list according to name letter
                contactCollection.Sort("FirstName", false);
                this.oibContactList = new List<OIBContact>(); 
                this.contactEmailList = new List<string>(); 

                // update the oib contact list
                foreach (Contact contact in contactCollection)
                {
                    oibContactList.Add(new OIBContact(contact.FirstName, contact.LastName, contact.Email1Address));
                    

                    // update the email list
                    contactEmailList.Add(contact.Email1Address); 
                }
            }
            catch (Exception exp)
            {
                CleanupConnection(); 
                throw new Exception("Emailer: Cannot get all contacts " + exp.Message);
            }

            return this.oibContactList; 
        }

        /// <summary>
        /// Fills the address list from the contact collection only when it is empty. The same list
        /// object is returned, so later AddContact and RemoveContact calls change it until
        /// GetAllContacts replaces it.
        /// </summary>
        public List<string> GetAutoCompletionAddress()
        {
            try
            {
                if (this.contactEmailList.Count == 0)
                {
                    foreach (Contact contact in contactCollection)
                        this.contactEmailList.Add(contact.Email1Address);
                }
            }
            catch 
            {
                CleanupConnection(); 
                throw; 
            }

            return this.contactEmailList;
        }

        /// <param name="oibContact">the new contact</param>
        public void AddContact(ref OIBContact oibContact)
        {
            // add a new contact 
            try
            {
                Contact contact = new Contact();
                contact.FirstName = oibContact.FirstName;
                contact.LastName = oibContact.LastName;
                contact.Email1Address = oibContact.Email;
                
                contactCollection.Add(contact);
                contactCollection.Sort("FirstName", false);
                // Update stores the new contact in Outlook; the cached lists are appended only
                // after it succeeds.
                contact.Update();

                // add the contact to the list
                oibContactList.Add(oibContact);
                // The new entry goes at the end, so the cached lists leave first-name order until
                // GetAllContacts rebuilds them.
                this.contactEmailList.Add(oibContact.Email); 
            }
            catch (Exception exp)
            {
               CleanupConnection();

               throw new Exception("Emailer: cannot add new contact " + exp.Message);
            }
        }

        /// <param name="oibContact">the contact to remvoe</param>
        public void RemoveContact(ref OIBContact oibContact)
        {
            // remove a contact 
            try
            {
                // Looks for the first Outlook contact whose first name, last name and first email
                // all match exactly.
                ContactCollection.ContactCollectionEnumerator enumerator = contactCollection.GetEnumerator(); 
                Contact contact = null;
                while (enumerator.MoveNext())
                {
                    Contact currentContact = enumerator.Current; 
                    if (currentContact.FirstName == oibContact.FirstName &&
                        currentContact.LastName == oibContact.LastName && currentContact.Email1Address == oibContact.Email)
                    {
                        contact = currentContact;
                        break; 
                    }
                }

                enumerator.Reset(); 

                // A contact that is no longer stored has nothing left to delete.
                if (contact != null)
                {
                    contact.Delete(); 
                }

                // The cached lists are updated even when no Outlook contact matched. List.Remove
                // on this struct drops the first entry with equal field values, and an address
                // stored more than once loses only one copy.
                oibContactList.Remove(oibContact);
                contactEmailList.Remove(oibContact.Email); 
            }
            catch (Exception exp)
            {
                CleanupConnection(); 
                throw new Exception("Emailer: Cannot remove contact " + oibContact.FirstName + " " + exp.Message);
            }
        }

      /// <summary>
      /// Disposes the session only if one is open, then deletes the Temp folder with any archives
      /// in it, so a zip path returned earlier no longer exists. Resetting tempCreated makes the
      /// next ZipAttachments create the folder again.
      /// </summary>
      public void CleanupConnection()
      {
          if (this.session != null)
          {
              this.session.Dispose();
              this.session = null;
          }

          // cleanup out temp
          if (Directory.Exists(tempDirectoryName))
              Directory.Delete(tempDirectoryName, true);

          tempCreated = false;
      }
    } // end of Emailer class
}
