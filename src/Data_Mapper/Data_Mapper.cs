/*
 * Looks up a description for a scanned barcode in a data source chosen when the mapper is
 * constructed: a CSV file, an XML file or a SQL Server Compact database. The constructors set the
 * source type, file path and, for SQL CE, the table and column names. A CSV file is read once into
 * an in-memory DataSet, while the XML file is reloaded and the database reopened on every lookup.
 * LookupValue dispatches on the source type and writes any match onto the barcode object. The
 * shared mapperOn flag gates every lookup, and any read or query error clears it, so later lookups
 * return null until a new mapper is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using System.Xml;
using Data_Collector;
using System.Xml.Linq;

namespace Data_Mapper
{
    public enum dataType
    {
        SQLSERVER,
        SQLCEDB,
        CSV,
        XML
    }

    public class BarcodeMapper
    {
        /// <summary>
        /// Set only inside SQLCELookup, which rebuilds it from path on each call.
        /// </summary>
        private string connection;
        private string path;
        private string table = "";
        /// <summary>
        /// The parameterized constructor accepts SQLSERVER, but LookupValue has no case for it.
        /// </summary>
        private dataType connectionType;
        private DataSet data;
        private string barcodeCol = "";
        private string descriptionCol = "";
        private Preference_Handler.PreferenceHandler prefHandler;
        /// <summary>
        /// Once false, LookupValue returns null at once. Only a constructor sets it back to true.
        /// </summary>
        private bool mapperOn;

        #region Constructors

        /// <summary>
        /// Parameterized constructor
        /// </summary>
        /// <param name="connectionType">The data type of the data source</param>
        /// <param name="connectionPath">The path to the data source</param>
        /// <param name="tbl">The data mapping table's name</param>
        /// <param name="bcol">The barcode column's name</param>
        /// <param name="dcol">The description column's name</param>
        public BarcodeMapper(dataType connectionType, string connectionPath, string tbl, string bcol, string dcol)
        {
            path = connectionPath;
            this.connectionType = connectionType;
            mapperOn = true;             
            // Only SQL CE needs a table and column names. For the other types these stay the empty
            // string. A null argument takes the default, but an empty string is kept as given.
            if (connectionType == dataType.SQLCEDB)
            {
                if (tbl == null)
                    table = "DataMapping";
                else
                    table = tbl;
                if (bcol == null)
                    barcodeCol = "barcodes";
                else
                    barcodeCol = bcol;

                if (dcol == null)
                    descriptionCol = "descriptions";
                else
                    descriptionCol = dcol;
            }

            // The CSV contents are cached now, so later edits to the file are not seen by this
            // instance.
            if (connectionType == dataType.CSV)
                FillDataSet();
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public BarcodeMapper()
        {
            // All settings come from the current data preference, keyed by name in its
            // DataPreferenceTable.
            prefHandler = Preference_Handler.PreferenceHandler.Instance;
            Preference_Handler.DataPreference pref = prefHandler.GetCurrentDataPreference();
            string dbType = (string)pref.DataPreferenceTable["MappingDbType"];
            
            // A missing MappingDbType setting disables the mapper without any message.
            if (dbType == null)
            {
                mapperOn = false;
                return;
            }

            // Only these three strings are recognised. "SQLSERVER" and any other value disable the
            // mapper.
            switch (dbType)
            {
                case "CSV":
                    connectionType = dataType.CSV;
                    break;
                case "XML":
                    connectionType = dataType.XML;
                    break;
                case "SQLCE":
                    connectionType = dataType.SQLCEDB;
                    break;
                default:
                    mapperOn = false;
                    return;
            }

            if (connectionType == dataType.SQLCEDB)
            {
                table = (string)pref.DataPreferenceTable["MappingTableName"];
                // Unlike the parameterized constructor, an empty setting is treated like a missing
                // one and takes the default.
                if (String.IsNullOrEmpty(table))
                {
                    table = "DataMapping";
                }
                barcodeCol = (string)pref.DataPreferenceTable["BarcodeColumn"];
                if (String.IsNullOrEmpty(barcodeCol))
                {
                    barcodeCol = "barcodes";
                }
                descriptionCol = (string)pref.DataPreferenceTable["DescriptionField"];
                if (String.IsNullOrEmpty(descriptionCol))
                {
                    descriptionCol = "descriptions";
                }                    
            }

            path = (string)pref.DataPreferenceTable["FilePath"];
            // The message box has only an OK button, and an OK result disables the mapper before
            // the CSV load is reached.
            if (path == null || !File.Exists(path))
            {
                DialogResult d = MessageBox.Show("The data mapping file: " + path + " does not exist. "+
                    "The data mapper is disabled." +
                    "To enable, go to the preferences and set the file path again.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                if (d == DialogResult.OK)
                {
                    mapperOn = false;
                    return;
                }
            }

            mapperOn = true;

            if (connectionType == dataType.CSV)
                FillDataSet();
        }
        #endregion

        /// <summary>
        /// Reads each line as "barcode,description" into table "Data". For example, "12345,Widget"
        /// gives Barcodes "12345" and Descriptions "Widget".
        /// </summary>
        private void FillDataSet()
        {
            char[] delim = { ',' };
            string oneline;
            string[] strsplit;
            DataRow newrow = null;
            StreamReader stream = null;
            FileStream myfilestream = null;

            try
            {
                data = new DataSet();
                DataTable mytable = data.Tables.Add("Data");

                myfilestream = new FileStream(path, FileMode.Open);
                stream = new StreamReader(myfilestream);
                mytable.Columns.Add("Barcodes");
                mytable.Columns.Add("Descriptions");
                // There is no header handling, so the first line is stored as data too. Any fields
                // after the second are dropped: "1,a,b" stores description "a".
                while ((oneline = stream.ReadLine()) != null)
                {
                    strsplit = oneline.Split(delim);
                    newrow = mytable.NewRow();
                    newrow["Barcodes"] = strsplit[0];
                    // A line with no comma throws here. The catch then disables the mapper, and
                    // the rows already added stay in the table.
                    newrow["Descriptions"] = strsplit[1];
                    mytable.Rows.Add(newrow);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Error reading CSV file for barcode descriptions.  Please check to make sure it is formatted properly");
                mapperOn = false;
            }
            finally
            {
                if (stream != null) stream.Close();
                if (myfilestream != null) myfilestream.Close();
            }
        }

        /// <summary>
        /// Returns null when the mapper is off, on no match, or on a lookup error. In those cases
        /// the barcode's description is left unchanged.
        /// </summary>
        public string LookupValue(cBarcodeData barcode)
        {
            if (!mapperOn) return null;

            string bar = barcode.barcode_data;
            string desc = "";

            // If no case matches the source type, desc stays the empty string and is still written
            // to the description.
            switch(connectionType)
            {
                case dataType.SQLCEDB:
                    desc = SQLCELookup(bar);
                    break;
                case dataType.XML:
                    desc = XMLLookup(bar);
                    break;
                case dataType.CSV:
                    desc = CSVLookup(bar);
                    break;
            }

            if (desc != null) barcode.description = desc;

            return desc;
        }

        /// <summary>
        /// Uses CSV data source to look up a description for a given barcode
        /// </summary>
        /// <param name="barcode">The barcode to look up</param>
        /// <returns>The description contained in the data source</returns>
        private string CSVLookup(string barcode)
        {
            IEnumerable<string> query;

            try
            {
                // The comparison is exact and case-sensitive against the cached "Data" table.
                query = from o in data.Tables[0].AsEnumerable()
                        where o.Field<string>("Barcodes") == barcode
                        select o.Field<string>("Descriptions");

                // With duplicate barcodes, the first row in file order wins.
                if (query.Count() == 0) return null;

                return query.ElementAt(0);
            }
            catch
            {
                MessageBox.Show("Error in CSV file description lookup.  Please check to make sure the file is formatted properly");
                mapperOn = false;
                return null;
            }
        }

        /// <summary>
        /// Uses XML data source to look up a description for a given barcode
        /// </summary>
        /// <param name="barcode">The barcode to look up</param>
        /// <returns>The description contained in the data source</returns>
        private string XMLLookup(string barcode)
        {
            XDocument xmlfile;
            IEnumerable<string> query;

            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // The DTD is ignored and there is no resolver, so nothing external is fetched
                // while parsing.
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;
                // The file is reparsed on every call, so edits to it are picked up by the next
                // lookup.
                using (XmlReader reader = XmlReader.Create(path, settings))
                {
                    xmlfile = XDocument.Load(reader);
                }

                // Matches "data" elements at any depth whose "barcode" attribute equals the input
                // exactly. Elements without the attribute give null and never match. Value joins
                // all of an element's descendant text.
                query = from o in xmlfile.Descendants("data")
                        where barcode.Equals((string)o.Attribute("barcode"))
                        select o.Value;

                if (query.Count() == 0) return null;

                return query.ElementAt(0);
            }
            catch (Exception)
            {
                MessageBox.Show("Error reading XML file for barcode description lookup.  Please check and make sure file is formatted properly.");
                mapperOn = false;
                return null;
            }
        }

        /// <summary>
        /// Uses Sql Server Ce data source to look up a description for a given barcode
        /// </summary>
        /// <param name="barcode">The barcode to look up</param>
        /// <returns>The description contained in the data source</returns>
        private string SQLCELookup(string barcode)
        {
            connection = "Data Source=" + path;
            string desc = null;

            SqlCeDataReader myReader = null;
            SqlCeConnection myconnection = new SqlCeConnection();

            try
            {
                myconnection.ConnectionString = connection;
                myconnection.Open();
                // The table and column names are concatenated into the SQL text, while the barcode
                // goes in as a parameter.
                SqlCeCommand myQuery = new SqlCeCommand("Select " + descriptionCol + " FROM " + table +
                        " WHERE (" + barcodeCol + " = @barcode)", myconnection);
                // A null barcode becomes DBNull. Under SQL null comparison "= NULL" matches no
                // rows, so the result is null.
                myQuery.Parameters.AddWithValue("@barcode", (object)barcode ?? DBNull.Value);

                myReader = myQuery.ExecuteReader();

                // If several rows match, the last one read wins; a NULL description gives none.
                while (myReader.Read())
                {
                    // The column is read by the same name used in the SELECT.
                    desc = myReader[descriptionCol] as String;
                }
            }
            catch (SqlCeException ex)
            {
                // Only SqlCeException is handled here. Other exceptions reach the caller, and the
                // finally block still closes the reader and connection.
                ShowCEExceptions(ex);
                mapperOn = false;
            }
            finally
            {
                //call close methods for all open sql objects
                if (myReader != null && !myReader.IsClosed) myReader.Close();
                if (myconnection != null && myconnection.State == ConnectionState.Open) myconnection.Close();
            }
            return desc;
        }

        /// <summary>
        /// displays sql server compact edition errors in a message box
        /// </summary>
        private void ShowCEExceptions(SqlCeException exc)
        {
            // Builds the text from each error's Message, one per line.
            string errors = "";

            foreach (SqlCeError err in exc.Errors)
            {
                errors = errors + err.Message + "\n";
            }

            MessageBox.Show("Error in SQL lookup for barcode descriptions\n" + errors);
        }
    }
}
