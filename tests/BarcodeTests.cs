/*
 * xUnit tests that drive the barcode screen, frmBarcodeData, and the cBarcodeDataHandler store
 * behind it. They check the stored records, the Data/barcodes.csv file, the screen's list and the
 * message box texts. Each test gets a new instance: its constructor deletes the CSV and XML store
 * files, and Dispose closes any open form and makes DefaultDataPreference current again. A scan is
 * a line appended to scanner.txt followed by the handler's soft trigger. Mapping tests make
 * current a preference that names a CSV, XML or SQLite file of descriptions, and the Program
 * collection keeps these tests from running in parallel with the others in it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Data_Collector;
using Xunit;

namespace LorvoTix.Tests
{
    /// <summary>
    /// The barcode screen with scans from the scanner stand-in, and the store it rests on.
    /// </summary>
    [Collection("Program")]
    public class BarcodeTests : IDisposable
    {
        /// <summary>
        /// Reached through the static Instance, so the tests that change allow_duplicates or
        /// max_barcodes set them back in a finally block.
        /// </summary>
        private readonly cBarcodeDataHandler handler;
        private readonly string csvFile = ProgramFolder.Combine("Data", "barcodes.csv");
        private frmBarcodeData form;

        public BarcodeTests()
        {
            handler = cBarcodeDataHandler.Instance;
            // Deleting both store files gives each test an empty store; File.Delete does nothing
            // when a file is absent.
            File.Delete(csvFile);
            File.Delete(ProgramFolder.Combine("Data", "barcodes.xml"));
        }

        public void Dispose()
        {
            if (form != null && !form.IsDisposed)
            {
                form.Close();
                form.Dispose();
            }
            // Tests switch the current preference through Ui.UseDataPreference, and this puts the
            // default back before the next test.
            Preference_Handler.PreferenceHandler.Instance.SetCurrentDataPreference("DefaultDataPreference");
        }

        /// <summary>
        /// A line appended to the scanner's file, delivered by the soft trigger.
        /// </summary>
        private static void Scan(string barcode)
        {
            File.AppendAllText(ProgramFolder.Combine("scanner.txt"), barcode + "\n");
            cBarcodeDataHandler.Instance.TriggerPress();
            // Runs any pending window messages, so work that the scan queued for the form is done
            // before the caller asserts.
            Application.DoEvents();
        }

        private frmBarcodeData OpenScreen()
        {
            // Kept in the field so Dispose can close it; ScannedDescription opens a screen only
            // while this field is still null.
            form = new frmBarcodeData();
            Ui.Show(form);
            return form;
        }

        private ListView List
        {
            get { return Ui.Field<ListView>(form, "listView1"); }
        }

        private string[] StoredBarcodes()
        {
            // In the order RetrieveAllData gives; the tests expect insertion order, such as 111
            // before 222.
            return handler.RetrieveAllData().Cast<cBarcodeData>().Select(b => b.barcode_data).ToArray();
        }

        [Fact]
        public void StoredBarcodeIsReadBack()
        {
            // Inserted straight into the handler, with no screen open, to check that fields come
            // back as written and that a new record is not marked sent.
            cBarcodeData bc = new cBarcodeData();
            bc.barcode_data = "4006381333931";
            bc.date = "12/14/2026";
            bc.time = "09:05:07";
            handler.InsertData(bc);

            cBarcodeData stored = handler.RetrieveData("4006381333931");
            Assert.Equal("09:05:07", stored.time);
            Assert.False(stored.IsSent);
        }

        [Fact]
        public void FastModeSavesEachScanAtOnce()
        {
            // Fast saves each scan at once, with no extra fields to fill.
            Ui.UseDataPreference("Fast");
            OpenScreen();
            int reported = -1;
            // Keeps the barCount of the latest BarcodeDone, so after two scans it should be 2.
            form.BarcodeDone += delegate(object sender, BarcodeEventsArgs e) { reported = e.barCount; };

            Scan("111");
            Scan("222");

            Assert.Equal(new[] { "111", "222" }, StoredBarcodes());
            Assert.EndsWith(",111", File.ReadAllLines(csvFile)[1]);
            Assert.Equal(2, List.Items.Count);
            Assert.Equal(2, reported);
            Assert.Equal("Saved: 2", Ui.Field<Label>(form, "lblCount").Text);
        }

        [Fact]
        public void DoneAfterAScanWithTheDefaultPreferenceCloses()
        {
            OpenScreen();
            Scan("333");

            Ui.Click(form, "btnDone");

            // Done may either hide or dispose the form, so either state passes.
            Assert.True(form.IsDisposed || !form.Visible);
            Assert.Equal(new[] { "333" }, StoredBarcodes());
        }

        [Fact]
        public void NormalModeWaitsForSaveAndRefusesAnEmptyBox()
        {
            // A preference named Shelves with two fields, Qty and Shelf; the second one's box and
            // label must show.
            Ui.UseDataPreference("Shelves", "Qty", "Shelf");
            OpenScreen();
            Assert.True(Ui.Field<TextBox>(form, "txtField2").Visible);
            Assert.Equal("Shelf", Ui.Field<Label>(form, "lblField2").Text);

            Scan("444");
            // In this mode a scan waits for Save, so nothing is stored yet.
            Assert.Empty(StoredBarcodes());
            Ui.Field<TextBox>(form, "txtField1").Text = "2";
            using (MessageBoxes boxes = new MessageBoxes())
            {
                // Qty is filled but Shelf is empty, so Save is refused with one box and the store
                // stays empty.
                Ui.Click(form, "btnSave");
                Assert.Equal(new[] { "Please enter a value for \"Shelf\" Field." }, boxes.Texts);
            }
            Assert.Empty(StoredBarcodes());

            Ui.Field<TextBox>(form, "txtField2").Text = "A1";
            Ui.Field<TextBox>(form, "txtDesc").Text = "Shelf Description";
            Ui.Click(form, "btnSave");

            cBarcodeData stored = handler.RetrieveData("444");
            // Custom fields are indexed from 0, so index 1 is Shelf.
            Assert.Equal("A1", stored.getCustom_fields(1).value);
            // The record line is description, date, time, then barcode and field values; splitting
            // Shelf Description,date,time,444,2,A1 into at most four parts leaves 444,2,A1 as the
            // fourth.
            Assert.Equal("444,2,A1", File.ReadAllLines(csvFile)[1].Split(new[] { ',' }, 4)[3]);
            // The typed description, not the barcode, becomes the row text.
            Assert.Equal("Shelf Description", List.Items[0].Text);

            // A search-mode scan leaves no scan pending, so Save saves nothing again.
            using (MessageBoxes boxes = new MessageBoxes())
            {
                Ui.Click(form, "btnSearch");
                Scan("444");
                Ui.Field<TextBox>(form, "txtField1").Text = "3";
                Ui.Field<TextBox>(form, "txtField2").Text = "B2";
                Ui.Click(form, "btnSave");
                Assert.Equal("Please scan a barcode.", boxes.Texts.Last());
            }
            // Still one record: neither the search-mode scan nor the refused Save stored anything.
            Assert.Equal(new[] { "444" }, StoredBarcodes());
        }

        [Fact]
        public void DoneWithAnEmptyBoxAsksBeforeLeaving()
        {
            // Counted has one field, Qty, which is left empty for the pending scan 555.
            Ui.UseDataPreference("Counted", "Qty");
            OpenScreen();
            Scan("555");

            using (MessageBoxes boxes = new MessageBoxes(DialogResult.No, DialogResult.Yes))
            {
                // The first question is answered No, which keeps the screen open.
                Ui.Click(form, "btnDone");
                Assert.True(form.Visible);
                // The second question is answered Yes, so the screen leaves without saving 555.
                Ui.Click(form, "btnDone");
                Assert.Equal(2, boxes.Texts.Count);
                Assert.StartsWith("You must enter a value for \"Qty\" field.", boxes.Texts[0]);
            }
            Assert.False(form.Visible);
            Assert.Empty(StoredBarcodes());
        }

        [Fact]
        public void ScreenFollowsThePreferenceMadeCurrentWhenItRegainsFocus()
        {
            Ui.UseDataPreference("Fast");
            OpenScreen();
            Assert.False(Ui.Field<TextBox>(form, "txtField1").Visible);

            Ui.UseDataPreference("Lots", "Lot");
            // OnActivated is protected on Form, so reflection calls it as though the screen had
            // regained focus; the screen should then take up the preference now current.
            typeof(Form).GetMethod("OnActivated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });

            Assert.True(Ui.Field<TextBox>(form, "txtField1").Visible);
            Assert.Equal("Lot", Ui.Field<Label>(form, "lblField1").Text);

            Ui.UseDataPreference("Fast");
            typeof(Form).GetMethod("OnActivated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
            Assert.False(Ui.Field<TextBox>(form, "txtField1").Visible);
        }

        [Fact]
        public void SearchModeFindsAListedBarcodeByItsBarcode()
        {
            // 666 is listed under the description Blue pen, so finding it shows that the search
            // matches the barcode, not the row text.
            MapDescriptions("CSV", "search.csv", "666,Blue pen\n");
            OpenScreen();
            Scan("666");
            Scan("777");

            using (MessageBoxes boxes = new MessageBoxes())
            {
                Ui.Click(form, "mnuFindBarcode");
                Scan("666");
                Scan("888");
                // Texts[0] comes before the result for 666; rows count from 1, so 666, the first
                // row, is row 1.
                Assert.Equal("Item found at row 1", boxes.Texts[1]);
                Assert.Equal("Barcode: 888\nwas not found on list.", boxes.Texts[2]);
            }
            // Scans made in find mode are not stored.
            Assert.Equal(new[] { "666", "777" }, StoredBarcodes());
        }

        private string[] ListedBarcodes()
        {
            // SubItems[3] holds the barcode, while Text holds the description.
            return List.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).ToArray();
        }

        [Fact]
        public void DeleteItemsAndTheRowMenuDeleteRemoveOnlyTheirRowsFromListAndFile()
        {
            Ui.UseDataPreference("Fast");
            OpenScreen();
            Scan("101");
            // Scans saved in the same second: two identical ones and a longer barcode.
            File.AppendAllText(csvFile, "102,01/01/2026,10:00:00,102\n102,01/01/2026,10:00:00,102\n1020,01/01/2026,10:00:00,1020\n");
            // Closing and reopening lists the file's lines, giving the rows 101, 102, 102 and
            // 1020.
            form.Close();
            OpenScreen();

            Ui.Click(form, "mnuSelectAll");
            Assert.All(List.Items.Cast<ListViewItem>(), item => Assert.True(item.Checked));
            Ui.Click(form, "mnuUnselectAll");
            // Only row 1, the first of the two identical 102 lines, is checked.
            List.Items[1].Checked = true;
            using (new MessageBoxes(DialogResult.Yes))
            {
                Ui.Click(form, "mnuDeleteSelectedItems");
            }
            // One of the identical pair goes, and 1020, which starts with 102, stays; reopening
            // shows that the file agrees.
            Assert.Equal(new[] { "101", "102", "1020" }, ListedBarcodes());
            form.Close();
            OpenScreen();
            Assert.Equal(new[] { "101", "102", "1020" }, ListedBarcodes());

            // The row menu acts on the focused row; index 1 is called row 2 in its question.
            List.FocusedItem = List.Items[1];
            using (MessageBoxes boxes = new MessageBoxes(DialogResult.Yes))
            {
                Ui.Click(form, "contextMnuDelete");
                Assert.Equal(new[] { "Are you sure you want to delete row 2?" }, boxes.Texts);
            }
            form.Close();
            OpenScreen();
            Assert.Equal(new[] { "101", "1020" }, ListedBarcodes());
            // Two records are left, and with the first line that makes three lines.
            Assert.Equal(3, File.ReadAllLines(csvFile).Length);
        }

        [Fact]
        public void DeleteAllDataEmptiesListFileAndStore()
        {
            OpenScreen();
            Scan("121");

            using (new MessageBoxes(DialogResult.OK))
            {
                Ui.Click(form, "mnuPurgeStorage");
            }

            // The purge empties the list, deletes the CSV file and empties the store alike.
            Assert.Empty(List.Items);
            Assert.False(File.Exists(csvFile));
            Assert.Empty(StoredBarcodes());
        }

        [Fact]
        public void DisplayAllWalksTheStoredRecordsUntilCancel()
        {
            OpenScreen();
            Scan("131");
            Scan("132");
            Scan("133");

            using (MessageBoxes boxes = new MessageBoxes(DialogResult.OK, DialogResult.Cancel))
            {
                // One box per stored record, in order: OK on the first, for 131, moves on, and
                // Cancel on the second, for 132, stops the walk, so there are two boxes in all.
                Ui.Click(form, "mnuDisplayAll");
                Assert.Equal(2, boxes.Texts.Count);
                Assert.StartsWith("data: 132", boxes.Texts[1]);
            }
        }

        [Fact]
        public void RemoveGuidRemovesAStoredRecordAndRefusesOtherText()
        {
            OpenScreen();
            Scan("141");
            Scan("142");
            // The guid is read from the store, so it names the record of 141 exactly.
            string guid = handler.RetrieveData("141").guid;

            using (MessageBoxes boxes = new MessageBoxes())
            {
                Ui.Field<TextBox>(form, "txtBarcode").Text = guid;
                Ui.Click(form, "mnuRemoveGuid");
                // The bare barcode 141 is not GUID text, so it is refused with a message and
                // removes nothing.
                Ui.Field<TextBox>(form, "txtBarcode").Text = "141";
                Ui.Click(form, "mnuRemoveGuid");
                Assert.Equal("GUID: " + guid + " has been removed", boxes.Texts[0]);
                Assert.Equal("The input guid string is either empty or incorrectly formatted.", boxes.Texts[1]);
            }
            Assert.Equal(new[] { "142" }, StoredBarcodes());
        }

        [Fact]
        public void DuplicatesAreRefusedWhenNotAllowed()
        {
            // While duplicates are refused the second 151 is dropped; true is set back even if an
            // insert throws, so later tests run with duplicates allowed.
            handler.allow_duplicates = false;
            try
            {
                foreach (string barcode in new[] { "151", "151", "152" })
                {
                    cBarcodeData bc = new cBarcodeData();
                    bc.barcode_data = barcode;
                    handler.InsertData(bc);
                }
            }
            finally
            {
                handler.allow_duplicates = true;
            }

            Assert.Equal(new[] { "151", "152" }, StoredBarcodes());
        }

        [Fact]
        public void MaxBarcodeRetainedTrimsTheOldest()
        {
            // With a limit of 2, inserting 163 drops 161, the oldest; 0 is set back afterwards.
            handler.max_barcodes = 2;
            try
            {
                foreach (string barcode in new[] { "161", "162", "163" })
                {
                    cBarcodeData bc = new cBarcodeData();
                    bc.barcode_data = barcode;
                    handler.InsertData(bc);
                }
            }
            finally
            {
                handler.max_barcodes = 0;
            }

            Assert.Equal(new[] { "162", "163" }, StoredBarcodes());
        }

        /// <summary>
        /// Makes current a preference that maps through the given file.
        /// </summary>
        private static Preference_Handler.DataPreference MapDescriptions(string kind, string fileName, string content)
        {
            // Writes the file only when content is given, so a caller that built the file itself
            // passes null.
            string path = ProgramFolder.Combine(fileName);
            if (content != null)
            {
                File.WriteAllText(path, content);
            }
            // The preference name joins kind and file name, for example MapCSVmap.csv.
            Preference_Handler.DataPreference preference = Ui.UseDataPreference("Map" + kind + fileName);
            preference.DataPreferenceTable[Preference_Handler.DataPreference.MAP_DB_TYPE] = kind;
            preference.DataPreferenceTable[Preference_Handler.DataPreference.MAP_PATH] = path;
            // The change is stored here, so a caller that sets more keys afterwards must store the
            // preference again, as MapDescriptionsFromSqlite does.
            Preference_Handler.PreferenceHandler.Instance.UpdateDataPreference(preference);
            return preference;
        }

        private static void MapDescriptionsFromSqlite(string fileName, string sql)
        {
            // Removing any old file first lets the connection create a new, empty database, so the
            // SQL runs on a fresh file.
            File.Delete(ProgramFolder.Combine(fileName));
            using (Mono.Data.Sqlite.SqliteConnection connection = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + ProgramFolder.Combine(fileName)))
            {
                connection.Open();
                // Several statements separated by semicolons run in this one call.
                new Mono.Data.Sqlite.SqliteCommand(sql, connection).ExecuteNonQuery();
            }
            // Null leaves the database just built in place.
            Preference_Handler.DataPreference preference = MapDescriptions("SQLCE", fileName, null);
            // The lookup is told to read table Items, matching on code and returning label.
            preference.DataPreferenceTable[Preference_Handler.DataPreference.MAP_TABLE_NAME] = "Items";
            preference.DataPreferenceTable[Preference_Handler.DataPreference.MAP_BARCODE_COLUMN] = "code";
            preference.DataPreferenceTable[Preference_Handler.DataPreference.MAP_DESCRIPTION_COLUMN] = "label";
            Preference_Handler.PreferenceHandler.Instance.UpdateDataPreference(preference);
        }

        private string ScannedDescription(string barcode)
        {
            // The screen is opened only on the first call, so later scans in the same test add
            // rows to the same list.
            if (form == null)
            {
                OpenScreen();
            }
            Scan(barcode);
            // The stored description is the mapped one, or the barcode itself when the map has
            // none.
            return handler.RetrieveData(barcode).description;
        }

        [Fact]
        public void DescriptionComesFromACsvMappingFile()
        {
            MapDescriptions("CSV", "map.csv", "171,Blue pen\n172,Red stapler\n");

            Assert.Equal("Red stapler", ScannedDescription("172"));
            // 179 is not in map.csv, so its description is its own barcode.
            Assert.Equal("179", ScannedDescription("179"));
        }

        [Fact]
        public void DescriptionComesFromAnXmlMappingFile()
        {
            MapDescriptions("XML", "map.xml", "<mapping><data barcode=\"181\">Green folder</data><data barcode=\"182\">Folder, red</data></mapping>");

            Assert.Equal("Green folder", ScannedDescription("181"));
            // A description holding a comma stays one column of the file and the list.
            Assert.Equal("Folder, red", ScannedDescription("182"));
            // Row 1 holds 182, the second scan on the one open screen; its time and barcode sit in
            // sub-items 2 and 3.
            Assert.Equal(new[] { "Folder, red", handler.RetrieveData("182").time, "182" }, new[] { List.Items[1].Text, List.Items[1].SubItems[2].Text, List.Items[1].SubItems[3].Text });
        }

        [Fact]
        public void DescriptionComesFromAnSqlceMappingFile()
        {
            // Table Items maps 191 to a label and 192 to NULL.
            MapDescriptionsFromSqlite("map.sdf", "CREATE TABLE Items (code TEXT, label TEXT); INSERT INTO Items VALUES ('191', 'Scanner cable'); INSERT INTO Items VALUES ('192', NULL);");

            Assert.Equal("Scanner cable", ScannedDescription("191"));
            // A NULL description is no description.
            using (new MessageBoxes())
            {
                // The boxes are caught around this scan but their texts are not checked.
                Assert.Equal("192", ScannedDescription("192"));
            }
        }

        [Fact]
        public void MissingMappingFileTurnsTheMapperOff()
        {
            // The file is written empty and then deleted, so the preference names a path that is
            // no longer there.
            MapDescriptions("CSV", "gone.csv", "");
            File.Delete(ProgramFolder.Combine("gone.csv"));

            using (MessageBoxes boxes = new MessageBoxes())
            {
                Assert.Equal("201", ScannedDescription("201"));
                // Exactly one box names the missing file, and the barcode serves as the
                // description.
                Assert.Contains("gone.csv does not exist", boxes.Texts.Single());
            }
        }

        [Fact]
        public void MalformedCsvMappingFileTurnsTheMapperOff()
        {
            // The line has no comma between barcode and description.
            MapDescriptions("CSV", "bad.csv", "211 Blue pen\n");

            using (MessageBoxes boxes = new MessageBoxes())
            {
                Assert.Equal("211", ScannedDescription("211"));
                Assert.StartsWith("Error reading CSV file", boxes.Texts.Single());
            }
        }

        [Fact]
        public void MalformedXmlMappingFileTurnsTheMapperOff()
        {
            // The document stops inside an open element, so it cannot be parsed.
            MapDescriptions("XML", "bad.xml", "<mapping><data barcode=\"221\">");

            using (MessageBoxes boxes = new MessageBoxes())
            {
                Assert.Equal("221", ScannedDescription("221"));
                Assert.StartsWith("Error reading XML file", boxes.Texts.Single());
            }
        }

        [Fact]
        public void SqlceMappingFileThatIsNoDatabaseTurnsTheMapperOff()
        {
            // Plain text under a database file name: the lookup fails with one error box, and the
            // scan still gets its barcode as description.
            MapDescriptions("SQLCE", "bad.sdf", "this is not a database file, only text that is long enough to be read as one");

            using (MessageBoxes boxes = new MessageBoxes())
            {
                Assert.Equal("231", ScannedDescription("231"));
                Assert.StartsWith("Error in SQL lookup for barcode descriptions", boxes.Texts.Single());
            }
        }
    }
}
