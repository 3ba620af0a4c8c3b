/*
 * Holds one GPS fix: its coordinates, time, whether it is current, a sent flag and an optional
 * address. It renders the fix as display text, log text or XML. One constructor makes a new fix
 * with a fresh Guid and isSent false. The other rebuilds a stored fix, keeping its own id and sent
 * flag.
 */
using System;
using System.Xml.Linq;

namespace Data_Collector
{
    public class GPSCoordinate : IData
    {
        private double latitude;
        private double longitude;
        private DateTime time;
        private bool upToDate;
        private Guid id;
        private bool isSent;
        private String address;

        /// <summary>
        /// For a new reading: a fresh Guid is generated and isSent starts false.
        /// </summary>
        public GPSCoordinate(double lat, double lon, DateTime dt, bool current, String addr)
        {
            this.latitude = lat;
            this.longitude = lon;
            this.time = dt;
            this.upToDate = current;
            this.id = Guid.NewGuid();
            this.isSent = false;
            this.address = addr;
        }

        /// <summary>
        /// Rebuilds a stored coordinate, keeping the given identifier and sent flag.
        /// </summary>
        public GPSCoordinate(double lat, double lon, DateTime dt, bool current, Guid identifier,bool isSent, String address)
        {
            this.latitude = lat;
            this.longitude = lon;
            this.time = dt;
            this.upToDate = current;
            this.id = identifier;
            this.isSent = isSent;
            this.address = address;
        }

        public bool IsSent
        {
            get { return isSent; }
            set { this.isSent = value; }
        }

        public String Address
        {
            get { return address; }
            set { address = value; }
        }

        public double GetLatitude()
        {
            return this.latitude;
        }

        public double GetLongitude()
        {
            return this.longitude;
        }

        public DateTime GetCreationTime()
        {
            return this.time;
        }

        public void SetTime(DateTime dt)
        {
            this.time = dt;
        }

        public bool IsCurrent()
        {
            return this.upToDate;
        }

        public void SetCurrent(bool current)
        {
            this.upToDate = current;
        }

        public Guid GetGuid()
        {
            return this.id;
        }

        /// <summary>
        /// The address is preferred. An address over 22 characters is cut to 22 plus "...", 25
        /// characters in all. Without an address, -1 for both coordinates shows the searching
        /// message. Otherwise both are shown to at most four decimals, so 12.345678 becomes
        /// 12.3457.
        /// </summary>
        public String GetDisplayInfo()
        {
            String display = "";
            //Displays the address, shortened when it is long.
            //If there's not an address, we'll display lat and lon.
            if(!string.IsNullOrEmpty(this.address) && this.address.Length > 22)
            {
                string addressnew = this.address.Substring(0, 22);
                addressnew = addressnew + "...";
                display = display + addressnew;
            }
            else if (!string.IsNullOrEmpty(this.address))
            {
                display = display + this.address;
            }
            else if (this.latitude == -1 && this.longitude == -1)
            {
                display = display + "Searching for GPS fix...";
            }
            else
            {
                display = display + "Lat: " + String.Format("{0:0.####}",this.latitude) + " Lon: " + String.Format("{0:0.####}",this.longitude);
            }
            return display;
        }

        public override String ToString()
        {
            String str = "";
            if (!string.IsNullOrEmpty(this.address))
            {
                str = str + this.address + "  ";
            }
            // Coordinates use default double formatting here, not the four-decimal rounding of
            // GetDisplayInfo.
            str = str + "(Lat: " + this.latitude + "  Lon: " + this.longitude + ")";
            return str;
        }

        public XElement ToXML()
        {
            // The "o" format keeps the time's full precision and its kind. A null address gives an
            // empty Address element.
            XElement root = new XElement("GPSCoordinate",
                new XAttribute("ID", this.id.ToString()),
                new XElement("Latitude", this.latitude),
                new XElement("Longitude", this.longitude),
                new XElement("Time", this.time.ToString("o")),
                new XElement("gpsIsSent", this.isSent.ToString()),
                new XElement("Address",this.address));
            return root;
        }

    }
}
