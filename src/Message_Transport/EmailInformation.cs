/*
 * Holds the plain parts of an outgoing email for Emailer.InitializeTransportInfo: addresses,
 * attachment paths, body, subject, account and zip flag. That method casts its argument to this
 * type and copies the values into an EmailMessage. The constructor fills only body, subject,
 * attachments and zip. To, CC, BCC and AccountName start null and are set through the properties.
 */
using System.Collections.Generic;

namespace Message_Transport
{
    public class EmailInformation : TransportLayerInfo
    {
        private List<string> toList;
        private List<string> ccList;
        private List<string> bccList;
        private List<string> attachmentList;
        private string messageBody;
        private string accountName;
        private string messageSubject;
        private bool zipMessage;

        public EmailInformation(string body, string subject, List<string> attachments, bool zip)
        {
            if (body != null)
                this.messageBody = body;

            if (subject != null)
                this.messageSubject = subject;

            if (attachments != null)
                this.attachmentList = attachments;

            this.zipMessage = zip;
        }

        /// <summary>
        /// InitializeTransportInfo loops over To and Attachments without a null check, so both must
        /// hold a list before that call; an empty list is fine. CC and BCC may stay null.
        /// </summary>
        public List<string> To
        {
            get { return this.toList; }
            set { this.toList = value; }
        }

        public List<string> CC
        {
            get { return this.ccList; }
            set { this.ccList = value; }
        }

        public List<string> BCC
        {
            get { return this.bccList; }
            set { this.bccList = value; }
        }

        public string AccountName
        {
            get { return this.accountName; }
            set { this.accountName = value; }
        }

        public string Body
        {
            get { return this.messageBody; }
            set { this.messageBody = value; }
        }

        public string Subject
        {
            get { return this.messageSubject; }
            set { this.messageSubject = value; }
        }

        public List<string> Attachments
        {
            get { return this.attachmentList; }
            set { this.attachmentList = value; }
        }

        public bool Zip
        {
            get { return this.zipMessage; }
            set { this.zipMessage = value; }
        }
    }
}
