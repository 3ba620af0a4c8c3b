using System;


namespace Preference_Handler
{
    /// <summary>
    /// Settings for delivering files to a local folder. Only the name and the path are used here.
    /// </summary>
    public class LocalFileTransferPreference : TransportPreference
    {





        private string path;                            //     Path of the folder  where to store transferred files


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        public LocalFileTransferPreference(string name)
        {
            // Path stays null until it is set. The written default stores its own path in the
            // configuration file.
            this.preferenceName = name;
           
        }

        #endregion

        #region Public Methods


        /// <summary>
        /// Get or Set the Preference Name
        /// </summary>
        public String Name
        {
            get
            {
                return this.preferenceName;
            }
            set
            {
                this.preferenceName = value;
            }


        }
        /// <summary>
        /// Get or Set the folder path to store the files
        /// </summary>
        public string Path
        {
            get
            {
                return this.path;
            }
            set
            {
                this.path = value;
            }

        }

        #endregion
    }
}
