/*
 * Keeps a hidden XML index of captured images next to the program, plus an in-memory copy keyed by
 * Guid, and drives the H1xSDK imager that produces those images. The constructor builds the paths,
 * hooks the imager events and loads the index; if the index cannot be parsed, it is copied aside
 * and replaced with an empty one. generateImage takes the snapshot and returns the expected file
 * path, and SaveImage then reads that file and records it through InsertData. InsertData adds each
 * record at the front of the index and trims from the back, so the oldest records and their image
 * files go first once the limit from preferences is passed. Every write reloads the index from
 * disk, changes it, saves it and keeps readImageDatas in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using Data_Collector;
using H1xSDK;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Collections;
using Preference_Handler;

namespace Data_Collector
{
    /// <summary>
    /// A singleton class to handle image backup.
    /// Note: use ImageDataHandler.Instance() to retrieve the backup handler instance. 
    /// </summary>
    public class ImageDataHandler: IDataHandler
    {
        #region Constructor

        // Singleton structure
        private sealed class Creator
        {
            private static ImageDataHandler _instance;
            /// <summary>
            /// Builds the handler on first read; writing null, as CleanUp does, makes the next read
            /// construct a fresh handler with new devices.
            /// </summary>
            public static ImageDataHandler imageInstance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new ImageDataHandler();
                    }
                    return _instance;
                }
                set
                {
                    _instance = value;
                }
            }
        }

        protected ImageDataHandler() 
        {
            // generateImage refuses to run while the barcode reader is off, so it is switched on
            // here.
            if (!barcodeDevice.BarcodeReaderEnabled)
            {
                barcodeDevice.BarcodeReaderEnabled = true;
            }
            barcodeDevice.KeyboardHook = false;
            canceled = false;
            DataPreference currentPreference = prefs.GetCurrentDataPreference();

            // The preference value is parsed as an unsigned number; a missing or non-numeric value
            // makes the constructor throw, and 0 turns trimming off.
            storageThreshold = uint.Parse((string) currentPreference.DataPreferenceTable["MaxImageRetained"]);            
            imageStorageFilePath = string.Empty;
            imageStoragePath = string.Empty;
            imageCapturer = null;
            readImageDatas = null;

            // CodeBase is a URI; its local path is a plain path.
            imageStorageFilePath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            // The folder is first built with backslashes, e.g. "<exe dir>\Data\", so the index
            // path and the restore path in the catch below can be cut at '\\'.
            imageStorageFilePath += "\\Data\\";
            // The images folder is handed to System.Drawing, which needs the platform's separator.
            imageStoragePath = imageStorageFilePath.Replace('\\', Path.DirectorySeparatorChar);
            imageStorageFilePath += imageStorageFilename;
            // Example: "<exe dir>\Data\" becomes imageStoragePath "<exe dir>\Data\images\" (with
            // the platform separator) and imageStorageFilePath "<exe dir>\Data\image_storage.xml".
            imageStoragePath += imageStorageFolder + Path.DirectorySeparatorChar;
            

            imageCapturer = new CaptureImage();
            // Set only after imageCapturer exists, because aim writes straight through to the
            // capturer.
            aim = false;
            imageCapturer.ImageProgress += new CaptureImage.ImageProgressEventHandler( captureImage_ImageProgress );
            imageCapturer.ImageDownloadStatus += new CaptureImage.ImageDownloadStatusEventHandler( captureImage_ImageDownloadStatus );
            imageCapturer.ImageError += new CaptureImage.ImageErrorEventHandler( captureImage_ImageError );

            if (!Directory.Exists(imageStoragePath))
            {
                Directory.CreateDirectory(imageStoragePath);
            }
            if (!File.Exists(imageStorageFilePath))
            {
                // A new index is just an empty root named "images"; records are added later as
                // "imageData" children.
                XDocument initialStorage = new XDocument(new XElement(imageStorageFolder));
                initialStorage.Save(imageStorageFilePath);
                FileInfo currentFile = new FileInfo(imageStorageFilePath);
                if (currentFile.Exists&& currentFile.Attributes != FileAttributes.Hidden)
                {
                    currentFile.Attributes = FileAttributes.Hidden;
                }
            }

            readImageDatas = new SortedList<Guid, ImageData>();

            try
            {
                // Each "imageData" element needs an "id" attribute and all the child elements read
                // below; a missing or unparsable one, or a repeated id, ends the load and lands in
                // the catch.
                XDocument xmlStorageDoc = XDocument.Load(imageStorageFilePath);
                XElement imageStorage = xmlStorageDoc.Root;
                IEnumerable<XElement> imageElements = imageStorage.Elements("imageData");
                foreach (XElement image in imageElements)
                {
                    readImageDatas.Add(new Guid((string)image.Attribute("id")),
                        new ImageData((string)image.Element("path"), DateTime.Parse((string)image.Element("time")),
                            (uint)image.Element("width"), (uint)image.Element("height"), (uint)image.Element("format"),
                            (uint)image.Element("bbp"), (uint)image.Element("resolution"),
                            (uint)image.Element("quality"), new Guid((string)image.Attribute("id")), (bool)image.Element("imageIsSent")));
                }
            }
            catch
            {
                // Reset the file
                try
                {
                    // Any failure in the load is handled here: the unreadable index is kept as a
                    // hidden restoreImage_Storage.txt in the same folder, and an empty index
                    // replaces it. Records already added to readImageDatas before the failure stay
                    // in memory.
                    string restore = imageStorageFilePath.Substring(0, imageStorageFilePath.LastIndexOf('\\'));
                    restore += "\\restoreImage_Storage.txt";

                    if (File.Exists(restore))
                        File.Delete(restore);
                    File.Copy(imageStorageFilePath, restore, true);
                    FileInfo currentFile = new FileInfo(restore);
                    
                    currentFile.Attributes = FileAttributes.Hidden;
                    XDocument initialStorage = new XDocument(new XElement(imageStorageFolder));
                    initialStorage.Save(imageStorageFilePath);
                }
                catch (Exception e)
                {
                    string info = e.Message + "\n" + e.StackTrace;
                    Error_Reporting.ErrorLog.CreateLog(info);
                    // If even the reset fails, the error is logged and the constructor throws, so
                    // Instance yields no handler.
                    throw e;
                }
            }
        }
        #endregion
        public static ImageDataHandler Instance
        {
            get { return ImageDataHandler.Creator.imageInstance; }
            set {ImageDataHandler.Creator.imageInstance = value; }
        }
        #region Imager Related Methods
        /// <summary>
        /// Raised by the imager during a snapshot; GetProgress and ClearProgress read and reset
        /// this value.
        /// </summary>
        private void captureImage_ImageProgress( int percentage )
        {
            progress = percentage;
        }

        private void captureImage_ImageDownloadStatus( CaptureImage.ImageDownStat downStatus )
        {
            // Only the last packet marks the image as saved; other download states leave the flag
            // unchanged.
            if (downStatus == CaptureImage.ImageDownStat.LastPacket)
                saved = true;
            
            
        }

        private void captureImage_ImageError( ReturnValues imageError )
        {
            switch (imageError)
            {
                case ReturnValues.ImageTimeout:
                    // A timeout after CancelSnapShot is ignored. Otherwise the snapshot is
                    // cancelled and both flags are set, so a caller waiting on isSaved stops
                    // waiting and SaveImage sees timedOut and records nothing.
                    if (canceled) return;

                    imageCapturer.CancelTakeSnapShot();
                    isSaved = true;
                    timedOut = true;
                    MessageBox.Show("Device Timed Out, Please Try Again");
                    break;
                case ReturnValues.ImageStillReading:
                    MessageBox.Show("The state of the imager is still in read mode, try resetting");
                    break;
                case ReturnValues.ImageFileCreation:
                    MessageBox.Show("Error creating the file to save the image.  try resetting");
                    break;
                default:
                    MessageBox.Show(imageError.ToString());
                    break;
            }
        }
        public int GetProgress()
        {
            return progress;
        }
        public void ClearProgress()
        {
            progress = 0;
        }

        public string generateImage(string imageFilename, CaptureImage.ImageFormat imageFileType, 
                                    CaptureImage.BitsPerPix imageBitsPerPixel, CaptureImage.Resolutions imageResolution,
                                    uint imageJPEGQuality)
        {
            if (!barcodeDevice.BarcodeReaderEnabled)
                throw new Exception("Barcode Reader Must Be Turned On.");
            // Cleared for each new capture, so only a timeout during this snapshot blocks
            // SaveImage.
            timedOut = false;
            string finalImageFilePath = string.Empty;
            imageCapturer.FileFormat = imageFileType;
            imageCapturer.BitsPerPixel = imageBitsPerPixel;
            imageCapturer.Resolution = imageResolution;
            // Quality is only sent for JPEG; for other formats the capturer keeps its previous
            // JPGQuality, which SaveImage still records.
            if (imageFileType == CaptureImage.ImageFormat.JPEGFormat)
                imageCapturer.JPGQuality = imageJPEGQuality;

            // The imager takes the folder without its trailing separator and adds the extension
            // itself.
            ReturnValues result = imageCapturer.TakeSnapShot(imageStoragePath.Substring(0, imageStoragePath.LastIndexOf(Path.DirectorySeparatorChar)), imageFilename);           

            if (result != ReturnValues.Succeed)
                throw new Exception(result.ToString());
            // Example: filename "scan1" as JPEG gives "<exe dir>\Data\images\scan1.jpg". A format
            // outside these three returns an empty string.
            if (imageFileType == CaptureImage.ImageFormat.BMPFormat)
                finalImageFilePath = imageStoragePath + imageFilename + ".bmp";
            else if (imageFileType == CaptureImage.ImageFormat.JPEGFormat)
                finalImageFilePath = imageStoragePath + imageFilename + ".jpg";
            else if (imageFileType == CaptureImage.ImageFormat.TIFFormat)
                finalImageFilePath = imageStoragePath + imageFilename + ".tif";

            return finalImageFilePath;
        }

        #endregion

        /// <summary>
        /// Expects the path returned by generateImage. After a timeout, it shows a message and
        /// returns null instead of reading a file.
        /// </summary>
        public ImageData SaveImage(string finalImagePath)
        {
            if (!timedOut)
            {
                ImageData imageData = null;
                Bitmap image = null;

                try
                {
                    #region Read The New Image
                    
                    // Opening the bitmap gives the real width and height; format, bit depth,
                    // resolution and quality come from the capturer's current settings.
                    image = new Bitmap(finalImagePath);                                            
                    
                    imageData = new ImageData(finalImagePath, DateTime.Now,
                        (uint)image.Width, (uint)image.Height, (uint)imageCapturer.FileFormat, (uint)imageCapturer.BitsPerPixel,
                        (uint)imageCapturer.Resolution, (uint)imageCapturer.JPGQuality, Guid.NewGuid(), false);

                    #endregion

                    // Adding the record trims the oldest entries past a limit above zero; zero
                    // disables trimming.
                    InsertData(imageData);

                    return imageData;
                }
                catch (Exception e)
                {
                    string info = e.Message + "\n" + e.StackTrace;
                    Error_Reporting.ErrorLog.CreateLog(info);
                    throw e;
                }
                finally
                {
                    // Releases the image file, so it can be trimmed or removed later.
                    if (image != null)
                    {
                        image.Dispose();
                    }
                }
            }
            else
            {
                MessageBox.Show("Imager Timed Out, No Image To Be Saved");
                return null;
            }
        }

        /// <summary>
        /// The index is reloaded from disk, so the node is removed from the saved file, not from an
        /// in-memory tree.
        /// </summary>
        public void RemoveData(Guid id)
        {
            int count = 0;
            XDocument xmlStorageDoc = XDocument.Load(imageStorageFilePath);

            // Selecting element that qualifies given id that need to be removed
            var removeNodes = from record in xmlStorageDoc.Descendants("imageData")
                          where id.ToString().Equals((string)record.Attribute("id"))
                          select record;

            count = removeNodes.Count<XElement>();

            // The XML node and its image file are only touched when exactly one record has the id.
            // The in-memory entry is removed and the file saved in every case.
            if (count == 1)
            {
                XElement removeNode = removeNodes.ElementAt<XElement>(0);
                if(File.Exists((string)removeNode.Element("path")))
                {
                    try
                    {
                        File.Delete((string) removeNode.Element("path"));
                    }
                    catch (Exception e)
                    {
                        string info = e.Message + "\n" + e.StackTrace;
                        Error_Reporting.ErrorLog.CreateLog(info);
                        // A failed delete is logged and shown, but the record is still removed, so
                        // the image file can remain on disk with no record.
                        MessageBox.Show("Error Trimming Storage:\n" + e.Message);
                    }
                }
                removeNode.Remove();
            }

            readImageDatas.Remove(id);
            xmlStorageDoc.Save(imageStorageFilePath);
        }


        public void PurgeStorage()
        {            
            // Only the index and memory are emptied; image files in the images folder stay on
            // disk.
            XDocument initialStorage = new XDocument(new XElement(imageStorageFolder));
            initialStorage.Save(imageStorageFilePath);
            readImageDatas.Clear();
        }
        /// <summary>
        /// Delete redundent images from the image storage.
        /// </summary>
        public void TrimNode()
        {
            // A threshold of 0 disables trimming entirely.
            if (storageThreshold == 0)
            {
                return;
            }

            if (readImageDatas.Count > storageThreshold)
            {
                XDocument xmlStorageDoc = XDocument.Load(imageStorageFilePath);
                XElement storageNode = xmlStorageDoc.Root;

                // InsertData adds new records first, so the last node is the oldest. Example:
                // threshold 3 with 5 records removes the last two nodes and their files. The loop
                // counts the in-memory list and removes XML nodes, so it relies on both holding
                // the same records.
                while (readImageDatas.Count > storageThreshold)
                {
                    // Removes the overflowing links
                    XElement lastChild = (XElement)storageNode.LastNode;
                    Guid dataGuid = new Guid((string)lastChild.Attribute("id"));                    
                    // Deletes image if exists
                    if (File.Exists((string)lastChild.Element("path")))
                    {
                        try
                        {
                            File.Delete((string)lastChild.Element("path"));
                        }
                        catch (Exception e)
                        {
                            string info = e.Message + "\n" + e.StackTrace;
                            Error_Reporting.ErrorLog.CreateLog(info);
                            MessageBox.Show("Error Trimming Storage:\n" + e.Message);
                        }
                    }
                    lastChild.Remove();
                    readImageDatas.Remove(dataGuid);
                }
                // One save after all removals; nothing is written when no trimming was needed.
                xmlStorageDoc.Save(imageStorageFilePath);
            }
        }

        /// <summary>
        /// Retrieves the specific ImageData that qualifies the given id
        /// </summary>
        /// <param name="id">Unique Guid number given to each image data</param>
        /// <returns>
        /// Returns Null if found no qualifying image data,
        /// Returns ImageData with corresponding id value.
        /// </returns>
        public IData RetrieveData(Guid id)
        {
            // Guid.Empty never matches a stored record, so it returns null at once; an unknown id
            // also gives null, since TryGetValue leaves image at its default.
            if (id == Guid.Empty) return null;
            
            ImageData image;
            readImageDatas.TryGetValue(id, out image);
            return image;

        }

        /// <summary>
        /// Adds the given ImageData to the Image Storage XML file.
        /// </summary>
        /// <param name="image">ImageData object that needs to be inserted</param>
        public void InsertData(IData image)
        {
            try
            {
                XDocument xmlStorageDoc = XDocument.Load(imageStorageFilePath);
                XElement imageStorage = xmlStorageDoc.Root;

                // The index is saved before the memory update. If the Guid is already in
                // readImageDatas, Add throws after the save, and the error is logged and rethrown.
                imageStorage.AddFirst(image.ToXML());
                xmlStorageDoc.Save(imageStorageFilePath);

                readImageDatas.Add(image.GetGuid(), (ImageData) image);
                // Trimming right after each insert keeps the stored count at the threshold at
                // most.
                TrimNode();                
            }
            catch (Exception e)
            {
                string info = e.Message + "\n" + e.StackTrace;
                Error_Reporting.ErrorLog.CreateLog(info);
                throw e;
            }
        }

        /// <summary>
        /// Returns a new list, in the Guid order of the SortedList rather than capture time, so
        /// changes to the list do not affect the handler.
        /// </summary>
        public List<IData> RetrieveAllData()
        {
            List<IData> temp = new List<IData>();
            
            foreach (KeyValuePair<Guid, ImageData> kp in this.readImageDatas)
            {
                temp.Add(kp.Value);
            }
            return temp;
        }

        /// <summary>
        /// Reads the same element layout the constructor loads. A missing numeric or bool element
        /// makes the explicit XElement conversion throw.
        /// </summary>
        public IData FromXML(XElement imageData)
        {
            return new ImageData((string)imageData.Element("path"), DateTime.Parse((string)imageData.Element("time")),
                            (uint)imageData.Element("width"), (uint)imageData.Element("height"), (uint)imageData.Element("format"),
                            (uint)imageData.Element("bbp"), (uint)imageData.Element("resolution"),
                            (uint)imageData.Element("quality"), new Guid((string)imageData.Attribute("id")), (bool)imageData.Element("imageIsSent"));
        }

        /// <summary>
        /// CleanUp method is required to dispose objects
        /// </summary>
        public void CleanUp()
        {
            // The capturer and barcode device are disposed here, so the handler is cleared to make
            // the next Instance access build new ones.
            imageCapturer.CancelTakeSnapShot();
            imageCapturer.Dispose();
            barcodeDevice.Dispose();
            
            progress = 0;
            Instance = null;           
        }

        public void TriggerPress()
        {
            barcodeDevice.TriggerPress();
        }

        public void TriggerRelease()
        {
            barcodeDevice.TriggerRelease();
        }
        public void CancelSnapShot()
        {
            // The flag tells captureImage_ImageError to ignore the timeout that cancelling may
            // raise. Only the constructor sets it back to false.
            canceled = true;
            imageCapturer.CancelTakeSnapShot();
        }
        public bool rotate
        {
            get
            {
                return imageCapturer.Rotate;
            }
            set
            {
                imageCapturer.Rotate = value;
            }
        }
        public bool aim
        {
            get
            {
                return imageCapturer.UseAimLed ;
            }
            set
            {
                imageCapturer.UseAimLed = value;
            }
        }

        public Rectangle window
        {
            set
            {
                imageCapturer.ImageWindow = value;
            }
        }
        /// <summary>
        /// Set by the last-packet event and by a timeout, so it reads true either when the image
        /// arrived or when waiting should stop.
        /// </summary>
        public bool isSaved
        {
            get
            {
                return saved; 
            }
            set
            {
                saved = value;
            }
        }
        public bool timeOut
        {
            get
            {
                return timedOut;
            }
        }
        /// <summary>
        /// The new limit takes effect on the next InsertData or UpdateImagePreferences, since no
        /// trim runs here.
        /// </summary>
        public void SetMaxEntries(uint newMax)
        {
            storageThreshold = newMax;
        }

        public bool canceled
        {
            get
            {
                return isCanceled;
            }
            set
            {
                isCanceled = value;
            }
        }

        public bool IsSent(IData data)
        {
            return data.IsSent;
        }

        /// <summary>
        /// Flags the record in the index file and in memory, which RetrieveAllData reads.
        /// </summary>
        public void UpdateDataAfterSent(IData data)
        {
            XDocument xmlDoc = XDocument.Load(imageStorageFilePath);
            XElement imageStorageNode = xmlDoc.Root;
            Guid id = data.GetGuid();
            try
            {
                var imageDatas = from imageData in imageStorageNode.Elements()
                                 where id.ToString().Equals(imageData.Attribute("id").Value) == true
                                 select imageData;

                // Single throws when no record or more than one record has the id. Any failure is
                // logged and rethrown as a new exception, and the file is not saved.
                XElement imageElem = imageDatas.Single<XElement>();

                imageElem.SetElementValue("imageIsSent", "true");                
                // The indexer throws if the record is missing from memory; that happens before the
                // save, so the file stays unchanged.
                readImageDatas[id].IsSent = true;
            }
            catch (Exception e)
            {
                string info = e.Message + "\n" + e.StackTrace;
                Error_Reporting.ErrorLog.CreateLog(info);
                throw new Exception("ImageHandler: Can not update data " + e.Message);
            }
            // Saves the root element, which writes the same "images" tree back to the index file.
            imageStorageNode.Save(imageStorageFilePath);
 
        }
        public void UpdateImagePreferences(DataPreference current)
        {
            // Re-reads the limit from the given preferences and trims at once, so lowering it
            // deletes the oldest images immediately.
            storageThreshold = uint.Parse((string)current.DataPreferenceTable["MaxImageRetained"]);
            TrimNode();
        }
        #region Backup Handing variable declarations

        private const string imageStorageFilename = "image_storage.xml";
        private const string imageStorageFolder = "images";
        private string imageStorageFilePath, imageStoragePath;
        
        private CaptureImage imageCapturer;
        private BarcodeDevice barcodeDevice = new BarcodeDevice();
        private SortedList<Guid, ImageData> readImageDatas;
        private PreferenceHandler prefs = PreferenceHandler.Instance;
        private int progress;        
        /// <summary>
        /// Compared with the in-memory record count in TrimNode.
        /// </summary>
        private uint storageThreshold; // if = 0, overflow node trim is disallowed
        /// <summary>
        /// saved and timedOut are written by the imager event handlers, and isCanceled by
        /// CancelSnapShot.
        /// </summary>
        private bool saved, timedOut, isCanceled;


        #endregion
    }
}
