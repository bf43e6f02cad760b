/*
 * Holds a window's left, top, width and height as required configuration attributes, and treats
 * the all-zero case as no saved window.
 */
using System.Windows;
using System.Configuration;

namespace LorsaTec.Conduit.Configuration
{
    internal class BrowserWindowElement : System.Configuration.ConfigurationElement
    {
        public BrowserWindowElement() { }

        public BrowserWindowElement(double left, double top, double width, double height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// There is no separate flag for an unset window, so a window stored at exactly zero
        /// position and zero size also reads as null.
        /// </summary>
        public bool IsNull { get { return Left == 0.0 && Top == 0.0 && Width == 0.0 && Height == 0.0; } }

        [ConfigurationProperty("Left", IsRequired = true)]
        public double Left { get => (double)base["Left"]; set => base["Left"] = value; }

        [ConfigurationProperty("Top", IsRequired = true)]
        public double Top { get => (double)base["Top"]; set => base["Top"] = value; }

        [ConfigurationProperty("Width", IsRequired = true)]
        public double Width { get => (double)base["Width"]; set => base["Width"] = value; }

        [ConfigurationProperty("Height", IsRequired = true)]
        public double Height { get => (double)base["Height"]; set => base["Height"] = value; }
    }
}
