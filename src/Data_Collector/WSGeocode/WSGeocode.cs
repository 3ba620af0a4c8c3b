/*
 * Calls a remote geocoding SOAP service and maps its XML replies onto plain classes. WSGeocode
 * derives from SoapHttpClientProtocol. Each operation packs its arguments into an object array and
 * hands it to Invoke, or to BeginInvoke and EndInvoke for the asynchronous form, under the SOAP
 * action named in its attribute. It then casts the first element of the returned array to the
 * declared result type. The endpoint is the WSGeocodeUrl app setting, read once in the static
 * constructor, or else a built-in default. The remaining classes and enums are the shapes
 * XmlSerializer reads and writes in the service namespace, so property names are element names.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Web.Services;
using System.ComponentModel;

namespace Data_Collector.WSGeocode
{

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "WSGeocodeSoap", Namespace = "http://www.geomicro.com/WebServices/v1")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Geometry))]
    public class WSGeocode : System.Web.Services.Protocols.SoapHttpClientProtocol
    {

        /// <summary>
        /// The WSGeocodeUrl setting in the program's config file. It is read once, before any proxy
        /// is built: under Mono, building one can leave appSettings unreadable afterwards in an
        /// application domain of a host (the test runner's).
        /// </summary>
        private static readonly string configuredUrl;

        /// <summary>
        /// Runs once per application domain, before the first instance is built or a static member
        /// is touched, so the setting is fixed until the domain restarts; later edits to the config
        /// file are not seen.
        /// </summary>
        static WSGeocode()
        {
            // AppSettings gives null when the key is absent, which is what the instance
            // constructor tests; an empty value is not null and would be used as the URL as it
            // stands.
            configuredUrl = System.Configuration.ConfigurationManager.AppSettings["WSGeocodeUrl"];
        }

        /// <remarks/>
        public WSGeocode()
        {
            // The base class sends every request to Url, so it must hold a valid endpoint before
            // any call; this default stays when no setting is configured.
            this.Url = "http://aws1.geomicro.com/wsgeocode/wsgeocode.asmx";
            // The WSGeocodeUrl setting, when present, replaces it.
            if (configuredUrl != null)
                this.Url = configuredUrl;
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.geomicro.com/WebServices/v1/ReverseGeocode", RequestNamespace = "http://www.geomicro.com/WebServices/v1", ResponseNamespace = "http://www.geomicro.com/WebServices/v1", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Location[] ReverseGeocode(string dataSource, double x, double y)
        {
            // The string passed to Invoke must equal this C# method's name, because the base class
            // uses it to find the method's SOAP attribute and parameter list. Here that wraps
            // dataSource, x and y in a ReverseGeocode element.
            object[] results = this.Invoke("ReverseGeocode", new object[] {
                        dataSource,
                        x,
                        y});
            // Element 0 of the reply array is the return value; a SOAP fault surfaces as a
            // SoapException from Invoke before this cast is reached.
            return ((Location[])(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginReverseGeocode(string dataSource, double x, double y, System.AsyncCallback callback, object asyncState)
        {
            // Sends the same request without blocking; callback, when not null, runs once the
            // reply arrives, and asyncState is carried in the returned IAsyncResult.
            return this.BeginInvoke("ReverseGeocode", new object[] {
                        dataSource,
                        x,
                        y}, callback, asyncState);
        }

        /// <remarks/>
        public Location[] EndReverseGeocode(System.IAsyncResult asyncResult)
        {
            // Must be given the IAsyncResult that BeginReverseGeocode returned; it blocks until
            // the reply is in and rethrows any fault raised by the call.
            object[] results = this.EndInvoke(asyncResult);
            return ((Location[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.geomicro.com/WebServices/v1/ReverseGeocodeM", RequestNamespace = "http://www.geomicro.com/WebServices/v1", ResponseNamespace = "http://www.geomicro.com/WebServices/v1", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfLocation")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel = 1)]
        public Location[][] ReverseGeocodeM(string dataSource, double[] x, double[] y)
        {
            // x and y travel as two separate arrays of doubles. The result is jagged: the first
            // return attribute names the outer items ArrayOfLocation, and the second, at nesting
            // level 1, sets the mapping for the inner Location items.
            object[] results = this.Invoke("ReverseGeocodeM", new object[] {
                        dataSource,
                        x,
                        y});
            return ((Location[][])(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginReverseGeocodeM(string dataSource, double[] x, double[] y, System.AsyncCallback callback, object asyncState)
        {
            // Asynchronous start of ReverseGeocodeM; the name string must match the synchronous
            // method, whose attributes shape the request.
            return this.BeginInvoke("ReverseGeocodeM", new object[] {
                        dataSource,
                        x,
                        y}, callback, asyncState);
        }

        /// <remarks/>
        public Location[][] EndReverseGeocodeM(System.IAsyncResult asyncResult)
        {
            // Pairs with BeginReverseGeocodeM and gives back the same jagged array the synchronous
            // call returns.
            object[] results = this.EndInvoke(asyncResult);
            return ((Location[][])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.geomicro.com/WebServices/v1/Geocode", RequestNamespace = "http://www.geomicro.com/WebServices/v1", ResponseNamespace = "http://www.geomicro.com/WebServices/v1", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfLocation")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel = 1)]
        public Location[][] Geocode(string dataSource, Address[] address, GeocodingFlags geocodeFlags)
        {
            // Each Address goes out as an element built from its public properties, and
            // geocodeFlags goes out as the names of its set flags, of which only None is declared.
            object[] results = this.Invoke("Geocode", new object[] {
                        dataSource,
                        address,
                        geocodeFlags});
            return ((Location[][])(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginGeocode(string dataSource, Address[] address, GeocodingFlags geocodeFlags, System.AsyncCallback callback, object asyncState)
        {
            // Asynchronous start of Geocode, with the same arguments in the same order as the
            // synchronous form.
            return this.BeginInvoke("Geocode", new object[] {
                        dataSource,
                        address,
                        geocodeFlags}, callback, asyncState);
        }

        /// <remarks/>
        public Location[][] EndGeocode(System.IAsyncResult asyncResult)
        {
            // Pairs with BeginGeocode; the reply is unwrapped exactly as in Geocode.
            object[] results = this.EndInvoke(asyncResult);
            return ((Location[][])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.geomicro.com/WebServices/v1/GeocodeEZ", RequestNamespace = "http://www.geomicro.com/WebServices/v1", ResponseNamespace = "http://www.geomicro.com/WebServices/v1", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Location[] GeocodeEZ(string dataSource, string addressLine1, string addressLine2, string country, GeocodingFlags geocodeFlags)
        {
            // Takes one address as loose text lines plus a country instead of an Address object,
            // and returns a flat Location array rather than a jagged one.
            object[] results = this.Invoke("GeocodeEZ", new object[] {
                        dataSource,
                        addressLine1,
                        addressLine2,
                        country,
                        geocodeFlags});
            return ((Location[])(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginGeocodeEZ(string dataSource, string addressLine1, string addressLine2, string country, GeocodingFlags geocodeFlags, System.AsyncCallback callback, object asyncState)
        {
            // Argument order must stay dataSource, addressLine1, addressLine2, country,
            // geocodeFlags to match GeocodeEZ's parameter list.
            return this.BeginInvoke("GeocodeEZ", new object[] {
                        dataSource,
                        addressLine1,
                        addressLine2,
                        country,
                        geocodeFlags}, callback, asyncState);
        }

        /// <remarks/>
        public Location[] EndGeocodeEZ(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((Location[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.geomicro.com/WebServices/v1/ParseAddress", RequestNamespace = "http://www.geomicro.com/WebServices/v1", ResponseNamespace = "http://www.geomicro.com/WebServices/v1", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Address ParseAddress(string dataSource, string addressText, string country)
        {
            // Returns a single Address built from the reply; elements missing from the reply leave
            // their string properties null and matchLevel at None.
            object[] results = this.Invoke("ParseAddress", new object[] {
                        dataSource,
                        addressText,
                        country});
            return ((Address)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginParseAddress(string dataSource, string addressText, string country, System.AsyncCallback callback, object asyncState)
        {
            // Asynchronous start of ParseAddress; EndParseAddress must receive the IAsyncResult
            // this returns.
            return this.BeginInvoke("ParseAddress", new object[] {
                        dataSource,
                        addressText,
                        country}, callback, asyncState);
        }

        /// <remarks/>
        public Address EndParseAddress(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((Address)(results[0]));
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    public class Location
    {

        /// <summary>
        /// Each property of Location maps to a child element of the same name in the service
        /// namespace; a reply without that element leaves the property null.
        /// </summary>
        private Address addressField;

        private Point pointField;

        /// <summary>
        /// Name, id and category text for the place, all strings and each possibly null when absent
        /// from the reply.
        /// </summary>
        private LocationInfo infoField;

        /// <remarks/>
        public Address address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
            }
        }

        /// <remarks/>
        public Point point
        {
            get
            {
                return this.pointField;
            }
            set
            {
                this.pointField = value;
            }
        }

        /// <remarks/>
        public LocationInfo info
        {
            get
            {
                return this.infoField;
            }
            set
            {
                this.infoField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    public class Address
    {

        /// <summary>
        /// Address is sent by Geocode and returned inside Location and by ParseAddress, so the same
        /// eight elements serve both directions; a null string property is left out of a request
        /// rather than sent empty.
        /// </summary>
        private string addressLineField;

        private string cityField;

        private string secondaryCityField;

        private string stateProvinceField;

        private string postalCodeField;

        private string countryField;

        private string displayTextField;

        /// <summary>
        /// A value type, so it is written even when never set, going out as None, the enum's first
        /// and zero member; a reply without it leaves None.
        /// </summary>
        private MatchLevel matchLevelField;

        /// <remarks/>
        public string addressLine
        {
            get
            {
                return this.addressLineField;
            }
            set
            {
                this.addressLineField = value;
            }
        }

        /// <remarks/>
        public string city
        {
            get
            {
                return this.cityField;
            }
            set
            {
                this.cityField = value;
            }
        }

        /// <remarks/>
        public string secondaryCity
        {
            get
            {
                return this.secondaryCityField;
            }
            set
            {
                this.secondaryCityField = value;
            }
        }

        /// <remarks/>
        public string stateProvince
        {
            get
            {
                return this.stateProvinceField;
            }
            set
            {
                this.stateProvinceField = value;
            }
        }

        /// <remarks/>
        public string postalCode
        {
            get
            {
                return this.postalCodeField;
            }
            set
            {
                this.postalCodeField = value;
            }
        }

        /// <remarks/>
        public string country
        {
            get
            {
                return this.countryField;
            }
            set
            {
                this.countryField = value;
            }
        }

        /// <remarks/>
        public string displayText
        {
            get
            {
                return this.displayTextField;
            }
            set
            {
                this.displayTextField = value;
            }
        }

        /// <remarks/>
        public MatchLevel matchLevel
        {
            get
            {
                return this.matchLevelField;
            }
            set
            {
                this.matchLevelField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    public class LocationInfo
    {

        /// <summary>
        /// All three are plain strings with no format enforced here; id is text, not a number or
        /// Guid.
        /// </summary>
        private string nameField;

        private string idField;

        private string categoryField;

        /// <remarks/>
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public string id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <remarks/>
        public string category
        {
            get
            {
                return this.categoryField;
            }
            set
            {
                this.categoryField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Circle))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Rectangle))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PolyPolygon))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Area))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Ellipse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Points))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Line))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PolyLine))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CircularLine))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Polygon))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EllipticalLine))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Point))]
    public class Geometry
    {
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Circle))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Rectangle))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PolyPolygon))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Polygon))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Ellipse))]
    public class Area : Geometry
    {
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    public class Circle : Area
    {

        /// <summary>
        /// Circle inherits Area and Geometry, so an element typed as either can carry it through
        /// xsi:type, which the XmlInclude lists on those two classes let XmlSerializer recognise.
        /// </summary>
        private Point centerField;

        /// <summary>
        /// radius and numPoints are value types, so they are always serialized, as 0 when never
        /// set.
        /// </summary>
        private double radiusField;

        private int numPointsField;

        /// <remarks/>
        public Point center
        {
            get
            {
                return this.centerField;
            }
            set
            {
                this.centerField = value;
            }
        }

        /// <remarks/>
        public double radius
        {
            get
            {
                return this.radiusField;
            }
            set
            {
                this.radiusField = value;
            }
        }

        /// <remarks/>
        public int numPoints
        {
            get
            {
                return this.numPointsField;
            }
            set
            {
                this.numPointsField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    public class Point : Geometry
    {

        /// <summary>
        /// Point also serves as the coordinate type inside Location, Circle, Ellipse, the line
        /// classes and the point arrays; x and y start at 0, and 0 is written like any other value.
        /// </summary>
        private double xField;

        private double yField;

        /// <remarks/>
        public double x
        {
            get
            {
                return this.xField;
            }
            set
            {
                this.xField = value;
            }
        }

        /// <remarks/>
        public double y
        {
            get
            {
                return this.yField;
            }
            set
            {
                this.yField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    public class Rectangle : Area
    {

        /// <summary>
        /// The four bounds are set independently, and this class does not require xMin below xMax
        /// or yMin below yMax; all four are written even when unset.
        /// </summary>
        private double xMinField;

        private double yMinField;

        private double xMaxField;

        private double yMaxField;

        /// <remarks/>
        public double xMin
        {
            get
            {
                return this.xMinField;
            }
            set
            {
                this.xMinField = value;
            }
        }

        /// <remarks/>
        public double yMin
        {
            get
            {
                return this.yMinField;
            }
            set
            {
                this.yMinField = value;
            }
        }

        /// <remarks/>
        public double xMax
        {
            get
            {
                return this.xMaxField;
            }
            set
            {
                this.xMaxField = value;
            }
        }

        /// <remarks/>
        public double yMax
        {
            get
            {
                return this.yMaxField;
            }
            set
            {
                this.yMaxField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    public class PolyPolygon : Area
    {

        /// <summary>
        /// Serialized as a wrapper element holding one Polygon element per entry; a null array
        /// leaves the element out, while an empty array writes an empty wrapper.
        /// </summary>
        private Polygon[] polysField;

        /// <remarks/>
        public Polygon[] polys
        {
            get
            {
                return this.polysField;
            }
            set
            {
                this.polysField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    public class Polygon : Area
    {

        /// <summary>
        /// Same array rule as polys: null is omitted and empty gives an empty wrapper element.
        /// </summary>
        private Point[] pointsField;

        /// <remarks/>
        public Point[] points
        {
            get
            {
                return this.pointsField;
            }
            set
            {
                this.pointsField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    public class Ellipse : Area
    {

        /// <summary>
        /// Ellipse and EllipticalLine carry the same five properties but are distinct XML types,
        /// Ellipse under Area and EllipticalLine directly under Geometry; the value-type members
        /// are written even when unset.
        /// </summary>
        private Point centerField;

        private double aField;

        private double bField;

        private double angleField;

        private int numPointsField;

        /// <remarks/>
        public Point center
        {
            get
            {
                return this.centerField;
            }
            set
            {
                this.centerField = value;
            }
        }

        /// <remarks/>
        public double a
        {
            get
            {
                return this.aField;
            }
            set
            {
                this.aField = value;
            }
        }

        /// <remarks/>
        public double b
        {
            get
            {
                return this.bField;
            }
            set
            {
                this.bField = value;
            }
        }

        /// <remarks/>
        public double angle
        {
            get
            {
                return this.angleField;
            }
            set
            {
                this.angleField = value;
            }
        }

        /// <remarks/>
        public int numPoints
        {
            get
            {
                return this.numPointsField;
            }
            set
            {
                this.numPointsField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Line))]
    public class Points : Geometry
    {

        /// <summary>
        /// Line inherits this array and adds nothing, so in XML the two differ only by type name;
        /// the XmlInclude on Points lets a Points-typed element carry a Line.
        /// </summary>
        private Point[] pointsField;

        /// <remarks/>
        public Point[] points
        {
            get
            {
                return this.pointsField;
            }
            set
            {
                this.pointsField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    public class Line : Points
    {
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    public class PolyLine : Geometry
    {

        /// <summary>
        /// Each entry is a Line, itself a point array, so a PolyLine is a list of point lists.
        /// </summary>
        private Line[] linesField;

        /// <remarks/>
        public Line[] lines
        {
            get
            {
                return this.linesField;
            }
            set
            {
                this.linesField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    public class CircularLine : Geometry
    {

        /// <summary>
        /// Same three members as Circle, but derived from Geometry directly rather than from Area,
        /// so it is not among the types accepted where an Area is expected.
        /// </summary>
        private Point centerField;

        private double radiusField;

        private int numPointsField;

        /// <remarks/>
        public Point center
        {
            get
            {
                return this.centerField;
            }
            set
            {
                this.centerField = value;
            }
        }

        /// <remarks/>
        public double radius
        {
            get
            {
                return this.radiusField;
            }
            set
            {
                this.radiusField = value;
            }
        }

        /// <remarks/>
        public int numPoints
        {
            get
            {
                return this.numPointsField;
            }
            set
            {
                this.numPointsField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    public class EllipticalLine : Geometry
    {

        /// <summary>
        /// Mirrors Ellipse's members, but as a direct Geometry subclass, like CircularLine.
        /// </summary>
        private Point centerField;

        private double aField;

        private double bField;

        private double angleField;

        private int numPointsField;

        /// <remarks/>
        public Point center
        {
            get
            {
                return this.centerField;
            }
            set
            {
                this.centerField = value;
            }
        }

        /// <remarks/>
        public double a
        {
            get
            {
                return this.aField;
            }
            set
            {
                this.aField = value;
            }
        }

        /// <remarks/>
        public double b
        {
            get
            {
                return this.bField;
            }
            set
            {
                this.bField = value;
            }
        }

        /// <remarks/>
        public double angle
        {
            get
            {
                return this.angleField;
            }
            set
            {
                this.angleField = value;
            }
        }

        /// <remarks/>
        public int numPoints
        {
            get
            {
                return this.numPointsField;
            }
            set
            {
                this.numPointsField = value;
            }
        }
    }

    /// <summary>
    /// How closely a returned address matches the asked point or text.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    public enum MatchLevel
    {

        /// <remarks/>
        None,

        /// <remarks/>
        Country,

        /// <remarks/>
        City,

        /// <remarks/>
        Street,

        /// <remarks/>
        Address,
    }

    /// <summary>
    /// Options of the Geocode calls.
    /// </summary>
    [System.FlagsAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.geomicro.com/WebServices/v1")]
    public enum GeocodingFlags
    {

        /// <remarks/>
        None = 0,
    }
}
