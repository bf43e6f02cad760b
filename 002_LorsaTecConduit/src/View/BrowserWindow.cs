using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using mshtml;
using SHDocVw;

namespace LorsaTec.Conduit.View
{
    /// <summary>
    /// The legacy browser window, on the WPF WebBrowser control (Internet Explorer).
    /// </summary>
    public class BrowserWindow : WebBrowserWindow
    {
        /// <summary>
        /// DWebBrowserEvents2, the browser's event interface, and its NewWindow3 event.
        /// </summary>
        private static readonly Guid BrowserEventsId = new Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D");
        private const int NewWindow3Id = 273;

        private readonly WebBrowser browser = new WebBrowser();
        private bool newWindowHooked;
        private string pendingContentJs;

        private Conduit Conduit { get; }

        internal BrowserWindow(Conduit conduit, Uri icon) : base(icon)
        {
            Conduit = conduit;
            Content = browser;
            browser.ObjectForScripting = new BrowserWindowInterface(this);
            browser.Navigated += (sender, e) => HookNewWindow();
            browser.LoadCompleted += (sender, e) => AddContentJs();
        }

        public override void Navigate(string url)
        {
            Navigate(string.IsNullOrEmpty(url) ? null : new Uri(url));
        }

        public override void Navigate(Uri url)
        {
            browser.Navigate(url ?? new Uri("about:blank"));
        }

        /// <summary>
        /// Loads the wrapper page; the content script is added to its head once it has loaded.
        /// </summary>
        public override void ShowWrapper(string contentJs)
        {
            pendingContentJs = contentJs;
            browser.Navigate(Conduit.WrapperUrl);
        }

        public override void Destroy()
        {
            browser.Dispose();
            CloseForGood();
        }

        private void AddContentJs()
        {
            if (pendingContentJs == null)
            {
                return;
            }
            object document = browser.Document;
            var heads = (IHTMLElementCollection)document.GetType().InvokeMember("getElementsByTagName", BindingFlags.InvokeMethod, null, document, new object[] { "head" });
            var head = (IHTMLDOMNode)heads.item(0, 0);
            var script = (IHTMLElement)document.GetType().InvokeMember("createElement", BindingFlags.InvokeMethod, null, document, new object[] { "script" });
            script.setAttribute("type", "text/javascript");
            script.innerHTML = pendingContentJs;
            pendingContentJs = null;
            head.appendChild((IHTMLDOMNode)script);
        }

        /// <summary>
        /// A page's request for a new window opens its address here instead. The browser object
        /// exists once the control has navigated.
        /// </summary>
        private void HookNewWindow()
        {
            if (newWindowHooked)
            {
                return;
            }
            object activeX = typeof(WebBrowser).GetProperty("ActiveXInstance", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(browser, null);
            ComEventsHelper.Combine(activeX, BrowserEventsId, NewWindow3Id, new DWebBrowserEvents2_NewWindow3EventHandler(OnNewWindow));
            newWindowHooked = true;
        }

        private void OnNewWindow(ref object ppDisp, ref bool Cancel, uint dwFlags, string bstrUrlContext, string bstrUrl)
        {
            Cancel = true;
            Navigate(bstrUrl);
        }
    }
}
