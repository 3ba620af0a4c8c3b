using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.XPath;
using Microsoft.WindowsCE.Forms;
using Microsoft.WindowsMobile.PocketOutlook;

namespace LorvoTix
{
    //EVENT ARGUMENTS FOR ADDRESS BOOK //
    public class AddressBookEventArgs : EventArgs
    {
        //INITIALIZE EVENT ARGUMENTS//
        public AddressBookEventArgs(List<string> emailList)
        {
            // The list is kept by reference, not copied, so later changes by the sender show
            // through AddressList.
            addressList = emailList; //SET EMAIL LIST//
        }

        //DEFINE LIST OF EMAIL ADDRESSES//
        private List<string> addressList;
        public List<string> AddressList
        {
            get { return addressList; } //RETURN EMAIL ADDRESS LIST//
        }
    }

    /// <summary>
    /// The handler takes EmailAddressEventArgs, not AddressBookEventArgs, and puts the arguments
    /// before the sender.
    /// </summary>
    public delegate void InsertAddressEventHandler(EmailAddressEventArgs args, Object sender);
}
