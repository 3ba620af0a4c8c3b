/*
 * Captures a hand-drawn signature on a Windows Forms control and stores each one as a text file of
 * line segments, a bitmap copy of the screen, and a record in an XML index. Mouse down starts a
 * stroke, and each move while the button is held appends a segment to Points and draws it onto the
 * background bitmap through GraphicsHandle. OnPaint then copies that bitmap to the screen. Save
 * writes both files under one timestamped name, inserts the record at the front of the XML root
 * and trims records from the end down to maxNumToStore, so the index lists newest first.
 * GraphicsHandle exists only after LoadBackgroundImage has run, which the first paint or a Clear
 * triggers, so drawing depends on one of those having happened.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Reflection;
using Error_Reporting;

namespace Data_Collector
{
    /// <summary>
    /// Serves both as the drawing surface and as the IDataHandler that stores, reads, marks and
    /// removes signature records in one XML index file.
    /// </summary>
    public class SignatureHandler : Control, IDataHandler
    {
        /// <summary>
        /// Folder of the running assembly, taken from its CodeBase URI as a local path; every
        /// storage path and the background file are built from it.
        /// </summary>
        private static string AppPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName()
                                                                  .CodeBase).LocalPath);

        /// <summary>
        /// Holds the background and the current ink together, because strokes are drawn straight
        /// onto it; replacing it in LoadBackgroundImage is what erases the visible signature.
        /// </summary>
        private Bitmap BackGroundImage;
        /// <summary>
        /// Boxed LineToDraw values in drawing order, one per mouse-move segment; comparing its
        /// count with initialPoints tells whether new ink was added.
        /// </summary>
        private ArrayList Points = new ArrayList();
        private Pen SignaturePen = new Pen(Color.Black, 2);
        /// <summary>
        /// Drawing surface over BackGroundImage; it is disposed and recreated together with that
        /// bitmap.
        /// </summary>
        private Graphics GraphicsHandle;
        /// <summary>
        /// Ends with a separator, so file names are appended directly to form full paths.
        /// </summary>
        private string TextFilePath = AppPath + "\\Data\\Signatures\\Text\\";
        // Handed to System.Drawing, which needs the platform's separator.
        private string ImageFilePath = (AppPath + "\\Data\\Signatures\\Images\\").Replace('\\', Path.DirectorySeparatorChar);
        /// <summary>
        /// True between mouse down and mouse up; only then do moves add segments.
        /// </summary>
        private bool CaptureMouseCoordinates;
        /// <summary>
        /// End point of the last segment, used as the start of the next one.
        /// </summary>
        private Point LastMouseCoordinates = new Point(0, 0);
        /// <summary>
        /// Separates the four coordinates on each text line; Load splits on the same characters.
        /// </summary>
        private string Delimiter = ",";
        /// <summary>
        /// Number of segments that came from Load rather than from new drawing; Clear(true) resets
        /// it to zero.
        /// </summary>
        private int initialPoints;


        /// <summary>
        /// Last name built by CreateFileName, overwritten on each call.
        /// </summary>
        private string fileName;

        /// <summary>
        /// Created by ValidateXmlFile before the index file is first written.
        /// </summary>
        private string foldername = AppPath + "\\Data\\";
        /// <summary>
        /// Index whose root holds one child per saved signature, kept newest first by InsertData
        /// and trimmed from the end by TrimNode.
        /// </summary>
        private string XmlFileName = AppPath + "\\Data\\signatures.xml";
        private string BackgroundImageFileName = "";

        /// <summary>
        /// Record limit read from preferences by the constructor and UpdateSignaturePreferences;
        /// TrimNode treats 0 as no limit.
        /// </summary>
        protected uint maxNumToStore = int.MaxValue;

        #region Importing BitBlt function from WindowsCE

        /// <summary>
        /// Native block copy from coredll.dll; CreateImageFile uses it to copy the control's
        /// on-screen pixels into a bitmap.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        static extern bool BitBlt(IntPtr hdcDest, // Handle to the DC
                          int nXDest, // X coordinate
                          int nYDest, // Y Coordinate
                          int nWidth, // Width to be copied
                          int nHeight, // Height to be copied
                           IntPtr hdcSrc, // Handle to the source DC
                            int nXSrc, // X Source coordinate
                            int nYSrc, // Y Source Coordinate
                            int dwRop); // The raster operation code


        #endregion


        /// <summary>
        /// One straight segment between two consecutive mouse positions; it is stored in Points and
        /// written as one line of the text file.
        /// </summary>
        private struct LineToDraw
        {
            public int StartX;
            public int StartY;
            public int EndX;
            public int EndY;
        }

        /// <summary>
        /// Used only while ValidateXmlFile creates a new index and CloseXmlFile finishes it.
        /// </summary>
        private XmlTextWriter textWriter;
        /// <summary>
        /// Shared preference instance from which the record limit is read.
        /// </summary>
        private Preference_Handler.PreferenceHandler prefs = Preference_Handler.PreferenceHandler.Instance;
        #region Constructor
        /// <summary>
        /// Default Constructor to create the class
        /// </summary>
        public SignatureHandler()
        {
            // The limit comes from the MaxSignatureRetained entry of the current data preference.
            Preference_Handler.DataPreference curPref = prefs.GetCurrentDataPreference();
            // uint.Parse throws on a negative or non-numeric value, so the constructor then fails.
            maxNumToStore = uint.Parse((string)curPref.DataPreferenceTable["MaxSignatureRetained"]);
            // Relative to AppPath; LoadBackgroundImage combines the two.
            BackgroundImageFileName = "signhere.png";
            this.initialPoints = 0;
        }
        #endregion

        /// <summary>
        /// True only when the count differs from initialPoints, so a loaded signature nobody draws
        /// on counts as not added; for example Load reads 40 segments, a short drag adds 5, and 45
        /// against 40 gives true.
        /// </summary>
        public bool isSignAdded()
        {
            if (Points.Count == this.initialPoints)
            {
                return false;
            }

            return true;
        }
        public int getPointsCount()
        {
            return Points.Count;
        }

        #region Event Handlers
        /// <summary>
        /// Draw the Background and the Signature on any repaints
        /// </summary>
        /// <param name="e">the paint event</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The bitmap is created or reloaded first when missing or sized differently from the
            // control.
            LoadBackgroundImageIfInvalid();
            // Ink is already part of the bitmap, so a repaint only copies it and does not replay
            // the segments.
            e.Graphics.DrawImage(BackGroundImage, 0, 0);
        }
        /// <summary>
        /// Called whenever a mouse is clicked on the screen
        /// </summary>
        /// <param name="e">the mouse event</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A second down during an active stroke is ignored; otherwise the press point becomes
            // the start of the first segment.
            if (!CaptureMouseCoordinates)
            {
                CaptureMouseCoordinates = true;
                LastMouseCoordinates.X = e.X;
                LastMouseCoordinates.Y = e.Y;
            }
        }
        /// <summary>
        /// Called when the mouse is released
        /// </summary>
        /// <param name="e">the mouse event</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Ends the stroke, so the next press starts a separate stroke instead of joining to
            // this one.
            CaptureMouseCoordinates = false;
        }
        /// <summary>
        /// Triggered when the mouse is moved over the screen
        /// </summary>
        /// <param name="e">the mouse event</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (CaptureMouseCoordinates)
            {
                // Each move adds one segment from the last recorded position to the current
                // pointer position.
                LineToDraw CurrentLine = new LineToDraw();
                CurrentLine.StartX = LastMouseCoordinates.X;
                CurrentLine.StartY = LastMouseCoordinates.Y;
                CurrentLine.EndX = e.X;
                CurrentLine.EndY = e.Y;
                Points.Add(CurrentLine);
                // Draws onto the background bitmap, not the screen; Invalidate below makes OnPaint
                // copy the result.
                GraphicsHandle.DrawLine(SignaturePen, CurrentLine.StartX,
                   CurrentLine.StartY, CurrentLine.EndX, CurrentLine.EndY);
                // The end point becomes the start of the next segment, keeping the stroke
                // continuous.
                LastMouseCoordinates.X = CurrentLine.EndX;
                LastMouseCoordinates.Y = CurrentLine.EndY;
                Invalidate();
            }
        }
        #endregion

        #region Public Functionalities
        /// <summary>
        /// Draws the Signature's Coorinates on the screen
        /// </summary>
        public void DrawSignature()
        {
            try
            {
                // With no segments nothing is drawn and no repaint is requested.
                if (Points.Count < 1)
                {
                    return;
                }
                // Replays all stored segments onto the current background, for example after Load,
                // which clears the bitmap and does not draw.
                for (int i = 0; i < Points.Count; i++)
                {
                    LineToDraw CurrentLine = (LineToDraw)Points[i];
                    GraphicsHandle.DrawLine(SignaturePen, CurrentLine.StartX,
                        CurrentLine.StartY, CurrentLine.EndX, CurrentLine.EndY);
                }
                Invalidate();
            }
            catch (Exception ex)
            {
                // The message and stack trace are logged through ErrorLog and the exception
                // rethrown; most handlers below follow the same pattern.
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }

        }


        /// <summary>
        /// Saving the signature
        /// </summary>
        /// <param name="title">signature title name</param>
        /// <returns>the saved signature data, or null if there is nothing to save</returns>
        public IData Save(string title)
        {
            try
            {
                // With no segments, Save writes no files, adds no record and returns null.
                if (Points.Count < 1)
                {
                    return null;
                }


                // A null title is stored as an empty string.
                if (title == null)
                {
                    title = string.Empty;
                }

                // The time is read once, so the three CreateFileName calls below give the same
                // name and the text file, image file and record share one timestamp.
                DateTime currentDateTime = System.DateTime.Now;

                // Writes the segments to TextFilePath under that name with a .txt extension,
                // matching the path passed to the record below.
                CreateTextFile(CreateFileName(currentDateTime));

                // CreateImageFile copies what the control shows on screen, so the image depends on
                // the signature being visible when Save runs.
                IData newData = new SignatureData(TextFilePath + CreateFileName(currentDateTime) + ".txt",
                                       CreateImageFile(CreateFileName(currentDateTime)),
                                       currentDateTime, title);

                // Runs before the insert: when the index already holds exactly maxNumToStore
                // records, it deletes the files of the last one, which TrimNode then drops from
                // the index. With a limit of 3 and 3 records, the third record's files go, the
                // insert makes 4, and TrimNode removes one.
                removeImageAndText();
                // Clearing happens only after the record is stored, so a failure above leaves the
                // drawing in place.
                InsertData(newData);
                Clear(true); // Wipe the pad and the captured points after saving

                return newData;
            }
            catch (XmlException ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
            catch (Exception ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
        }


        /// <summary>
        /// Insert the signature data into the Xml file
        /// </summary>
        /// <param name="sData">signature data to be inserted into the file</param>
        public void InsertData(IData sData)
        {

            try
            {
                // Validate the XMLFile before inserting the signature
                ValidateXmlFile();
                // The whole index is loaded, given the new record as its first child, and saved
                // back before trimming.
                XDocument xmlFile = XDocument.Load(XmlFileName);
                XElement root = xmlFile.Root;
                root.AddFirst(sData.ToXML());
                xmlFile.Save(XmlFileName);
                // TrimNode reads the saved file again and removes records from the end past the
                // limit.
                TrimNode();
            }
            catch (XmlException ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
            catch (Exception ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
        }

        /// <summary>
        /// Finds a record by comparing its ID attribute, as a string, with the Guid's default
        /// string form; it returns null when the index is missing or nothing matches.
        /// </summary>
        public IData RetrieveData(Guid id)
        {
            try
            {
                if (File.Exists(XmlFileName))
                {
                    XDocument xmlFile = XDocument.Load(XmlFileName);
                    // The root has the same element name but gets no ID attribute when created
                    // here, so its cast gives null and it never matches.
                    var query = from c in xmlFile.Descendants("SignatureRecord")
                                where id.ToString().Equals((string)c.Attribute("ID"))
                                select c;

                    // Count and First each evaluate the query, so matching runs twice on a hit.
                    if (query.Count() > 0)
                    {
                        return FromXML(query.First());
                    }
                    else
                    {
                        return null;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
        }


        /// <summary>
        /// return the path of the saved text file
        /// </summary>
        public string GetTextFilePath()
        {
            return TextFilePath;
        }

        /// <summary>
        /// Create the filename according to the time
        /// </summary>
        /// <param name="dateNow">the time to name to file</param>
        /// <returns>filename</returns>
        public string CreateFileName(DateTime dateNow)
        {
            // Each part is converted without padding and then padded below to two digits where
            // shorter.
            string month = dateNow.Month.ToString();
            string day = dateNow.Day.ToString();
            string year = dateNow.Year.ToString();
            string hour = dateNow.Hour.ToString();
            string minutes = dateNow.Minute.ToString();
            string seconds = dateNow.Second.ToString();

            if (day.Length < 2)
            {
                day = "0" + day;
            }
            if (month.Length < 2)
            {
                month = "0" + month;
            }


            if (hour.Length < 2)
            {
                hour = "0" + hour;
            }
            if (minutes.Length < 2)
            {
                minutes = "0" + minutes;
            }
            if (seconds.Length < 2)
            {
                seconds = "0" + seconds;
            }
            // Month 7, day 3 and time 9:05:07 give month and day as 07_03, then the year, then
            // 090507. With one-second resolution, two saves in the same second give the same name
            // and the later files replace the earlier ones.
            fileName = month + "_" + day + "_" + year + "_" + hour + minutes + seconds;
            return fileName;
        }

        /// <summary>
        /// Create the folders required to save the Text file
        /// </summary>
        private void CreateTextFilesFolder()
        {
            //if the folder doesn't exist, create the folder
            if (!Directory.Exists(TextFilePath))
            {
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(TextFilePath);
            }
        }

        /// <summary>
        /// Create a text file with the signature data
        /// </summary>
        /// <param name="FileName">The name of the file to be created</param>
        public void CreateTextFile(string FileName)
        {
            // The folder is created even when there are no segments to write.
            CreateTextFilesFolder();
            try
            {
                // With no segments the method returns without creating a file.
                if (Points.Count < 1)
                {
                    return;
                }
                LineToDraw CurrentLine;
                // The false argument replaces any existing file of the same name.
                StreamWriter Writer = new StreamWriter(TextFilePath + FileName + ".txt", false);
                for (int i = 0; i < Points.Count; i++)
                {
                    CurrentLine = (LineToDraw)Points[i];
                    // Each segment becomes one line; a segment from 10,20 to 12,25 is written as
                    // 10,20,12,25, the format Load parses.
                    Writer.Write(CurrentLine.StartX.ToString() + Delimiter);
                    Writer.Write(CurrentLine.StartY.ToString() + Delimiter);
                    Writer.Write(CurrentLine.EndX.ToString() + Delimiter);
                    Writer.WriteLine(CurrentLine.EndY.ToString());
                }
                Writer.Close();
            }
            catch (ArgumentException e)
            {
                String logMsg = e.Message + "\n" + e.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw e;
            }
            catch (IOException e)
            {
                String logMsg = e.Message + "\n" + e.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw e;

            }
        }

        /// <summary>
        /// Create the folders required to save the Image file
        /// </summary>
        private void CreateImageFilesFolder()
        {
            //if the folder doesn't exist, create the folder
            if (!Directory.Exists(ImageFilePath))
            {
                Directory.CreateDirectory(ImageFilePath);
            }
        }

        /// <summary>
        /// returns the name of the background image file that the application is using for the signature
        /// </summary>
        /// <returns></returns>
        public string GetBackgroundImageFileName()
        {
            return BackgroundImageFileName;
        }


        /// <summary>
        /// returns path of saved image
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string CreateImageFile(string fileName)
        {
            CreateImageFilesFolder();
            // The bitmap matches the control's current size, so the copy covers the whole control.
            Bitmap signatureBitmap = new Bitmap(this.Width, this.Height);
            Graphics screenGraphics = this.CreateGraphics();
            Graphics bitmapGraphics = Graphics.FromImage(signatureBitmap);
            IntPtr bitmapHdc = bitmapGraphics.GetHdc();
            IntPtr screenHdc = screenGraphics.GetHdc();
            // Copies the pixels now on screen, background included, not a redraw of Points;
            // anything covering the control at that moment ends up in the file.
            BitBlt(bitmapHdc, 0, 0, this.Width, this.Height, screenHdc, 0, 0, 0x00CC0020);
            // Both device contexts are released before the save, which flushes the copy into the
            // bitmap.
            screenGraphics.ReleaseHdc(screenHdc);
            bitmapGraphics.ReleaseHdc(bitmapHdc);
            // Saved as BMP under the shared timestamped name; the same full path is returned for
            // the record.
            signatureBitmap.Save(ImageFilePath + fileName + ".bmp", ImageFormat.Bmp);
            signatureBitmap.Dispose();
            screenGraphics.Dispose();
            bitmapGraphics.Dispose();
            return ImageFilePath + fileName + ".bmp";
        }
        /// <summary>
        /// Load a specified file and simulate its draw
        /// </summary>
        /// <param name="FileName">The file to load</param>
        public void Load(string FileName)
        {
            StreamReader Reader = null;
            try
            {
                //Clear the previous signature
                Clear(true);
                LineToDraw CurrentLine;
                Reader = new StreamReader(FileName);
                string LoadedLine;
                while ((LoadedLine = Reader.ReadLine()) != null)
                {
                    CurrentLine = new LineToDraw();

                    // Values past the fourth are ignored; a line with fewer than four values or
                    // with a non-number throws, leaving the segments read so far in Points.
                    string[] Values = LoadedLine.Split(Delimiter.ToCharArray());
                    CurrentLine.StartX = int.Parse(Values[0]);
                    CurrentLine.StartY = int.Parse(Values[1]);
                    CurrentLine.EndX = int.Parse(Values[2]);
                    CurrentLine.EndY = int.Parse(Values[3]);
                    Points.Add(CurrentLine);
                }
                // Reached only when every line parsed; segments are loaded but not drawn, so
                // DrawSignature is needed to show them.
                this.initialPoints = Points.Count;
            }
            catch (FileNotFoundException ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
            catch (Exception ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
            finally
            {
                // Closed also when a malformed line throws.
                if (Reader != null)
                {
                    Reader.Close();
                }
            }
        }
        /// <summary>
        /// Clear the Signature from View
        /// </summary>
        /// <param name="ClearCapturedLines">Set to true to clear all the points currently recorded</param>
        public void Clear(bool ClearCapturedLines)
        {
            try
            {
                // Reloading the background erases all ink from the bitmap even when the points are
                // kept, so kept points stay hidden until DrawSignature runs.
                LoadBackgroundImage();
                Invalidate(); //invalidate the previous view to get a clean workspace
                if (ClearCapturedLines)
                {
                    // Points and initialPoints are reset together, so isSignAdded reports false
                    // afterwards.
                    Points.Clear();
                    this.initialPoints = 0;
                }
            }
            catch (FileNotFoundException ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
            catch (Exception ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
        }
        #endregion

        #region Private Functionalities
        /// <summary>
        /// Load Background Image if current Background Image is not visible
        /// </summary>
        private void LoadBackgroundImageIfInvalid()
        {
            try
            {
                // The bitmap is reloaded when it is missing or its size differs from the
                // control's.
                if (BackGroundImage == null || BackGroundImage.Width != Width || BackGroundImage.Height != Height)
                {
                    LoadBackgroundImage();
                }
            }
            catch (Exception ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
        }

        /// <summary>
        /// Load and Draw the Background Image
        /// </summary>
        private void LoadBackgroundImage()
        {
            try
            {
                // The earlier background and its drawing surface are released first.
                if (GraphicsHandle != null)
                {
                    // The old surface is disposed before its bitmap, and both are replaced below.
                    GraphicsHandle.Dispose();
                }
                if (BackGroundImage != null)
                {
                    BackGroundImage.Dispose();
                }
                // Loaded from the file in the application folder; a missing file throws and is
                // logged.
                BackGroundImage = new Bitmap(Path.Combine(AppPath, BackgroundImageFileName));
                // Every later stroke and DrawSignature call draws through this new surface.
                GraphicsHandle = Graphics.FromImage(BackGroundImage);
            }
            catch (ArgumentNullException ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;

            }
            catch (FileNotFoundException ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;

            }
            catch (Exception ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
        }
        /// <summary>
        /// validate the XML file to check if it exists
        /// </summary>
        private void ValidateXmlFile()
        {
            // Creates the data folder, and when the index is missing writes an XML declaration and
            // an empty root named SignatureRecord.
            if (!Directory.Exists(foldername))
            {
                Directory.CreateDirectory(foldername);
            }

            if (!File.Exists(XmlFileName))
            {
                try
                {

                    textWriter = new XmlTextWriter(XmlFileName, null);
                    textWriter.WriteStartDocument();
                    // Create the root element
                    textWriter.WriteStartElement("SignatureRecord");

                    // CloseXmlFile ends the document, which closes the open root element, and
                    // closes the file before its attributes are changed.
                    CloseXmlFile();
                    FileInfo fileInfoObj = new FileInfo(XmlFileName);
                    if (fileInfoObj.Exists)
                    {
                        // The whole attribute set is compared with Hidden alone, so any other
                        // combination is replaced by Hidden only.
                        if (fileInfoObj.Attributes != FileAttributes.Hidden)
                        {
                            fileInfoObj.Attributes = FileAttributes.Hidden;
                        }
                    }
                }
                catch (Exception e)
                {

                    // The writer is closed first, so the file handle is released before the error
                    // is logged and rethrown.
                    textWriter.Close();
                    String logMsg = e.Message + "\n" + e.StackTrace;
                    ErrorLog.CreateLog(logMsg);
                    throw e;
                }
            }
        }

        /// <summary>
        /// Close the XML File
        /// </summary>
        private void CloseXmlFile()
        {
            try
            {
                if (textWriter != null)
                {
                    // WriteEndDocument closes any elements still open, producing a complete
                    // document.
                    textWriter.WriteEndDocument();
                    textWriter.Close();
                }
            }
            catch (Exception ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
        }

        /// <summary>
        /// Purge old signatures
        /// </summary>

        public void PurgeStorage()
        {
            // Replaces the index with an empty root; the text and image files of the old records
            // stay on disk.
            XDocument xml = new XDocument(new XElement("SignatureRecord"));
            xml.Save(XmlFileName);
        }
        /// <summary>
        /// Remove signature with given guid
        /// IO Exception will be raised if not able to remove files in search but surpass if not found
        /// </summary>
        /// <param name="id"></param>
        public void RemoveData(Guid id)
        {
            // Deletes the record's text and image files, then removes its node and saves the
            // index; with no match the file is saved unchanged.
            try
            {
                if (File.Exists(XmlFileName))
                {
                    XDocument xmlFile = XDocument.Load(XmlFileName);
                    var query = from c in xmlFile.Descendants("SignatureRecord")
                                where id.ToString().Equals((string)c.Attribute("ID"))
                                select c;

                    if (query.Count() > 0)
                    {
                        // RetrieveData loads the file again to build the record whose paths are
                        // deleted.
                        SignatureData sdata = (SignatureData)RetrieveData(id);

                        DeleteImageFile(sdata);
                        DeleteTextFile(sdata);

                        //Remove the Node
                        query.First().Remove();
                    }

                    xmlFile.Save(XmlFileName);

                }
            }
            catch (Exception ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
        }

        /// <summary>
        /// File.Delete does not throw for a missing file, but a missing folder raises
        /// DirectoryNotFoundException, which is logged and rethrown.
        /// </summary>
        private void DeleteImageFile(SignatureData sData)
        {
            try
            {
                string imagePath = sData.getImageFilePath();

                // Remove the imageFile
                File.Delete(imagePath);
            }
            catch (DirectoryNotFoundException ex)
            { 
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
            catch (FileNotFoundException ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
        }
        /// <summary>
        /// Same handling as DeleteImageFile, applied to the record's text file.
        /// </summary>
        private void DeleteTextFile(SignatureData sData)
        {
            try
            {
                string textPath = sData.getTextFilePath();

                File.Delete(textPath);
            }
            catch (DirectoryNotFoundException ex)
            { 
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
            catch (FileNotFoundException ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
        }

        /// <summary>
        /// Retrieve all the Signature Data saved in the xml
        /// </summary>
        /// <returns>List of Signature Data</returns>
        public List<IData> RetrieveAllData()
        {
            // Returns null when the index file is missing and an empty list when it holds no
            // records, so callers have to check both.
            List<IData> sDataAll = new List<IData>();

            try
            {
                if (!File.Exists(XmlFileName))
                {
                    return null;
                }
                XElement xmlFile = XElement.Load(XmlFileName);
                // Children are read in document order, newest first; an incomplete record makes
                // FromXML throw, and exceptions of types not caught below pass up without being
                // logged here.
                foreach (XElement sdata in xmlFile.Elements())
                {
                    sDataAll.Add(FromXML(sdata));
                }
                return sDataAll;

            }
            catch (NullReferenceException ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
            catch (DirectoryNotFoundException ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
            catch (FileNotFoundException ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }
            catch (XmlException ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw ex;
            }

        }
        //remove last node
        public void TrimNode()
        {
            prefs.GetCurrentDataPreference();

            // The record count comes from parsing every record through RetrieveAllData.
            List<IData> sDataAll = RetrieveAllData();
            if (sDataAll != null)
            {
                try
                {
                    // maxNumToStore is unsigned, so the int count is promoted to long for this
                    // comparison, and a count of 0 is never above any limit. A limit of 0 trims
                    // nothing. The cast below assumes the limit fits in an int.
                    if (maxNumToStore > 0 && sDataAll.Count > maxNumToStore)
                    {
                        XDocument xmlFile = XDocument.Load(XmlFileName);
                        XElement root = xmlFile.Root;
                        // With 5 records and a limit of 3 the loop runs twice, removing the last
                        // two nodes, which are the oldest since InsertData adds at the front.
                        for (int i = sDataAll.Count - (int)maxNumToStore; i > 0; i--)
                        {
                            XElement lastNode = (XElement)root.LastNode;
                            lastNode.Remove();
                        }
                        xmlFile.Save(XmlFileName);
                    }
                }
                catch (NullReferenceException ex)
                {
                    String logMsg = ex.Message + "\n" + ex.StackTrace;
                    ErrorLog.CreateLog(logMsg);
                    throw ex;
                }
                catch (InvalidOperationException ex)
                {
                    String logMsg = ex.Message + "\n" + ex.StackTrace;
                    ErrorLog.CreateLog(logMsg);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Remove signature image and the text
        /// </summary>
        private void removeImageAndText()
        {
            List<IData> sDataAll = RetrieveAllData();
            // Acts only when the count equals the limit exactly, and then deletes the files of the
            // last, oldest record just before Save adds one more.
            if (!(sDataAll == null || sDataAll.Count == 0 || sDataAll.Count != maxNumToStore))
            {
                IData sdata = sDataAll[sDataAll.Count - 1];

                DeleteImageFile((SignatureData)sdata);
                DeleteTextFile((SignatureData)sdata);
            }

        }

        /// <summary>
        /// Convert the XML element to Signature Data.
        /// </summary>
        /// <param name="signatureData">XML</param>
        /// <returns>Signature Data</returns>
        public IData FromXML(XElement signatureData)
        {
            // A missing ID, Time or SignIsSent element throws during conversion, while missing
            // paths or name become null; Time is parsed with the current culture.
            return new SignatureData(new Guid((string)signatureData.Attribute("ID")),
                (string)signatureData.Element("TextFilePath"), (string)signatureData.Element("ImageFilePath"),
                DateTime.Parse((string)signatureData.Element("Time")), (string)signatureData.Element("PrintName"),
                (bool)signatureData.Element("SignIsSent"));

        }

        public bool IsSent(IData data)
        {
            return data.IsSent;
        }

        #endregion

        /// <summary>
        /// update maxNumToStore
        /// </summary>
        /// <param name="dataPreference">altered preference</param>
        public void UpdateSignaturePreferences(Preference_Handler.DataPreference dataPreference)
        {
            // Unlike the constructor, the table value is turned into text with ToString before
            // parsing.
            maxNumToStore = uint.Parse(dataPreference.DataPreferenceTable["MaxSignatureRetained"].ToString());
            // Trimming runs at once, so lowering the limit drops the oldest records from the
            // index; TrimNode does not delete their files.
            TrimNode();
        }


        public void UpdateDataAfterSent(IData data)
        {
            XDocument xmlFile;
            XElement root;
            IEnumerable<XElement> fetchData;
            XElement uploadedData;
            // Loading happens outside the try, so a missing or malformed index throws without
            // being wrapped.
            xmlFile = XDocument.Load(XmlFileName);
            root = xmlFile.Root;
            Guid id = data.GetGuid();
            try
            {
                // Children are matched on the ID attribute's value; a child without that attribute
                // throws here.
                fetchData = from signatures in root.Elements()
                            where id.ToString().Equals(signatures.Attribute("ID").Value)
                            select signatures;
                // Single throws when no record or more than one record matches; the catch wraps
                // that in a new exception carrying the message.
                uploadedData = fetchData.Single();
                // SetElementValue creates the SignIsSent element when the record lacks it.
                uploadedData.SetElementValue("SignIsSent", "true");
            }
            catch (Exception ex)
            {
                String logMsg = ex.Message + "\n" + ex.StackTrace;
                ErrorLog.CreateLog(logMsg);
                throw new Exception("SignatureHandler: Can not update data " + ex.Message);
            }
            // The change is written only after the update succeeded.
            root.Save(XmlFileName);
        }

        public void CleanUp()
        {
            // Only the drawing surface is released; the background bitmap remains until
            // LoadBackgroundImage replaces it.
            if (GraphicsHandle != null)
            {
                GraphicsHandle.Dispose();
                GraphicsHandle = null;
            }
        }
    }
}
