/*
 * Plugin is a singleton whose constructor builds application info from the host's registry product
 * key and version, then creates the Conduit. It hooks CommandWillStart on the active document and
 * on every document created later, so each command name is passed to the Conduit, and shows the
 * palette at once when the saved settings mark it visible. The palette is built only on first
 * show, hosts the Conduit's user control, and reads and writes its dock state and bounds through
 * the Conduit's settings in the palette set's Load and Save events. Browser, shutdown and
 * ShowAddin calls do nothing when the Conduit could not be created.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Windows;
using WinForms = System.Windows.Forms;

using LorsaTec.Conduit;

using AcadApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using HostApplicationServices = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.Windows.Data;
using System.Windows.Controls;
using System.Windows.Interop;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;

namespace LorsaTec.Plugins.AutoCAD
{
  /// <summary>
  /// Singleton
  /// Implements plugin entry point and other main vertical-specific logic.
  /// </summary>
  public class Plugin
  {
    /// <summary>
    /// The field initializer runs the private constructor once, no later than the first read of
    /// Instance, such as the discard in Application.Initialize.
    /// </summary>
    private static Plugin instance = new Plugin();
    public static Plugin Instance => instance;
    /// <summary>
    /// Set only in the constructor; it stays null when Conduit creation throws.
    /// </summary>
    public LorsaTec.Conduit.Conduit Conduit { get; }
    /// <summary>
    /// Null until the first ShowAddin call builds the palette, which is why ShowAddin and
    /// HidePalette test it.
    /// </summary>
    private PaletteSet PaletteSet { get; set; }

    public static string GetApplicationName()
    {
      string inputString = HostApplicationServices.Current.UserRegistryProductRootKey;
      // Group 2 is the two hex digits after the first hex digit and one more digit, and group 3
      // the three hex digits after the colon; a key that does not match yields empty groups and
      // thus "unknown".
      string pattern = @"ACAD-([0-9A-F])\d([0-9A-F]{2}):([0-9A-F]{3})";
      // For a key containing "ACAD-5101:409", group 1 is "5", the \d takes "1", group 2 is "01"
      // and group 3 is "409", so this returns "AutoCAD".
      string code = Regex.Match(inputString, pattern).Groups[2].Value;
      // The pattern only admits uppercase A-F, so the cases are written in uppercase and a
      // lowercase key cannot match any of them.
      switch (code)
      {
        case "00":
          return "AutoCAD Civil 3D";
        case "01":
          return "AutoCAD";
        case "0A":
          return "AutoCAD OEM";
        case "02":
          return "AutoCAD Map";
        case "04":
          return "AutoCAD Architecture";
        case "05":
          return "AutoCAD Mechanical";
        case "06":
          return "AutoCAD MEP";
        case "07":
          return "AutoCAD Electrical";
        case "16":
          return "AutoCAD P & ID";
        case "17":
          return "AutoCAD Plant 3D";
        case "29":
          return "AutoCAD ecscad";
        case "30":
          return "AutoCAD Structural Detailing";
        default:
          return "unknown";
      }
    }

    public static string GetApplicationLanguage()
    {
      string inputString = HostApplicationServices.Current.UserRegistryProductRootKey;
      string pattern = @"ACAD-([0-9A-F])\d([0-9A-F]{2}):([0-9A-F]{3})";
      // Same pattern as GetApplicationName, but group 3 is read; with the example key, "409" gives
      // "eng".
      string code = Regex.Match(inputString, pattern).Groups[3].Value;
      switch (code)
      {
        case "409":
          return "eng";
        case "407":
          return "deu";
        case "40C":
          return "fra";
        case "410":
          return "ita";
        case "40A":
          return "spa";
        case "415":
          return "pol";
        case "40E":
          return "hun";
        case "405":
          return "ces";
        case "416":
          return "por-BR";
        case "804":
          return "zho-Hans";
        case "404":
          return "zho-Hant";
        case "412":
          return "kor";
        case "411":
          return "jpn";
        default:
          return "unknown";
      }
    }


    private Plugin()
    {

      // The version is formatted as "Major.Minor", so a host version of 24.2 gives "24.2".
      ApplicationInfo applicationInfo = new ApplicationInfo(GetApplicationName(),$"{AcadApplication.Version.Major}.{AcadApplication.Version.Minor}",GetApplicationLanguage());

      // Only the Conduit constructor is guarded; the document hooks and the visibility check below
      // run only when it succeeds.
      try
      {
        Conduit = new LorsaTec.Conduit.Conduit(applicationInfo);
      }
      catch(System.Exception e)
      {
        // Only the message is shown; after Shutdown the constructor returns with Conduit null, so
        // the commands and Plugin.Shutdown do nothing.
        MessageBox.Show(e.Message, "Could Not Initialize Plugin", MessageBoxButton.OK, MessageBoxImage.Error);
        // Current may be null, in which case nothing is shut down.
        System.Windows.Application.Current?.Shutdown();
        return;
      }

      AcadApplication.DocumentManager.DocumentCreated += DocumentManager_DocumentCreated;
      // Only the document active at load, if a drawing is open, is hooked here; documents opened
      // later are hooked through DocumentCreated.
      Document activeDocument = AcadApplication.DocumentManager.MdiActiveDocument;
      if (activeDocument != null)
      {
        activeDocument.CommandWillStart += CommandWillStartHandler;
      }
      // When the saved settings mark the palette visible, it is created and shown during plugin
      // load.
      if (Conduit.GetAddinSettings().Visible)
      {
        ShowAddin();
      }

    }

    private void DocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e)
    {
      // Documents opened after load get the same command hook as the one active at load.
      e.Document.CommandWillStart += CommandWillStartHandler;
    }

    /// <summary>
    /// Reached only while PaletteSet is null, so the palette and the Conduit.Initialize call at its
    /// end happen once per session.
    /// </summary>
    private void CreatePalette()
    {
      UserControl addin = Conduit.GetAddin();
      PaletteSet = new PaletteSet("GeT Know-How", new Guid("0233b4b4-f756-436e-ab69-0d23de45ece8"));
      PaletteSet.KeepFocus = true;
      PaletteSet.Style = PaletteSetStyles.ShowCloseButton | PaletteSetStyles.Snappable;

      // The palette cannot be resized below 240 by 200.
      PaletteSet.MinimumSize = new System.Drawing.Size(240, 200);

      PaletteSet.AddVisual("GeT Know-How", addin);

      PaletteSet.Load += PaletteSet_Load;
      PaletteSet.Save += PaletteSet_Save;

      Conduit.Initialize();
    }

    private void PaletteSet_Load(object sender, PalettePersistEventArgs e)
    {
      AddinPosition addinPosition = Conduit.GetAddinSettings();
      // With no saved settings the palette floats at (80, 80) with size 400 by 600.
      if (addinPosition.IsNull)
      {
        PaletteSet.InitializeFloatingPosition(new Rect(80, 80, 400, 600));
        
      }
      else
      {

        // The following assumes the setup from above (PaletteSetStyles.ShowCloseButton | PaletteSetStyles.Snappable) for dock/float state handling
        switch (addinPosition.Dock)
        {
          case DockPosition.Left:
            PaletteSet.SetSize(new System.Drawing.Size((int)addinPosition.Width, (int)addinPosition.Height));
            PaletteSet.Dock = DockSides.Left;
            break;
          case DockPosition.Right:
            PaletteSet.SetSize(new System.Drawing.Size((int)addinPosition.Width, (int)addinPosition.Height));
            PaletteSet.Dock = DockSides.Right;
            break;
          default:
            // Every value other than Left and Right is treated as floating and placed at the saved
            // left, top, width and height.
            PaletteSet.InitializeFloatingPosition(new Rect(addinPosition.Left, addinPosition.Top, addinPosition.Width, addinPosition.Height));
            break;
        }
      }
    }

    private void PaletteSet_Save(object sender, PalettePersistEventArgs e)
    {
      // A floating palette saves its location and size, a docked one saves only the side and size,
      // along with the visibility.
      switch (PaletteSet.Dock)
      {
        case DockSides.None:
          Conduit.SetAddinSettings(new AddinPosition(PaletteSet.Location.X, PaletteSet.Location.Y, PaletteSet.Size.Width, PaletteSet.Size.Height, PaletteSet.Visible));
          break;
        case DockSides.Left:
          Conduit.SetAddinSettings(new AddinPosition(DockPosition.Left, PaletteSet.Size.Width, PaletteSet.Size.Height, PaletteSet.Visible));
          break;
        case DockSides.Right:
          Conduit.SetAddinSettings(new AddinPosition(DockPosition.Right, PaletteSet.Size.Width, PaletteSet.Size.Height, PaletteSet.Visible));
          break;
        // Any other docking side is recorded as Left, so the next load docks the palette on the
        // left.
        default:
          Conduit.SetAddinSettings(new AddinPosition(DockPosition.Left, PaletteSet.Size.Width, PaletteSet.Size.Height, PaletteSet.Visible));
          break;
      }
    }

    private void CommandWillStartHandler(object sender, CommandEventArgs e)
    {
      // Hooked only after the Conduit was created, so Conduit is non-null here; the global command
      // name is passed on for every command in hooked documents.
      Conduit.ProcessApplicationCommand(e.GlobalCommandName);
    }

    public void Shutdown()
    {
      // Called from Application.Terminate; the null check covers a failed Conduit creation.
      Conduit?.Shutdown();
    }

    public void ShowAddin()
    {
      if (Conduit == null)
      {
        return;
      }
      if (PaletteSet == null)
      {
        CreatePalette();
      }
      PaletteSet.Visible = true;
    }

    public void HidePalette()
    {
      // Nothing to hide when the palette was never created.
      if (PaletteSet == null)
      {
        return;
      }
      PaletteSet.Visible = false;

    }

    public void ShowBrowser()
    {
      Conduit?.ShowBrowser();
    }

    public void HideBrowser()
    {
      Conduit?.HideBrowser();
    }

  }
}
