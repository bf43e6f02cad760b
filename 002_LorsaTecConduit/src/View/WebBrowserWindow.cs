using System;
using System.Windows;

namespace LorsaTec.Conduit.View
{
    public abstract class WebBrowserWindow : Window
    {
        public abstract void Navigate(string url);

        public abstract void Navigate(Uri url);

        public abstract void ShowWrapper(string contentJs);

        public abstract void Destroy();

        /// <summary>
        /// The internal constructor means only this assembly can subclass the window.
        /// </summary>
        internal WebBrowserWindow()
        {
        }
    }
}
