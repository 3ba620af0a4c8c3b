/*
 * Event data holding two string lists, exposed through the get-only properties ToList and CcList.
 */
using System;
using System.Collections.Generic;

namespace LorvoTix
{
    public class EmailAddressEventArgs : EventArgs
    {
        private List<String> to_List;
        private List<String> cc_List;

        /// <summary>
        /// Stores the caller's list references without copying or null checks, so later changes to
        /// those lists show through both properties.
        /// </summary>
        public EmailAddressEventArgs(List<String> to_List,List<String> cc_List)
        {
            this.to_List = to_List;
            this.cc_List = cc_List;
        }

        public List<String> ToList
        {
            get { return to_List; }       
        }

        public List<String> CcList
        {
            get { return cc_List; }
        }
    }
}
