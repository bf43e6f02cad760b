using LorsaTec.Conduit.Configuration;

namespace LorsaTec.Conduit
{
    /// <summary>
    /// The hosts' view of the stored panel placement: floating with its bounds, or docked with its
    /// size.
    /// </summary>
    public class AddinPosition
    {
        private readonly AddinPositionElement element;

        public AddinPosition(double left, double top, double width, double height, bool visible)
        {
            element = new AddinPositionElement(left, top, width, height, visible);
        }

        public AddinPosition(DockPosition dock, double width, double height, bool visible)
        {
            element = new AddinPositionElement(dock, 0, 0, width, height, visible);
        }

        internal AddinPosition(AddinPositionElement stored)
        {
            element = ToElement(stored);
        }

        public bool IsNull => element.IsNull;

        public DockPosition Dock => element.Dock;

        public double Left => element.Left;

        public double Top => element.Top;

        public double Width => element.Width;

        public double Height => element.Height;

        public bool Visible => element.Visible;

        /// <summary>
        /// A new element each time, since an element belongs to the configuration it is stored in.
        /// </summary>
        internal AddinPositionElement ToElement() => ToElement(element);

        private static AddinPositionElement ToElement(AddinPositionElement from)
        {
            return new AddinPositionElement(from.Dock, from.Left, from.Top, from.Width, from.Height, from.Visible);
        }
    }
}
