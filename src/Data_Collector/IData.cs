using System;
using System.Xml.Linq;

namespace Data_Collector
{
    /// <summary>
    /// One collected record (barcode, image, signature or GPS fix) as its handler stores it.
    /// </summary>
    public interface IData
    {
        bool IsSent
        {
            get;
        }

        Guid GetGuid();
        DateTime GetCreationTime();
        XElement ToXML();
    }
}
