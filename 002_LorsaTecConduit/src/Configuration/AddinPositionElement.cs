/*
 * Stores the add-in's dock setting, position, size and visibility flag as attributes of a
 * configuration element. Every attribute is optional and has a default, so an element absent from
 * the file reads as Dock None, zero geometry and Visible false. The two value constructors differ
 * only in whether Dock is set; without it, Dock keeps its default.
 */
using System.Windows;
using System.Configuration;

namespace LorsaTec.Conduit.Configuration
{
    internal class AddinPositionElement : System.Configuration.ConfigurationElement
    {
        /// <summary>
        /// The configuration system needs this parameterless constructor to create the element
        /// before it reads the attributes.
        /// </summary>
        public AddinPositionElement() { }

        public AddinPositionElement(double left, double top, double width, double height, bool visible = false)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            Visible = visible;
        }
        public AddinPositionElement(DockPosition dock, double left, double top, double width, double height, bool visible = false)
        {
            Dock = dock;
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            Visible = visible;
        }

        /// <summary>
        /// Visible is not checked. An element with Dock None and all four sizes at zero counts as
        /// null even when Visible is true, and that is also how a missing element reads, given the
        /// defaults below.
        /// </summary>
        public bool IsNull { get { return Dock == DockPosition.None && Left == 0 && Top == 0 && Width == 0 && Height == 0; } }

        [ConfigurationProperty("Dock", DefaultValue = DockPosition.None, IsRequired = false)]
        public DockPosition Dock { get => (DockPosition)base["Dock"]; set => base["Dock"] = value; }

        [ConfigurationProperty("Left", DefaultValue = 0.0, IsRequired = false)]
        public double Left { get => (double)base["Left"]; set => base["Left"] = value; }

        [ConfigurationProperty("Top", DefaultValue = 0.0, IsRequired = false)]
        public double Top { get => (double)base["Top"]; set => base["Top"] = value; }

        [ConfigurationProperty("Width", DefaultValue = 0.0, IsRequired = false)]
        public double Width { get => (double)base["Width"]; set => base["Width"] = value; }

        [ConfigurationProperty("Height", DefaultValue = 0.0, IsRequired = false)]
        public double Height { get => (double)base["Height"]; set => base["Height"] = value; }

        [ConfigurationProperty("Visible", DefaultValue = false, IsRequired = false)]
        public bool Visible { get => (bool)base["Visible"]; set => base["Visible"] = value; }
    }
}
