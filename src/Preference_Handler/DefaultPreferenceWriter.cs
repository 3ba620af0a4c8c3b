/*
 * Writes a fresh Preferences.config beside the executing assembly, holding a default data
 * preference, a local-file and an email transport preference, and markers naming which of them are
 * current. WriteFile clears a read-only flag so the file can be overwritten, saves the bare root,
 * builds the rest of the tree in memory, saves again and then marks the file read-only. Any
 * failure is logged through ErrorLog and rethrown as a new exception carrying the original
 * message.
 */
using System;
using System.Xml.Linq;
using System.IO;
using Error_Reporting;
using System.Reflection;


namespace Preference_Handler
{
    /// <summary>
    /// Static class, so both path fields below are computed once per process before first use.
    /// </summary>
    public static class DefaultPreferenceWriter
    {
        /// <summary>
        /// CodeBase is a file URI, so the directory is taken from its local path.
        /// </summary>
        private static string AppPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
        /// <summary>
        /// Joined with a literal backslash, giving a Windows-style path inside the assembly's
        /// directory.
        /// </summary>
        private static readonly string configFileName = AppPath + "\\Preferences.config";


        /// <summary>
        /// Write the Preferences.config file with setting to default
        /// This method is called when the configuration file is being created for the first time 
        /// or when user hits reset defaults button
        /// </summary>
        public static void WriteFile()
        {

            try
            {
                // Build an XDocument  to represent the schema in memory.
                XDocument xDoc = new XDocument(
                                new XElement("PreferencesHandlerSettings"));
                // Write the XDoc to disk.

                FileInfo file = new FileInfo(configFileName);
                // Only the ReadOnly bit is cleared, other attributes stay; XDocument.Save throws
                // on a read-only file, so this must come before the first save.
                if (file.Exists && (file.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    file.Attributes &= ~FileAttributes.ReadOnly;
                }

                // This first save writes only the empty root; if a later step throws, the file on
                // disk is left holding just that element.
                xDoc.Save(configFileName);

                //  Status element
                XElement xStatus = xDoc.Root;

                // Add CurrentDataPreference
                xStatus.Add(new XElement("CurrentDataPreference", "DefaultDataPreference"));

                // Add CurrentTransportPreference

                xStatus.Add(new XElement("CurrentTransportPreference",
                            new XAttribute("Type", "LocalFileTransferPreference"),
                            new XElement("Name", "DefaultLocalFtpPreference")));

                // Add CurrentTransportPreference

                xStatus.Add(new XElement("CurrentTransportPreference",
                            new XAttribute("Type", "EmailPreference"),
                            new XElement("Name", "DefaultEmailPreference")));


                //  Defaults element

                XElement xDefaults = new XElement("Defaults");
                // Defaults is appended after the Current markers, so the file order is the Current
                // elements, then Defaults, then ApplicationSettings.
                xStatus.Add(xDefaults);
                
                //  Defaults/DataPreference
                XElement xDataPreference = new XElement("DataPreference");
                xDefaults.Add(xDataPreference);
                // This name must equal the text of CurrentDataPreference above so the current
                // marker points at this entry.
                xDataPreference.Add(new XElement("Name", "DefaultDataPreference"));
                // The four Max*Retained limits all get the same string value; element names equal
                // the DataPreference key constants.
                xDataPreference.Add(new XElement("MaxBarcodeRetained", "4294967295"));
                xDataPreference.Add(new XElement("MaxImageRetained", "4294967295"));
                xDataPreference.Add(new XElement("MaxCoordinateRetained", "4294967295"));
                xDataPreference.Add(new XElement("MaxSignatureRetained", "4294967295"));
                xDataPreference.Add(new XElement("ImageType", "JPG"));
                xDataPreference.Add(new XElement("ImageResolution", "FULL"));
                xDataPreference.Add(new XElement("ImageQuality", "60"));
                xDataPreference.Add(new XElement("BitsPerPixel", "8"));
                // MetaDataPresent and CustomField are not among the keys DataPreference.Validate
                // accepts.
                xDataPreference.Add(new XElement("MetaDataPresent", "true"));
                xDataPreference.Add(new XElement("CustomField", "userField1"));
                xDataPreference.Add(new XElement("AllowBarcodeDuplicates", "true"));
                xDataPreference.Add(new XElement("GeoCodeEnabled", "true"));

                //  Defaults/TransportPreference - Local File transfer

                XElement xLocalPreference = new XElement(
                                          "TransportPreference",
                                          new XAttribute("Type", "LocalFileTransferPreference"),
                                          new XElement("Name", "DefaultLocalFtpPreference"),
                                          new XElement("Path", @"My Device\My Documents"));

                // Type and Name here match the first CurrentTransportPreference element, linking
                // the marker to this entry.
                xDefaults.Add(xLocalPreference);

                //  Defaults/TransportPreference - Email

                XElement xEmailPreference = new XElement(
                                          "TransportPreference",
                                          new XAttribute("Type", "EmailPreference"),
                                          new XElement("Name", "DefaultEmailPreference"),
                                          new XElement("AccountName", "ActiveSync"));

                // Matches the second CurrentTransportPreference marker, whose Type is
                // EmailPreference.
                xDefaults.Add(xEmailPreference);

                //  User settings
                xStatus.Add(new XElement("ApplicationSettings"));

                // Overwrites the root-only file written earlier with the complete tree.
                xDoc.Save(configFileName);

                //  Make readonly
                file.Refresh();

                // Refresh is needed because FileInfo caches attributes from before the saves; the
                // test compares the whole value, so e.g. Archive alone differs from ReadOnly and
                // is replaced.
                if (file.Attributes != FileAttributes.ReadOnly)
                {
                    // Assigns ReadOnly as the sole attribute, dropping any others the file had.
                    file.Attributes = FileAttributes.ReadOnly;
                }


            }
            catch (Exception ex)
            {
                //  try log the error for diagnosis 
                String excep = ex.Message + "\n" + ex.StackTrace;
                // Logging happens before the rethrow, so the stack trace survives in the log even
                // though the new exception does not keep it.
                ErrorLog.CreateLog(excep);
                // The original exception is not passed as InnerException; only its Message is
                // appended, with no separator.
                throw new System.Exception("Preference Writer: Cannot initialialize preferences, report to MidaRia" + ex.Message);
            }
        }
    }
        
}
