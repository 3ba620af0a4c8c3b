/*
 * A value type holding a contact's first name, last name and email, used for Emailer's cached
 * contact list. As a struct it is copied on assignment, and List.Remove matches it by equal field
 * values.
 */
namespace Message_Transport
{
    // the contact info 
    public struct OIBContact
    {
        private string firstName;
        private string email;
        private string lastName;


        public OIBContact(string fName, string lName, string emailAd)
        {
            firstName = fName;
            lastName = lName;
            email = emailAd;
        }

        public string FirstName
        {
            get { return firstName; }
            set { firstName = value; }
        }

        public string LastName
        {
            get { return lastName; }
            set { lastName = value; }
        }
        public string Email
        {
            get { return email; }
            set { email = value; }
        }

    }
}
