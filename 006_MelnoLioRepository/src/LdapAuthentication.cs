using System.DirectoryServices;

namespace MelnoLio.Repository
{
    /// <summary>
    /// Checks a user name and password against the directory at an LDAP path such as
    /// LDAP://host/DC=example,DC=com.
    /// </summary>
    public class LdapAuthentication
    {
        private readonly string _path;

        public LdapAuthentication(string ldapPath)
        {
            _path = ldapPath;
        }

        /// <summary>
        /// Binds to the directory as domain\user with the password and looks the account up by its
        /// sAMAccountName. Bad credentials or an unreachable directory throw; true means the bind
        /// worked and the account was found.
        /// </summary>
        public bool IsAuthenticated(string domain, string user, string password)
        {
            using (var entry = new DirectoryEntry(_path, domain + @"\" + user, password))
            using (var searcher = new DirectorySearcher(entry))
            {
                searcher.Filter = "(sAMAccountName=" + user + ")";
                searcher.PropertiesToLoad.Add("cn");
                return searcher.FindOne() != null;
            }
        }
    }
}
