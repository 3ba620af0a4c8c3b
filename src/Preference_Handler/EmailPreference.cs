using System.Collections.Generic;

namespace Preference_Handler
{
    /// <summary>
    /// Preference to store email settings
    /// </summary>
    public class EmailPreference : TcpIpPreference
    {


        //  To address and cc, bcc address

        private List<string> toAddress;

        /// <summary>
        /// The three address lists start empty, never null, but the setters accept any list,
        /// including null.
        /// </summary>
        private List<string> ccAddressList;

        private List<string> bccAddressList;

        //  Outlook account name
        private string accountName;

        //  Text

        private string text;

        //  Subject
        private string subject;

        //  Header or footer
        private string position;


        /// <summary>
        /// The expected values for TextPlacement. The setter does not enforce them, so any string
        /// is stored.
        /// </summary>
        public const string HEADER = "Header";

        public const string FOOTER = "Footer";


       

        /// <summary>
        /// The base constructor sets the name, then the three address lists are created empty.
        /// </summary>
        public EmailPreference(string name):base(name)
        {
            toAddress = new List<string>();

            ccAddressList = new List<string>();

            bccAddressList = new List<string>();

        }

            
        /// <summary>
        /// Get or set To Address
        /// </summary>
        public List<string> ToAddressList
        {
            // Returns the live list, so callers can add addresses without calling the setter.
            get
            {
                return toAddress;
            }
            set
            {
                toAddress = value;
            }
        
        }

        /// <summary>
        /// Get or set CCAddress
        /// </summary>
        public List<string> CCAddressList
        {
            get
            {
                return ccAddressList;
            }
            set
            {
                ccAddressList = value;
            }

        }

        /// <summary>
        /// Get or set BccAddress
        /// </summary>
        public List<string> BCCAddressList
        {
            get
            {
                return bccAddressList;

            }
            set
            {
                bccAddressList = value;
            }

        }

        /// <summary>
        /// Get or Set the note
        /// </summary>
        public string Note
        {
            get
            {
                return text;

            }
            set
            {
                text = value;
            }

        }

        /// <summary>
        /// Get or Set account name
        /// </summary>
        public string OutlookAccountName
        {
            get
            {
                return accountName;
            }
            set
            {
                accountName = value;
            }
        }

        /// <summary>
        /// Get or Set Subject
        /// </summary>
        public string Subject
        {
            get
            {
                return subject;
            }
            set
            {
                subject = value;
            }

        }

        /// <summary>
        /// Get OR Set  the Header/footer status
        /// </summary>
        public string TextPlacement
        {
            // Intended to hold HEADER or FOOTER. Nothing here checks the value.
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }


        }


}
