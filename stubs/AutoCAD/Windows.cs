// Plain stand-in for the AutoCAD .NET API's palette windows (a host program, not rebuilt): the
// palette set keeps its state in memory and raises Load when first shown; Save is never raised.
using System;
using System.Drawing;

namespace Autodesk.AutoCAD.Windows
{
    [Flags]
    public enum PaletteSetStyles
    {
        ShowCloseButton = 1,
        Snappable = 2
    }

    public enum DockSides
    {
        None,
        Left,
        Right,
        Top,
        Bottom
    }

    public class PalettePersistEventArgs : EventArgs
    {
    }

    public delegate void PalettePersistEventHandler(object sender, PalettePersistEventArgs e);

    public class PaletteSet
    {
        private bool visible;
        private bool loaded;

        public PaletteSet(string name, Guid id)
        {
        }

        public event PalettePersistEventHandler Load;

        public event PalettePersistEventHandler Save;

        public bool KeepFocus { get; set; }
        public PaletteSetStyles Style { get; set; }
        public Size MinimumSize { get; set; }
        public Size Size { get; private set; }
        public Point Location { get; private set; }
        public DockSides Dock { get; set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (value && !loaded)
                {
                    loaded = true;
                    Load?.Invoke(this, new PalettePersistEventArgs());
                }
                visible = value;
            }
        }

        public void AddVisual(string name, System.Windows.Media.Visual control)
        {
        }

        public void InitializeFloatingPosition(System.Windows.Rect bounds)
        {
            Dock = DockSides.None;
            Location = new Point((int)bounds.Left, (int)bounds.Top);
            Size = new Size((int)bounds.Width, (int)bounds.Height);
        }

        public void SetSize(Size size)
        {
            Size = size;
        }
    }
}

namespace Autodesk.AutoCAD.Windows.Data
{
    /// <summary>Only here so that the namespace, which the plug-in imports, exists.</summary>
    internal static class NamespaceMarker
    {
    }
}
