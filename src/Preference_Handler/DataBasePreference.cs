using System;
using System.Collections;


namespace Preference_Handler
{
    /// <summary>
    /// Database delivery settings. The server name and credentials come from the base class.
    /// </summary>
    public class DataBasePreference : TransportPreference
    {
       
        private string dbName;                              //  Name of the database
        private string tableName;                           //  Name of the table in the database 
        private string connectionString;                    //  Connection string associated with this preference  

        /// <summary>
        /// Holds extra column data under caller-chosen keys. It is created once in the constructor
        /// and is never null.
        /// </summary>
        private Hashtable columnHashTable;                  //  Custom Column data/map used to store extra data not contained in the attributes above
                                       


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        public DataBasePreference(string name)
        {
            this.preferenceName = name;
            // Created eagerly so ColumnHashTable can be filled in place. The property has no
            // setter, so callers add entries to this table instead of replacing it.
            this.columnHashTable = new Hashtable();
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
        public string PassWord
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
        /// Get or Set the name of the database
        /// </summary>
        public String DataBaseName
        {
            get
            {
                return this.dbName;
            }
            set
            {
                this.dbName = value;
            }
        }

        /// <summary>
        /// Get or Set the name of the Table in the database
        /// </summary>
        public String TableName
        {
            get
            {
                return this.tableName;
            }
            set
            {
                this.tableName = value;
            }
        }


        /// <summary>
        /// Get or Set the Connection String for the database
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return this.connectionString;
            }
            set
            {
                this.connectionString = value;
            }
        }

       

        

        /// <summary>
        /// Get the Hash Table for the custom columns in the database
        /// </summary>
        public System.Collections.Hashtable ColumnHashTable
        {
            // Returns the live table. Changes made through it change this preference directly.
            get
            {
                return this.columnHashTable;
            }
        }

        /// <summary>
        /// Get or Set the Server Name for the preference
        /// </summary>
        public string ServerName
        {
            get
            {
                return this.serverName;

            }
            set
            {
                this.serverName = value;
            }
        }



        #endregion








    }
   
}
