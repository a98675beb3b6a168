/*
 * Holds a login name and password as plain strings, with no checks or transformation applied.
 */
namespace Brideno.GeoCloudClient
{
    public class LoginInfoModel
    {
        private string loginName;
        private string password;
        public string LoginName
        {
            get { return loginName; }
            set { loginName = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }
    }
}
