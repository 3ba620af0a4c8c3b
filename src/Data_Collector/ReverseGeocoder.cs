using System;
using System.Linq;
using System.Net;
using System.Xml.Serialization;

using Data_Collector.WSGeocode;

namespace Data_Collector
{
    /// <summary>
    /// Wraps a shared web service proxy and turns a latitude and longitude pair into a single
    /// display address.
    /// </summary>
    public class ReverseGeocoder
    {     
        private const string username = "YOUR_USERNAME";
        private const string password = "YOUR_PASSWORD";

        private string address;
        private double latitude, longitude;
        /// <summary>
        /// Static, so every instance shares one proxy; a web error replaces it for all of them.
        /// </summary>
        private static WSGeocode.WSGeocode wsg = new WSGeocode.WSGeocode();
        
        public ReverseGeocoder()
        {
            if (wsg != null)
            {
                InitAuthentication();
            }
        }

        private void InitAuthentication()
        {
            wsg.PreAuthenticate = true;
            wsg.Credentials = new NetworkCredential(username, password);
        }

        /// <summary>
        /// Reverse geocodes the given coordinates into a line of address.
        /// </summary>
        /// <returns>the formatted address</returns>
        public String ReverseGeocodeGeomicro(double lat, double lon)
        {
            // Longitude goes before latitude in the service call, so the fields are stored first
            // and read by GetAddress.
            latitude = lat;
            longitude = lon;
            address = null; // Each call starts with no address
            try // Gets the response from the server, retrying once on a web error
            {               
                GetAddress();               
            }
            catch (WebException)
            {
                // A web error gets one retry on a fresh proxy with credentials set again; a second
                // failure is logged and null is returned.
                wsg = new WSGeocode.WSGeocode();

                InitAuthentication();

                try
                {
                    GetAddress();
                }

                catch (Exception e)
                {
                    if (address == null)
                    {
                        Error_Reporting.ErrorLog.CreateLog("ReverseGeocoder: " + e.Message);
                    }
                }
            }
            catch(Exception e) 
            {
                Error_Reporting.ErrorLog.CreateLog("Reverse Geocoder: " + e.Message);

                return null;
            }

            return address;
        }

        private void GetAddress()
        {
            var caller = wsg.BeginReverseGeocode("", longitude, latitude, null, null);
            // A call with no answer after 10 seconds is aborted, so EndReverseGeocode throws a
            // web error instead of waiting on.
            if (!caller.AsyncWaitHandle.WaitOne(10000, false))
            {
                wsg.Abort();
            }
            Location[] locations = wsg.EndReverseGeocode(caller);

            // An empty result array throws here and is reported to the caller as a failure.
            WSGeocode.Address found = locations[0].address;

            if (found == null)
            {
                address = null;
                return;
            }

            address = found.displayText;
        }

    }
}
