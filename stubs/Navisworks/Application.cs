// Plain stand-in for the Navisworks .NET API's application and ribbon (a host program, not
// rebuilt): the host's state, and the plug-ins it has found in the assemblies it loaded.
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Navisworks.Api.Plugins;

namespace Autodesk.Navisworks.Api
{
    public class RuntimeVersion
    {
        public int RuntimeMajor { get; set; } = 22;

        public string RuntimeLanguage { get; set; } = "en-US";
    }

    public class PluginRecords
    {
        private readonly Dictionary<string, PluginRecord> records = new Dictionary<string, PluginRecord>();

        /// <summary>
        /// Registers every plug-in class of the assembly under "Name.DeveloperId", as the host does
        /// with the assemblies of its plug-in folders.
        /// </summary>
        public void AddPlugins(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                var plugin = type.GetCustomAttribute<PluginAttribute>();
                if (plugin != null)
                {
                    records[plugin.Name + "." + plugin.DeveloperId] = typeof(DockPanePlugin).IsAssignableFrom(type) ? new DockPanePluginRecord(type) : new PluginRecord(type);
                }
            }
        }

        /// <summary>Null when no plug-in has that id.</summary>
        public PluginRecord FindPlugin(string id)
        {
            records.TryGetValue(id, out PluginRecord record);
            return record;
        }
    }

    public static class Application
    {
        public static bool IsAutomated { get; set; }

        public static PluginRecords Plugins { get; } = new PluginRecords();

        public static RuntimeVersion Version { get; } = new RuntimeVersion();
    }
}

namespace Autodesk.Windows
{
    public class RibbonItem
    {
        public string Id { get; set; }
    }

    public class RibbonItemExecutedEventArgs : EventArgs
    {
        public RibbonItem Item { get; set; }
    }

    public static class ComponentManager
    {
        public static event EventHandler<RibbonItemExecutedEventArgs> ItemExecuted;
    }
}
