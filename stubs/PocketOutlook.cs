// Stand-in for Microsoft.WindowsMobile.PocketOutlook, the device's Outlook Mobile. Contacts are
// kept in Contacts.xml beside the program; the one account, "ActiveSync", sends a message by
// writing it with its attachments as an .eml file into the Outbox folder beside the program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Reflection;
using System.Xml.Linq;

namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class OutlookSession : IDisposable
    {
        internal static readonly string ProgramFolder = Path.GetDirectoryName(new Uri(typeof(OutlookSession).Assembly.GetName().CodeBase).LocalPath);

        private ContactFolder contacts = new ContactFolder();
        private EmailAccountCollection emailAccounts = new EmailAccountCollection();

        public ContactFolder Contacts
        {
            get { return contacts; }
        }

        public EmailAccountCollection EmailAccounts
        {
            get { return emailAccounts; }
        }

        /// <summary>
        /// Empty here, as there is no session to end; on the device, OutlookSession releases its
        /// connection to the Outlook store.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class ContactFolder
    {
        /// <summary>
        /// The contacts as stored now.
        /// </summary>
        public ContactCollection Items
        {
            get { return new ContactCollection(); }
        }
    }

    public class Contact
    {
        private string firstName;
        private string lastName;
        private string email1Address;
        internal ContactCollection owner;

        public string FirstName
        {
            get { return firstName; }
            set { firstName = value; }
        }

        public string LastName
        {
            get { return lastName; }
            set { lastName = value; }
        }

        public string Email1Address
        {
            get { return email1Address; }
            set { email1Address = value; }
        }

        /// <summary>
        /// Stores the contact's changes; it must belong to a collection first.
        /// </summary>
        public void Update()
        {
            owner.Save();
        }

        public void Delete()
        {
            owner.Remove(this);
        }
    }

    public class ContactCollection : IEnumerable
    {
        private static readonly string storeFile = Path.Combine(OutlookSession.ProgramFolder, "Contacts.xml");

        private List<Contact> contacts = new List<Contact>();

        internal ContactCollection()
        {
            if (!File.Exists(storeFile))
            {
                return;
            }
            foreach (XElement element in XDocument.Load(storeFile).Root.Elements("Contact"))
            {
                Contact contact = new Contact();
                contact.FirstName = (string)element.Attribute("FirstName");
                contact.LastName = (string)element.Attribute("LastName");
                contact.Email1Address = (string)element.Attribute("Email1Address");
                contact.owner = this;
                contacts.Add(contact);
            }
        }

        public void Add(Contact contact)
        {
            contact.owner = this;
            contacts.Add(contact);
            Save();
        }

        /// <summary>
        /// Orders the contacts by the Contact property of that exact name.
        /// </summary>
        public void Sort(string property, bool descending)
        {
            PropertyInfo key = typeof(Contact).GetProperty(property);
            if (key == null)
            {
                throw new ArgumentException("Contacts cannot be sorted by " + property);
            }
            contacts.Sort(delegate(Contact a, Contact b)
            {
                int order = String.Compare((string)key.GetValue(a, null), (string)key.GetValue(b, null), StringComparison.CurrentCulture);
                return descending ? -order : order;
            });
        }

        public ContactCollectionEnumerator GetEnumerator()
        {
            return new ContactCollectionEnumerator(contacts);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void Remove(Contact contact)
        {
            contacts.Remove(contact);
            Save();
        }

        internal void Save()
        {
            XElement root = new XElement("Contacts");
            foreach (Contact contact in contacts)
            {
                root.Add(new XElement("Contact", new XAttribute("FirstName", contact.FirstName ?? ""),
                    new XAttribute("LastName", contact.LastName ?? ""), new XAttribute("Email1Address", contact.Email1Address ?? "")));
            }
            new XDocument(root).Save(storeFile);
        }

        public class ContactCollectionEnumerator : IEnumerator
        {
            private Contact[] contacts;
            private int index = -1;

            internal ContactCollectionEnumerator(List<Contact> contacts)
            {
                this.contacts = contacts.ToArray();
            }

            public Contact Current
            {
                get { return contacts[index]; }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                return ++index < contacts.Length;
            }

            public void Reset()
            {
                index = -1;
            }
        }
    }

    public class EmailAccountCollection : IEnumerable
    {
        /// <summary>
        /// One fixed account; on the device the collection lists the e-mail accounts set up there.
        /// </summary>
        private static readonly EmailAccount[] accounts = { new EmailAccount("ActiveSync") };

        public EmailAccount this[string name]
        {
            get
            {
                foreach (EmailAccount account in accounts)
                {
                    if (account.Name == name)
                    {
                        return account;
                    }
                }
                throw new ArgumentException("No e-mail account is named " + name);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return accounts.GetEnumerator();
        }
    }

    public class EmailAccount
    {
        private string name;

        internal EmailAccount(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Writes the message as an .eml file into the Outbox folder beside the program.
        /// </summary>
        public void Send(EmailMessage message)
        {
            string outbox = Path.Combine(OutlookSession.ProgramFolder, "Outbox");
            Directory.CreateDirectory(outbox);
            using (MailMessage mail = new MailMessage())
            {
                mail.From = new MailAddress(name.Replace(" ", "") + "@localhost", name);
                foreach (Recipient recipient in message.To)
                {
                    mail.To.Add(recipient.Address);
                }
                foreach (Recipient recipient in message.CC)
                {
                    mail.CC.Add(recipient.Address);
                }
                foreach (Recipient recipient in message.Bcc)
                {
                    mail.Bcc.Add(recipient.Address);
                }
                mail.Subject = message.Subject ?? "";
                mail.Body = message.BodyText ?? "";
                foreach (Attachment attachment in message.Attachments)
                {
                    // Named as on the device, where a backslash separates the folders.
                    System.Net.Mail.Attachment file = new System.Net.Mail.Attachment(attachment.FileName);
                    file.Name = attachment.FileName.Substring(attachment.FileName.LastIndexOfAny(new[] { '/', '\\' }) + 1);
                    mail.Attachments.Add(file);
                }
                SmtpClient client = new SmtpClient();
                client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                client.PickupDirectoryLocation = outbox;
                client.Send(mail);
                // Mono's MailMessage leaves the attachment files open when disposed.
                mail.Attachments.Dispose();
            }
            message.LastModified = DateTime.Now;
        }
    }

    public class EmailMessage
    {
        private List<Recipient> to = new List<Recipient>();
        private List<Recipient> cc = new List<Recipient>();
        private List<Recipient> bcc = new List<Recipient>();
        private List<Attachment> attachments = new List<Attachment>();
        private string bodyText;
        private string subject;
        private DateTime lastModified;

        public List<Recipient> To
        {
            get { return to; }
        }

        public List<Recipient> CC
        {
            get { return cc; }
        }

        public List<Recipient> Bcc
        {
            get { return bcc; }
        }

        public List<Attachment> Attachments
        {
            get { return attachments; }
        }

        public string BodyText
        {
            get { return bodyText; }
            set { bodyText = value; }
        }

        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        public DateTime LastModified
        {
            get { return lastModified; }
            internal set { lastModified = value; }
        }
    }

    public class Recipient
    {
        private string address;

        public Recipient(string address)
        {
            this.address = address;
        }

        public string Address
        {
            get { return address; }
        }
    }

    public class Attachment
    {
        private string fileName;

        public Attachment(string fileName)
        {
            this.fileName = fileName;
        }

        public string FileName
        {
            get { return fileName; }
        }
    }

    public static class MessagingApplication
    {
        private static string currentAccount;

        public static void SwitchToAccount(string accountName)
        {
            // Only keeps the name; on the device this switches the Messaging application to that
            // account.
            currentAccount = accountName;
        }

        /// <summary>
        /// Send has already put the message in the outbox, so there is nothing left to push.
        /// </summary>
        public static void Synchronize(string accountName)
        {
        }
    }
}
