// Plain stand-in for the Navisworks .NET API's plug-in types (a host program, not rebuilt): the
// attributes, the base classes and the records through which the host finds and loads plug-ins.
using System;
using System.Windows.Forms;

namespace Autodesk.Navisworks.Api.Plugins
{
    public enum AddInLocation
    {
        None,
        AddIn
    }

    public enum CallCanExecute
    {
        Always,
        DocumentNotClear
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginAttribute : Attribute
    {
        public PluginAttribute(string name, string developerId)
        {
            Name = name;
            DeveloperId = developerId;
        }

        public string Name { get; }
        public string DeveloperId { get; }
        public string DisplayName { get; set; }
        public string ToolTip { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DockPanePluginAttribute : Attribute
    {
        public DockPanePluginAttribute(int preferredWidth, int preferredHeight)
        {
        }

        public bool FixedSize { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddInPluginAttribute : Attribute
    {
        public AddInPluginAttribute(AddInLocation location)
        {
        }

        public bool CanToggle { get; set; }
        public bool LoadForCanExecute { get; set; }
        public CallCanExecute CallCanExecute { get; set; }
        public string Icon { get; set; }
        public string LargeIcon { get; set; }
        public string Shortcut { get; set; }
        public string ShortcutWindowTypes { get; set; }
    }

    public abstract class Plugin
    {
        public virtual bool TryShowHelp() => false;
    }

    public abstract class DockPanePlugin : Plugin
    {
        /// <summary>Whether the pane is shown; the stand-in keeps only the state.</summary>
        public bool Visible { get; set; }

        public abstract Control CreateControlPane();

        public abstract void DestroyControlPane(Control pane);
    }

    public abstract class AddInPlugin : Plugin
    {
        public abstract int Execute(params string[] parameters);
    }

    /// <summary>What the host knows of one plug-in: whether it is enabled, and its instance once loaded.</summary>
    public class PluginRecord
    {
        internal PluginRecord(Type type)
        {
            Type = type;
        }

        internal Type Type { get; }

        public bool IsEnabled { get; set; } = true;

        public Plugin LoadedPlugin { get; private set; }

        public void LoadPlugin()
        {
            LoadedPlugin = (Plugin)Activator.CreateInstance(Type, true);
        }
    }

    public class DockPanePluginRecord : PluginRecord
    {
        internal DockPanePluginRecord(Type type) : base(type)
        {
        }
    }
}
