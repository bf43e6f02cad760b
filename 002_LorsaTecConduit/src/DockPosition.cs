/*
 * Names the edge used for docking, with None as the default.
 */
namespace LorsaTec.Conduit
{
    public enum DockPosition
    {
        None,
        Left,
        Top,
        Right,
        Bottom
    }
}
