/*
 * Holds one scanned barcode as strings (data, date, time and Guid text), along with an optional
 * description, five name/value custom field slots and a sent flag. It renders them as text or as a
 * barcode XML element. All values are kept as text, and GetGuid and GetCreationTime parse the
 * stored strings on each call, so malformed text fails only when they are called.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Data_Collector
{
    public class cBarcodeData : IData
    {
        /// <summary>
        /// A value type, so the copy getCustom_fields returns is independent of the stored slot.
        /// </summary>
        public struct user_field
        {
            public String name;
            public String value;
        }
        //data
        private String _barcode_data;
        private String _date;
        private String _time;
        /// <summary>
        /// Stored as text; GetGuid parses it on every call and throws if it is null or not in a
        /// Guid format.
        /// </summary>
        private String _guid;
        private bool _isSent;
        private String _description; // holds the optional user provided description

        /// <summary>
        /// Five slots whose name and value start null; the loops in ToString and ToXML hard-code
        /// the same bound of 5.
        /// </summary>
        private user_field[] custom_fields = new user_field[5];

        //properties
        public bool IsSent
        {
            get { return _isSent; }
            set { _isSent = value; }
        }

        public String barcode_data
        {
            get { return _barcode_data; }
            set { _barcode_data = value; }
        }
        public String date
        {
            get { return _date; }
            set { _date = value; }
        }
        public String time
        {
            get { return _time; }
            set { _time = value; }
        }
        public String guid
        {
            get { return _guid; }
            set { _guid = value; }
        }
        public String description
        {
            get { return _description; }
            set { _description = value; }
        }

        public void setCustom_fields(int index, user_field usr_fld)
        {
            // index must be 0 to 4, or the array access throws IndexOutOfRangeException; both
            // members are copied into the slot.
            custom_fields[index].name = usr_fld.name;
            custom_fields[index].value = usr_fld.value;
        }

        public user_field getCustom_fields(int index)
        {
            return custom_fields[index];
        }
      
        public override string ToString()
        {
            string s = "Barcode Data: " + this._barcode_data
                + Environment.NewLine + "Date :" + this._date
                + Environment.NewLine + "Time: " + this._time
                + Environment.NewLine + "GUID: " + this._guid;

            if (this._description != null)
            {
                s = s + Environment.NewLine + "desc: " + this._description;
            }

            for (int i = 0; i < 5; i++)
            {
                // Prints a slot whenever its value is set, even with a null name, whereas ToXML
                // needs both: slot 2 with a null name and value "x" appears here as field2 but is
                // left out of the XML.
                if (this.custom_fields[i].value != null)
                {
                    s = s + Environment.NewLine + "field" + i.ToString() + "-> Name: " + this.custom_fields[i].name + " Val: " + this.custom_fields[i].value;
                }
            }

            s = s + Environment.NewLine + "sent: " + this.IsSent.ToString();

            return s;
        }

        // produce an XML representation from the class. 
        public XElement ToXML()
        {
            XElement root = new XElement("barcode",
                                            new XElement("data", this._barcode_data),
                                            new XElement("date", this._date),
                                            new XElement("time", this._time),
                                            new XElement("guid", this._guid),
                                            new XElement("barIsSent", this._isSent.ToString()));

            if (this._description != null)
            {
                // Appended after barIsSent, so the description element follows the fixed elements
                // and comes before any custom_field elements.
                root.SetElementValue("description", this._description);
            }

            for (int i = 0; i < 5; i++)
            {
                if (this.custom_fields[i].name != null && this.custom_fields[i].value != null)
                {
                    XElement xe = new XElement("custom_field");
                    xe.SetAttributeValue("name", this.custom_fields[i].name);
                    xe.SetElementValue("value", this.custom_fields[i].value);
                    root.Add(xe);
                }
            }
            return root;
        }

        public Guid GetGuid() { return new Guid(this._guid); }
        public DateTime GetCreationTime()
        {
            // Joined with a space and parsed by DateTime.Parse under the current culture, so the
            // stored date and time text must be in a form that culture accepts, or a
            // FormatException is thrown.
            String s = this.date + " " + this.time;
            return DateTime.Parse(s);
        }

    }
}
