/*
 * Holds the process-wide configuration as a singleton: Init must run before Instance is read, and
 * Shutdown tears it down. Two mapped configurations are kept. The shared one keeps its per-user
 * files in a folder for the assembly version, and the separate one adds the host application's
 * name to that folder. Each merges the exe config with roaming and local user files, and its
 * section group is created in memory on load if missing. Callers change values through Shared or
 * Separate and persist them with SaveShared or SaveSeparate, which reload and retry once on a
 * configuration error.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;


using GeT.Util;


namespace LorsaTec.Conduit.Configuration
{
    internal class Settings
    {
        /// <summary>
        /// Set only by Init and cleared by Shutdown; null means not initialized.
        /// </summary>
        private static Settings instance;
        public static Settings Instance
        {
            get
            {
                if (instance == null)
                {
                    throw new InitializationError("Attempt to access Settings before they have been initialized.");
                }

                return instance;
            }
        }

        /// <summary>
        /// Throws if called a second time without a Shutdown in between.
        /// </summary>
        public static void Init(Version conduitVersion,
                                ApplicationInfo appInfo)
        {
            if (instance != null)
            {
                throw new InvalidOperationException("Settings already initialized.");
            }

            instance = new Settings(conduitVersion, appInfo);
        }

        /// <summary>
        /// Saves both configurations, then clears the instance so Init can run again; this does
        /// nothing when not initialized, and Instance throws afterwards.
        /// </summary>
        public static void Shutdown()
        {
            if (instance != null)
            {
                instance.SaveSeparate(true);   // blocks until change is complete
                instance.SaveShared(true);     // blocks until change is complete
                instance = null;
            }
        }

        /// <summary>
        /// Replaced on every ReloadSeparate, so section objects taken from an earlier load stay
        /// tied to the old configuration object.
        /// </summary>
        public System.Configuration.Configuration SeparateConfiguration { get; private set; }

        public System.Configuration.Configuration SharedConfiguration { get; private set; }
        private ExeConfigurationFileMap SeparateFileMap { get; set; }

        private ExeConfigurationFileMap SharedFileMap { get; }

        private Settings(Version conduitVersion, ApplicationInfo appInfo)
        {
            // The folder name uses the executing assembly's own version, so each assembly version
            // reads and writes its own user files.
            var conduitVersionString = AssemblyName.GetAssemblyName(Assembly.GetExecutingAssembly().Location).Version.ToString();
            var exePath = Assembly.GetExecutingAssembly().Location;
            var folderAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var folderLocalAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            // create file maps for exe config, per-user roaming config, and per-user local config
            SharedFileMap = new ExeConfigurationFileMap
            {
                ExeConfigFilename = exePath + ".config",
                RoamingUserConfigFilename = Path.Combine(folderAppData, @"Sample Vendor\LorsaTec Know-How\" + conduitVersionString + @"\Settings.config"),
                LocalUserConfigFilename = Path.Combine(folderLocalAppData, @"Sample Vendor\LorsaTec Know-How\" + conduitVersionString + @"\Settings.config")
            };
            // The app name becomes part of a folder name; if the sanitized result is empty, the
            // folder is "LorsaTec Know-How Unknown".
            var sanitizedAppName = Text.ReplaceInvalidFileCharacters(appInfo.Name);
            if (sanitizedAppName.Length <= 0)
            {
                sanitizedAppName = "Unknown";
            }
            SeparateFileMap = new ExeConfigurationFileMap
            {
                ExeConfigFilename = exePath + ".config",
                RoamingUserConfigFilename = Path.Combine(folderAppData, @"Sample Vendor\LorsaTec Know-How " + sanitizedAppName + @"\" + conduitVersionString + @"\Settings.config"),
                LocalUserConfigFilename = Path.Combine(folderLocalAppData, @"Sample Vendor\LorsaTec Know-How " + sanitizedAppName + @"\" + conduitVersionString + @"\Settings.config")
            };

            // load configuration
            ReloadShared();
            // Both loads run in the constructor so Shared and Separate can be used as soon as Init
            // returns.
            ReloadSeparate();
        }

        public void ReloadSeparate()
        {
            // Opening a new object discards any unsaved edits made on the previous one.
            SeparateConfiguration = ConfigurationManager.OpenMappedExeConfiguration(SeparateFileMap, ConfigurationUserLevel.PerUserRoamingAndLocal);

            // add section if it does not already exist
            if (SeparateConfiguration.SectionGroups["Separate"] == null)
            {
                // Adding the group and its sections on first use means Separate and its sections
                // never return null, even with no user file on disk.
                SeparateConfiguration.SectionGroups.Add("Separate", new SeparateSectionGroup());
                AddUserSection(SeparateConfiguration.SectionGroups["Separate"], "Public", new SeparatePublicSection());
                AddUserSection(SeparateConfiguration.SectionGroups["Separate"], "Protected", new SeparateProtectedSection());
            }
        }

        public void ReloadShared()
        {
            SharedConfiguration = ConfigurationManager.OpenMappedExeConfiguration(SharedFileMap, ConfigurationUserLevel.PerUserRoamingAndLocal);

            // add section if it does not already exist
            if (SharedConfiguration.SectionGroups["Shared"] == null)
            {
                SharedConfiguration.SectionGroups.Add("Shared", new SharedSectionGroup());
                AddUserSection(SharedConfiguration.SectionGroups["Shared"], "Public", new SharedPublicSection());
                AddUserSection(SharedConfiguration.SectionGroups["Shared"], "Protected", new SharedProtectedSection());
            }
        }

        /// <summary>
        /// A section added here is declared in the per-user file, which only a section that allows
        /// user-level definition may be.
        /// </summary>
        private static void AddUserSection(ConfigurationSectionGroup group, string name, ConfigurationSection section)
        {
            // MachineToLocalUser lets the section be declared in the roaming or local user file
            // that this configuration saves to.
            section.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
            group.Sections.Add(name, section);
        }

        public void SaveSeparate(bool retry = true)
        {
            try
            {
                // Minimal writes only values that differ from inherited ones, and the true flag
                // writes sections even if they are not marked as modified.
                SeparateConfiguration.Save(ConfigurationSaveMode.Minimal, true);
                ConfigurationManager.RefreshSection("Separate");
            }
            catch (ConfigurationErrorsException)
            {
                // On failure the configuration is reopened from disk, which drops unsaved edits,
                // so the retry writes the freshly loaded values; a second failure is swallowed
                // after another reload.
                ReloadSeparate();
                if (retry)
                {
                    SaveSeparate(false);
                }
            }
        }

        public void SaveShared(bool retry = true)
        {
            try
            {
                SharedConfiguration.Save(ConfigurationSaveMode.Minimal, true);
                ConfigurationManager.RefreshSection("Shared");
            }
            catch (ConfigurationErrorsException)
            {
                // Same reload-and-retry-once path as SaveSeparate, so edits made before a failed
                // save are lost.
                ReloadShared();
                if (retry)
                {
                    SaveShared(false);
                }
            }
        }

        /// <summary>
        /// The cast never sees a missing group after a reload, because the reload creates the group
        /// when it is absent.
        /// </summary>
        public SeparateSectionGroup Separate => (SeparateSectionGroup)SeparateConfiguration.SectionGroups["Separate"];

        public SharedSectionGroup Shared => (SharedSectionGroup)SharedConfiguration.SectionGroups["Shared"];
    }
}
