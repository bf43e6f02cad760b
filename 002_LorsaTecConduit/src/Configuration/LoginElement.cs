/*
 * Holds a username, which is the element key, an optional token and the token's expiry as
 * configuration attributes. The username decides IsNull, and a non-empty token decides
 * StaySignedIn.
 */
using System;
using System.Configuration;

namespace LorsaTec.Conduit.Configuration
{
    internal class LoginElement : ConfigurationElement
    {
        /// <summary>
        /// Username starts empty, so a new element reads as null until a name is set.
        /// </summary>
        public LoginElement() { Username = string.Empty; }
        public LoginElement(string username, string token = "")
        {
            Username = username;
            Token = token;
        }

        public bool IsNull { get { return string.IsNullOrEmpty(this.Username); } }

        [ConfigurationProperty("Username", IsRequired = true, IsKey = true)]
        public string Username { get => (string)base["Username"]; set => base["Username"] = value; }
        [ConfigurationProperty("Token", IsRequired = false)]
        public string Token { get => (string)base["Token"]; set => base["Token"] = value; }

        public bool StaySignedIn { get { return !string.IsNullOrEmpty((string)base["Token"]); } }

        [ConfigurationProperty("TokenExpiry", IsRequired = false)]
        public DateTime TokenExpiry { get => (DateTime)base["TokenExpiry"]; set => base["TokenExpiry"] = value; }
    }
}
