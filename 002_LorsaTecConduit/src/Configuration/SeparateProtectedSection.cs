/*
 * A configuration section with one optional child, the Login element.
 */
using System.Configuration;

namespace LorsaTec.Conduit.Configuration
{
    internal class SeparateProtectedSection : System.Configuration.ConfigurationSection
    {
        [ConfigurationProperty("Login", IsRequired = false)]
        public LoginElement Login { get => (LoginElement)base["Login"]; set => base["Login"] = value; }
    }
}
