/*
 * Receives scans from the handheld reader SDK, stamps each with the local time and a new GUID, and
 * raises BarcodeReceived for listeners. Scans are kept in a barcodes.xml file in a Data folder
 * beside the executing assembly. Its barcode_data root holds one barcode element per scan, in the
 * order they were inserted. Every storage method loads the file from disk, edits it and saves it
 * back, so no XML is held between calls. The retention limit and duplicate rule come from the
 * current data preference and can be replaced through UpdateBarcodePreferences, which trims the
 * oldest entries to the new limit. The handler is reached through the lazily created Instance, and
 * CleanUp disposes the SDK objects.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Preference_Handler;
using System.Xml.Linq;
using System.Text;
using System.Xml;
using System.IO;
using H1xSDK;
using Error_Reporting;


namespace Data_Collector
{
    // Callback function that PassBarcode uses
    public delegate void BarcodeReceivedHandler(object sender, EventArgs arg, cBarcodeData bcd);

    /// <summary>
    /// One shared handler. The constructor is protected, so callers get it through Instance, which
    /// builds it on first access.
    /// </summary>
    public class cBarcodeDataHandler : IDataHandler
    {
        /// <summary>
        /// SDK classes
        /// </summary>
        /// 

        public event BarcodeReceivedHandler BarcodeReceived;

        /// <summary>
        /// Called from the scan callback once for each decoded scan, with a new EventArgs for every
        /// event.
        /// </summary>
        protected virtual void OnBarcodeReceived(cBarcodeData bc)
        {
            // BarcodeDataObj is assigned inside this check, so it changes only when at least one
            // subscriber is attached.
            if (BarcodeReceived != null)
            {
                BarcodeReceived(this, new EventArgs(),bc);
                BarcodeDataObj = bc;
            }
        }
        /// <summary>
        /// Barcode Device allows programmer to switch the Hardware trigger between
        /// UI and background modes.  By default, the hardware trigger is set for UI
        /// mode.
        /// </summary>
        private BarcodeDevice barcodeDevice = new BarcodeDevice();
        private cBarcodeData BarcodeDataObj = new cBarcodeData();
        /// <summary>
        /// Shared preference store. The constructor reads the retention limit from its current data
        /// preference.
        /// </summary>
        private PreferenceHandler prefs = PreferenceHandler.Instance;

        /// <summary>
        /// ScanBarcode exposes an event BarcodeDataReceived to get
        /// asynchronous notification when a scan occurs.
        /// 
        /// 
        /// This class is capable of acquiring barcode data even when the app
        /// has lost focus.  We will send barcode data to callback function "OnBarcodeReceived()"
        /// </summary>
        /// 

       
        public string fileName
        {
            get { return file_name; }
        }

        /// <summary>
        /// Static, so the path is shared by the class. It is set in the constructor, so fileName is
        /// null until Instance has first been read.
        /// </summary>
        private static string file_name;

        /// <summary>
        /// Starts true in the constructor and changes only through the setter or
        /// UpdateBarcodePreferences. When it is false, InsertData drops scans whose data text is
        /// already stored.
        /// </summary>
        private bool _allow_duplicates;
        private ScanBarcode scanBarcode;

        /// <summary>
        /// Maximum number of barcode entries kept in the file. A value of 0 means InsertData and
        /// UpdateBarcodePreferences never trim.
        /// </summary>
        private uint _max_barcodes;
        protected cBarcodeDataHandler()
        {
            DataPreference data_pref = this.prefs.GetCurrentDataPreference();
            // MaxBarcodeRetained is read as text and parsed with uint.Parse, so negative or
            // non-numeric text throws here and no instance is created.
            this._max_barcodes = uint.Parse((string)data_pref.DataPreferenceTable["MaxBarcodeRetained"]);
            this._allow_duplicates = true;
            this.scanBarcode = new ScanBarcode();
            // CodeBase is a file URI; its local path's folder is the install folder.
            file_name = Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath) + "\\Data";
            // The folder is created only when it is absent. Both branches append the same file
            // name, so file_name always ends in Data\barcodes.xml. The file itself is first
            // written by InsertData.
            if (!System.IO.Directory.Exists(file_name))
            {
                System.IO.Directory.CreateDirectory(file_name);
                file_name += "\\barcodes.xml";
            }
            else
            {
                file_name += "\\barcodes.xml";
            }

            // The SDK notification is hooked before the reader is configured, so any scan after
            // construction reaches scanBarcode_BarcodeDataReceived.
            scanBarcode.BarcodeDataReceived += new ScanBarcode.BarcodeDataReceivedEventHandler(scanBarcode_BarcodeDataReceived);
            barcodeDevice.SetOptions("RZ", BarcodeDevice.MaskOptions.OPT_ECHO);
            // The reader starts with its keyboard hook off and its trigger released. KeyBoardHook,
            // TriggerPress and TriggerRelease change these later.
            barcodeDevice.KeyboardHook = false;
            barcodeDevice.TriggerRelease();
        }



        //A Singleton pattern class.
        sealed class Creator
        {
            public Creator() { }
            /// <summary>
            /// Backing field for the lazy instance. The setter can replace or clear it, and after a
            /// null value the next get builds a fresh handler that reads the preferences again.
            /// </summary>
            private static cBarcodeDataHandler _instance;
            public static cBarcodeDataHandler bcInstance
            {
                get
                {
                    if (_instance == null)
                    { _instance = new cBarcodeDataHandler(); }
                    return _instance;
                }
                set
                {
                    _instance = value;
                }
            }
        }

        /// <summary>
        /// Public entry point to the singleton. Assigning here goes straight to Creator.bcInstance.
        /// </summary>
        public static cBarcodeDataHandler Instance
        {
            get { return Creator.bcInstance; }
            set { Creator.bcInstance = value; }
        }



        /// <summary>
        /// Dispose of object resources
        /// </summary>
        public void CleanUp()
        {
            // Each SDK object is disposed only if present. The fields keep their references
            // afterwards.
            if (scanBarcode != null)
            {
                scanBarcode.Dispose();
            }
            if (barcodeDevice != null)
            {
                barcodeDevice.Dispose();
            }
        }

        /// <summary>
        /// SDK callback for one scan. It reads the raw bytes, decodes them as ASCII, and builds a
        /// cBarcodeData with a month-first date, a 24-hour time and a new GUID, then hands it to
        /// OnBarcodeReceived.
        /// </summary>
        private void scanBarcode_BarcodeDataReceived()
        {
            byte[] rawbuffer = new byte[4096];
            cBarcodeData bcd = new cBarcodeData();
            // ReadBarcodeData fills the buffer and returns the byte count, so only the first
            // bytesRead bytes are decoded and the rest of the buffer is ignored.
            int bytesRead = scanBarcode.ReadBarcodeData(rawbuffer);
            ASCIIEncoding encoding = new ASCIIEncoding();
            String bardata = encoding.GetString(rawbuffer, 0, bytesRead);
            String date, month, year, hour, min, sec;
            // The clock is read once, so the date and the time are of the same moment.
            DateTime now = DateTime.Now;
            date = (now.Day).ToString();
            month = (now.Month).ToString();
            year = (now.Year).ToString();
            hour = (now.Hour).ToString();
            min = (now.Minute).ToString();
            sec = (now.Second).ToString();
            // Day, month, hour, minute and second are padded to two digits, but the year is not.
            // For example, hour 9, minute 5 and second 7 become 09:05:07.
            if (date.Length < 2)
            {
                date = "0" + date;
            }
            if (month.Length < 2)
            {
                month = "0" + month;
            }
            if (hour.Length < 2)
            {
                hour = "0" + hour;
            }
            if (min.Length < 2)
            {
                min = "0" + min;
            }
            if (sec.Length < 2)
            {
                sec = "0" + sec;
            }
            bcd.barcode_data = bardata;
            // Month comes first: month 2 and day 3 give 02/03, followed by the year.
            bcd.date = month + "/" + date + "/" + year;
            bcd.time = hour + ":" + min + ":" + sec;
            bcd.guid = System.Guid.NewGuid().ToString();
            // Pass barcode to our callback
            OnBarcodeReceived(bcd);
        }





        /// <summary>
        /// Trigger software scan 
        /// </summary>
        /// 

        public void TriggerPress()
        {
            // Starts a software scan. Its result arrives through the same BarcodeDataReceived
            // callback as a hardware scan.
            barcodeDevice.TriggerPress();
        }

        public void TriggerRelease()
        {
            // Ends the scan started by TriggerPress.
            barcodeDevice.TriggerRelease();
        }

        public bool KeyBoardHook
        {
            get { return barcodeDevice.KeyboardHook; }
            set { barcodeDevice.KeyboardHook = value; }
        }

        public bool BarcodeReaderEnabled
        {
            get { return barcodeDevice.BarcodeReaderEnabled; }
            set { barcodeDevice.BarcodeReaderEnabled = value; }
        }

        public uint max_barcodes
        {
            // Setting the limit here does not trim the file. The new limit is applied on the next
            // InsertData.
            get { return _max_barcodes; }
            set { _max_barcodes = value; }
        }

        public bool allow_duplicates
        {
            // Read by InsertData on every insert.
            get { return _allow_duplicates; }
            set { _allow_duplicates = value; }
        }

        /// <summary>
        /// Loads the file each time and counts barcode elements at any depth. Returns 0 when the
        /// file has not been created yet.
        /// </summary>
        public int GetNumElements()
        {
            if (!System.IO.File.Exists(file_name))
            {
                return 0;
            }
            XmlDocument doc = new XmlDocument();
            // With no resolver, the load does not fetch external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load(file_name);
            XmlNodeList barcodelist = doc.GetElementsByTagName("barcode");
            return barcodelist.Count;
        }

        /// <summary>
        /// Removes entries from the front of the root, which are the oldest because InsertData
        /// appends, until no more than _max_barcodes remain, then saves. With a limit of 3 and 5
        /// entries, two are removed. A missing file returns without doing anything.
        /// </summary>
        public void TrimNode()
        {
            if (!System.IO.File.Exists(file_name))
            {
                return;
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(file_name);
                XmlNodeList barcodelist = doc.GetElementsByTagName("barcode");
                // With a limit of 0 this loop would delete every barcode, so its callers skip the
                // call for 0, which means no limit.
                while (barcodelist.Count > _max_barcodes)
                {
                    // GetElementsByTagName returns a live list, so its Count drops as each first
                    // child is removed, and that is what ends the loop.
                    XmlNode root = doc.SelectSingleNode("/barcode_data");
                    XmlNode oldestNode = root.FirstChild;
                    root.RemoveChild(oldestNode);

                }

                doc.Save(file_name);
            }
            catch (System.IO.IOException ioe)
            {
                // Errors are logged with their message and stack trace, then thrown again to the
                // caller.
                string toLog = ioe.Message + "\n" + ioe.StackTrace;
                ErrorLog.CreateLog(toLog);
                throw ioe;
            }
            catch (Exception e)
            {
                string toLog = e.Message + "\n" + e.StackTrace;
                ErrorLog.CreateLog(toLog);
                throw e;
            }


        }
        /// <summary>
        /// Inserts barcode data into an XML file.
        /// </summary>
        /// <param name="barCodeData">The data to be stored.</param>
        public void InsertData(IData barCodeData)
        {
            // The cast runs before the try, so an IData that is not a cBarcodeData throws
            // InvalidCastException without being logged.
            cBarcodeData cdata = (cBarcodeData)barCodeData;
            try
            {
                //if the file doesn't exist, create a new file.
                if (!System.IO.File.Exists(file_name))
                {
                    // A null encoding makes XmlTextWriter write UTF-8. The new file holds only an
                    // empty barcode_data root, which the Load and DocumentElement below rely on.
                    using (XmlTextWriter writer = new XmlTextWriter(file_name, null))
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("barcode_data");
                        writer.WriteEndElement();
                    }
                }
                System.IO.FileInfo finfo = new FileInfo(file_name);
                // Attributes are replaced by Hidden alone, so flags such as ReadOnly or Archive
                // are cleared as well. A file whose attributes are exactly Hidden is left alone.
                if (finfo.Exists && finfo.Attributes != FileAttributes.Hidden)
                    finfo.Attributes = FileAttributes.Hidden;

                //Load the file, and check for duplicate data remembering the uniqueID.
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(file_name);
                // With duplicates off, the new data text is compared with every stored data
                // element. A match returns before saving or trimming, so the scan is dropped
                // without notice.
                if (!this.allow_duplicates)
                {
                    foreach (XmlNode dcheck in doc.SelectNodes("/barcode_data/barcode/data"))
                    {
                        if (dcheck.InnerText == cdata.barcode_data)
                            return;
                    }
                }
                // The entry's children are built in a fixed order: data, date, time, guid,
                // barIsSent, then the optional description and custom fields.
                XmlElement barcode = doc.CreateElement("barcode");
                XmlElement bardata = doc.CreateElement("data");
                bardata.InnerText = cdata.barcode_data;
                barcode.AppendChild(bardata);
                XmlElement bardate = doc.CreateElement("date");
                bardate.InnerText = cdata.date;
                barcode.AppendChild(bardate);
                XmlElement bartime = doc.CreateElement("time");
                bartime.InnerText = cdata.time;
                barcode.AppendChild(bartime);
                XmlElement barguid = doc.CreateElement("guid");
                barguid.InnerText = System.Guid.NewGuid().ToString();
                barcode.AppendChild(barguid);
                XmlElement barcodeIsSent = doc.CreateElement("barIsSent");
                // Written with bool.ToString, so the text is True or False.
                barcodeIsSent.InnerText = cdata.IsSent.ToString();
                barcode.AppendChild(barcodeIsSent);
                
                if (cdata.description != null)
                {
                    XmlElement bardesc = doc.CreateElement("description");
                    bardesc.InnerText = cdata.description;
                    barcode.AppendChild(bardesc);
                }
                // Custom field slots 0 to 4 are checked, and a slot is written only when its name
                // is set, so empty slots leave no element.
                for (int i = 0; i < 5; i++)
                {
                    if (cdata.getCustom_fields(i).name != null)
                    {
                        XmlElement barcfield = doc.CreateElement("custom_field");
                        barcfield.SetAttribute("name", cdata.getCustom_fields(i).name);
                        XmlElement barcfvalue = doc.CreateElement("value");
                        barcfvalue.InnerText = cdata.getCustom_fields(i).value;
                        barcfield.AppendChild(barcfvalue);
                        barcode.AppendChild(barcfield);
                    }
                }
                
                // Appended as the last child of the root. This is what lets TrimNode treat the
                // first child as the oldest.
                doc.DocumentElement.AppendChild(barcode);
                doc.Save(file_name);
                // Trims only with a positive limit, and only after the save, so TrimNode reloads a
                // file that already contains this entry.
                if (_max_barcodes > 0)
                {
                    TrimNode();
                }
            }
            catch (System.IO.IOException ioe)
            {
                string toLog = ioe.Message + "\n" + ioe.StackTrace;
                ErrorLog.CreateLog(toLog);
                throw ioe;
            }
            catch (Exception e)
            {
                string toLog = e.Message + "\n" + e.StackTrace;
                ErrorLog.CreateLog(toLog);
                throw e;
            }
        }


        /// <summary>
        /// Retrieves data from an XML file.
        /// </summary>
        /// <param name="barcode">The barcode data to retrieve.</param>
        /// <returns>The barcode requested from the database.</returns>
        public cBarcodeData RetrieveData(string barcode)
        {
            // A missing file throws before the try, so this case is not logged.
            if (!System.IO.File.Exists(file_name))
            {
                //Throw FileNotFoundException
                throw new System.IO.FileNotFoundException("The xml file barcodes.xml does not exit.");
            }
            try
            {
                XElement barcodes = XElement.Load(file_name);

                // Selects barcode elements whose data text equals the argument exactly. An element
                // without a data child makes Element("data") null, which throws. Only the first
                // match is returned, and null is returned when nothing matches.
                IEnumerable<XElement> barcodenodes =
                    from el in barcodes.Elements("barcode")
                    where el.Element("data").Value == barcode
                    select el;

                if (barcodenodes.Count() > 0)
                {
                    return (cBarcodeData)this.FromXML(barcodenodes.First());
                }
                else
                    return null;
            }
            catch (System.IO.IOException ioe)
            {
                string toLog = ioe.Message + "\n" + ioe.StackTrace;
                ErrorLog.CreateLog(toLog);
                throw ioe;
            }
            catch (Exception e)
            {
                string toLog = e.Message + "\n" + e.StackTrace;
                ErrorLog.CreateLog(toLog);
                throw e;
            }
        }

        /// <summary>
        /// Same lookup as the string overload, but it matches the guid element against the Guid's
        /// default lower-case hyphenated text, the form Guid.ToString writes on insert.
        /// </summary>
        public IData RetrieveData(System.Guid guid)
        {
            if (!System.IO.File.Exists(file_name))
            {
                //Throw FileNotFoundException
                throw new System.IO.FileNotFoundException("The xml file barcodes.xml does not exit.");
            }
            try
            {

                XElement barcodes = XElement.Load(file_name);

                IEnumerable<XElement> barcodenodes =
                    from el in barcodes.Elements("barcode")
                    where el.Element("guid").Value == guid.ToString()
                    select el;

                if (barcodenodes.Count() > 0)
                {
                    return FromXML(barcodenodes.First());
                }
                else
                {
                    return null;
                }
            }
            catch (System.IO.IOException ioe)
            {
                string toLog = ioe.Message + "\n" + ioe.StackTrace;
                ErrorLog.CreateLog(toLog);
                throw ioe;
            }
            catch (Exception e)
            {
                string toLog = e.Message + "\n" + e.StackTrace;
                ErrorLog.CreateLog(toLog);
                throw e;
            }
        }

        /// <summary>
        /// Retrieves all data in the database
        /// </summary>
        /// <returns>Returns data from the database in the form of a List.</returns>
        public List<IData> RetrieveAllData()
        {
            //Create new barcodedata list.
            List<IData> barcodedata_list = new List<IData>();

            //If the file doesn't exist, return a blank list.
            if (!System.IO.File.Exists(file_name))
                return barcodedata_list;
            try
            {
                // Builds one cBarcodeData per barcode element in file order. Children are read
                // through .Value, so a missing data, date, time, guid or barIsSent element throws
                // NullReferenceException, which is logged and thrown again.
                XElement barcodes = XElement.Load(file_name);

                foreach (XElement bc in barcodes.Elements("barcode"))
                {
                    cBarcodeData bcd = new cBarcodeData();
                    bcd.barcode_data = bc.Element("data").Value;
                    bcd.date = bc.Element("date").Value;
                    bcd.time = bc.Element("time").Value;
                    bcd.guid = bc.Element("guid").Value;
                    // Convert.ToBoolean ignores case, so it reads both the True or False text from
                    // InsertData and the lower-case true from UpdateDataAfterSent.
                    bcd.IsSent = Convert.ToBoolean(bc.Element("barIsSent").Value);
                    if (bc.Element("description") != null)
                    {
                        bcd.description = bc.Element("description").Value;
                    }
                    // Custom fields are packed into slots from 0 in document order, whatever slot
                    // they were saved from.
                    if (bc.Element("custom_field") != null)
                    {
                        cBarcodeData.user_field ufield;
                        ufield = new cBarcodeData.user_field();
                        int i = 0;
                        foreach (XElement cfield in bc.Elements("custom_field"))
                        {
                            ufield.name = cfield.Attribute("name").Value;
                            ufield.value = cfield.Element("value").Value;
                            bcd.setCustom_fields(i, ufield);
                            i++;
                        }
                    }

                    barcodedata_list.Add(bcd);

                }
                return barcodedata_list;
            }
            catch (System.IO.IOException ioe)
            {
                string toLog = ioe.Message + "\n" + ioe.StackTrace;
                ErrorLog.CreateLog(toLog);
                throw ioe;
            }
            catch (Exception e)
            {
                string toLog = e.Message + "\n" + e.StackTrace;
                ErrorLog.CreateLog(toLog);
                throw e;
            }
        }
        /// <summary>
        /// Constructs a cData Object from an XML representation of the object.
        /// </summary>
        /// <param name="barcode_node">The XML representation.</param>
        /// <returns>The constructed object.</returns>
        public IData FromXML(XElement barcode_node)
        {
            // Unlike RetrieveAllData, this uses the explicit XElement conversions. A missing data,
            // date, time or guid element gives null, but a missing barIsSent throws.
            cBarcodeData bdata = new cBarcodeData();
            bdata.barcode_data = (string)barcode_node.Element("data");
            bdata.date = (string)barcode_node.Element("date");
            bdata.time = (string)barcode_node.Element("time");
            bdata.guid = (string)barcode_node.Element("guid");
            bdata.IsSent = (bool)barcode_node.Element("barIsSent");
            if (barcode_node.Element("description") != null)
            {
                bdata.description = barcode_node.Element("description").Value;
            }
            if (barcode_node.Element("custom_field") != null)
            {
                cBarcodeData.user_field cfield;
                cfield = new cBarcodeData.user_field();
                int i = 0;
                foreach (XElement field in barcode_node.Elements("custom_field"))
                {
                    cfield.name = field.Attribute("name").Value;
                    cfield.value = field.Element("value").Value;
                    bdata.setCustom_fields(i, cfield);
                    i++;
                }
            }
            return bdata;
        }

        /// <summary>
        /// Removes a single barcode data from the database that matches 
        /// the specified id.
        /// </summary>
        /// <param name="id">The id of the data object to remove.</param>
        public void RemoveData(System.Guid id)
        {
            // Finds the first guid element whose text equals the id's default string form and
            // removes its whole barcode parent. When nothing matches, it returns without saving.
            string target_guid = id.ToString();
            //If the file doesn't exist, throw exception.
            if (!System.IO.File.Exists(file_name))
            {
                throw new System.IO.FileNotFoundException("XML file barcodes.xml could not be found");
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(file_name);
                //Select guid to determine if that barcode data is to be removed.
                XmlNode guid = xmlDoc.SelectSingleNode("/barcode_data/barcode/guid [. ='" + target_guid + "']");
                if (guid == null) //You don't want to remove anything, so return.
                    return;
                XmlNode barcode = guid.ParentNode;

                //Remove the barcode data with matching identifier.
                barcode.ParentNode.RemoveChild(barcode);

                xmlDoc.Save(file_name);
        }
        catch (System.IO.IOException ioe)
        {
            string toLog = ioe.Message + "\n" + ioe.StackTrace;
            ErrorLog.CreateLog(toLog);
            throw ioe;
        }
            catch (Exception e)
            {
                string toLog = e.Message + "\n" + e.StackTrace;
                ErrorLog.CreateLog(toLog);
                throw e;
            }
        }

        /// <summary>
        /// Removes all barcode data from an XML file.
        /// </summary>
        public void PurgeStorage()
        {
            //Remove all barcode data nodes from the XML file. This will effectively clear out the DB.
            try
            {
                // There is no existence check here, so a missing file comes out of Load as a
                // FileNotFoundException.
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(file_name);
                XmlNode barcode = doc.SelectSingleNode("/barcode_data");
                if (barcode == null)
                    throw new Exception("xml file does not have a root node. Operation cancelled.");
                // RemoveAll clears every entry and any attributes on the root but keeps the root
                // itself, so InsertData can append to it later.
                barcode.RemoveAll();
                doc.Save(file_name);
            }
            catch (System.IO.FileNotFoundException fe)
            {
                // This catch must come before the IOException catch because FileNotFoundException
                // derives from IOException. The exception thrown again carries a fixed message
                // instead of the original one.
                string toLog = fe.Message + "\n" + fe.StackTrace;
                ErrorLog.CreateLog(toLog);
                throw new System.IO.FileNotFoundException("The XML file barcodes.xml could not be found");
            }
            catch (System.IO.IOException ioe)
            {
                string toLog = ioe.Message + "\n" + ioe.StackTrace;
                ErrorLog.CreateLog(toLog);
                throw ioe;
            }
            catch (Exception e)
            {
                string toLog = e.Message + "\n" + e.StackTrace;
                ErrorLog.CreateLog(toLog);
                throw e;
            }
        }

        /// <summary>
        /// Returns true if the data is marked as sent. False otherwise.
        /// </summary>
        /// <param name="data">The data to query</param>
        /// <returns>True if data is marked as sent. False otherwise.</returns>
        public bool IsSent(IData data)
        {
            // Reads the flag from the object passed in, not from the file.
            return data.IsSent;
        }

        /// <summary>
        /// Update the data entry by flagging the data as been sent to the cloud.
        /// </summary>
        /// <param name="data">The data to flag as sent.</param>
        public void UpdateDataAfterSent(IData data)
        {
            // The load sits outside the try, so a missing or malformed file throws without being
            // logged.
            XDocument updatedNode = XDocument.Load(file_name);
            var updatedRoot = updatedNode.Root;
            var updateIdentity = data.GetGuid();
            try
            {
                var match = from b in updatedRoot.Elements()
                            where updateIdentity.ToString().Equals(b.Element("guid").Value)
                            select b;
                // Single throws unless exactly one child has the matching guid. Any failure here,
                // including a child with no guid element, is logged and thrown again as a plain
                // Exception.
                var updatedElement = match.Single();
                // Written in lower case. Convert.ToBoolean in RetrieveAllData still reads it as
                // true.
                updatedElement.SetElementValue("barIsSent", "true");
            }
            catch (Exception e)
            {
                string toLog = e.Message + "\n" + e.StackTrace;
                ErrorLog.CreateLog(toLog);
                throw new Exception("BarcodeHandler: Can not update data " + e.Message);
            }
            // The file is saved only after the update succeeds, so a failed lookup leaves it
            // unchanged.
            updatedRoot.Save(file_name);
        }

        public void UpdateBarcodePreferences(DataPreference dataPreference)
        {
            // The limit is stored before the duplicate flag is parsed. If the flag text is not
            // true or false, Boolean.Parse throws after the new limit is already in place, and no
            // trim happens.
            this._max_barcodes = uint.Parse((string)dataPreference.DataPreferenceTable["MaxBarcodeRetained"]);
            this._allow_duplicates = Boolean.Parse(dataPreference.DataPreferenceTable["AllowBarcodeDuplicates"].ToString());
            // The new limit is applied at once; a limit of 0 trims nothing.
            if (this._max_barcodes > 0)
            {
                this.TrimNode();
            }
        }
    }


}
