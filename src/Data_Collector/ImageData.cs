/*
 * Holds the metadata of one captured image file and renders it as XML or as a readable text block.
 * The metadata covers path, creation time, size, capture format, bit depth, resolution, JPEG
 * quality, a Guid and a sent flag. The parameterless constructor starts a fresh record with a new
 * Guid and the current local time. The long constructor rebuilds a record from stored values,
 * turning raw numbers back into the CaptureImage enums, which is the form ToXML writes. Setters
 * skip empty paths and zero sizes, and a JPEG quality is accepted only when the format is already
 * JPEG, so the format must be set first.
 */
using System;
using System.Linq;
using System.Drawing;
using H1xSDK;
using System.Xml.Linq;

namespace Data_Collector
{
    public class ImageData : IData
    {

        /// <summary>
        /// Empty after the parameterless constructor, but null after the long constructor when that
        /// one gets an empty or null path; SetPath can replace it but never clear it.
        /// </summary>
        private string szImagePath;
        private DateTime dtCreationDate;
        /// <summary>
        /// Zero means no size is known yet; the setters and the long constructor skip zero, so once
        /// a size is stored only another non-zero value can replace it.
        /// </summary>
        private UInt32 uiWidth;
        private UInt32 uiHeight;
        private CaptureImage.ImageFormat ciImageFormat;
        private CaptureImage.BitsPerPix ciBitsPerPixel;
        private CaptureImage.Resolutions ciResolution;
        /// <summary>
        /// Stays 0 for records built as non-JPEG; a quality stored while the format was JPEG is
        /// kept if SetImageFormat later switches to another format.
        /// </summary>
        private UInt32 uiJPEGQuality;
        /// <summary>
        /// Record identity, written as the XML id attribute; the long constructor takes it as
        /// given, so a reloaded record keeps the Guid it was saved with.
        /// </summary>
        private Guid gID;
        private bool isSent;

        public ImageData()
        {
            szImagePath = String.Empty;
            // Local time; the "o" pattern used by ToXML and ToString writes it with its UTC
            // offset.
            dtCreationDate = DateTime.Now;
            uiWidth = 0;
            uiHeight = 0;
            uiJPEGQuality = 0;
            gID = Guid.NewGuid();
            isSent = false;
        }

        public ImageData( string path,
                          DateTime creation,
                          UInt32 width,
                          UInt32 height,
                          UInt32 format,
                          UInt32 bitsPerPixel,
                          UInt32 resolution,
                          UInt32 jpegQuality,
                          Guid id,
                          bool isSent)
        {
            // An empty or null path leaves szImagePath null here, because this constructor gives
            // it no empty-string default.
            if (path != String.Empty && path != null)
                szImagePath = path;

            dtCreationDate = creation;

            if (width != 0)
                uiWidth = width;

            if (height != 0)
                uiHeight = height;

            // A number that matches no case leaves the field at its enum's zero value without an
            // exception; the bit-depth and resolution switches below behave the same way.
            switch (format)
            {
                case (uint)CaptureImage.ImageFormat.BMP:
                    ciImageFormat = CaptureImage.ImageFormat.BMP;
                    break;
                case (uint)CaptureImage.ImageFormat.JPEG:
                    ciImageFormat = CaptureImage.ImageFormat.JPEG;
                    break;
                case (uint)CaptureImage.ImageFormat.TIFF:
                    ciImageFormat = CaptureImage.ImageFormat.TIFF;
                    break;
            }

            switch (bitsPerPixel)
            {
                case (uint)CaptureImage.BitsPerPix.BPP_1:
                    ciBitsPerPixel = CaptureImage.BitsPerPix.BPP_1;
                    break;
                case (uint)CaptureImage.BitsPerPix.BPP_4:
                    ciBitsPerPixel = CaptureImage.BitsPerPix.BPP_4;
                    break;
                case (uint)CaptureImage.BitsPerPix.BPP_8:
                    ciBitsPerPixel = CaptureImage.BitsPerPix.BPP_8;
                    break;
            }

            switch (resolution)
            {
                case (uint)CaptureImage.Resolutions.Full:
                    ciResolution = CaptureImage.Resolutions.Full;
                    break;
                case (uint)CaptureImage.Resolutions.OneQuarter:
                    ciResolution = CaptureImage.Resolutions.OneQuarter;
                    break;
                case (uint)CaptureImage.Resolutions.OneNinth:
                    ciResolution = CaptureImage.Resolutions.OneNinth;
                    break;
                case (uint)CaptureImage.Resolutions.OneSixteenth:
                    ciResolution = CaptureImage.Resolutions.OneSixteenth;
                    break;
            }

            // Tests the format the switch above just decoded: format (uint)JPEG with jpegQuality
            // 75 stores 75, while format (uint)BMP with 75 stores 0.
            if(ciImageFormat == CaptureImage.ImageFormat.JPEG)
                uiJPEGQuality = jpegQuality;
            else
                uiJPEGQuality = 0;

            gID = id;
            this.isSent = isSent;
        }

        public bool IsSent
        {
            get { return isSent; }
            set { isSent = value; }
        }

        public Guid GetGuid()
        {
            return gID;
        }

        public string GetPath()
        {
            return szImagePath;
        }

        public DateTime GetCreationTime()
        {
            return dtCreationDate;
        }

        public UInt32 GetWidth()
        {
            return uiWidth;
        }

        public UInt32 GetHeight()
        {
            return uiHeight;
        }

        public CaptureImage.ImageFormat GetImageFormat()
        {
            return ciImageFormat;
        }

        public CaptureImage.BitsPerPix GetBitsPerPixel()
        {
            return ciBitsPerPixel;
        }

        public CaptureImage.Resolutions GetResolution()
        {
            return ciResolution;
        }

        public UInt32 GetJPEGQuality()
        {
            return uiJPEGQuality;
        }

        /// <summary>
        /// Opens the file at szImagePath on every call and returns a new Bitmap, which the caller
        /// owns and must dispose; a missing or unreadable file makes the Bitmap constructor throw.
        /// </summary>
        public Bitmap GetImage()
        {
            return new Bitmap(szImagePath);
        }
        
        public void SetPath(string path)
        {
            if (path != String.Empty && path != null)
                szImagePath = path;
        }

        public void SetCreationDate(DateTime creation)
        {
            dtCreationDate = creation;
        }

        public void SetWidth(UInt32 width)
        {
            if (width != 0)
                uiWidth = width;
        }

        public void SetHeight(UInt32 height)
        {
            if (height != 0)
                uiHeight = height;
        }

        public void SetImageFormat(CaptureImage.ImageFormat format)
        {
            // Leaves uiJPEGQuality untouched, so switching away from JPEG keeps any quality
            // already stored.
            ciImageFormat = format;
        }

        public void SetBitsPerPixel(CaptureImage.BitsPerPix bitsPerPixel)
        {
            ciBitsPerPixel = bitsPerPixel;
        }

        public void SetResolution(CaptureImage.Resolutions resolution)
        {
            ciResolution = resolution;
        }

        public void SetJPEGQuality(UInt32 quality)
        {
            // Ignored unless the format is already JPEG. SetJPEGQuality(80) followed by
            // SetImageFormat(JPEG) keeps the earlier quality, while the reverse order stores 80.
            if (ciImageFormat == CaptureImage.ImageFormat.JPEG)
                uiJPEGQuality = quality;
        }

        //Create an XElement from members
        public XElement ToXML()
        {
            // Format, bit depth and resolution are written as their enums' underlying numbers,
            // which the constructor's switches read back. Quality is written for every format.
            // Time uses the round-trip "o" pattern so it parses back without loss.
            XElement root = new XElement("imageData",
                                new XAttribute("id", gID.ToString()),
                                new XElement("path", szImagePath),
                                new XElement("time", dtCreationDate.ToString("o")),
                                new XElement("width", uiWidth),
                                new XElement("height", uiHeight),
                                new XElement("format", (uint)ciImageFormat),
                                new XElement("bbp", (uint)ciBitsPerPixel),
                                new XElement("resolution", (uint)ciResolution),
                                new XElement("quality", uiJPEGQuality),
                                new XElement("imageIsSent", isSent.ToString())
                                );
            return root;
        }

        public override string ToString()
        {
            // "B" wraps the Guid in braces, unlike the bare form ToXML writes, so the two ids
            // don't compare as equal text.
            String ret = "ID: " + gID.ToString("B") +  "\nFile Location: " + szImagePath +
                                "\nTime: " + dtCreationDate.ToString("o") + "\nWidth: " + uiWidth.ToString() +
                                "\nHeight: " + uiHeight.ToString() + "\nType: ";
            // Any format other than BMP or JPEG prints as TIFF; the bit-depth and resolution
            // chains below likewise fall back to 8 and 1//16 for anything they don't name.
            if(ciImageFormat == CaptureImage.ImageFormat.BMP)
                ret += "BMP";
            else if(ciImageFormat == CaptureImage.ImageFormat.JPEG)
                ret += "JPEG";
            else
                ret += "TIFF";
            
            ret += "\nBits-Per-Pixel: ";
            if(ciBitsPerPixel == CaptureImage.BitsPerPix.BPP_1)
                ret += "1";
            else if(ciBitsPerPixel == CaptureImage.BitsPerPix.BPP_4)
                ret += "4";
            else
                ret += "8";

            ret += "\nResolution: ";
            if(ciResolution == CaptureImage.Resolutions.Full)
                ret += "Full";
            else if(ciResolution == CaptureImage.Resolutions.OneQuarter)
                ret += "1//4";
            else if(ciResolution == CaptureImage.Resolutions.OneNinth)
                ret += "1//9";
            else
                ret += "1//16";

            // Quality is shown only for JPEG records here, although ToXML writes it for every
            // format.
            if(ciImageFormat == CaptureImage.ImageFormat.JPEG)
                ret += "\nJPEG Quality: " + uiJPEGQuality.ToString();
            ret += "\nSent: " + isSent.ToString();
            return ret;
        }
	}
}
