// Stand-in for H1xSDK, the scanner and imager SDK of the hand-held device. The scanner reads
// the scans a tester appends, one a line, to a text file (its path in LORVOTIX_SCANNER_FILE,
// else scanner.txt beside the program); the imager writes a plain placeholder picture.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace H1xSDK
{
    public enum ReturnValues
    {
        Succeed,
        ImageTimeout,
        ImageStillReading,
        ImageFileCreation
    }

    /// <summary>
    /// The device's reader; every instance switches the same reader and trigger.
    /// </summary>
    public class BarcodeDevice : IDisposable
    {
        public enum MaskOptions
        {
            OPT_ECHO = 1
        }

        internal static bool readerEnabled;
        private bool keyboardHook;
        private string options;
        private MaskOptions mask;
        private bool triggerPressed;

        public bool BarcodeReaderEnabled
        {
            get { return readerEnabled; }
            set { readerEnabled = value; }
        }

        public bool KeyboardHook
        {
            get { return keyboardHook; }
            set { keyboardHook = value; }
        }

        public void SetOptions(string options, MaskOptions mask)
        {
            this.options = options;
            this.mask = mask;
        }

        /// <summary>
        /// The soft trigger: delivers the next waiting scan at once.
        /// </summary>
        public void TriggerPress()
        {
            triggerPressed = true;
            ScanBarcode.DeliverNextScan();
        }

        public void TriggerRelease()
        {
            triggerPressed = false;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Raises BarcodeDataReceived on the thread that made it, once a scan, while the reader is on.
    /// </summary>
    public class ScanBarcode : IDisposable
    {
        public delegate void BarcodeDataReceivedEventHandler();
        public event BarcodeDataReceivedEventHandler BarcodeDataReceived;

        private static List<ScanBarcode> scanners = new List<ScanBarcode>();

        private string scanFile;
        private long readPosition;
        private Queue<string> waitingScans = new Queue<string>();
        private byte[] currentScan = new byte[0];
        private Timer pollTimer = new Timer();

        public ScanBarcode()
        {
            scanFile = Environment.GetEnvironmentVariable("LORVOTIX_SCANNER_FILE");
            if (String.IsNullOrEmpty(scanFile))
            {
                scanFile = Path.Combine(Path.GetDirectoryName(new Uri(typeof(ScanBarcode).Assembly.GetName().CodeBase).LocalPath), "scanner.txt");
            }
            // Only lines appended from now on are scans.
            if (File.Exists(scanFile))
            {
                readPosition = new FileInfo(scanFile).Length;
            }
            scanners.Add(this);
            pollTimer.Interval = 200;
            pollTimer.Tick += new EventHandler(pollTimer_Tick);
            pollTimer.Enabled = true;
        }

        internal static void DeliverNextScan()
        {
            foreach (ScanBarcode scanner in scanners.ToArray())
            {
                scanner.ReadScanFile();
                if (scanner.waitingScans.Count > 0)
                {
                    scanner.Deliver(scanner.waitingScans.Dequeue());
                }
            }
        }

        /// <summary>
        /// Copies the current scan's bytes into the buffer and returns their count.
        /// </summary>
        public int ReadBarcodeData(byte[] buffer)
        {
            int count = Math.Min(buffer.Length, currentScan.Length);
            Array.Copy(currentScan, buffer, count);
            return count;
        }

        public void Dispose()
        {
            pollTimer.Dispose();
            scanners.Remove(this);
        }

        private void pollTimer_Tick(object sender, EventArgs e)
        {
            ReadScanFile();
            while (BarcodeDevice.readerEnabled && waitingScans.Count > 0)
            {
                Deliver(waitingScans.Dequeue());
            }
        }

        private void ReadScanFile()
        {
            if (!File.Exists(scanFile))
            {
                return;
            }
            using (FileStream stream = new FileStream(scanFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (stream.Length < readPosition)
                {
                    readPosition = 0;
                }
                stream.Seek(readPosition, SeekOrigin.Begin);
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string text = reader.ReadToEnd();
                // A line is a scan once its newline is written.
                int end = text.LastIndexOf('\n');
                if (end < 0)
                {
                    return;
                }
                readPosition += Encoding.ASCII.GetByteCount(text.Substring(0, end + 1));
                foreach (string line in text.Substring(0, end).Split('\n'))
                {
                    waitingScans.Enqueue(line.TrimEnd('\r'));
                }
            }
        }

        private void Deliver(string scan)
        {
            currentScan = Encoding.ASCII.GetBytes(scan);
            if (BarcodeDataReceived != null)
            {
                BarcodeDataReceived();
            }
        }
    }

    /// <summary>
    /// The device's imager: TakeSnapShot writes a placeholder picture of the set format and size.
    /// </summary>
    public class CaptureImage : IDisposable
    {
        public enum ImageFormat
        {
            JPEG = 1,
            BMP = 3,
            TIFF = 4,
            JPEGFormat = JPEG,
            BMPFormat = BMP,
            TIFFormat = TIFF
        }

        public enum BitsPerPix
        {
            BPP_1 = 1,
            BPP_4 = 4,
            BPP_8 = 8
        }

        public enum Resolutions
        {
            Full = 1,
            OneQuarter = 2,
            OneNinth = 3,
            OneSixteenth = 4
        }

        public enum ImageDownStat
        {
            LastPacket
        }

        public delegate void ImageProgressEventHandler(int percentage);
        public delegate void ImageDownloadStatusEventHandler(ImageDownStat downStatus);
        public delegate void ImageErrorEventHandler(ReturnValues imageError);

        public event ImageProgressEventHandler ImageProgress;
        public event ImageDownloadStatusEventHandler ImageDownloadStatus;
        public event ImageErrorEventHandler ImageError;

        // The sensor's full picture.
        private const int SensorWidth = 640;
        private const int SensorHeight = 480;

        private ImageFormat fileFormat = ImageFormat.JPEG;
        private BitsPerPix bitsPerPixel = BitsPerPix.BPP_8;
        private Resolutions resolution = Resolutions.Full;
        private uint jpgQuality = 75;
        private bool rotate;
        private bool useAimLed;
        private Rectangle imageWindow;

        public ImageFormat FileFormat
        {
            get { return fileFormat; }
            set { fileFormat = value; }
        }

        public BitsPerPix BitsPerPixel
        {
            get { return bitsPerPixel; }
            set { bitsPerPixel = value; }
        }

        public Resolutions Resolution
        {
            get { return resolution; }
            set { resolution = value; }
        }

        public uint JPGQuality
        {
            get { return jpgQuality; }
            set { jpgQuality = value; }
        }

        public bool Rotate
        {
            get { return rotate; }
            set { rotate = value; }
        }

        public bool UseAimLed
        {
            get { return useAimLed; }
            set { useAimLed = value; }
        }

        public Rectangle ImageWindow
        {
            get { return imageWindow; }
            set { imageWindow = value; }
        }

        /// <summary>
        /// Writes folder/name plus the format's extension; a failure is reported through ImageError.
        /// </summary>
        public ReturnValues TakeSnapShot(string folder, string name)
        {
            // Full, a quarter, a ninth or a sixteenth of the sensor's pixels.
            int divisor = (int)resolution;
            int width = SensorWidth / divisor;
            int height = SensorHeight / divisor;
            string extension = fileFormat == ImageFormat.BMP ? ".bmp" : fileFormat == ImageFormat.TIFF ? ".tif" : ".jpg";
            try
            {
                using (Bitmap picture = new Bitmap(width, height))
                {
                    using (Graphics g = Graphics.FromImage(picture))
                    {
                        g.Clear(Color.LightGray);
                    }
                    if (ImageProgress != null)
                    {
                        ImageProgress(50);
                    }
                    string path = Path.Combine(folder, name + extension);
                    if (fileFormat == ImageFormat.BMP)
                    {
                        picture.Save(path, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    else if (fileFormat == ImageFormat.TIFF)
                    {
                        picture.Save(path, System.Drawing.Imaging.ImageFormat.Tiff);
                    }
                    else
                    {
                        EncoderParameters quality = new EncoderParameters(1);
                        quality.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)jpgQuality);
                        picture.Save(path, JpegCodec(), quality);
                    }
                }
            }
            catch (Exception)
            {
                if (ImageError != null)
                {
                    ImageError(ReturnValues.ImageFileCreation);
                }
                return ReturnValues.Succeed;
            }
            if (ImageProgress != null)
            {
                ImageProgress(100);
            }
            if (ImageDownloadStatus != null)
            {
                ImageDownloadStatus(ImageDownStat.LastPacket);
            }
            return ReturnValues.Succeed;
        }

        public void CancelTakeSnapShot()
        {
        }

        public void Dispose()
        {
        }

        private static ImageCodecInfo JpegCodec()
        {
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
            {
                if (codec.FormatID == System.Drawing.Imaging.ImageFormat.Jpeg.Guid)
                {
                    return codec;
                }
            }
            return null;
        }
    }
}
