// Stand-in for the WSGeocode SOAP service that ReverseGeocoder calls. Run it as
//     mono Stubs.exe <port>
// It listens on 127.0.0.1 and answers ReverseGeocode (SOAP 1.1, document/literal) with the place
// of places.csv (beside it) nearest to the asked x (longitude) and y (latitude); any other
// operation gets a SOAP fault. The program's WSGeocodeUrl setting points the proxy at it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Stubs
{
    public static class WSGeocodeService
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Service = "http://www.geomicro.com/WebServices/v1";

        private struct Place
        {
            public string City;
            public string Country;
            public double Latitude;
            public double Longitude;
        }

        public static void Main(string[] args)
        {
            string folder = Path.GetDirectoryName(new Uri(typeof(WSGeocodeService).Assembly.GetName().CodeBase).LocalPath);
            List<Place> places = File.ReadAllLines(Path.Combine(folder, "places.csv")).Skip(1)
                .Select(line => line.Split(','))
                .Select(f => new Place { City = f[0], Country = f[1], Latitude = double.Parse(f[2], CultureInfo.InvariantCulture), Longitude = double.Parse(f[3], CultureInfo.InvariantCulture) })
                .ToList();

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("WSGeocode stand-in listening on " + listener.Prefixes.First());
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                XElement reply;
                try
                {
                    XElement call = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                    if (call.Name != Service + "ReverseGeocode")
                    {
                        throw new InvalidOperationException("Operation " + call.Name.LocalName + " is not offered");
                    }
                    double x = double.Parse((string)call.Element(Service + "x"), CultureInfo.InvariantCulture);
                    double y = double.Parse((string)call.Element(Service + "y"), CultureInfo.InvariantCulture);
                    Place nearest = places.OrderBy(p => Distance(y, x, p.Latitude, p.Longitude)).First();
                    reply = new XElement(Service + "ReverseGeocodeResponse",
                        new XElement(Service + "ReverseGeocodeResult",
                            new XElement(Service + "Location",
                                new XElement(Service + "address",
                                    new XElement(Service + "city", nearest.City),
                                    new XElement(Service + "country", nearest.Country),
                                    new XElement(Service + "displayText", nearest.City + ", " + nearest.Country),
                                    new XElement(Service + "matchLevel", "City")))));
                    context.Response.StatusCode = 200;
                }
                catch (Exception ex)
                {
                    reply = new XElement(Soap + "Fault",
                        new XElement("faultcode", "soap:Client"),
                        new XElement("faultstring", ex.Message));
                    context.Response.StatusCode = 500;
                }
                XDocument envelope = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", reply)));
                byte[] body = Encoding.UTF8.GetBytes(envelope.Declaration + envelope.ToString(SaveOptions.DisableFormatting));
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Great-circle distance in kilometres.
        /// </summary>
        private static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            double toRadians = Math.PI / 180;
            double dLat = (lat2 - lat1) * toRadians;
            double dLon = (lon2 - lon1) * toRadians;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(lat1 * toRadians) * Math.Cos(lat2 * toRadians) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }
}
