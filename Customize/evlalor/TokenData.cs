/*
 * Login body that GetToken serialises from the configured user ID and password.
 */
namespace Customize.evlalor
{
    public class TokenData
    {
        public string userid { get; set; }
        public string password { get; set; }
    }
}
