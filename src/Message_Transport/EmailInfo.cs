/*
 * Builds a Pocket Outlook EmailMessage up front from the recipient, attachment, body and subject
 * inputs, and keeps the sending account name and a zip flag beside it. A null list is skipped, so
 * that message collection stays empty. The parameterless constructor leaves a blank message, a
 * null account and a zip flag of false.
 */
using System.Collections.Generic;
using Microsoft.WindowsMobile.PocketOutlook;

namespace Message_Transport
{
    public class EmailInfo : TransportLayerInfo
    {
        private string accountName;
        private bool zip;
        /// <summary>
        /// Created together with the object, so Message never returns null, even after the
        /// parameterless constructor.
        /// </summary>
        private EmailMessage emailMessage = new EmailMessage();

        public EmailInfo(List<string> toList, List<string> ccList, List<string> bccList, List<string> attachments,
            string messageBody, string subject, string account, bool zipMsg)
        {
            if (toList != null)
                foreach (string to in toList)
                    this.emailMessage.To.Add(new Recipient(to));

            if (bccList != null)
                foreach (string bcc in bccList)
                    this.emailMessage.Bcc.Add(new Recipient(bcc));

            if (ccList != null)
                foreach (string cc in ccList)
                    this.emailMessage.CC.Add(new Recipient(cc));

            if (attachments != null)
                foreach (string attach in attachments)
                    this.emailMessage.Attachments.Add(new Attachment(attach));


            this.emailMessage.BodyText = messageBody;
            this.emailMessage.Subject = subject;

            this.accountName = account;
            // Zip has no setter, so this is the only place the flag can change.
            this.zip = zipMsg;
        }

        public EmailInfo()
        {
        }

        public string AccountName
        {
            get { return this.accountName; }
            set { this.accountName = value; }
        }

        public EmailMessage Message
        {
            get { return this.emailMessage; }
        }

        public bool Zip
        {
            get { return this.zip; }
        } 
    }
}
