/*
 * A configuration section that groups the window placements, the content filter, a ReactiveMode
 * flag that defaults to true, and per-course settings. Each child element is optional.
 */
using System.Configuration;

namespace LorsaTec.Conduit.Configuration
{
    internal class SeparatePublicSection : System.Configuration.ConfigurationSection
    {
        [ConfigurationProperty("AddinPosition", IsRequired = false)]
        public AddinPositionElement AddinPosition { get => (AddinPositionElement)base["AddinPosition"]; set => base["AddinPosition"] = value; }
        [ConfigurationProperty("BrowserWindow", IsRequired = false)]
        public BrowserWindowElement BrowserWindow { get => (BrowserWindowElement)base["BrowserWindow"]; set => base["BrowserWindow"] = value; }
        [ConfigurationProperty("ContentFilter", IsRequired = false)]
        public ContentFilter ContentFilter { get => (ContentFilter)base["ContentFilter"]; set => base["ContentFilter"] = value; }

        [ConfigurationProperty("ReactiveMode", DefaultValue = true, IsRequired = false)]
        public bool ReactiveMode { get => (bool)base["ReactiveMode"]; set => base["ReactiveMode"] = value; }

        /// <summary>
        /// Courses has no setter, so callers change the returned collection. Its items are stored
        /// as children of a Courses element rather than directly in the section.
        /// </summary>
        [ConfigurationProperty("Courses", IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(CourseElement))]
        public CourseCollection Courses { get => (CourseCollection)base["Courses"]; }
    }
}
