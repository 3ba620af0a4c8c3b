namespace Preference_Handler
{
    /// <summary>
    /// Base class
    /// </summary>
    public class TransportPreference
    {
        /// <summary>
        /// Marked protected internal so that PreferenceHandler can read the name from any transport
        /// type without a cast.
        /// </summary>
        protected internal string preferenceName;       //     preference name                    
        protected string userName;                      //     Username if authentication required
        protected string passWord;                      //     Password if authentication required  
        protected string serverName;                    //     host name 


    }
}
