using Autodesk.Navisworks.Api.Plugins;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace LorsaTec.Plugins.Navisworks
{
    /// <summary>
    /// A plugin entry class, which will create a Dockable Pane within Navisworks 
    /// </summary>
    [Plugin("LorsaTec_Know-How_AddinPane", "LORSATEC", DisplayName = "Northwind Guide", ToolTip = "Northwind Guide Add-in Pane")]
    [DockPanePlugin(300, 600, FixedSize = false)]
    class AddinPane : DockPanePlugin
    {
        private EventHandler<Autodesk.Windows.RibbonItemExecutedEventArgs> itemExecuted;

        /// <summary>
        /// Create and return a wrapped instance of the conduit
        /// </summary>
        /// <returns>Instance of System.Windows.Forms.Control</returns>
        public override Control CreateControlPane()
        {
            // The conduit must be initialized before its WPF root is requested below, since the
            // hosted child comes from the same conduit.
            Plugin.Instance.Conduit?.Initialize();

            // create an ElementHost to host the WPF UI into the WinForms pane
            var windowsFormsHost = new ElementHost
            {
                Dock = DockStyle.Fill,
                AutoSize = true,
                Child = Plugin.Instance.Conduit?.GetAddin()
            };

            // force creation of the control
            windowsFormsHost.CreateControl();

            // capture command execution when triggered from within the application and
            // pass the command to the conduit for processing
            Autodesk.Windows.ComponentManager.ItemExecuted += itemExecuted = (sender, e) =>
            {
                // Ribbon items can carry a null Id; only non-null ids are forwarded to the
                // conduit.
                string commandId = e.Item.Id;
                if (commandId != null)
                    Plugin.Instance.Conduit?.ProcessApplicationCommand(commandId);
            };

            // The ElementHost is returned as the pane control; the host later hands this same
            // instance to DestroyControlPane.
            return windowsFormsHost;
        }

        /// <summary>
        /// Destroy the Control that presents the UI
        /// </summary>
        /// <param name="pane">The Control to destroy</param>
        public override void DestroyControlPane(Control pane)
        {
            // Disposing the host also disposes its hosted WPF child; the ItemExecuted handler
            // added at creation is removed, so a pane created again adds only its own.
            Autodesk.Windows.ComponentManager.ItemExecuted -= itemExecuted;
            pane.Dispose();
        }

        /// <summary>
        /// Open the addin specific help file
        /// </summary>
        /// <returns>True if the help was opened otherwise returns false</returns>
        public override bool TryShowHelp()
        {
            try
            {
                // The help page is resolved relative to the add-in assembly folder, so it must
                // ship under Resources/Help beside the DLL.
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/Resources/Help/Index.html";
                // Process.Start opens the page with the shell's default handler; a missing file or
                // handler throws and yields false.
                Process.Start(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
