/*
 * A section group exposing a Public and a Protected section. Reading Protected marks that section
 * for encryption with the DPAPI provider unless it is already protected or locked, so it is
 * written encrypted on the next save.
 */
using System.Configuration;

namespace LorsaTec.Conduit.Configuration
{
    internal class SeparateSectionGroup : ConfigurationSectionGroup
    {
        [ConfigurationProperty("Public")]
        public SeparatePublicSection Public { get { return (SeparatePublicSection)Sections["Public"]; } }

        [ConfigurationProperty("Protected")]
        public SeparateProtectedSection Protected
        {
            get
            {
                // The group must contain a section named Protected, because the value is used
                // without a null check.
                SeparateProtectedSection section = (SeparateProtectedSection)Sections["Protected"];
                if (!section.SectionInformation.IsProtected && !section.SectionInformation.IsLocked)
                {
                    section.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");
                }
                return section;
            }
        }
    }
}
