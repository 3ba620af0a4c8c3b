/*
 * Keeps the application's preferences in an XML file beside the executing assembly and converts
 * between its elements and data and transport preference objects. LoadXmlFile must run first: it
 * loads or rebuilds the file, caches the Defaults and ApplicationSettings nodes, the deferred
 * DataPreference and TransportPreference queries and the rc2Impl helper, then resolves the three
 * current-preference elements. Each UpdateEntry overload either finds a stored element by Name or
 * appends a new one, writes the object's fields as child elements, and saves the file. The Set,
 * Update and Get current methods store a chosen name under the root, resolve it to a user element
 * of the matching Type or else to a Defaults element, and build a fresh object from that cached
 * element on each Get. Passwords are encrypted by rc2Impl before they are written and decrypted
 * when they are read back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.IO;
using System.Reflection;
using Authentication_Handler;
using Error_Reporting;

namespace Preference_Handler
{
    /// <summary>
    /// Wraps one loaded XDocument, and the element fields are live nodes of that tree, so an edit
    /// made through one field is visible through the others until the document is loaded again.
    /// </summary>
    class XMLHelper
    {
        /// <summary>
        /// Loaded document. DeleteDataPreference saves through it, while the other writers save
        /// through root, and both write the same tree to configFileName.
        /// </summary>
        private XDocument xmlDoc;
        private XElement root;
        private XElement defaultRoot;
        private XElement applicationRoot;
        /// <summary>
        /// Deferred queries over applicationRoot: each enumeration rereads its current children, so
        /// elements that are appended or removed later are seen even without reassigning the field.
        /// </summary>
        private IEnumerable<XElement> dataPreferenceList;
        private IEnumerable<XElement> transportPreferenceList;
        /// <summary>
        /// Resolved current elements, each pointing either into ApplicationSettings or into
        /// Defaults when no user entry matches, and each set only by its matching Update method.
        /// </summary>
        private XElement currentDataPreferenceElement;
        private XElement currentLocalTransPreferenceElement;
        private XElement currentEmailPreferenceElement;
        /// <summary>
        /// Encrypts passwords before they are written and decrypts them when transport preferences
        /// are read back.
        /// </summary>
        private RC2Impl rc2Impl;
        /// <summary>
        /// Directory of the executing assembly, taken from the local path of its CodeBase URI.
        /// </summary>
        private static string AppPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
        /// <summary>
        /// Preferences file that every method reads and writes; the path is fixed when the type is
        /// first used.
        /// </summary>
        private static readonly string configFileName = AppPath + "\\Preferences.config";

        /// <summary>
        /// Must be called before any other member, because every other method reads the fields it
        /// sets. A missing file is reported to the user and to the log, rebuilt by
        /// DefaultPreferenceWriter, and loaded again; any other load error leaves the method
        /// unchanged.
        /// </summary>
        public void LoadXmlFile()
        {


            try
            {
                xmlDoc = XDocument.Load(configFileName);
           }
            catch (FileNotFoundException exception)
            {
                string ErrorMessage = "The Preferences.config file got deleted,we are reconstructing it." +
                    "Your old preferences are lost.Please hit OK to continue launching application.";
                MessageBox.Show(ErrorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                string ErrorLine = exception.Message + "\n" + exception.StackTrace;
                ErrorLog.CreateLog(ErrorLine);


                // Rebuilds the file so that the second Load finds it; if that Load fails as well,
                // its exception leaves the method.
                DefaultPreferenceWriter.WriteFile();
                xmlDoc = XDocument.Load(configFileName);



            }
            // DefaultPreferenceWriter leaves the file read-only, while every load and change below
            // saves it again.
            FileInfo configFile = new FileInfo(configFileName);
            // The mask clears only the ReadOnly bit and keeps every other attribute bit of the
            // file.
            configFile.Attributes &= ~FileAttributes.ReadOnly;
            // Get the root node
            root = xmlDoc.Root;
            //get the defaults node 
            defaultRoot = root.Element("Defaults");
            //get the root node of the application settings 
            applicationRoot = root.Element("ApplicationSettings");
            
            //Creating Encrypting Providers
            rc2Impl = RC2Impl.getRC2Instance();


            // The empty catches leave a list field null when the query throws, for example when no
            // ApplicationSettings node was found.
            try
            {
                dataPreferenceList = applicationRoot.Elements("DataPreference");
            }
            catch { }
            try
            {
                transportPreferenceList = applicationRoot.Elements("TransportPreference");
            }
            catch { }
            //Get the three requied CurrentXPreferences Element 
            try
            {
                // Order matters here: the data lookup enumerates dataPreferenceList and the two
                // transport lookups enumerate transportPreferenceList, and both are assigned
                // above.
                UpdateCurrentDataPreference();
                UpdateCurrentLFtpPreference();
                UpdateCurrentEmailPreference();
            }
            catch (Exception exception)
            {
                string ErrorLine = exception.Message + "\n" + exception.StackTrace;
                ErrorLog.CreateLog(ErrorLine);
                // The error is logged with its stack trace first; the caller then receives a new
                // Exception that carries only the message.
                throw new Exception(exception.Message);
            }
        }




        #region Updating or Inserting in the Applcation Settings
        /// <summary>
        /// Writes a data preference. When present is false a new DataPreference element is
        /// appended; when it is true the stored element with the same Name is edited, and that
        /// element is expected to exist. Each table entry becomes a child named by its key,
        /// replacing any earlier child of that name: key MaxImageRetained with value 5 gives
        /// &lt;MaxImageRetained&gt;5&lt;/MaxImageRetained&gt;. CustomField children are rebuilt
        /// from MetaDataList.
        /// </summary>
        public void UpdateEntry(DataPreference inputPreference, bool present)
        {
            // When the table is null nothing is written, not even a new element.
            if (inputPreference.DataPreferenceTable == null)
            {
                return;
            }
            XElement current=null;
            Hashtable current_htb = inputPreference.DataPreferenceTable;
            IDictionaryEnumerator ide_htb = current_htb.GetEnumerator();
            // A new element gets only its Name at this point; every setting is added by the loops
            // below.
            if (present == false)
            {
                current = new XElement("DataPreference",
                                        new XElement("Name", inputPreference.Name));
                applicationRoot.Add(current);
            }
            else
            {
                foreach (XElement xElementIterator in dataPreferenceList)
                {
                    if (xElementIterator.Element("Name").Value == inputPreference.Name)
                    {
                        current = xElementIterator;
                        break;
                    }
                }
                // Old CustomField children are dropped so that the loop below rewrites them from
                // MetaDataList instead of adding duplicates. Remove copies the sequence before
                // removing, so it works over the live query.
                IEnumerable<XElement> customFieldList = current.Elements("CustomField");
                if (customFieldList != null)
                    customFieldList.Remove<XElement>();

            }
            //updation part for both present or absent
            while (ide_htb.MoveNext())
            {
                // SetElementValue replaces the first child with that name or adds one; keys that
                // are absent from the table keep their stored elements.
                current.SetElementValue(ide_htb.Key.ToString(), ide_htb.Value.ToString());
            }
            // Each string becomes its own CustomField child in list order, and
            // DataPreferenceFromXML reads them back in that same order.
            foreach(string stringElement in inputPreference.MetaDataList)
            {
                current.Add(new XElement("CustomField",stringElement));

            }
            // The file is rewritten on every update; the reassignment below only renews the same
            // deferred query.
            root.Save(configFileName);
            dataPreferenceList = applicationRoot.Elements("DataPreference");
        }


        /// <summary>
        /// Writes a TCP/IP or email transport preference. A new element starts with Type
        /// TcpIpPreference and its Name. An existing element is matched by Name alone, whatever its
        /// Type, and must exist. Only non-null fields are written, so a null field keeps the stored
        /// value.
        /// </summary>
        public void UpdateEntry(TcpIpPreference tcpIPPreference, bool present)
        {
            XElement current = null;
            string encryptedPassword;

            #region Getting/Creating the proper current(updated or appended) element "TransportPreference" element

            if (present == false)
            {


                current = new XElement("TransportPreference",
                                            new XAttribute("Type", "TcpIpPreference"),

                                            new XElement("Name", tcpIPPreference.Name));
                applicationRoot.Add(current);
            }
            else
            {
                // Name lookup over every transport entry; the first match wins.
                foreach (XElement xElementIterator in transportPreferenceList)
                {
                    if (xElementIterator.Element("Name").Value == tcpIPPreference.Name)
                    {
                        current = xElementIterator;
                        break;
                    }
                }

            }

            #endregion

            #region Updating All Common Fields of "TransportPreference" element

            if (tcpIPPreference.ServerName != null)
                current.SetElementValue("ServerName", tcpIPPreference.ServerName);

            if (tcpIPPreference.ServerIp != null)
                current.SetElementValue("ServerIp", tcpIPPreference.ServerIp);

            if (tcpIPPreference.UserName != null)
                current.SetElementValue("UserName", tcpIPPreference.UserName);

            // The element is named PassWord, which is the name TransportPreferenceFromXml reads
            // and decrypts.
            if (tcpIPPreference.Password != null)
            {
                //encrypting the password before saving  
                encryptedPassword = rc2Impl.Encrypt(tcpIPPreference.Password);
                current.SetElementValue("PassWord", encryptedPassword);
            }
            #endregion
            #region Get the remaining fiels of EmailPreference of TcpIpPreference
            // The full runtime type name is tested, so an EmailPreference object passed to this
            // overload has its Type attribute switched to EmailPreference and its email fields
            // written as well.
            if (tcpIPPreference.GetType().ToString().Contains("EmailPreference"))
            {
                current.SetAttributeValue("Type", "EmailPreference");
                UpdateEmailFields(current, (EmailPreference)tcpIPPreference);
            }

            #endregion

            // One save covers both the shared fields and the email fields.
            root.Save(configFileName);
            transportPreferenceList = applicationRoot.Elements("TransportPreference");
        }


        /// <summary>
        /// Writes the email-only fields of an element. The To, Bcc and Cc children are each removed
        /// and rebuilt from their list, so an empty list clears them. The scalar fields are written
        /// only when they are not null; Note is stored as Message and OutlookAccountName as
        /// AccountName.
        /// </summary>
        public void UpdateEmailFields(XElement current, EmailPreference emailPreference)
        {
            IEnumerable<XElement> entryNodes;

            entryNodes = from node in current.Elements("To") select node;
            if (entryNodes != null)
            {
                entryNodes.Remove<XElement>();
            }
            foreach (string toString in emailPreference.ToAddressList)
            {
                current.Add(new XElement("To", toString));

            }

            
            // The test passes for any non-null value, so an empty string is stored as an empty
            // TextPlacement element, while null leaves the stored element as it is.
            if (emailPreference.TextPlacement != null || emailPreference.TextPlacement=="")
                current.SetElementValue("TextPlacement", emailPreference.TextPlacement);

            if (emailPreference.Note != null)
                current.SetElementValue("Message", emailPreference.Note);
            if (emailPreference.Subject != null)
                current.SetElementValue("Subject", emailPreference.Subject);

            entryNodes = from node in current.Elements("Bcc") select node;
            if (entryNodes != null)
            {
                entryNodes.Remove<XElement>();
            }
            foreach (string BccString in emailPreference.BCCAddressList)
            {
                current.Add(new XElement("Bcc", BccString));

            }
            entryNodes = from node in current.Elements("Cc") select node;
            if (entryNodes != null)
            {
                entryNodes.Remove<XElement>();
            }
            foreach (string CcString in emailPreference.CCAddressList)
            {
                current.Add(new XElement("Cc", CcString));
               

            }

            if (emailPreference.OutlookAccountName != null)
                current.SetElementValue("AccountName", emailPreference.OutlookAccountName);

        }



        /// <summary>
        /// Writes a database transport preference. A new element gets every field at once, with the
        /// password encrypted, and a null DataBaseName, ServerName, UserName, TableName or
        /// ConnectionString yields an empty element. An existing element matched by Name gets only
        /// its non-null fields. In both cases each ColumnHashTable entry becomes a child named by
        /// its key.
        /// </summary>
        public void UpdateEntry(DataBasePreference dbPreference, bool present)
        {

            XElement current = null;
            #region Getting/Creating the proper current "TransportPreference" element for DataBase

            if (present == false)
            {


                current = new XElement("TransportPreference",
                                               new XAttribute("Type", "DataBasePreference"),
                                            new XElement("Name", dbPreference.Name),
                                            new XElement("DataBaseName", dbPreference.DataBaseName),
                                            new XElement("ServerName", dbPreference.ServerName),
                                            new XElement("UserName", dbPreference.UserName),
                                            new XElement("TableName", dbPreference.TableName),
                                            new XElement("PassWord",rc2Impl.Encrypt(dbPreference.PassWord)),
                                           
    
                                            new XElement("ConnectionString", dbPreference.ConnectionString));

                applicationRoot.Add(current);
            }
            else
            {
                // Matched by Name alone, as in the TCP/IP overload, and the element is expected to
                // exist.
                foreach (XElement xElementIterator in transportPreferenceList)
                {
                    if (xElementIterator.Element("Name").Value == dbPreference.Name)
                    {
                        current = xElementIterator;
                        break;
                    }
                }
                #endregion

                #region Updating entries in/for "TransportPreference" element for for DataBase
                // A null field keeps whatever the stored element already holds.
                if (dbPreference.DataBaseName != null)
                    current.SetElementValue("DataBaseName", dbPreference.DataBaseName);

                if (dbPreference.ServerName != null)
                    current.SetElementValue("ServerName", dbPreference.ServerName);

                if (dbPreference.UserName != null)
                    current.SetElementValue("UserName", dbPreference.UserName);

                if (dbPreference.PassWord != null)
                    current.SetElementValue("PassWord", rc2Impl.Encrypt(dbPreference.PassWord));

                if (dbPreference.ConnectionString != null)
                    current.SetElementValue("ConnectionString", dbPreference.ConnectionString);

                if (dbPreference.TableName != null)
                    current.SetElementValue("TableName", dbPreference.TableName);
            }
            // TransportPreferenceFromXml reads back only keys whose names contain Column. For
            // example, key BarcodeColumn with value Code gives <BarcodeColumn>Code</BarcodeColumn>
            // and is read back, while a key without that word is not.
            IDictionaryEnumerator ide_htb = dbPreference.ColumnHashTable.GetEnumerator();
            while (ide_htb.MoveNext())
            {

                current.SetElementValue(ide_htb.Key.ToString(), ide_htb.Value.ToString());

            }

            root.Save(configFileName);
            transportPreferenceList = applicationRoot.Elements("TransportPreference");

            #endregion
        }


        /// <summary>
        /// Writes a local file transfer preference. A new element gets Type, Name and Path. An
        /// existing element, matched by Name and expected to exist, has only its Path replaced.
        /// </summary>
        public void UpdateEntry(LocalFileTransferPreference lftpPreference, bool present)
        {
            XElement current = null;
            #region Getting/Creating the proper current "TransportPreference" element for LocalFileTransferPreference

            if (present == false)
            {


                current = new XElement("TransportPreference",
                                            new XAttribute("Type", "LocalFileTransferPreference"),
                                            new XElement("Name", lftpPreference.Name),
                                            new XElement("Path", lftpPreference.Path));

                applicationRoot.Add(current);
            }
            else
            {
                foreach (XElement xElementIterator in transportPreferenceList)
                {
                    if (xElementIterator.Element("Name").Value == lftpPreference.Name)
                    {
                        current = xElementIterator;
                        break;
                    }

                }
                // Unlike the other overloads there is no null test here, and SetElementValue with
                // a null value removes the Path element.
                current.SetElementValue("Path", lftpPreference.Path);
            }
            root.Save(configFileName);
            transportPreferenceList = applicationRoot.Elements("TransportPreference");

            #endregion
        }


        #endregion

        #region Methods to Get list of strings for preference names for user to choose from
        /// <summary>
        /// Returns the names offered for data preferences: the literal DefaultDataPreference first,
        /// then each stored Name in document order. With entries A and B the result is
        /// DefaultDataPreference, A, B.
        /// </summary>
        public List<string> GetDataPreferenceNames()
        {
            List<string> list = new List<string>();
            // This label names no stored entry; passed to SetCurrentDataPreference, it resolves to
            // Defaults through the fallback in UpdateCurrentDataPreference unless a user entry has
            // that Name.
            list.Add("DefaultDataPreference");

            if (dataPreferenceList.Count<XElement>() != 0)
            {
                foreach (XElement xElementIterator in dataPreferenceList)
                {
                    list.Add(xElementIterator.Element("Name").Value);
                }
            }

            return list;
        }

        /// <summary>
        /// Lists DefaultLocalFtpPreference and DefaultEmailPreference first, then every stored
        /// transport name of any Type, so TCP/IP and database entries appear as well.
        /// </summary>
        public List<string> GetTransportPreferenceNames()
        {
            List<string> list = new List<string>();
            
            list.Add("DefaultLocalFtpPreference");
            list.Add("DefaultEmailPreference");
            if (transportPreferenceList.Count<XElement>() != 0)
            {
                foreach (XElement xElementIterator in transportPreferenceList)
                {
                    list.Add(xElementIterator.Element("Name").Value);
                }
            }

            return list;
        }
        #endregion 

        #region Delete Operations for DataPreference
        /// <summary>
        /// Removes every stored data preference with the given name and saves the whole document.
        /// If the current selection named the deleted entry, it moves to the default. An unknown
        /// name removes nothing, but the file is still saved.
        /// </summary>
        public void DeleteDataPreference(string preferenceName)
        {

            //delete the actual node(whole) element; a copy of the list is walked, since removing
            //a node ends a walk of the live list
            foreach (XElement xElementIterator in dataPreferenceList.ToList())
            {
                if (xElementIterator.Element("Name").Value == preferenceName)
                {
                    xElementIterator.Remove();
                }


            }
            //save the file
            xmlDoc.Save(configFileName);

            //if the currentElement has the preferenceName point the current to Default

            if (root.Element("CurrentDataPreference").Value == preferenceName)
            {
                // Rewriting the current name also re-resolves currentDataPreferenceElement, which
                // otherwise would still point at the detached node.
                SetCurrentDataPreference("DefaultDataPreference");
            }

        }
        #endregion

        #region Getting Default DataPreference

        /// <summary>
        /// Reads Defaults/MessagePreference/NumOfRetainedMessages; Int32.Parse throws on a value
        /// that is not an integer.
        /// </summary>
        public int DefaultNumOfRetainedMessages()
        {
            XElement messageNode = defaultRoot.Element("MessagePreference");

            XElement numOfRetained = messageNode.Element("NumOfRetainedMessages");
            return Int32.Parse(numOfRetained.Value);
        }
        /// <summary>
        /// Builds the object from the Defaults DataPreference element, not from the current
        /// selection.
        /// </summary>
        public DataPreference DefaultDataPreference()
        {

            return DataPreferenceFromXML(defaultRoot.Element("DataPreference"));

 
        }
        #endregion

        #region Getting Default TransportPreference
        /// <summary>
        /// Takes the first Defaults TransportPreference whose Type is LocalFileTransferPreference.
        /// The defaults are expected to hold one, because otherwise a null element reaches
        /// TransportPreferenceFromXml.
        /// </summary>
        public LocalFileTransferPreference DefaultLocalFtpPreference()
        {

            IEnumerable<XElement> localFtpList = defaultRoot.Elements("TransportPreference");
            XElement localFtpDefault = null;
            foreach (XElement xElementIterator in localFtpList)
            {
                if (xElementIterator.Attribute("Type").Value == "LocalFileTransferPreference")
                {
                    localFtpDefault = xElementIterator;
                    break;
                }

            }

            // The cast holds because any Type other than TcpIpPreference, EmailPreference or
            // DataBasePreference is built as a LocalFileTransferPreference.
            return (LocalFileTransferPreference)TransportPreferenceFromXml(localFtpDefault);
        }
        /// <summary>
        /// Same search as DefaultLocalFtpPreference for Type EmailPreference; the matching
        /// conversion branch returns an EmailPreference, so the cast holds.
        /// </summary>
        public EmailPreference DefaultEmailPreference()
        {

            IEnumerable<XElement> emailList = defaultRoot.Elements("TransportPreference");
            XElement emailDefault = null;
            foreach (XElement xElementIterator in emailList)
            {
                if (xElementIterator.Attribute("Type").Value == "EmailPreference")
                {
                    emailDefault = xElementIterator;
                    break;
                }
            }
          
            return (EmailPreference)TransportPreferenceFromXml(emailDefault);
        }
        #endregion

        #region Methods used to get the images and barocdes Length

        /// <summary>
        /// Finds the stored data preference with the same Name and parses its MaxBarcodeRetained
        /// element. With no matching name the result is 0, so a preference built from Defaults
        /// gives 0 unless a user entry shares its Name.
        /// </summary>
        public int GetMaxBarcodeRetained(DataPreference inputPreference)
        {
            int value = 0;
            foreach (XElement xElementIterator in dataPreferenceList)
            {
                if (xElementIterator.Element("Name").Value == inputPreference.Name)
                {

                    // A matched element that lacks MaxBarcodeRetained, or holds a value that is
                    // not an integer, throws instead of returning 0.
                    value = Int32.Parse(xElementIterator.Element("MaxBarcodeRetained").Value);
                    break;
                }
            }
            return value;
        }
        /// <summary>
        /// Same lookup as GetMaxBarcodeRetained, reading the singular element name
        /// MaxCoordinateRetained, which DataPreferenceFromXML also uses.
        /// </summary>
        public int GetMaxCoordinatesRetained(DataPreference inputPreference)
        {
            int value = 0;
            foreach (XElement xElementIterator in dataPreferenceList)
            {
                if (xElementIterator.Element("Name").Value == inputPreference.Name)
                {

                    value = Int32.Parse(xElementIterator.Element("MaxCoordinateRetained").Value);
                    break;
                }
            }
            return value;
        }
        /// <summary>
        /// Same lookup, reading MaxSignatureRetained; the result is 0 when no stored entry has the
        /// Name.
        /// </summary>
        public int GetMaxSignatureRetained(DataPreference inputPreference)
        {
            int value = 0;
            foreach (XElement xElementIterator in dataPreferenceList)
            {
                if (xElementIterator.Element("Name").Value == inputPreference.Name)
                {

                    value = Int32.Parse(xElementIterator.Element("MaxSignatureRetained").Value);
                    break;
                }
            }
            return value;
        }
        /// <summary>
        /// Same lookup, reading MaxImageRetained; the result is 0 when no stored entry has the
        /// Name.
        /// </summary>
        public int GetMaxImageRetained(DataPreference inputPreference)
        {
            int value = 0;
            foreach (XElement xElementIterator in dataPreferenceList)
            {
                if (xElementIterator.Element("Name").Value == inputPreference.Name)
                {

                    value = Int32.Parse(xElementIterator.Element("MaxImageRetained").Value);
                    break;
                }
            }
            return value;
        }

        #endregion
        #region Current Element Settings

        

        //Used in the Preference UI Form Code
        //The radio button for select the deafult preference when the selected prefence is deleted
        public void SetCurrentDataPreference(string preferenceName)
        {
            // The CurrentDataPreference element must exist under the root. The name is saved
            // before it is resolved, so the file keeps it even when it matches no entry.
            root.Element("CurrentDataPreference").Value = preferenceName;

            //rewrite the root
            root.Save(configFileName);

            //upadte the currentdataprefernce too
            UpdateCurrentDataPreference();
        }


        /// <summary>
        /// Resolves the name stored in CurrentDataPreference to the first stored DataPreference
        /// with that Name. When none matches it falls back to the Defaults DataPreference element,
        /// so the field is set whenever Defaults holds one.
        /// </summary>
        private void UpdateCurrentDataPreference()
        {
            string currentDataPreferenceString = root.Element("CurrentDataPreference").Value;

            // Cleared first so that a previous selection cannot survive when the name matches
            // nothing.
            currentDataPreferenceElement = null;
            foreach (XElement xElementIterator in dataPreferenceList)
            {
                if (xElementIterator.Element("Name").Value == currentDataPreferenceString)
                {
                    currentDataPreferenceElement = xElementIterator;
                    break;
                }
            }
            if (currentDataPreferenceElement == null)
            {
                currentDataPreferenceElement = defaultRoot.Element("DataPreference");
            }
        }


        /// <summary>
        /// Builds a new object from the cached element on each call, so later edits to that element
        /// appear in the next result.
        /// </summary>
        public DataPreference GetCurrentDataPreference()
        {


            return DataPreferenceFromXML(currentDataPreferenceElement);
           


        }

        /// <summary>
        /// Converts a DataPreference element into an object. Name is required. CustomField values
        /// go into MetaDataList in document order. Each known setting element that exists is copied
        /// into the table under its own element name, and elements not named here are ignored.
        /// </summary>
        private DataPreference DataPreferenceFromXML(XElement element)
        {
  


            DataPreference dataPreference = new DataPreference(element.Element("Name").Value);
            List<string> metaList = dataPreference.MetaDataList;
            Hashtable hashtable = dataPreference.DataPreferenceTable;
            IEnumerable<XElement> customFieldNodes = element.Elements("CustomField");
            //adding to meta data using the node.value 
            foreach (XElement node in customFieldNodes)
            {
                metaList.Add(node.Value); 
            }
            // An absent element adds no key at all, rather than a key with an empty value.
            if (element.Element("MaxBarcodeRetained") != null)
                hashtable.Add("MaxBarcodeRetained", element.Element("MaxBarcodeRetained").Value);
            if (element.Element("MaxImageRetained") != null)
                hashtable.Add("MaxImageRetained", element.Element("MaxImageRetained").Value);


            if (element.Element("ImageType") != null)
                hashtable.Add("ImageType", element.Element("ImageType").Value);


            if (element.Element("ImageQuality") != null)
                hashtable.Add("ImageQuality", element.Element("ImageQuality").Value);



            if (element.Element("ImageResolution") != null)
                hashtable.Add("ImageResolution", element.Element("ImageResolution").Value);




            if (element.Element("BitsPerPixel") != null)
                hashtable.Add("BitsPerPixel", element.Element("BitsPerPixel").Value);




            if (element.Element("MaxCoordinateRetained") != null)
                hashtable.Add("MaxCoordinateRetained", element.Element("MaxCoordinateRetained").Value);



            if (element.Element("MaxSignatureRetained") != null)
                hashtable.Add("MaxSignatureRetained", element.Element("MaxSignatureRetained").Value);


            if (element.Element("AllowBarcodeDuplicates") != null)
                hashtable.Add("AllowBarcodeDuplicates", element.Element("AllowBarcodeDuplicates").Value);





            if (element.Element("GeoCodeEnabled") != null)
                hashtable.Add("GeoCodeEnabled", element.Element("GeoCodeEnabled").Value);
            XElement mapTypeElement = element.Element("MappingDbType");

            #region MappingFeilds
            // The mapping fields are read only when MappingDbType exists. In that case FilePath is
            // read without a null check and so is required, while the other three are optional.
            if (mapTypeElement != null)
                    {
                        hashtable.Add("MappingDbType", mapTypeElement.Value);
                        XElement filePathElement = element.Element("FilePath");
                        hashtable.Add("FilePath", filePathElement.Value);
                        XElement mappingTableNameElement = element.Element("MappingTableName");
                        if (mappingTableNameElement != null)
                            hashtable.Add("MappingTableName", mappingTableNameElement.Value);
                        XElement barcodeColumnElement = element.Element("BarcodeColumn");
                        if (barcodeColumnElement != null)
                            hashtable.Add("BarcodeColumn", barcodeColumnElement.Value);
                        XElement descriptionElement = element.Element("DescriptionField");
                        if (descriptionElement != null)
                            hashtable.Add("DescriptionField", descriptionElement.Value);
                    }
            #endregion

            return dataPreference;
        }

        /// <summary>
        /// Stores the name in the CurrentTransportPreference element whose Type is
        /// LocalFileTransferPreference, saves, and re-resolves. If no such element exists nothing
        /// changes, and the resolve step then throws from Single.
        /// </summary>
        public void SetCurrentLFtpPreference(string preferenceName)
        {
            IEnumerable<XElement> sameTypeNodes = root.Elements("CurrentTransportPreference");

            foreach (XElement xElementIterator in sameTypeNodes)
            {
                if (xElementIterator.Attribute("Type").Value == "LocalFileTransferPreference")
                {
                    xElementIterator.Element("Name").Value = preferenceName;
                    break;
                }
            }

            // Saving here keeps the new name in the file even if the following resolve throws.
            root.Save(configFileName);

            UpdateCurrentLFtpPreference();
        }

        /// <summary>
        /// Resolves the current local transfer name to a stored TransportPreference that has both
        /// that Name and Type LocalFileTransferPreference. When none matches, it falls back to the
        /// first Defaults entry of that Type.
        /// </summary>
        private void UpdateCurrentLFtpPreference()
        {

            #region Getting the current<localFtp>element format only
            IEnumerable<XElement> sameTypeNodes = from c in root.Elements("CurrentTransportPreference")
                                                  where c.Attribute("Type").Value.Equals("LocalFileTransferPreference")
                                                  select c;

            // Single throws unless exactly one CurrentTransportPreference of this Type exists
            // under the root.
            string currentLocalFtpString = sameTypeNodes.Single().Element("Name").Value;
            #endregion

            #region Finding the Proper transportPreference with same name as current element

            currentLocalTransPreferenceElement = null;
            foreach (XElement xElementIterator in transportPreferenceList)
            {
                // Matching on Type as well as Name stops an email or database entry with the same
                // Name from being chosen.
                if ((xElementIterator.Element("Name").Value == currentLocalFtpString) && (xElementIterator.Attribute("Type").Value == "LocalFileTransferPreference"))
                {
                    currentLocalTransPreferenceElement = xElementIterator;
                    break;
                }
            }
            if (currentLocalTransPreferenceElement == null)
            {
                {
                    IEnumerable<XElement> defaultsInnerDefaults = defaultRoot.Elements("TransportPreference");
                    foreach (XElement xElementIterator in defaultsInnerDefaults)
                    {
                        if (xElementIterator.Attribute("Type").Value == "LocalFileTransferPreference")
                        {
                            currentLocalTransPreferenceElement = xElementIterator;
                            break;
                        }
                    }
                }
            }

            #endregion
            // The file is written even though this method changes nothing in the tree.
            root.Save(configFileName);


        }
        /// <summary>
        /// Builds a fresh object from the resolved element; the cast holds because that element has
        /// Type LocalFileTransferPreference.
        /// </summary>
        public LocalFileTransferPreference GetCurrentLFtpPreference()
        {


            return (LocalFileTransferPreference)TransportPreferenceFromXml(currentLocalTransPreferenceElement);
        }



        /// <summary>
        /// Email counterpart of SetCurrentLFtpPreference: writes the name into the
        /// CurrentTransportPreference of Type EmailPreference, saves, then re-resolves.
        /// </summary>
        public void SetCurrentEmailPreference(string preferenceName)
        {
            #region Update the resepected transport type node to have the correct name
            //Get the respected sibling node with this type and updates its sibling to
            IEnumerable<XElement> sameTypeNodes = root.Elements("CurrentTransportPreference");

            foreach (XElement xElementIterator in sameTypeNodes)
            {
                if (xElementIterator.Attribute("Type").Value == "EmailPreference")
                {
                    xElementIterator.Element("Name").Value = preferenceName;
                    break;
                }
            }
            #endregion

            root.Save(configFileName);

            UpdateCurrentEmailPreference();
        }

        /// <summary>
        /// Same resolution as UpdateCurrentLFtpPreference for Type EmailPreference. Single requires
        /// exactly one current entry, a stored match needs both Name and Type, and the first
        /// Defaults email entry is the fallback.
        /// </summary>
        private void UpdateCurrentEmailPreference()
        {
            #region Getting the current<email>element format only
            IEnumerable<XElement> sameTypeNodes = from c in root.Elements("CurrentTransportPreference")
                                                  where c.Attribute("Type").Value.Equals("EmailPreference")
                                                  select c;

            string currentEmailString = sameTypeNodes.Single().Element("Name").Value;
            #endregion

            #region Finding the Proper transportPreference with same name as current element

            currentEmailPreferenceElement = null;
            foreach (XElement xElementIterator in transportPreferenceList)
            {
                if ((xElementIterator.Element("Name").Value == currentEmailString) && (xElementIterator.Attribute("Type").Value == "EmailPreference"))
                {
                    currentEmailPreferenceElement = xElementIterator;
                    break;
                }
            }
            if (currentEmailPreferenceElement == null)
            {
                {
                    IEnumerable<XElement> defaultsInnerDefaults = defaultRoot.Elements("TransportPreference");
                    foreach (XElement xElementIterator in defaultsInnerDefaults)
                    {
                        if (xElementIterator.Attribute("Type").Value == "EmailPreference")
                        {
                            currentEmailPreferenceElement = xElementIterator;
                            break;
                        }
                    }
                }
            }

            #endregion
            // As in the local transfer case, this saves a tree it has not changed.
            root.Save(configFileName);


        }



        /// <summary>
        /// Builds the email object from the resolved element on each call.
        /// </summary>
        public EmailPreference GetCurrentEmailPreference()
        {

            return (EmailPreference)TransportPreferenceFromXml(currentEmailPreferenceElement);

        }



        /// <summary>
        /// Turns a TransportPreference element into an object chosen by its Type attribute, which
        /// must exist, as must Name. EmailPreference and TcpIpPreference share the server, user and
        /// password fields. DataBasePreference reads its fixed fields plus its Column elements. Any
        /// other Type value is read as a local file transfer preference with a Path.
        /// </summary>
        private TransportPreference TransportPreferenceFromXml(XElement element)
        {
            string transportType = element.Attribute("Type").Value;

            string name = element.Element("Name").Value;
            
            TcpIpPreference tcpIpPreference = null;
            // An email object is built first with its own fields and then falls through to the
            // shared TCP/IP fields below, because it is held in the TcpIpPreference variable.
            if (transportType == "TcpIpPreference" || transportType == "EmailPreference")
            {

                #region Converting XML to EMAIL
                if (transportType == "EmailPreference")
                {
                    EmailPreference emailPreference = new EmailPreference(name);

                    XElement messageNode = element.Element("Message");
                    if (messageNode != null)
                    emailPreference.Note = messageNode.Value;

                    #region TextPlacement
                    XElement textPlacementNode = element.Element("TextPlacement");
                    if (textPlacementNode != null)
                        emailPreference.TextPlacement = textPlacementNode.Value;

                    #endregion
                    XElement subjectNode = element.Element("Subject");
                    if (subjectNode != null)
                        emailPreference.Subject = subjectNode.Value;

                    XElement outlookAccountNode = element.Element("AccountName");
                    if (outlookAccountNode != null)
                        emailPreference.OutlookAccountName = outlookAccountNode.Value;


                    #region Recipients
					
                    // To, Bcc and Cc children are each appended to their list in document order.
                    IEnumerable<XElement> recipientsNodes = from node in element.Elements("To") select node;
                    if (recipientsNodes.Count<XElement>() != 0)
                    {
                        List<string> metaList = emailPreference.ToAddressList;
                        foreach (XElement node in recipientsNodes)
                        {
                            metaList.Add(node.Value);
                        }
                    }
					
                    recipientsNodes = from node in element.Elements("Bcc") select node;
                    if (recipientsNodes.Count<XElement>() != 0)
                    {
                        List<string> metaList = emailPreference.BCCAddressList;
                        foreach (XElement node in recipientsNodes)
                        {
                            metaList.Add(node.Value);
                        }
                    }

                    recipientsNodes = from node in element.Elements("Cc") select node;
                    if (recipientsNodes.Count<XElement>() != 0)
                    {
                        List<string> metaList = emailPreference.CCAddressList;
                        foreach (XElement node in recipientsNodes)
                        {
                            metaList.Add(node.Value);
                        }
                       
                    }

                    #endregion
                    tcpIpPreference = emailPreference;
                }
                else
                    tcpIpPreference = new TcpIpPreference(element.Element("Name").Value);

                // Each shared field is optional and is set only when its element exists.
                if (element.Element("ServerName") != null)
                    tcpIpPreference.ServerName = element.Element("ServerName").Value;

                if (element.Element("ServerIp") != null)
                    tcpIpPreference.ServerIp = element.Element("ServerIp").Value;

                if (element.Element("UserName") != null)
                    tcpIpPreference.UserName = element.Element("UserName").Value;

                // PassWord holds the text produced by rc2Impl.Encrypt in UpdateEntry.
                if (element.Element("PassWord") != null)
                {
                    string encryptedPass = element.Element("PassWord").Value;
                    //decrypting the password

                    tcpIpPreference.Password = rc2Impl.Decrypt(encryptedPass);
                }

                #endregion
                return tcpIpPreference;
            }

            #region Converting XML Object to DataBase Object



            else if (transportType == "DataBasePreference")
            {
                // Unlike the other branches, every field here is required, because each Value is
                // read without a null check.
                DataBasePreference dbPreference = new DataBasePreference(element.Element("Name").Value);
                dbPreference.ServerName = element.Element("ServerName").Value;
                dbPreference.DataBaseName = element.Element("DataBaseName").Value;

                dbPreference.ConnectionString = element.Element("ConnectionString").Value;
                dbPreference.UserName = element.Element("UserName").Value;
                dbPreference.PassWord = rc2Impl.Decrypt(element.Element("PassWord").Value);
                dbPreference.TableName = element.Element("TableName").Value;

                Hashtable columnTable = dbPreference.ColumnHashTable;

                //Fill the Hashtable with the remaining children nodes into the column hashtable
                //Child nodes return the elments that contain the node name "Column"
                IEnumerable<XElement> columnNodes = (from node in element.Descendants()
                                                     where (((node.Name).ToString().Contains("Column")))
                                                     select node);
                //adding to hashtable using the node name as dictionary key and nodevalue as value pair
                foreach (XElement node in columnNodes)
                {
                    // Descendants is searched, so nested elements count too, and any name
                    // containing Column qualifies, for example BarcodeColumn. Hashtable.Add throws
                    // if two such elements share a name.
                    columnTable.Add(((node.Name).ToString()), node.Value);
                }

                return dbPreference;

            }

            #endregion
            else
            {
                // Fallback for every other Type value, including LocalFileTransferPreference; Name
                // and Path are both required.
                LocalFileTransferPreference lftp = new LocalFileTransferPreference(element.Element("Name").Value);
                lftp.Path = element.Element("Path").Value;
                return lftp;
            }




        }
        #endregion
    }


}
