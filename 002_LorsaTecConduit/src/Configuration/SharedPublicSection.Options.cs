/*
 * Declares the attributes of the shared public settings section; getters read through the base
 * indexer, which supplies the declared default when an attribute is missing, and setters change
 * only the in-memory configuration until it is saved.
 */
using System;
using System.Configuration;


namespace LorsaTec.Conduit.Configuration
{
    internal partial class SharedPublicSection:
        ConfigurationSection
    {
        /// <summary>
        /// ServerUrl and UseLms have no setters, so their values can only come from the config
        /// files.
        /// </summary>
        [ConfigurationProperty("ServerUrl", IsRequired = false)]
        public string ServerUrl => (string)this["ServerUrl"];

        [ConfigurationProperty("UseLms", IsRequired = false, DefaultValue = null)]
        public string UseLms    => (string)this["UseLms"];

        [ConfigurationProperty("CurrentLms", IsRequired = false)]
        public Guid? CurrentLms
        {
            get => (Guid?)this["CurrentLms"];
            set => this["CurrentLms"] = value;
        }

        [ConfigurationProperty("UseLegacyBrowser", IsRequired = false, DefaultValue = false)]
        public bool UseLegacyBrowser
        {
            get => (bool)this["UseLegacyBrowser"];
            set => this["UseLegacyBrowser"] = value;
        }

        [ConfigurationProperty("AllowLoginWithEmail", IsRequired = false, DefaultValue = true)]
        public bool AllowLoginWithEmail
        {
            get => (bool)this["AllowLoginWithEmail"];
            set => this["AllowLoginWithEmail"] = value;
        }

        public SharedPublicSection()
        {
        }
    }
}
