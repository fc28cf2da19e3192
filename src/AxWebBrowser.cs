// The wrapper of the web browser control. ActiveX doesn't run under Mono (AxHost can't make its
// window), so this is a Control that hosts the engine (SHDocVw.WebBrowser) docked inside itself,
// passes the calls on to it and raises its events as DWebBrowserEvents2 classes.
using System.ComponentModel;
using System.Windows.Forms;
using BelneVel.Browser;
using BelneVel.PlugIn;
using mshtml;

namespace AxSHDocVw
{
    public class AxWebBrowser : Control, ISupportInitialize
    {
        private readonly SHDocVw.WebBrowser ocx = new SHDocVw.WebBrowser();

        public AxWebBrowser()
        {
            ocx.Dock = DockStyle.Fill;
            Controls.Add(ocx);
            ocx.NavigateError += new SHDocVw.DWebBrowserEvents2_NavigateErrorEventHandler(RaiseOnNavigateError);
            ocx.NavigateComplete2 += new SHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler(RaiseOnNavigateComplete2);
        }

        public event DWebBrowserEvents2_NavigateErrorEventHandler NavigateError;
        public event DWebBrowserEvents2_NavigateComplete2EventHandler NavigateComplete2;

        public AxHost.State OcxState { get; set; }

        /// <summary>The window of the page shown, set by the plug-in after each load.</summary>
        public object Client { get; set; }

        /// <summary>True lets key presses reach the page; false keeps them with the plug-in.</summary>
        public bool ProcessKeys { get; set; }

        public IPlugInDisplay PlugInDisplay { get; set; }

        public object Document
        {
            get { return ocx.Document; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            ocx.Navigate(URL, ref Flags, ref TargetFrameName, ref PostData, ref Headers);
        }

        public void GoBack()
        {
            ocx.GoBack();
        }

        public void GoForward()
        {
            ocx.GoForward();
        }

        protected override bool ProcessKeyPreview(ref Message m)
        {
            if (!ProcessKeys)
            {
                (PlugInDisplay as Control)?.Focus();
                return true;
            }
            return base.ProcessKeyPreview(ref m);
        }

        private void RaiseOnNavigateError(object pDisp, ref object URL, ref object Frame, ref object StatusCode, ref bool Cancel)
        {
            DWebBrowserEvents2_NavigateErrorEvent e = new DWebBrowserEvents2_NavigateErrorEvent(pDisp, ref URL, ref Frame, ref StatusCode, ref Cancel);
            NavigateError?.Invoke(this, e);
            Cancel = e.cancel;
        }

        private void RaiseOnNavigateComplete2(object pDisp, ref object URL)
        {
            ((ICustomDoc)ocx.Document).SetUIHandler(new DocHostUIImpl());
            NavigateComplete2?.Invoke(this, new DWebBrowserEvents2_NavigateComplete2Event(pDisp, ref URL));
        }
    }
}
