using System;
using System.Collections.Generic;
using System.Linq;
using Error_Reporting;
using Authentication_Handler;


namespace Preference_Handler
{
    /// <summary>
    /// Process-wide access point for the preference names, defaults and current selections. Every
    /// caller shares the one instance created by the static field initializer.
    /// </summary>
    public sealed class PreferenceHandler
    {
        private Authentication_Handler.RC2Impl rc2Impl;

        /// <summary>
        /// Created once when the type is first used. init() runs inside the constructor, so the
        /// configuration file is read at that moment.
        /// </summary>
        private static PreferenceHandler phInstance = new PreferenceHandler();      // Singleton

        private DataPreference defaultDataPreference;

        private LocalFileTransferPreference defaultLocalFtpPreference;

        private XMLHelper xmlHelper;

        private List<string> existingDataPreferenceList;

        private List<string> existingTransportPreferenceList;

        #region Constructor

        /// <summary>
        /// Private Constructor , only accesible to singleton pattern
        /// </summary>
        private PreferenceHandler()
        {
            // The helper must exist before init() runs, because init() reads everything through
            // it.
            xmlHelper = new XMLHelper();
            init();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static PreferenceHandler Instance
        {
            get
            {
                try
                {
                    return phInstance;
                }
                catch (Exception ex)
                {
                    //  try log the error for diagnosis 
                    String excep = ex.Message + "\n" + ex.StackTrace;
                    ErrorLog.CreateLog(excep);
                    System.Windows.Forms.MessageBox.Show("Preference Handler: Cannot initialialize preferences, report to MidaRia" + ex.Message);
                    return null;


                }
            }
        }


        /// <summary>
        /// Initialize all the preferences from the configuration file
        /// </summary>
        private void init()
        {
            // A load failure here is logged and shown to the user, not rethrown. Afterwards the
            // name lists and defaults stay null, so later calls that use them will fail.
            try
            {
                //  Initialize XML Helper
                //  get the default preferences
                xmlHelper.LoadXmlFile();

                //  initialize the existing preferences
                existingDataPreferenceList = xmlHelper.GetDataPreferenceNames();

                // These name lists are in-memory copies. Update and delete calls keep them in step
                // with the file, so they decide whether UpdateEntry adds or replaces.
                existingTransportPreferenceList = xmlHelper.GetTransportPreferenceNames();

                // Both defaults are read once, at startup. Later edits to the file do not change
                // them. The email default, by contrast, is read again on every call.
                defaultDataPreference = xmlHelper.DefaultDataPreference();

                defaultLocalFtpPreference = xmlHelper.DefaultLocalFtpPreference();



                rc2Impl = RC2Impl.getRC2Instance();


            }
            catch (Exception ex)
            {
                //  try log the error for diagnosis 
                String excep = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(excep);
                System.Windows.Forms.MessageBox.Show("Preference Handler: Cannot initialialize preferences, report to MidaRia" + ex.Message);


            }
        }


        /// <summary>
        /// Update existing or Add new Data Presences to the list 
        /// </summary>
        /// <param name="inputPreference"></param>
        public void UpdateDataPreference(DataPreference inputPreference)
        {
            try
            {
                // Validation runs before anything is written. A preference with an unknown key
                // throws, which is logged and rethrown below, and the file is left untouched.
                inputPreference.Validate();             //  validate the input preference
                // Names are matched case-sensitively. A name that differs only in letter case is
                // treated as a new entry.
                if (existingDataPreferenceList.Contains(inputPreference.Name))
                {
                    //  update the existing preference
                    xmlHelper.UpdateEntry(inputPreference,true);

                }

                else
                {
                    //  add the new preference
                    xmlHelper.UpdateEntry(inputPreference, false);
                    // The name is only recorded after UpdateEntry returns. If the write throws,
                    // the list does not claim an entry that was never stored.
                    existingDataPreferenceList.Add(inputPreference.Name);

                }



            }
            catch (Exception ex)
            {
                //  try log the error for diagnosis 
                String excep = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(excep);
                // The original exception is not kept as the inner exception. Only its message is
                // appended to the new one.
                throw new System.Exception("PreferenceHandler: Cannot update data preference" + ex.Message);

            }

        }

        /// <summary>
        /// Update existing or Add new Transport Preference to the list 
        /// </summary>
        /// <param name="inputPreference"></param>
        public void UpdateTransportPreference(TransportPreference inputPreference)
        {

            // For example, "Preference_Handler.TcpIpPreference" becomes "TcpIpPreference". Only
            // the text up to the first dot is cut off, so this depends on the namespace having no
            // dots.
            string type = inputPreference.GetType().ToString();
            //  trim the extra string
            int index = type.IndexOf('.');
            type = type.Substring(index + 1);

            //  check if preference exists
            if (existingTransportPreferenceList.Contains(inputPreference.preferenceName))
            {
                //  update the existing entry
                switch (type)
                {
                    case "TcpIpPreference":
                        {
                            TcpIpPreference transportPreference = (TcpIpPreference)inputPreference;
                            //  update the existing preference
                            xmlHelper.UpdateEntry(transportPreference, true);

                        }
                        break;

                    case "DataBasePreference":
                        {
                            DataBasePreference transportPreference = (DataBasePreference)inputPreference;
                            //  update the existing preference
                            xmlHelper.UpdateEntry(transportPreference, true);

                        }
                        break;

                    case "LocalFileTransferPreference":
                        {
                            LocalFileTransferPreference transportPreference = (LocalFileTransferPreference)inputPreference;
                            //  update the existing preference
                            xmlHelper.UpdateEntry(transportPreference, true);

                        }
                        break;

                    // EmailPreference derives from TcpIpPreference, so this cast always succeeds.
                    // The entry is passed on with the TcpIpPreference static type.
                    case "EmailPreference":
                        {
                            TcpIpPreference transportPreference = (TcpIpPreference)inputPreference;
                            //  update the existing preference
                            xmlHelper.UpdateEntry(transportPreference, true);

                        }
                        break;
                    // Types not listed are not written. In this branch the list is also left
                    // unchanged.
                    default:
                        break;
                }

            }
            else
            {
                // update the list and the preference file
                switch (type)
                {
                    case "TcpIpPreference":
                        {
                            TcpIpPreference transportPreference = (TcpIpPreference)inputPreference;
                            //  add the new  preference
                            xmlHelper.UpdateEntry(transportPreference, false);

                        }
                        break;
                    case "DataBasePreference":
                        {
                            DataBasePreference transportPreference = (DataBasePreference)inputPreference;
                            //  add the new  preference
                            xmlHelper.UpdateEntry(transportPreference, false);

                        }
                        break;
                    case "LocalFileTransferPreference":
                        {
                            LocalFileTransferPreference transportPreference = (LocalFileTransferPreference)inputPreference;
                            //  add the new  preference
                            xmlHelper.UpdateEntry(transportPreference, false);

                        }
                        break;
                    case "EmailPreference":
                        {
                            TcpIpPreference transportPreference = (TcpIpPreference)inputPreference;
                            //  add the new  preference
                            xmlHelper.UpdateEntry(transportPreference, false);

                        }
                        break;
                    // Types not listed are not written to the file. The name is still added to the
                    // list just below.
                    default:
                        break;
                }



                // since a new preference is added, update the internal tables
                existingTransportPreferenceList.Add(inputPreference.preferenceName);

            }


        }

        /// <summary>
        /// Get the list of Preference names (Data Preference or TransportPreference)
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<string> GetPreferencesNames(string type)
        {

            // The live internal list is returned, not a copy. Callers that change it change what
            // this handler believes is stored.
            if (type == "DataPreference")
            {
                return existingDataPreferenceList;
            }
            else if (type == "TransportPreference")
            {
                return existingTransportPreferenceList;
            }
            else
            {
                // Only the two exact strings "DataPreference" and "TransportPreference" are
                // accepted. Any other value, including null, throws.
                throw new System.Exception("Preference Handler : Invalid input parameter ");
            }
        }

        /// <summary>
        /// Get the default Data preference at program startup for the class
        /// </summary>
        /// <returns></returns>
        public DataPreference GetDefaultDataPreference()
        {
            return defaultDataPreference;
        }

        /// <summary>
        /// Get the default ftp preference at program startup for the class
        /// </summary>
        /// <returns></returns>
        public LocalFileTransferPreference GetDefaultLocalFtpPreference()
        {
            return defaultLocalFtpPreference;
        }

        /// <summary>
        /// Get the default email Preference at program startup for the class
        /// </summary>
        /// <returns></returns>
        public EmailPreference GetDefaultEmailPreference()
        {
            // Read from the helper on each call, unlike the data and local-transfer defaults,
            // which are cached at startup.
            return xmlHelper.DefaultEmailPreference();
        }

        /// <summary>
        /// Set the input data preference as the current data preference
        /// </summary>
        /// <param name="preferenceName"></param>
        public void SetCurrentDataPreference(string preferenceName)
        {
            try
            {
                xmlHelper.SetCurrentDataPreference(preferenceName);

            }
            catch (Exception ex)
            {
                //  try log the error for diagnosis 
                String excep = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(excep);
                throw new System.Exception("Preference Handler: Unable to save current Preference" + ex.Message);
            }
        }

        /// <summary>
        /// Get the current data preference from the configuration/preference file
        /// </summary>
        /// <returns></returns>
        public DataPreference GetCurrentDataPreference()
        {
            try
            {
                return xmlHelper.GetCurrentDataPreference();
            }
            catch (Exception ex)
            {
                //  try log the error for diagnosis 
                String excep = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(excep);
                throw new System.Exception("Preference Handler: Error getting current preference" + ex.Message);
            }
        }

        /// <summary>
        /// Set the input Local Transfer transport preference as the current transport preference
        /// </summary>
        /// <param name="preferenceName"></param>
        public void SetCurrentLFtpPreference(string preferenceName)
        {
            try
            {
                xmlHelper.SetCurrentLFtpPreference(preferenceName);

            }
            catch (Exception ex)
            {
                //  try log the error for diagnosis 
                String excep = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(excep);
                throw new System.Exception("Preference Handler: Unable to save current Preference" + ex.Message);
            }
        }


        /// <summary>
        /// Get the current Local Transfer transport preference  from the configuration/preference file
        /// </summary>
        /// <returns></returns>
        public LocalFileTransferPreference GetCurrentLFtpPreference()
        {
            try
            {
                return xmlHelper.GetCurrentLFtpPreference();
            }
            catch (Exception ex)
            {
                //  try log the error for diagnosis 
                String excep = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(excep);
                throw new System.Exception("Preference Handler: Error getting current preference" + ex.Message);
            }
        }

        /// <summary>
        /// Set the input email transport preference as the current email preference
        /// </summary>
        /// <param name="preferenceName"></param>
        public void SetCurrentEmailPreference(string preferenceName)
        {
            try
            {
                xmlHelper.SetCurrentEmailPreference(preferenceName);

            }
            catch (Exception ex)
            {
                //  try log the error for diagnosis 
                String excep = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(excep);
                throw new System.Exception("Preference Handler: Unable to save current Preference" + ex.Message);
            }
        }

        /// <summary>
        /// Get the current email  transport preference  from the configuration/preference file
        /// </summary>
        /// <returns></returns>
        public EmailPreference GetCurrentEmailPreference()
        {
            try
            {
                return xmlHelper.GetCurrentEmailPreference();
            }
            catch (Exception ex)
            {
                //  try log the error for diagnosis 
                String excep = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(excep);
                throw new System.Exception("Preference Handler: Error getting current preference" + ex.Message);
            }
        }

        /// <summary>
        /// Delete the input data preference from the program and all settings
        /// </summary>
        /// <param name="preferenceName"></param>
        public void DeleteDataPreference(string preferenceName)
        {
            try
            {
                xmlHelper.DeleteDataPreference(preferenceName);
            }

            catch (Exception ex)
            {
                //  try log the error for diagnosis 
                String excep = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(excep);
                throw new System.Exception("PreferenceHandler: cannot delete preference" + ex.Message);
            }

            // Reached only when the file delete did not throw, so the list and the file stay
            // consistent. Removing a name that is not in the list does nothing.
            existingDataPreferenceList.Remove(preferenceName);
        }









        #endregion


    }
}
