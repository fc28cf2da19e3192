// Stand-in for the web browser engine (the browser ActiveX control, a renderer that can't be had
// here): it reads a file path or file: URL from disk and fetches an http(s) URL, shows the URL and
// the page's text, keeps the history, and raises NavigateComplete2 or NavigateError.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using mshtml;

namespace SHDocVw
{
    /// <summary>
    /// Imitates the browser engine: it shows the URL and the page's tag-stripped text in a
    /// read-only TextBox instead of rendering HTML, and keeps its own back and forward history.
    /// </summary>
    public delegate void DWebBrowserEvents2_NavigateComplete2EventHandler(object pDisp, ref object URL);
    public delegate void DWebBrowserEvents2_NavigateErrorEventHandler(object pDisp, ref object URL, ref object Frame, ref object StatusCode, ref bool Cancel);

    public class WebBrowser : Panel
    {
        private const uint WM_KEYDOWN = 0x100;
        private const int INET_E_RESOURCE_NOT_FOUND = unchecked((int)0x800C0005);
        private readonly TextBox page = new TextBox { Multiline = true, Dock = DockStyle.Fill, ReadOnly = true, ScrollBars = ScrollBars.Both };
        private readonly List<string> history = new List<string>();
        private int current = -1;
        private HTMLDocument document;

        public WebBrowser()
        {
            Controls.Add(page);
            page.KeyDown += (sender, e) => document?.TranslateAccelerator(WM_KEYDOWN, (IntPtr)e.KeyValue);
            page.MouseUp += (sender, e) =>
            {
                if (e.Button == MouseButtons.Right)
                    document?.ShowContextMenu(e.X, e.Y);
            };
        }

        public event DWebBrowserEvents2_NavigateComplete2EventHandler NavigateComplete2;
        public event DWebBrowserEvents2_NavigateErrorEventHandler NavigateError;

        public object Document
        {
            get { return document; }
        }

        /// <summary>
        /// Flags, TargetFrameName, PostData and Headers are ignored here. The load also runs
        /// synchronously, so NavigateComplete2 or NavigateError is raised before Navigate returns,
        /// unlike the ActiveX control, which navigates asynchronously.
        /// </summary>
        public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            if (Load(URL))
            {
                history.RemoveRange(current + 1, history.Count - current - 1);
                history.Add(URL);
                current++;
            }
        }

        public void GoBack()
        {
            if (current > 0 && Load(history[current - 1]))
                current--;
        }

        public void GoForward()
        {
            if (current < history.Count - 1 && Load(history[current + 1]))
                current++;
        }

        private bool Load(string url)
        {
            object location = url;
            string html;
            try
            {
                html = Fetch(url);
            }
            catch (Exception error)
            {
                HttpWebResponse response = (error as WebException)?.Response as HttpWebResponse;
                object frame = "";
                object status = response != null ? (int)response.StatusCode : INET_E_RESOURCE_NOT_FOUND;
                bool cancel = false;
                NavigateError?.Invoke(this, ref location, ref frame, ref status, ref cancel);
                if (!cancel)
                    page.Text = url + Environment.NewLine + error.Message;
                return false;
            }
            document = new HTMLDocument();
            page.Text = url + Environment.NewLine + WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " "));
            NavigateComplete2?.Invoke(this, ref location);
            return true;
        }

        private static string Fetch(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                uri = new Uri(Path.GetFullPath(url));
            if (uri.IsFile)
                return File.ReadAllText(uri.LocalPath);
            using (WebClient client = new WebClient())
                return client.DownloadString(uri);
        }
    }
}
