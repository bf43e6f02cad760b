/*
 * Exposes entering and leaving full screen on a BrowserWindow to COM callers, such as script in a
 * hosted page, by forwarding each call to the window.
 */
using System.Runtime.InteropServices;
using System.Windows;

namespace LorsaTec.Conduit.View
{
    [ComVisible(true)]
    public class BrowserWindowInterface
    {
        private BrowserWindow Window { get; }

        internal BrowserWindowInterface(BrowserWindow window)
        {
            Window = window;
        }

        [ComVisible(true)]
        public void EnterFullScreen()
        {
            Window.EnterFullScreen();
        }

        [ComVisible(true)]
        public void ExitFullScreen()
        {
            Window.ExitFullScreen();
        }
    }
}
