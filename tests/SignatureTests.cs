/*
 * Tests drive the signature screen the way a user would. Strokes go into the SignatureHandler pad
 * through its non-public mouse handlers, a name is typed and Save is clicked, and the
 * SignatureData record comes back through the SignatureDone event. The tests then check the text
 * and image files written for that record, the stored records, and how many are kept under a data
 * preference's signature limit. Each test gets a new form and starts with the Data folder's
 * signatures.xml deleted.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Data_Collector;
using Xunit;

namespace LorvoTix.Tests
{
    /// <summary>
    /// The signature screen around the SignatureHandler pad, and the store it keeps.
    /// </summary>
    [Collection("Program")]
    public class SignatureTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test works on its own form and pad.
        /// </summary>
        private readonly SignatureCapture form = new SignatureCapture();
        private readonly SignatureHandler pad;
        private readonly string index = ProgramFolder.Combine("Data", "signatures.xml");
        /// <summary>
        /// Set only by the SignatureDone handler, so it stays null when no save takes place.
        /// </summary>
        private SignatureData saved;

        public SignatureTests()
        {
            pad = Ui.Field<SignatureHandler>(form, "signatureHandler1");
            if (File.Exists(index))
            {
                File.Delete(index);
            }
            // Subscribed before the form is shown, so the first save is already caught.
            form.SignatureDone += delegate(SignatureData data) { saved = data; };
            Ui.Show(form);
            pad.Refresh();
        }

        public void Dispose()
        {
            form.Close();
            form.Dispose();
        }

        /// <summary>
        /// One stroke of the mouse across the pad.
        /// </summary>
        private void Draw(params Point[] points)
        {
            // A stroke with n points gives n-1 moves. The up event repeats the last point so that
            // point is not added again.
            Mouse("OnMouseDown", points[0]);
            foreach (Point point in points.Skip(1))
            {
                Mouse("OnMouseMove", point);
            }
            Mouse("OnMouseUp", points.Last());
            pad.Refresh();
        }

        private void Mouse(string handler, Point point)
        {
            // The handlers are protected, so they are reached by reflection. Each event reports
            // the left button, one click and no wheel turn.
            typeof(SignatureHandler).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(pad, new object[] { new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0) });
        }

        private SignatureData SignAndSave(string name)
        {
            // These four points make three segments, from (20,80) to (60,30), then to (100,120),
            // then to (140,40).
            Draw(new Point(20, 80), new Point(60, 30), new Point(100, 120), new Point(140, 40));
            Ui.Field<TextBox>(form, "txtPrintName").Text = name;
            Ui.Click(form, "btnSave");
            // Returns null if the Save click raised no SignatureDone event.
            return saved;
        }

        /// <summary>
        /// The dark pixels of a saved picture inside the given area.
        /// </summary>
        private static int Dark(string imageFile, Rectangle area)
        {
            using (Bitmap image = new Bitmap(imageFile))
            {
                int dark = 0;
                // Both bounds are capped to the picture, so an area running past its edge is only
                // counted up to the edge.
                for (int x = area.Left; x < Math.Min(area.Right, image.Width); x++)
                {
                    for (int y = area.Top; y < Math.Min(area.Bottom, image.Height); y++)
                    {
                        // A pixel counts as dark below half brightness. On the pad's light
                        // background, that means drawn ink.
                        dark += image.GetPixel(x, y).GetBrightness() < 0.5 ? 1 : 0;
                    }
                }
                return dark;
            }
        }

        [Fact]
        public void SavedSignatureKeepsItsSegmentsStrokesAndName()
        {
            SignatureData data = SignAndSave("Ada Lovelace");

            // Each line of the text file holds one segment as x1,y1,x2,y2. Four points give three
            // lines, and the first line runs from the first point to the second.
            Assert.Equal(3, File.ReadAllLines(data.getTextFilePath()).Length);
            Assert.Equal("20,80,60,30", File.ReadAllLines(data.getTextFilePath())[0]);
            using (Bitmap image = new Bitmap(data.getImageFilePath()))
            {
                Assert.Equal(pad.Size, image.Size);
            }
            // Three strokes of some 100 pixels each, on a blank background.
            Assert.InRange(Dark(data.getImageFilePath(), new Rectangle(Point.Empty, pad.Size)), 200, 2000);
            // The record is found again by its Guid and keeps the printed name typed before Save.
            Assert.Equal("Ada Lovelace", ((SignatureData)pad.RetrieveData(data.GetGuid())).getPrintName());

            // The next signature, saved without Clear, shows only its own stroke.
            Thread.Sleep(1100);
            Draw(new Point(180, 120), new Point(220, 140));
            Ui.Field<TextBox>(form, "txtPrintName").Text = "Alan Turing";
            Ui.Click(form, "btnSave");
            // Two points give a single segment, so none of the earlier strokes were carried into
            // this record.
            Assert.Single(File.ReadAllLines(saved.getTextFilePath()));
            // This area holds all the first stroke's points, x 20 to 140 and y 30 to 120. A count
            // of zero shows that stroke is gone from the new picture.
            Assert.Equal(0, Dark(saved.getImageFilePath(), new Rectangle(0, 0, 150, 150)));
            // This area covers x 170 to 230 and y 110 to 150, which holds the new line from
            // (180,120) to (220,140).
            Assert.InRange(Dark(saved.getImageFilePath(), new Rectangle(170, 110, 60, 40)), 20, 500);
        }

        [Fact]
        public void SaveWithNothingDrawnAsksForASignatureAndClearWipesThePad()
        {
            // No answers are queued, so the box is answered with OK and its text is kept.
            using (MessageBoxes boxes = new MessageBoxes())
            {
                Ui.Click(form, "btnSave");
                Assert.Equal(new[] { "Please sign before saving." }, boxes.Texts);
            }
            Assert.Null(saved);
            Assert.False(File.Exists(index));

            Draw(new Point(10, 10), new Point(50, 50));
            Assert.True(pad.isSignAdded());
            Ui.Click(form, "btnClear");
            Assert.Equal(0, pad.getPointsCount());
        }

        [Fact]
        public void StoredSignatureIsLoadedBackFlaggedAndRemovedWithItsFiles()
        {
            SignatureData data = SignAndSave("Grace Hopper");

            // Loading the three-line file gives back three points. It does not count as a newly
            // added signature.
            pad.Load(data.getTextFilePath());
            Assert.Equal(3, pad.getPointsCount());
            Assert.False(pad.isSignAdded());

            pad.UpdateDataAfterSent(data);
            Assert.True(pad.RetrieveData(data.GetGuid()).IsSent);

            pad.RemoveData(data.GetGuid());
            Assert.Null(pad.RetrieveData(data.GetGuid()));
            Assert.False(File.Exists(data.getTextFilePath()));
            Assert.False(File.Exists(data.getImageFilePath()));
        }

        [Fact]
        public void MaxSignatureRetainedKeepsOnlyTheNewestAndDeletesTheOldestFiles()
        {
            // This preference is never made current. It reaches the pad only through
            // UpdateSignaturePreferences, so the three saves below are all kept.
            Preference_Handler.DataPreference preference = new Preference_Handler.DataPreference("TwoSignatures");
            preference.DataPreferenceTable[Preference_Handler.DataPreference.MAX_SIGNATURE] = "2";
            SignatureData first = SignAndSave("first");
            // Saves are spaced over a second apart, so the records follow one another in time.
            // RetrieveAllData then lists them newest first.
            Thread.Sleep(1100);
            SignatureData second = SignAndSave("second");
            Thread.Sleep(1100);
            SignatureData third = SignAndSave("third");

            // A limit of 0 keeps every record.
            preference.DataPreferenceTable[Preference_Handler.DataPreference.MAX_SIGNATURE] = "0";
            pad.UpdateSignaturePreferences(preference);
            Assert.Equal(3, pad.RetrieveAllData().Count);
            preference.DataPreferenceTable[Preference_Handler.DataPreference.MAX_SIGNATURE] = "2";
            pad.UpdateSignaturePreferences(preference);
            Assert.Equal(new[] { "third", "second" }, pad.RetrieveAllData().Cast<SignatureData>().Select(s => s.getPrintName()).ToArray());

            // At the limit, the next save deletes the oldest kept record's files.
            Thread.Sleep(1100);
            SignAndSave("fourth");
            Assert.Equal(new[] { "fourth", "third" }, pad.RetrieveAllData().Cast<SignatureData>().Select(s => s.getPrintName()).ToArray());
            // The second record was the oldest one kept, so its picture is deleted, while the
            // third record's files stay.
            Assert.False(File.Exists(second.getImageFilePath()));
            Assert.True(File.Exists(third.getImageFilePath()));
        }

        [Fact]
        public void LoadOfAMalformedTextFileThrows()
        {
            string file = ProgramFolder.Combine("malformed-signature.txt");
            // The line has three values where a segment needs four, so reading the fourth goes
            // past the end.
            File.WriteAllText(file, "10,20,30\n");

            Assert.Throws<IndexOutOfRangeException>(() => pad.Load(file));
        }
    }
}
