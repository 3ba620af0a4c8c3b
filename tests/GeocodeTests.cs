/*
 * Starts the geocoding service program as a child Mono process on a fixed port and checks
 * ReverseGeocoder's answers, both while it runs and after it is killed. The stopped-service test
 * compares the error log before and after a failed call to find the new lines. The last test
 * checks how GPSCoordinate formats itself for display, as text and as XML.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Data_Collector;
using Xunit;

namespace LorvoTix.Tests
{
    /// <summary>
    /// ReverseGeocoder against the WSGeocode stand-in (its URL is in this assembly's config), and
    /// the GPS coordinates that show its address.
    /// </summary>
    [Collection("Program")]
    public class GeocodeTests
    {
        /// <summary>
        /// Passed to the service on its command line.
        /// </summary>
        private const int Port = 18765;

        /// <summary>
        /// Starts the stand-in service as README says and waits until it listens.
        /// </summary>
        private static Process StartService()
        {
            Process service = Process.Start(new ProcessStartInfo("mono", "Stubs.exe " + Port)
            {
                WorkingDirectory = ProgramFolder.Location,
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Blocks until the service prints its first line, which serves as the signal that it
            // is listening.
            service.StandardOutput.ReadLine();
            return service;
        }

        private static string ErrorLog()
        {
            string log = ProgramFolder.Combine("Error Log", "error_logs.log");
            // An absent log counts as empty, so the length taken before a failure is then 0.
            return File.Exists(log) ? File.ReadAllText(log) : "";
        }

        [Fact]
        public void AddressIsThatOfTheNearestPlace()
        {
            Process service = StartService();
            try
            {
                ReverseGeocoder geocoder = new ReverseGeocoder();

                Assert.Equal("Paris, France", geocoder.ReverseGeocodeGeomicro(48.85, 2.29));
                Assert.Equal("San Francisco, United States", geocoder.ReverseGeocodeGeomicro(37.33, -121.89));
            }
            finally
            {
                // Killed in finally so the process does not outlive a failed assert and hold the
                // port.
                service.Kill();
            }
        }

        [Fact]
        public void StoppedServiceIsTriedTwiceThenLogged()
        {
            Process service = StartService();
            ReverseGeocoder answered = new ReverseGeocoder();
            string address = answered.ReverseGeocodeGeomicro(-33.9, 151.2);
            service.Kill();
            // Waiting for the exit makes sure the port is closed before the next lookup.
            service.WaitForExit();
            // The log length is taken before the failing call, so the Substring below checks only
            // newly written text.
            int logged = ErrorLog().Length;

            Assert.Equal("Sydney, Australia", address);
            // An instance that had an address keeps none of it.
            Assert.Null(answered.ReverseGeocodeGeomicro(35.7, 139.7));
            // The retry's log line, unlike the one for other failures, reads "ReverseGeocoder: ".
            Assert.Contains("\nReverseGeocoder: ", ErrorLog().Substring(logged));
        }

        [Fact]
        public void DisplayInfoShowsTheAddressCutOrThePosition()
        {
            DateTime now = DateTime.Now;
            GPSCoordinate withLongAddress = new GPSCoordinate(37.77, -122.42, now, true, "San Francisco, United States");
            GPSCoordinate withShortAddress = new GPSCoordinate(48.86, 2.35, now, true, "Paris, France");
            GPSCoordinate noFix = new GPSCoordinate(-1, -1, now, false, null);
            GPSCoordinate noAddress = new GPSCoordinate(45.123456, 7.5, now, true, "");

            // A long address is cut to its first 22 characters, "San Francisco, United ", followed
            // by "...".
            Assert.Equal("San Francisco, United ...", withLongAddress.GetDisplayInfo());
            Assert.Equal("Paris, France", withShortAddress.GetDisplayInfo());
            Assert.Equal("Searching for GPS fix...", noFix.GetDisplayInfo());
            // With an empty address the position is shown, the latitude rounded to four decimals
            // (45.123456 becomes 45.1235) and 7.5 printed without trailing zeros.
            Assert.Equal("Lat: 45.1235 Lon: 7.5", noAddress.GetDisplayInfo());

            // ToString joins the address and the position with two spaces between each part.
            Assert.Equal("Paris, France  (Lat: 48.86  Lon: 2.35)", withShortAddress.ToString());
            Assert.Equal("Paris, France", (string)withShortAddress.ToXML().Element("Address"));
            Assert.Equal("48.86", (string)withShortAddress.ToXML().Element("Latitude"));
            Assert.Equal(withShortAddress.GetGuid().ToString(), (string)withShortAddress.ToXML().Attribute("ID"));
        }
    }
}
