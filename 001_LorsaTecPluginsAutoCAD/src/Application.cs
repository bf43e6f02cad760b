using System;
using Autodesk.AutoCAD.Runtime;

namespace LorsaTec.Plugins.AutoCAD
{
  /// <summary>
  /// Implements the Autodesk.AutoCAD.Runtime.IExtensionApplication interface for this plugin.
  /// </summary>
  class Application : IExtensionApplication
  {
    #region Methods of IExtensionApplication interface

    /// <summary>
    /// Initialize method is called respectively when Autodesk application is loaded or verticale Plugin is loaded via NETLOAD command.
    /// </summary>
    public void Initialize()
    {
      // Reading the instance runs the static initializer, which builds the plugin, connects the
      // command hook and may show the palette at load time.
      _ = Plugin.Instance;
    }

    /// <summary>
    /// Terminate method is called when Autodesk.AutoCAD application is closed.
    /// </summary>
    public void Terminate()
    {
      // Calls the plugin's shutdown method.
      Plugin.Instance.Shutdown();
    }
    #endregion

    /// <summary>
    /// Modal and Session let the command run even with no drawing open; the help page path is
    /// resolved relative to the assembly.
    /// </summary>
    [CommandMethodAttribute("Global_eTraining", "GeT_Know-How_Palette", null, CommandFlags.Modal | CommandFlags.Session, null, "./Resources/Help/Index.html", null)]
    public static void ShowAddin()
    {
      Plugin.Instance.ShowAddin();
    }

    [CommandMethodAttribute("Global_eTraining", "Get_Know-How_Browser", CommandFlags.Modal | CommandFlags.Session)]
    public static void ShowBrowser()
    {
      Plugin.Instance.ShowBrowser();
    }
  }
}
