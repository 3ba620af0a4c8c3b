namespace LorvoTix.Properties
{
    using System.ComponentModel;
    using System.Globalization;
    using System.Resources;

    internal class Resources
    {
        private static CultureInfo _resCulture;
        private static ResourceManager _resMgr;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get
            {
                return _resCulture;
            }
            set
            {
                _resCulture = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(_resMgr, null))
                {
                    ResourceManager manager = new ResourceManager("LorvoTix.Properties.Resources", typeof(Resources).Assembly);
                    _resMgr = manager;
                }
                return _resMgr;
            }
        }
    }
}
