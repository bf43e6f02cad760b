/*
 * Drives the Navisworks add-in command against the host's plugin registry. The test first makes
 * sure the dock pane's record exists. It then checks that Execute returns 0 and loads nothing
 * while the record is disabled, and shows the pane once it is enabled. A second call hides the
 * pane, and a call while the host is automated throws InvalidOperationException.
 */
using System;
using Autodesk.Navisworks.Api.Plugins;
using Xunit;
using Host = Autodesk.Navisworks.Api.Application;

namespace LorsaTec.Tests
{
    public class NavisworksApplicationTests
    {
        private const string PaneId = "LorsaTec_Know-How_AddinPane.LORSATEC";

        [Fact]
        public void ExecuteTogglesTheDockPaneThroughItsRecord()
        {
            var application = new Plugins.Navisworks.Application();
            if (Host.Plugins.FindPlugin(PaneId) == null)
            {
                Assert.Equal(0, application.Execute());
                Host.Plugins.AddPlugins(typeof(Plugins.Navisworks.Application).Assembly);
            }
            PluginRecord record = Host.Plugins.FindPlugin(PaneId);

            record.IsEnabled = false;
            Assert.Equal(0, application.Execute());
            Assert.Null(record.LoadedPlugin);

            record.IsEnabled = true;
            Assert.Equal(0, application.Execute());
            var pane = (DockPanePlugin)record.LoadedPlugin;
            Assert.True(pane.Visible);
            application.Execute();
            Assert.False(pane.Visible);

            // IsAutomated is reset in finally so that later tests see an interactive host even if
            // the assertion fails.
            Host.IsAutomated = true;
            try
            {
                Assert.Throws<InvalidOperationException>(() => application.Execute());
            }
            finally
            {
                Host.IsAutomated = false;
            }
        }
    }
}
