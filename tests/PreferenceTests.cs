/*
 * Drives PreferenceHandler's singleton against the program's Preferences.config and checks both
 * its in-memory answers and the XML it writes. Dispose sets the current data, email and local
 * transfer preferences back to their defaults, so tests in the shared collection start alike.
 * StartAgain loads the handler in a separate AppDomain to see what a fresh run reads from the
 * file, and passes the result back through the domain's data slots. The remaining tests add,
 * replace, refuse and delete preferences, and check stored passwords only by decrypting them with
 * RC2Impl.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Authentication_Handler;
using Data_Collector;
using Preference_Handler;
using Xunit;

namespace LorvoTix.Tests
{
    /// <summary>
    /// PreferenceHandler's calls through the real Preferences.config.
    /// </summary>
    [Collection("Program")]
    public class PreferenceTests : IDisposable
    {
        private readonly PreferenceHandler handler = PreferenceHandler.Instance;
        private readonly string configFile = ProgramFolder.Combine("Preferences.config");

        public void Dispose()
        {
            handler.SetCurrentDataPreference("DefaultDataPreference");
            handler.SetCurrentEmailPreference("DefaultEmailPreference");
            handler.SetCurrentLFtpPreference("DefaultLocalFtpPreference");
        }

        /// <summary>
        /// Finds the one ApplicationSettings entry with this Name; Single throws if there is none
        /// or more than one.
        /// </summary>
        private XElement Stored(string name)
        {
            return XDocument.Load(configFile).Root.Element("ApplicationSettings").Elements()
                .Single(e => (string)e.Element("Name") == name);
        }

        /// <summary>
        /// Starts the preferences as a new run of the program does, in an application domain of
        /// its own, and returns the current data preference's name and the messages shown.
        /// </summary>
        private static string[] StartAgain()
        {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = ProgramFolder.Location;
            // The new domain uses this assembly's configuration file, so it sees the same settings
            // as the tests.
            setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            AppDomain run = AppDomain.CreateDomain("next start", null, setup);
            try
            {
                // The callback must be static because it runs in the other domain. A string array
                // is passed back through SetData and GetData, which can cross domains.
                run.DoCallBack(ReadPreferences);
                return (string[])run.GetData("result");
            }
            finally
            {
                AppDomain.Unload(run);
            }
        }

        private static void ReadPreferences()
        {
            using (MessageBoxes boxes = new MessageBoxes())
            {
                string current = PreferenceHandler.Instance.GetCurrentDataPreference().Name;
                // Element 0 is the current preference's name, and any further elements are the
                // message box texts shown while loading.
                AppDomain.CurrentDomain.SetData("result", new[] { current }.Concat(boxes.Texts).ToArray());
            }
        }

        [Fact]
        public void FirstStartWritesTheDefaultsAndLaterStartsReadTheFile()
        {
            string kept = File.ReadAllText(configFile);
            try
            {
                // Clears any read-only attribute, which would make Delete and the later writes
                // fail.
                File.SetAttributes(configFile, FileAttributes.Normal);
                File.Delete(configFile);

                string[] first = StartAgain();
                Assert.Equal("DefaultDataPreference", first[0]);
                // Recreating the missing file shows a message, the second element of the result.
                Assert.StartsWith("The Preferences.config file got deleted", first[1]);
                Assert.Equal("4294967295", (string)XDocument.Load(configFile).Root.Element("Defaults").Element("DataPreference").Element("MaxBarcodeRetained"));

                XDocument edited = XDocument.Load(configFile);
                // Adds a preference named Edited and makes it current directly in the XML.
                edited.Root.Element("ApplicationSettings").Add(new XElement("DataPreference", new XElement("Name", "Edited")));
                edited.Root.Element("CurrentDataPreference").Value = "Edited";
                File.SetAttributes(configFile, FileAttributes.Normal);
                edited.Save(configFile);

                // The second start reads the edited file and shows no message.
                Assert.Equal(new[] { "Edited" }, StartAgain());
            }
            finally
            {
                // The original file text is put back even if an assert failed.
                File.SetAttributes(configFile, FileAttributes.Normal);
                File.WriteAllText(configFile, kept);
            }
        }

        [Fact]
        public void DataPreferenceIsAddedChangedMadeCurrentAndDeleted()
        {
            DataPreference preference = new DataPreference("Warehouse");
            preference.DataPreferenceTable[DataPreference.MAX_BARCODE] = "10";
            preference.DataPreferenceTable[DataPreference.ALLOW_DUPLICATES] = "false";
            preference.MetaDataList.AddRange(new[] { "Aisle", "Bin" });
            handler.UpdateDataPreference(preference);
            handler.SetCurrentDataPreference("Warehouse");
            Assert.Equal(new[] { "Aisle", "Bin" }, handler.GetCurrentDataPreference().MetaDataList);

            preference.DataPreferenceTable[DataPreference.MAX_BARCODE] = "5";
            preference.MetaDataList.Clear();
            preference.MetaDataList.Add("Pallet");
            // Updating under the same name replaces the stored preference, including its custom
            // field list.
            handler.UpdateDataPreference(preference);

            DataPreference current = handler.GetCurrentDataPreference();
            Assert.Equal("5", current.DataPreferenceTable[DataPreference.MAX_BARCODE]);
            // A key that was not changed keeps its value through the update.
            Assert.Equal("false", current.DataPreferenceTable[DataPreference.ALLOW_DUPLICATES]);
            Assert.Equal(new[] { "Pallet" }, current.MetaDataList);
            Assert.Equal(new[] { "Pallet" }, Stored("Warehouse").Elements("CustomField").Select(e => e.Value));
            Assert.Contains("Warehouse", handler.GetPreferencesNames("DataPreference"));

            handler.DeleteDataPreference("Warehouse");

            // Deleting the current preference falls back to the default one.
            Assert.Equal("DefaultDataPreference", handler.GetCurrentDataPreference().Name);
            Assert.DoesNotContain("Warehouse", handler.GetPreferencesNames("DataPreference"));
            Assert.DoesNotContain("Warehouse", File.ReadAllText(configFile));
        }

        [Fact]
        public void UnknownKeysKindsAndNamesAreRefusedOrFallBack()
        {
            string before = File.ReadAllText(configFile);
            DataPreference preference = new DataPreference("Typo");
            preference.DataPreferenceTable["MaxBarcodes"] = "3";

            // The unknown key is refused with an exception, and the file stays byte for byte
            // unchanged.
            Exception refused = Assert.Throws<Exception>(() => handler.UpdateDataPreference(preference));
            Assert.Contains("Invalid keys", refused.Message);
            Assert.Equal(before, File.ReadAllText(configFile));
            Assert.DoesNotContain("Typo", handler.GetPreferencesNames("DataPreference"));
            // An unknown preference kind throws as well.
            Assert.Throws<Exception>(() => handler.GetPreferencesNames("ImagePreference"));

            handler.SetCurrentDataPreference("Nowhere");
            handler.SetCurrentEmailPreference("Nowhere");
            // Setting unknown names leaves the defaults current.
            Assert.Equal("DefaultDataPreference", handler.GetCurrentDataPreference().Name);
            Assert.Equal("DefaultEmailPreference", handler.GetCurrentEmailPreference().Name);
        }

        [Fact]
        public void TransportPreferencesAreStoredWithEncryptedPasswordsAndReadBack()
        {
            TcpIpPreference server = new TcpIpPreference("Depot server");
            server.ServerIp = "192.0.2.10";
            server.Password = "s3cret";
            handler.UpdateTransportPreference(server);
            server.ServerIp = "192.0.2.11";
            // A second update under the same name replaces the first one's server address.
            handler.UpdateTransportPreference(server);

            DataBasePreference database = new DataBasePreference("Depot database");
            database.DataBaseName = "stock";
            database.TableName = "scans";
            database.PassWord = "dbpass";
            database.ColumnHashTable["BarcodeColumn"] = "code";
            handler.UpdateTransportPreference(database);

            LocalFileTransferPreference folder = new LocalFileTransferPreference("Card");
            folder.Path = @"\Storage Card\Exports";
            handler.UpdateTransportPreference(folder);
            folder.Path = @"\Storage Card\Out";
            handler.UpdateTransportPreference(folder);
            handler.SetCurrentLFtpPreference("Card");

            EmailPreference mail = new EmailPreference("Head office");
            mail.ToAddressList.Add("boss@example.com");
            mail.CCAddressList.Add("desk@example.com");
            mail.Subject = "Scans";
            mail.Note = "Today's scans";
            mail.TextPlacement = EmailPreference.FOOTER;
            mail.OutlookAccountName = "ActiveSync";
            mail.Password = "mailpass";
            handler.UpdateTransportPreference(mail);
            mail.Subject = "Scans of the day";
            handler.UpdateTransportPreference(mail);
            handler.SetCurrentEmailPreference("Head office");

            XElement storedServer = Stored("Depot server");
            Assert.Equal("TcpIpPreference", (string)storedServer.Attribute("Type"));
            Assert.Equal("192.0.2.11", (string)storedServer.Element("ServerIp"));
            // The password is stored encrypted, and decrypting it gives back the original.
            Assert.NotEqual("s3cret", (string)storedServer.Element("PassWord"));
            Assert.Equal("s3cret", RC2Impl.getRC2Instance().Decrypt((string)storedServer.Element("PassWord")));
            Assert.Equal("code", (string)Stored("Depot database").Element("BarcodeColumn"));
            Assert.Equal("dbpass", RC2Impl.getRC2Instance().Decrypt((string)Stored("Depot database").Element("PassWord")));
            // The current local transfer preference carries the path from the later update.
            Assert.Equal(@"\Storage Card\Out", handler.GetCurrentLFtpPreference().Path);

            EmailPreference current = handler.GetCurrentEmailPreference();
            Assert.Equal(new[] { "boss@example.com" }, current.ToAddressList);
            Assert.Equal(new[] { "desk@example.com" }, current.CCAddressList);
            Assert.Equal("Scans of the day", current.Subject);
            Assert.Equal("Today's scans", current.Note);
            Assert.Equal(EmailPreference.FOOTER, current.TextPlacement);
            // The handler hands back the password decrypted, while the file holds another value.
            Assert.Equal("mailpass", current.Password);
            Assert.NotEqual("mailpass", (string)Stored("Head office").Element("PassWord"));
            Assert.Contains("Head office", handler.GetPreferencesNames("TransportPreference"));
        }

        [Fact]
        public void BarcodeStoreFollowsAChangedLimitAtOnce()
        {
            cBarcodeDataHandler barcodes = cBarcodeDataHandler.Instance;
            File.Delete(ProgramFolder.Combine("Data", "barcodes.xml"));
            // Three barcodes are inserted into a store whose file was just deleted.
            foreach (string barcode in new[] { "301", "302", "303" })
            {
                cBarcodeData bc = new cBarcodeData();
                bc.barcode_data = barcode;
                barcodes.InsertData(bc);
            }
            DataPreference preference = new DataPreference("Tight");
            preference.DataPreferenceTable[DataPreference.MAX_BARCODE] = "0";
            preference.DataPreferenceTable[DataPreference.ALLOW_DUPLICATES] = "false";

            try
            {
                // A limit of 0 keeps every record.
                barcodes.UpdateBarcodePreferences(preference);
                Assert.Equal(3, barcodes.RetrieveAllData().Count);
                preference.DataPreferenceTable[DataPreference.MAX_BARCODE] = "1";
                barcodes.UpdateBarcodePreferences(preference);
                // A limit of 1 keeps only the newest record, 303, as soon as the preference is
                // applied.
                Assert.Equal(new[] { "303" }, barcodes.RetrieveAllData().Cast<cBarcodeData>().Select(b => b.barcode_data));
                Assert.False(barcodes.allow_duplicates);
            }
            finally
            {
                // The singleton outlives this test, so its limit and duplicate setting are
                // restored.
                barcodes.max_barcodes = 0;
                barcodes.allow_duplicates = true;
            }
        }
    }
}
