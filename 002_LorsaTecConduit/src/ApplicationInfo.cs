using System;

namespace LorsaTec.Conduit
{
    /// <summary>
    /// What a host tells the conduit about itself. The icon is the address of an image file, so
    /// the class holds no WPF type; the browser windows make their own icon from it.
    /// </summary>
    public class ApplicationInfo
    {
        public ApplicationInfo(string name, string version, string language, Uri icon = null)
        {
            Name = name;
            Version = version;
            Language = language;
            Icon = icon;
        }

        public string Name { get; }

        public string Version { get; }

        public string Language { get; }

        public Uri Icon { get; }
    }
}
