// Stand-in for the FontAwesome.WPF package: Conduit creates this class only to load the assembly.
namespace FontAwesome.WPF
{
    public class FontAwesome
    {
    }
}
