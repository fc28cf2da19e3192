/*
 * Hosts a web browser ActiveX control as a dashboard plug-in, with back, forward and address-bar
 * commands registered under numeric command ids. Show reads a URL from parameter[0] and an
 * optional mode from parameter[1]. The string "1" selects Header display mode, and any other value
 * selects None with OK and Cancel. Every navigation goes through SetPage. After each completed
 * navigation, the control's Client is set to the loaded document's window. OK and Cancel act on
 * the address bar first, and Cancel reaches the base handling only when the bar is hidden.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BelneVel.PlugIn;
using mshtml;
using BelneVel.KRCModel.Commands;

namespace BelneVel.Browser
{
    [PlugInPlacement(DispPlacement.DashBoard, DisplayMode = DispMode.None, CommandBarMode = CmdBarMode.ShowOKAndCancel)]
    public class Browser : PlugInBase
    {
        private AxSHDocVw.AxWebBrowser BrowserCtrl;
        private System.Windows.Forms.Panel AdressBarPanel;
        private System.Windows.Forms.Label AdressBarLabel;
        private System.Windows.Forms.TextBox AdressTextBox;
        private System.ComponentModel.Container components = null;

        private enum InfoMsg
        {
            WrongNumberOfParamters = 1,
            ConnectingToURL,
            LoadingUrlFailed,
            LoadingUrlFinished,
        }

        /// <summary>
        /// Values start at 11, so MoveNext is 12 and AdressBar is 13. They are cast to short when
        /// registered.
        /// </summary>
        private enum CommandId
        {
            MoveBack = 11,
            MoveNext,
            AdressBar,
        };

        public Browser(DispMode DispMode, CmdBarMode CommandBarMode)
            : base(DispMode, CommandBarMode)
        {
            InitializeComponent();

            // The address bar starts hidden and appears only through the AdressBar command, which
            // toggles it.
            AdressBarPanel.Visible = false;

            SetCommandMap(new CommandMap());

            // Each command id maps to a handler taking object[]. All three handlers ignore that
            // argument.
            thisPlugIn.Commands.AddRange(
                new CommandItem[] {
                    new CommandItem((short)CommandId.MoveNext, new CommandItem.CommandDelegate(MoveNext)),
                    new CommandItem((short)CommandId.MoveBack, new CommandItem.CommandDelegate(MoveBack)),
                    new CommandItem((short)CommandId.AdressBar, new CommandItem.CommandDelegate(AdressBar))
                }
            );

            Header = false;

            BrowserCtrl.PlugInDisplay = this;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Browser));
            this.AdressBarLabel = new System.Windows.Forms.Label();
            this.BrowserCtrl = new AxSHDocVw.AxWebBrowser();
            this.AdressBarPanel = new System.Windows.Forms.Panel();
            this.AdressTextBox = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.BrowserCtrl)).BeginInit();
            this.AdressBarPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // AdressBarLabel
            // 
            this.AdressBarLabel.Location = new System.Drawing.Point(8, 8);
            this.AdressBarLabel.Name = "AdressBarLabel";
            this.AdressBarLabel.Size = new System.Drawing.Size(72, 16);
            this.AdressBarLabel.TabIndex = 0;
            this.AdressBarLabel.Text = "AdressBar:";
            // 
            // BrowserCtrl
            // 
            this.BrowserCtrl.Client = null;
            this.BrowserCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BrowserCtrl.Enabled = true;
            this.BrowserCtrl.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("BrowserCtrl.OcxState")));
            this.BrowserCtrl.ProcessKeys = false;
            this.BrowserCtrl.Size = new System.Drawing.Size(408, 296);
            this.BrowserCtrl.TabIndex = 0;
            this.BrowserCtrl.Enter += new System.EventHandler(this.OnBrowserCtrlEnter);
            // 
            // AdressBarPanel
            // 
            this.AdressBarPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                        this.AdressTextBox,
                                                                                        this.AdressBarLabel});
            this.AdressBarPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.AdressBarPanel.Location = new System.Drawing.Point(0, 296);
            this.AdressBarPanel.Name = "AdressBarPanel";
            this.AdressBarPanel.Size = new System.Drawing.Size(408, 56);
            this.AdressBarPanel.TabIndex = 1;
            // 
            // AdressTextBox
            // 
            this.AdressTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.AdressTextBox.Location = new System.Drawing.Point(8, 24);
            this.AdressTextBox.Name = "AdressTextBox";
            this.AdressTextBox.Size = new System.Drawing.Size(392, 20);
            this.AdressTextBox.TabIndex = 1;
            this.AdressTextBox.Text = "";
            this.AdressTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnAdressTextBoxKeyPress);
            // 
            // Browser
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.BrowserCtrl,
                                                                          this.AdressBarPanel});
            this.Name = "Browser";
            this.Size = new System.Drawing.Size(408, 352);
            this.TabStop = false;
            ((System.ComponentModel.ISupportInitialize)(this.BrowserCtrl)).EndInit();
            this.AdressBarPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Header mode sets ProcessKeys, hides the address bar and focuses the browser. Any other
        /// mode clears ProcessKeys and restores the OK and Cancel bar. The base call runs after
        /// these changes.
        /// </summary>
        protected override void OnChangeDisplayMode()
        {
            if (((IPlugInDisplay)this).DisplayMode != DispMode.Header)
            {
                BrowserCtrl.ProcessKeys = false;
                SetCommandBarMode(CmdBarMode.ShowOKAndCancel);
            }
            else
            {
                BrowserCtrl.ProcessKeys = true;
                AdressBarPanel.Visible = false;
                BrowserCtrl.Focus();
            }
            base.OnChangeDisplayMode();
        }

        protected override void OnChangeDisplayStyle()
        {
            base.OnChangeDisplayStyle();
        }

        /// <summary>
        /// Claiming Return and Escape as input keys stops WinForms from treating them as dialog
        /// keys, so they reach the control's own key handling.
        /// </summary>
        protected override bool IsInputKey(Keys key)
        {
            if (key == Keys.Return || key == Keys.Escape)
            {
                return true;
            }
            return base.IsInputKey(key);
        }

        protected override void OnConnection()
        {
            base.OnConnection();

            // These handlers are added here and removed in OnDisconnection. Removal with a new
            // delegate works because delegates compare equal by target and method.
            BrowserCtrl.NavigateError += new AxSHDocVw.DWebBrowserEvents2_NavigateErrorEventHandler(this.OnNavigateError);
            BrowserCtrl.NavigateComplete2 += new AxSHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler(this.OnNavigateComplete2);
        }

        protected override void OnDisconnection()
        {
            base.OnDisconnection();

            BrowserCtrl.NavigateError -= new AxSHDocVw.DWebBrowserEvents2_NavigateErrorEventHandler(this.OnNavigateError);
            BrowserCtrl.NavigateComplete2 -= new AxSHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler(this.OnNavigateComplete2);
        }

        private void MoveNext(object[] args)
        {
            BrowserCtrl.GoForward();
        }

        private void MoveBack(object[] args)
        {
            BrowserCtrl.GoBack();
        }

        private void AdressBar(object[] args)
        {
            // Focus moves to the text box only when the bar has just become visible.
            AdressBarPanel.Visible = !AdressBarPanel.Visible;
            if (AdressBarPanel.Visible)
                AdressTextBox.Focus();
        }

        public override void Show(object[] parameter)
        {
            base.Show(parameter);
            // Every branch reads parameter[0], so Show needs at least one element. Exactly two
            // elements are needed for the mode to be read.
            if (parameter.Length == 2)
            {
                // The check uses ToString, so {"page.htm", 1} and {"page.htm", "1"} both select
                // Header mode.
                string strUrlMode = parameter[1].ToString();
                if (strUrlMode == "1")
                {
                    base.SetCommandBarMode(CmdBarMode.ShowOKCancelAndDefaultCtrl|CmdBarMode.ShowOnlyDefaultCtrl);
                    ((IPlugInDisplay)this).DisplayMode = DispMode.Header;
                    SetPage(parameter[0].ToString());
                }
                else
                {
                    base.SetCommandBarMode(CmdBarMode.ShowOKAndCancel);
                    ((IPlugInDisplay)this).DisplayMode = DispMode.None;
                    SetPage(parameter[0].ToString());
                }
            }
            else
            {
                // One element, or three or more, gives the same result as a non-"1" mode.
                base.SetCommandBarMode(CmdBarMode.ShowOKAndCancel);
                ((IPlugInDisplay)this).DisplayMode = DispMode.None;
                SetPage(parameter[0].ToString());
            }
        }

        private void OnNavigateError(object sender, AxSHDocVw.DWebBrowserEvents2_NavigateErrorEvent e)
        {

        }

        private void OnNavigateComplete2(object sender, AxSHDocVw.DWebBrowserEvents2_NavigateComplete2Event e)
        {
            // A null Document clears Client instead of keeping the previous page's window.
            IHTMLDocument2 doc2 = (IHTMLDocument2)BrowserCtrl.Document;

            if (doc2 != null)
            {
                BrowserCtrl.Client = doc2.parentWindow;
            }
            else
            {
                BrowserCtrl.Client = null;
            }
        }

        /// <summary>
        /// Entering the browser control passes focus to the plug-in itself.
        /// </summary>
        private void OnBrowserCtrlEnter(object sender, System.EventArgs e)
        {
            Focus();
        }

        private void OnAdressTextBoxKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Enter navigates to the text exactly as typed, including an empty string, unlike
            // OnAccept.
            if (e.KeyChar == '\r')
            {
                SetPage(AdressTextBox.Text);
            }
        }

        protected override void OnAccept()
        {
            // OK navigates only when the bar is shown and not empty. Focus returns to the plug-in
            // in every case.
            if ((AdressBarPanel.Visible == true) && (AdressTextBox.Text != ""))
            {
                SetPage(AdressTextBox.Text);
            }
            Focus();
        }

        protected override void OnCancel()
        {
            // The first Cancel closes an open bar. Only a Cancel with the bar hidden reaches
            // base.OnCancel.
            if (AdressBarPanel.Visible == true)
            {
                AdressBarPanel.Visible = false;
                BrowserCtrl.Focus();
            }
            else
            {
                base.OnCancel();
            }
        }

        private void SetPage(string strUrl)
        {
            // The flags are 0, and one empty-string object is passed by reference for the target
            // frame, post data and headers.
            object flags = 0;
            object targetFrame = "";
            BrowserCtrl.Navigate(strUrl, ref flags, ref targetFrame, ref targetFrame, ref targetFrame);
        }

        private void GenerateInfoMessage(InfoMsg msg)
        {
        }

        private void GenerateInfoMessage(InfoMsg msg, string strParam)
        {
        }
    }
}
