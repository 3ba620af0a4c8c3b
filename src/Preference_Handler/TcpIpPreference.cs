using System;

namespace Preference_Handler
{
    /// <summary>
    /// Holds the server connection settings. It is also the base class of EmailPreference.
    /// </summary>
    public class TcpIpPreference : TransportPreference
    {
       
        
        private string serverIp;                        //     host/Server ip                                                    


        #region Constructor


        /// <summary>
        /// Only the name is set. All other settings stay null until they are assigned.
        /// </summary>
        public TcpIpPreference(string name)
        {
            this.preferenceName = name;

        }

        #endregion

        #region Public Methods


        /// <summary>
        /// Get or Set the Server Name for the preference
        /// </summary>
        public string ServerName
        {
            // ServerName, UserName and Password are stored in fields of the base class. Subclasses
            // that share those fields see the same values.
            get
            {
                return this.serverName;

            }
            set
            {
                this.serverName = value;
            }
        }

        /// <summary>
        /// Get or Set the Ip Address of the server
        /// </summary>
        public string ServerIp
        {
            get
            {
                return this.serverIp;
            }
            set
            {
                this.serverIp = value;
            }

        }

        /// <summary>
        /// Get or Set the Username for authentication of the server
        /// </summary>
        public string UserName
        {
            get
            {
                return this.userName;
            }
            set
            {
                this.userName = value;
            }
        }

        /// <summary>
        /// Get or Set the Password for authentication 
        /// </summary>
        public string Password
        {
            get
            {
                return this.passWord;

            }
            set
            {
                this.passWord = value;
            }

        }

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
        #endregion


        }
}
