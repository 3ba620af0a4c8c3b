/*
 * Checks picture capture, storage, trimming and index recovery through ImageDataHandler's
 * singleton and its XML index in the Data folder. The constructor empties the store, and Dispose
 * resets the entry limit and the current data preference, because every test in the collection
 * shares the singleton. Capture generates and registers a small JPEG directly, while the button
 * test sets a data preference and drives the main window.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Data_Collector;
using H1xSDK;
using Xunit;

namespace LorvoTix.Tests
{
    /// <summary>
    /// Pictures from the imager stand-in through the main window's Image button, and their store.
    /// </summary>
    [Collection("Program")]
    public class ImageTests : IDisposable
    {
        /// <summary>
        /// The handler's index file, read directly to check what was written to disk.
        /// </summary>
        private readonly string index = ProgramFolder.Combine("Data", "image_storage.xml");

        public ImageTests()
        {
            ImageDataHandler.Instance.PurgeStorage();
        }

        public void Dispose()
        {
            ImageDataHandler.Instance.SetMaxEntries(0);
            Preference_Handler.PreferenceHandler.Instance.SetCurrentDataPreference("DefaultDataPreference");
        }

        private static ImageData Capture()
        {
            ImageDataHandler handler = ImageDataHandler.Instance;
            // Reset first so the assert after generating proves that this call saved the picture.
            handler.isSaved = false;
            string path = handler.generateImage(Guid.NewGuid().ToString("N"), CaptureImage.ImageFormat.JPEGFormat,
                CaptureImage.BitsPerPix.BPP_8, CaptureImage.Resolutions.OneSixteenth, 50);
            Assert.True(handler.isSaved);
            return handler.SaveImage(path);
        }

        [Fact]
        public void ImageButtonCapturesWithThePreferenceSettings()
        {
            Preference_Handler.DataPreference preference = Ui.UseDataPreference("QuarterBitmaps");
            preference.DataPreferenceTable[Preference_Handler.DataPreference.IMAGE_TYPE] = "BMP";
            preference.DataPreferenceTable[Preference_Handler.DataPreference.IMAGE_RESOLUTION] = "OneQuarter";
            preference.DataPreferenceTable[Preference_Handler.DataPreference.IMAGE_BPP] = "4";
            preference.DataPreferenceTable[Preference_Handler.DataPreference.IMAGE_QUALITY] = "60";
            Preference_Handler.PreferenceHandler.Instance.UpdateDataPreference(preference);

            using (LorvoTix_View view = new LorvoTix_View())
            {
                Ui.Show(view);
                Ui.Click(view, "btnImage");

                ImageData data = (ImageData)ImageDataHandler.Instance.RetrieveAllData().Single();
                Assert.EndsWith(".bmp", data.GetPath());
                using (Image picture = Image.FromFile(data.GetPath()))
                {
                    Assert.Equal(System.Drawing.Imaging.ImageFormat.Bmp, picture.RawFormat);
                    // With the OneQuarter resolution the saved bitmap measures 320 by 240.
                    Assert.Equal(new Size(320, 240), picture.Size);
                }
                XElement record = XDocument.Load(index).Root.Elements("imageData").Single();
                // The index record is read field by field in this order and compared with the
                // values the handler wrote for this capture.
                Assert.Equal(new[] { "320", "240", "3", "4", "2", "0" },
                    new[] { "width", "height", "format", "bbp", "resolution", "quality" }.Select(n => (string)record.Element(n)).ToArray());
                Assert.Equal("Saved: 1", Ui.Field<Label>(view, "lblImageCount").Text);
                view.Close();
            }
            // The closed window released the barcode handler, so the singleton is cleared for the
            // next read to rebuild.
            cBarcodeDataHandler.Instance = null;
        }

        [Fact]
        public void RecordIsFoundRemovedWithItsFileAndFlaggedSent()
        {
            ImageData kept = Capture();
            ImageData removed = Capture();

            ImageDataHandler.Instance.UpdateDataAfterSent(kept);
            ImageDataHandler.Instance.RemoveData(removed.GetGuid());
            // Removing an unknown id changes nothing.
            ImageDataHandler.Instance.RemoveData(Guid.NewGuid());

            Assert.True(ImageDataHandler.Instance.RetrieveData(kept.GetGuid()).IsSent);
            Assert.Null(ImageDataHandler.Instance.RetrieveData(removed.GetGuid()));
            Assert.False(File.Exists(removed.GetPath()));
            Assert.True(File.Exists(kept.GetPath()));
            // Only the kept record remains in the index, now flagged sent.
            Assert.Single(XDocument.Load(index).Root.Elements());

            ImageDataHandler.Instance.PurgeStorage();
            Assert.Empty(XDocument.Load(index).Root.Elements());
        }

        [Fact]
        public void MaxImageRetainedTrimsTheOldestWithItsFile()
        {
            ImageData oldest = Capture();
            ImageData middle = Capture();
            ImageData newest = Capture();

            Preference_Handler.DataPreference preference = new Preference_Handler.DataPreference("TwoImages");
            preference.DataPreferenceTable[Preference_Handler.DataPreference.MAX_IMAGE] = "2";
            // The limit of 2 is applied as soon as the preference is given, removing the oldest of
            // three records with its file.
            ImageDataHandler.Instance.UpdateImagePreferences(preference);

            Assert.Null(ImageDataHandler.Instance.RetrieveData(oldest.GetGuid()));
            Assert.False(File.Exists(oldest.GetPath()));
            Assert.NotNull(ImageDataHandler.Instance.RetrieveData(middle.GetGuid()));
            Assert.Equal(2, XDocument.Load(index).Root.Elements().Count());
        }

        [Fact]
        public void UnreadableIndexIsKeptAsRestoreFileAndReset()
        {
            // Releases the singleton so that the next Instance access loads the index written
            // next.
            ImageDataHandler.Instance.CleanUp();
            File.WriteAllText(index, "<images><imageData id=\"not-a-guid\" /></images>");

            ImageDataHandler handler = ImageDataHandler.Instance;

            Assert.Empty(handler.RetrieveAllData());
            // The unreadable content is copied to the restore file before the index is reset to
            // empty.
            Assert.Contains("not-a-guid", File.ReadAllText(ProgramFolder.Combine("Data", "restoreImage_Storage.txt")));
            Assert.Empty(XDocument.Load(index).Root.Elements());
        }
    }
}
