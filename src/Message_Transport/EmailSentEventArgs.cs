/*
 * Carries the send time to MessageSentEventHandler subscribers; Emailer.SendMessage fills it from
 * the sent message's LastModified value.
 */
using System;
using Microsoft.WindowsMobile.PocketOutlook;

namespace Message_Transport
{
    public class EmailSentEventArgs : EventArgs
    {
        private DateTime timeStamp;

        public EmailSentEventArgs(DateTime transTime)
        {
            timeStamp = transTime;
        }

        public DateTime TransportTime
        {
            get { return timeStamp; }
        }
    }
}
