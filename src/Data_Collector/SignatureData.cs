/*
 * Records one captured signature: the paths of its text and image files, the capture time, the
 * printed name, a Guid and a sent flag. It writes them as a SignatureRecord XML element, with or
 * without the text path. One constructor starts a new record with a fresh Guid and an unsent
 * state; the other restores every field from saved values. Only the sent flag can change after
 * construction.
 */
using System;
using System.Linq;
using System.Xml.Linq;



namespace Data_Collector
{
    public class SignatureData : IData
    {
        private String textFilePath;
        private String imageFilePath;
        private DateTime time;
        private Guid id;
        private String printName;
        private bool isSent;

        /*
         * This constructor is used when a signature is created
         * to create a new object to hold its information
         */
        public SignatureData(String textFilePath, String imageFilePath, DateTime dateTime, String printName) {
            this.textFilePath = textFilePath;
            this.time = dateTime;
            this.imageFilePath = imageFilePath;
            // A new Guid for every record, so two signatures captured with identical data still
            // get distinct ids.
            this.id = Guid.NewGuid();
            this.printName = printName;
            this.isSent = false;

        }

        /*
         * This constructor is used when a signature is instantiated into
         * memory from the XML savefile
         */
        public SignatureData(Guid id, String textFilePath, String imageFilePath, DateTime dateTime, String printName, bool isSent)
        {
            // Nothing is checked or defaulted here; a null path or name is stored as is and later
            // becomes an empty XML element.
            this.id = id;
            this.textFilePath = textFilePath;
            this.time = dateTime;
            this.imageFilePath = imageFilePath;
            this.printName = printName;
            this.isSent = isSent;
        }

        public bool IsSent
        {
            get { return isSent; }
            set { isSent = value; }
        }

        // Accessor
        public String getTextFilePath()
        {
            return this.textFilePath;
        }

        // Accessor
        public String getImageFilePath()
        {
            return this.imageFilePath;
        }

        // Accessor
        public String getPrintName()
        {
            return this.printName;
        }

        public XElement ToXML()
        {
            // The element and attribute names here differ from those of ImageData and
            // cBarcodeData, so one type's XML can't be read with another type's names.
            XElement XNode = new XElement("SignatureRecord", new XAttribute("ID", id.ToString()),
                                                             new XElement("TextFilePath", textFilePath),
                                                             new XElement("ImageFilePath", imageFilePath),
                                                             new XElement("Time", time.ToString("o")),
                                                             new XElement("PrintName", printName),
                                                             new XElement("SignIsSent", isSent.ToString()));

            return XNode;
        }

        public XElement ToXMLWithNoTextPath()
        {
            // Same as ToXML minus the TextFilePath element; the ID, time, image path, name and
            // sent flag are written identically.
            XElement XNode = new XElement("SignatureRecord", new XAttribute("ID", id.ToString()),
                                                             new XElement("ImageFilePath", imageFilePath),
                                                             new XElement("Time", time.ToString("o")),
                                                             new XElement("PrintName", printName),
                                                             new XElement("SignIsSent", isSent.ToString()));

            return XNode;
        }

        public Guid GetGuid() { return id; }
        public DateTime GetCreationTime() { return time; }
    }
}
