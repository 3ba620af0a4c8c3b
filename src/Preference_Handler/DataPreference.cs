/*
 * Holds a named set of capture settings as a Hashtable keyed by the string constants declared
 * below, plus a list of user-defined metadata field names. Neither collection has a setter, so
 * callers fill them through the DataPreferenceTable and MetaDataList getters. Validate then walks
 * the table keys and throws on the first key that matches none of the constants. Name is the only
 * writable property, so a preference can be renamed while keeping its table and list.
 */
using System;
using System.Collections.Generic;
using System.Collections;



namespace Preference_Handler
{
    public class DataPreference
    {
        #region Constants

        // Keys to be used as the key in the hash table
        public const string MAX_BARCODE = "MaxBarcodeRetained";
        /// <summary>
        /// The key text is MaxCoordinateRetained, not a GPS-named string, so lookups must use this
        /// constant rather than a name derived from the identifier.
        /// </summary>
        public const string MAX_GPS_COORDINATES = "MaxCoordinateRetained";
        public const string MAX_IMAGE = "MaxImageRetained";
        public const string MAX_SIGNATURE = "MaxSignatureRetained";
      
        /// <summary>
        /// Value written by DefaultPreferenceWriter under this key is the string "true", not a
        /// bool.
        /// </summary>
        public const string ALLOW_DUPLICATES = "AllowBarcodeDuplicates";

        /// <summary>
        /// MAP_PATH and MAP_DESCRIPTION_COLUMN below use FilePath and DescriptionField, which do
        /// not follow the Mapping prefix or Column suffix of their neighbours.
        /// </summary>
        public const string MAP_DB_TYPE = "MappingDbType";
        public const string MAP_TABLE_NAME = "MappingTableName";
        public const string MAP_PATH = "FilePath";
        public const string MAP_BARCODE_COLUMN = "BarcodeColumn";
        public const string MAP_DESCRIPTION_COLUMN = "DescriptionField";

        public const string IMAGE_TYPE = "ImageType";
        public const string IMAGE_RESOLUTION = "ImageResolution";
        public const string IMAGE_QUALITY = "ImageQuality";
        /// <summary>
        /// The key text is BitsPerPixel; the default file stores "8" here as a string.
        /// </summary>
        public const string IMAGE_BPP = "BitsPerPixel";

        public const string GEO_CODE_ENABLED = "GeoCodeEnabled";

        /// <summary>
        /// Keys are compared by their ToString() text in Validate, so a non-string key passes if
        /// its text equals one of the constants.
        /// </summary>
        Hashtable dataPreferenceTable;                              //  Hash table containing various keys such as MaxBarcode,MaxImage etc
        string name;                                                //  Name of the preference 
        /// <summary>
        /// Holds names only; the constructor creates it empty and the same instance is handed out
        /// by MetaDataList.
        /// </summary>
        List<string> userDefinedFields;                             //  Custom fields for the meta data


        #endregion




        #region Constructor

       

        /// <summary>
        /// Constructor , takes in a preference name
       /// </summary>
       /// <param name="preferenceName">name of the data preference</param>
        public DataPreference(string preferenceName)
        {
            // Both collections are assigned only here and have no setters, so a constructed
            // instance never has a null table or list.
            this.name = preferenceName;                             //    Preference name
            this.dataPreferenceTable = new Hashtable();             //    Holds the values for all the capture settings
            this.userDefinedFields = new List<string>();            //    List of user defined fields

        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the live table, so entries a caller adds or removes change this preference
        /// directly and are what Validate later inspects.
        /// </summary>
        public Hashtable DataPreferenceTable
        {
            get
            {
                return dataPreferenceTable;
            }

        }

        /// <summary>
        /// Renaming changes the key PreferenceHandler uses to decide between updating an existing
        /// entry and adding a new one.
        /// </summary>
        public string Name
        {
            get
            {
                return name;

            }
            set
            {
                name = value;
            }

        }

        /// <summary>
        /// Return the list of all meta data fields in the preference
        /// </summary>
        public List<string> MetaDataList
        {
            // Returns the internal list itself, not a copy.
            get
            {
                return userDefinedFields;

            }

        }


        #endregion

        #region Methods

        /// <summary>
        /// Validate the entries for the preference, entries  in the hash table are expected to be one of the below
        /// MaxBarcodeRetained, MaxImageRetained,MaxCoordinateRetained, MaxSignatureRetained, AllowBarcodeDuplicates
        /// , MappingDbType,MappingTableName, FilePath, BarcodeColumn, DescriptionField
        /// ImageType, ImageResolution, ImageQuality, BitsPerPixel , GeoCodeEnabled
        /// </summary>
        internal void Validate()
        {

            // The constructor always sets this field, so this check only matters if the field were
            // cleared elsewhere; with a null table nothing is checked and no exception is raised.
            if (dataPreferenceTable != null)
            {
                // Changing the table while this loop runs makes the Hashtable enumerator throw
                // InvalidOperationException.
                foreach (object o in dataPreferenceTable.Keys)
                {
                    string key = o.ToString();

                    
                   
                    // The match is exact and case-sensitive: "MaxBarcodeRetained" hits a case,
                    // while "maxbarcoderetained" falls to default and throws.
                    switch (key)
                    {
                        case MAX_BARCODE:
                            {

                            }
                            break;

                        case MAX_IMAGE:
                            {

                            }
                            break;

                        case MAX_GPS_COORDINATES:
                            {

                            }
                            break;
                           
                        case MAX_SIGNATURE:
                            {

                            }
                            break;
                        case ALLOW_DUPLICATES:
                            {

                            }
                            break;

                        case MAP_DESCRIPTION_COLUMN:
                            {

                            }
                            break;

                        case MAP_BARCODE_COLUMN:
                            {

                            }
                            break;
                        

                        case MAP_DB_TYPE:
                            {

                            }
                            break;

                        case MAP_PATH:
                            {

                            }
                            break;
                        case MAP_TABLE_NAME:
                            {

                            }
                            break;
                        case IMAGE_BPP:
                            {

                            }
                            break;
                        case IMAGE_QUALITY:
                            {

                            }
                            break;
                        case IMAGE_RESOLUTION:
                            {

                            }
                            break;
                        case IMAGE_TYPE:
                            {

                            }
                            break;
                        case GEO_CODE_ENABLED:
                            {

                            }
                            break; 
                        default:

                            // Thrown for the first unknown key met; Hashtable order is
                            // unspecified, and the message does not name the key.
                            throw new System.Exception("DataPreference: Invalid keys in the hash table");

                    }






                }
            }
        }

        

        #endregion

    }
}
