/*
 * Holds three boolean attributes, each true unless the file sets it to false.
 */
using System.Configuration;

namespace LorsaTec.Conduit.Configuration
{
    internal class ContentFilter : ConfigurationElement
    {
        [ConfigurationProperty("ShowSlides", DefaultValue = true, IsRequired = false)]
        public bool ShowSlides { get => (bool)base["ShowSlides"]; set => base["ShowSlides"] = value; }

        /// <summary>
        /// The attribute key is also spelled ShoweDemos, so files must use that exact name.
        /// </summary>
        [ConfigurationProperty("ShoweDemos", DefaultValue = true, IsRequired = false)]
        public bool ShoweDemos { get => (bool)base["ShoweDemos"]; set => base["ShoweDemos"] = value; }

        [ConfigurationProperty("ShowLetMeTrys", DefaultValue = true, IsRequired = false)]
        public bool ShowLetMeTrys { get => (bool)base["ShowLetMeTrys"]; set => base["ShowLetMeTrys"] = value; }
    }
}
