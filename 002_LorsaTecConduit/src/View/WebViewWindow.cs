using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;

namespace LorsaTec.Conduit.View
{
    /// <summary>
    /// The browser window on WebView2 (Edge), used when it is installed and the legacy browser is
    /// not chosen.
    /// </summary>
    public class WebViewWindow : WebBrowserWindow
    {
        private readonly WebView2 webView = new WebView2();
        private readonly Task initialized;
        private string pendingContentJs;

        private Conduit Conduit { get; }

        internal WebViewWindow(Conduit conduit, Uri icon) : base(icon)
        {
            Conduit = conduit;
            Content = webView;
            initialized = InitializeWebView();
        }

        /// <summary>
        /// Inside a host program WebView2 needs a user-data folder it may write: one beside the
        /// per-user settings.
        /// </summary>
        private async Task InitializeWebView()
        {
            string userDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Sample Vendor\LorsaTec Know-How\WebView2");
            CoreWebView2Environment environment = await CoreWebView2Environment.CreateAsync(null, userDataFolder);
            await webView.EnsureCoreWebView2Async(environment);
            CoreWebView2 core = webView.CoreWebView2;
            core.NewWindowRequested += (sender, e) =>
            {
                e.Handled = true;
                Navigate(e.Uri);
            };
            core.ContainsFullScreenElementChanged += (sender, e) =>
            {
                if (core.ContainsFullScreenElement) { EnterFullScreen(); }
                else { ExitFullScreen(); }
            };
            core.NavigationCompleted += async (sender, e) => await AddContentJs();
        }

        public override void Navigate(string url)
        {
            Navigate(string.IsNullOrEmpty(url) ? null : new Uri(url));
        }

        public override async void Navigate(Uri url)
        {
            await initialized;
            webView.CoreWebView2.Navigate(url?.ToString() ?? "about:blank");
        }

        /// <summary>
        /// Loads the wrapper page; the content script is added to its head once it has loaded.
        /// </summary>
        public override async void ShowWrapper(string contentJs)
        {
            pendingContentJs = contentJs;
            await initialized;
            webView.CoreWebView2.Navigate(Conduit.WrapperUrl.ToString());
        }

        public override void Destroy()
        {
            webView.Dispose();
            CloseForGood();
        }

        private async Task AddContentJs()
        {
            if (pendingContentJs == null)
            {
                return;
            }
            string script = "var script = document.createElement('script'); script.text = " + JsonConvert.SerializeObject(pendingContentJs) + "; document.head.appendChild(script);";
            pendingContentJs = null;
            await webView.CoreWebView2.ExecuteScriptAsync(script);
        }
    }
}
