using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Plugins;

namespace LorsaTec.Plugins.Navisworks
{
    /// <summary>
    /// An addin plugin entry class to handle show or hide the Dockable Pane within Navisworks
    /// </summary>
    [Plugin("LorsaTec_Know-How_Application", "LORSATEC", DisplayName = "Northwind Guide", ToolTip = "Launch the intuitive, on-demand reference and eTraining tool. View courses developed by expert trainers. Lorsatec real-time results as the tool reacts to commands activated within Navisworks.")]
    [AddInPlugin(AddInLocation.AddIn, CanToggle = true, LoadForCanExecute = true, CallCanExecute = CallCanExecute.DocumentNotClear, Icon = "LorsaTec Icon 16x16.png", LargeIcon = "LorsaTec Icon 32x32.png", Shortcut = "Alt+G", ShortcutWindowTypes = "")]
    public class Application : AddInPlugin
    {
        /// <summary>
        /// On every menu, toggle or button click visibility of the dock pane addin
        /// </summary>
        public override int Execute(params string[] parameters)
        {
            // The pane cannot be shown when the host runs without a UI, so automated runs are
            // rejected outright.
            if (Autodesk.Navisworks.Api.Application.IsAutomated)
                throw new InvalidOperationException("Invalid when running using Automation");

            // ref to DockPane Plugin Record for instance
            var dockPanePlugin = Autodesk.Navisworks.Api.Application.Plugins.FindPlugin("LorsaTec_Know-How_AddinPane.LORSATEC");

            // only continue if the dock pane plugin was found and is enabled
            if (dockPanePlugin == null || !(dockPanePlugin is DockPanePluginRecord) || !dockPanePlugin.IsEnabled)
                return 0;

            // load the plugin if it is not loaded yet
            if (dockPanePlugin.LoadedPlugin == null)
                dockPanePlugin.LoadPlugin();

            // toggle dockable pane instance
            var pluginInstance = dockPanePlugin.LoadedPlugin as DockPanePlugin;
            // LoadPlugin can leave LoadedPlugin null or of another type; in that case nothing is
            // toggled.
            if (pluginInstance == null) return 0;
            // Each call flips visibility, so the menu button and Alt+G shortcut both act as
            // show/hide toggles.
            pluginInstance.Visible = !pluginInstance.Visible;
            // The return value is the same whether the pane was shown, hidden or not found.
            return 0;
        }

        /// <summary>
        /// Open the addin specific help file
        /// </summary>
        /// <returns>True if the help was opened otherwise returns false</returns>
        public override bool TryShowHelp()
        {
            try
            {
                // Same relative help location as the dock pane, so both plugins open one shared
                // page.
                var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/Resources/Help/Index.html";
                Process.Start(path);
                return true;
            }
            catch (Exception)
            {
                // Any failure to resolve or launch the page is reported only as false, with no
                // message to the user.
                return false;
            }
        }
    }
}
