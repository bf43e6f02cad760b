using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;
using LorsaTec.Conduit.Configuration;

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

        private bool destroyed;
        private WindowState stateBeforeFullScreen;
        private WindowStyle styleBeforeFullScreen;

        /// <summary>
        /// Takes its bounds from the stored ones when there are any, and the host's icon when it
        /// gives one.
        /// </summary>
        internal WebBrowserWindow(Uri icon)
        {
            BrowserWindowElement bounds = Settings.Instance.Separate.Public.BrowserWindow;
            if (!bounds.IsNull)
            {
                WindowStartupLocation = WindowStartupLocation.Manual;
                Left = bounds.Left;
                Top = bounds.Top;
                Width = bounds.Width;
                Height = bounds.Height;
            }
            if (icon != null)
            {
                Icon = BitmapFrame.Create(icon);
            }
        }

        /// <summary>
        /// Closing, by Conduit or by the user, only hides the window, so it can be shown again;
        /// CloseForGood really closes it.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!destroyed)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnClosing(e);
        }

        protected void CloseForGood()
        {
            destroyed = true;
            Close();
        }

        public void EnterFullScreen()
        {
            stateBeforeFullScreen = WindowState;
            styleBeforeFullScreen = WindowStyle;
            WindowStyle = WindowStyle.None;
            WindowState = WindowState.Maximized;
        }

        public void ExitFullScreen()
        {
            WindowStyle = styleBeforeFullScreen;
            WindowState = stateBeforeFullScreen;
        }
    }
}
