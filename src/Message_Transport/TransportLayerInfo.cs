/*
 * Base for EmailInfo and EmailInformation that carries a transport type string and a time stamp.
 * EMAIL and MESSAGE_CENTER are the named type values, and Emailer casts this base to
 * EmailInformation.
 */
using System;
using Microsoft.WindowsMobile.PocketOutlook;

namespace Message_Transport
{
    public class TransportLayerInfo
    {
        public const string EMAIL = "Email";
        public const string MESSAGE_CENTER = "Message center";
        private string transportType;
        private DateTime transportDateTime;

        // public properties

        public string Type
        {
            get { return transportType; }
            set { transportType = value; }
        }
        public DateTime TimeStamp
        {
            get { return transportDateTime; }
            set { transportDateTime = value; }
        }
    }
}
