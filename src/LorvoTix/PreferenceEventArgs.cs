/*
 * Wraps one EmailPreference as event data for the preference form.
 */
using System;
using System.Windows.Forms;
using System.Xml.XPath;
using Microsoft.WindowsCE.Forms;
using Preference_Handler;

namespace LorvoTix
{    
    //EVENT ARGUMENTS FOR PREFERENCE FORM//
    public class PreferenceEventArgs : EventArgs
    {
        /// <summary>
        /// A public field with no constructor, so it is assigned after construction.
        /// </summary>
        public EmailPreference emailPref;
    }
}
