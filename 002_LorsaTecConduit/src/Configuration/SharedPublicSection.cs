/*
 * Holds one required Version attribute, which VersionConfigurationConverter turns from text into a
 * System.Version and back.
 */
using System;
using System.ComponentModel;
using System.Configuration;

namespace LorsaTec.Conduit.Configuration
{
    internal partial class SharedPublicSection : System.Configuration.ConfigurationSection
    {
        [ConfigurationProperty("Version", IsRequired = true)]
        [TypeConverter(typeof(VersionConfigurationConverter))]
        public Version Version { get => (Version)base["Version"]; set => base["Version"] = value; }
    }
}
