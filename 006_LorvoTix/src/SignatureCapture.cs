using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.XPath;
using Message_Transport;
using System.Data.SqlClient;

namespace LorvoTix
{
    public class SignEventArgs : EventArgs
    {
        /// <summary>
        /// No constructor sets this flag, so it stays false unless a handler sets it.
        /// </summary>
        public bool done;
    }

    public delegate void UpdateSignDataHandler(Data_Collector.SignatureData data);    
}
