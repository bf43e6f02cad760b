/*
 * A section group with a Public and a Protected section. Reading Protected applies the DPAPI
 * provider to that section if it is neither protected nor locked, so it is written encrypted on
 * the next save.
 */
using System.Configuration;

namespace LorsaTec.Conduit.Configuration
{
    internal class SharedSectionGroup : ConfigurationSectionGroup
    {
        [ConfigurationProperty("Public")]
        public SharedPublicSection Public { get { return (SharedPublicSection)Sections["Public"]; } }

        [ConfigurationProperty("Protected")]
        public SharedProtectedSection Protected
        {
            get
            {
                // The group must contain a section named Protected, because the value is used
                // without a null check.
                SharedProtectedSection section = (SharedProtectedSection)Sections["Protected"];
                if (!section.SectionInformation.IsProtected && !section.SectionInformation.IsLocked)
                {
                    section.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");
                }
                return section;
            }
        }
    }
}
