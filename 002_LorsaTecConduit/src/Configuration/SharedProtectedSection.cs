/*
 * A read-only configuration section with three optional string attributes. None of the properties
 * has a setter, so these values come only from the configuration file.
 */
using System.Configuration;

namespace LorsaTec.Conduit.Configuration
{
    internal class SharedProtectedSection : System.Configuration.ConfigurationSection
    {
        [ConfigurationProperty("GeneratorUrl", IsRequired = false)]
        public string GeneratorUrl { get { return (string)base["GeneratorUrl"]; } }
        /// <summary>
        /// The attribute key read here is GeneratorCndUrl, which differs from the property name.
        /// </summary>
        [ConfigurationProperty("GeneratorCndUrl", IsRequired = false)]
        public string GeneratorCdnUrl { get { return (string)base["GeneratorCndUrl"]; } }
        [ConfigurationProperty("WrapperUrl", IsRequired = false)]
        public string WrapperUrl { get { return (string)base["WrapperUrl"]; } }
    }
}
