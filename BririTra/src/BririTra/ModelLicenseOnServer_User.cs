/*
 * Holds a user's email, first name, last name and role as plain public fields.
 */
namespace BririTra
{
    public class ModelLicenseOnServer_User
    {

        public string Email;

        public string FirstName;

        public string LastName;

        public string Role;
    }
}
