using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AxSHDocVw;
using BelneVel.PlugIn;
using mshtml;
using Xunit;

namespace BelneVel.Browser.Tests
{
    /// <summary>
    /// Runs the plug-in as the host stand-in creates, connects and shows it, on pages written to a
    /// temporary folder.
    /// </summary>
    public class BrowserTests : IDisposable
    {
        private const int WM_KEYDOWN = 0x100;
        private const int WM_CHAR = 0x102;
        /// <summary>
        /// A random name keeps each test's pages apart from those of any other test.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Kept so Dispose can put the real console back after SetOut redirects it.
        /// </summary>
        private readonly TextWriter stdout = Console.Out;
        private readonly StringWriter console = new StringWriter();
        /// <summary>
        /// Create reads Browser's PlugInPlacementAttribute and passes its modes to the constructor,
        /// and the HostWindow constructor calls OnConnection. All of this runs before the
        /// constructor body below.
        /// </summary>
        private readonly HostWindow window = new HostWindow(HostWindow.Create(typeof(Browser)));
        private readonly List<string> loaded = new List<string>();
        private readonly List<object> errors = new List<object>();

        public BrowserTests()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Page("a.html"), "<html><body>Page A</body></html>");
            File.WriteAllText(Page("b.html"), "<html><body>Page B</body></html>");
            Console.SetOut(console);
            // Showing the form does not call PlugIn.Show, because only Main hooks Shown. Each test
            // calls Show itself, so no page loads until then.
            window.Show();
            // The stub engine passes the URL string as the location object, so the cast holds and
            // loaded lists URLs in load order.
            BrowserCtrl.NavigateComplete2 += (sender, e) => loaded.Add((string)e.uRL);
            BrowserCtrl.NavigateError += (sender, e) => errors.Add(e.statusCode);
        }

        public void Dispose()
        {
            window.Dispose();
            Console.SetOut(stdout);
            Directory.Delete(folder, true);
        }

        private string Page(string name)
        {
            return Path.Combine(folder, name);
        }

        private IPlugInDisplay Display
        {
            get { return window.PlugIn; }
        }

        private AxWebBrowser BrowserCtrl
        {
            get { return Find<AxWebBrowser>(window.PlugIn); }
        }

        private Panel AdressBarPanel
        {
            get { return Find<Panel>(window.PlugIn); }
        }

        private TextBox AdressTextBox
        {
            get { return Find<TextBox>(AdressBarPanel); }
        }

        private static T Find<T>(Control parent) where T : Control
        {
            // Checks the direct children first, then searches each child depth-first in child
            // order; it returns null when nothing matches. The engine's WebBrowser is also a
            // Panel, so AdressBarPanel relies on the bar's panel being met first.
            return parent.Controls.OfType<T>().FirstOrDefault()
                ?? parent.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(found => found != null);
        }

        private void Press(string softkey)
        {
            // Single throws unless exactly one softkey has this text. PerformClick does nothing on
            // a button that can't be selected, such as OK and Cancel while hidden.
            Button button = Find<FlowLayoutPanel>(window).Controls.OfType<Button>().Single(b => b.Text == softkey);
            button.PerformClick();
        }

        /// <summary>Delivers a key message to a control as the message loop would.</summary>
        private static void Send(Control target, int message, Keys key)
        {
            Message m = Message.Create(target.Handle, message, (IntPtr)key, IntPtr.Zero);
            // GetMethod finds Control's WndProc, but Invoke dispatches to the target's override.
            // The key is therefore handled at once, without the message queue, and still passes
            // through the parents' ProcessKeyPreview. Reading Handle creates the window if needed.
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { m });
        }

        [Fact]
        public void HostCreatesThePlugInFromItsPlacementWithCommands11To13()
        {
            // These are the modes from Browser's placement attribute. Pressing 11, 12 and 13 with
            // no page loaded must not throw; with current at -1, the engine's GoBack and GoForward
            // do nothing.
            Assert.Equal(CmdBarMode.ShowOKAndCancel, window.PlugIn.CommandBarMode);
            Assert.Equal(DispMode.None, Display.DisplayMode);
            foreach (string id in new[] { "11", "12", "13" })
                Press(id);
        }

        [Fact]
        public void ShowWithUrlAloneOrAnotherModeSetsFullMode()
        {
            window.PlugIn.Show(new object[] { Page("a.html"), "1" });
            window.PlugIn.Show(new object[] { Page("b.html") });
            Assert.Equal(CmdBarMode.ShowOKAndCancel, window.PlugIn.CommandBarMode);
            Assert.Equal(DispMode.None, Display.DisplayMode);
            // False means AxWebBrowser.ProcessKeyPreview keeps key presses from the page.
            Assert.False(BrowserCtrl.ProcessKeys);

            window.PlugIn.Show(new object[] { Page("a.html"), "1" });
            window.PlugIn.Show(new object[] { Page("b.html"), "0" });
            Assert.Equal(DispMode.None, Display.DisplayMode);
            // Every Show loads its page again, even in a repeated sequence, so four Shows give
            // four entries.
            Assert.Equal(new[] { Page("a.html"), Page("b.html"), Page("a.html"), Page("b.html") }, loaded);
        }

        [Fact]
        public void ShowWithModeOneSetsCompactMode()
        {
            Press("13");
            // An int 1 counts as compact mode just as the string "1" does. Pressing 13 first opens
            // the bar, which compact mode must then hide.
            window.PlugIn.Show(new object[] { Page("a.html"), 1 });
            // The mode is 2 | 4 = 6. Because bit 4 is set, the host's ShowCommandBar hides OK and
            // Cancel.
            Assert.Equal(CmdBarMode.ShowOKCancelAndDefaultCtrl | CmdBarMode.ShowOnlyDefaultCtrl, window.PlugIn.CommandBarMode);
            Assert.Equal(DispMode.Header, Display.DisplayMode);
            Assert.True(BrowserCtrl.ProcessKeys);
            Assert.False(AdressBarPanel.Visible);
            Assert.Equal(new[] { Page("a.html") }, loaded);
        }

        [Fact]
        public void ClientIsTheWindowOfTheLoadedPage()
        {
            window.PlugIn.Show(new object[] { Page("a.html") });
            object first = BrowserCtrl.Client;
            // The stub engine makes a new HTMLDocument for each load, so each page has its own
            // parentWindow, and Client must follow it.
            Assert.Same(((IHTMLDocument2)BrowserCtrl.Document).parentWindow, first);

            window.PlugIn.Show(new object[] { Page("b.html") });
            Assert.Same(((IHTMLDocument2)BrowserCtrl.Document).parentWindow, BrowserCtrl.Client);
            Assert.NotSame(first, BrowserCtrl.Client);
        }

        [Fact]
        public void MoveBackAndMoveNextWalkTheHistory()
        {
            window.PlugIn.Show(new object[] { Page("a.html") });
            window.PlugIn.Show(new object[] { Page("b.html") });
            // After loading a then b, history is [a, b] with current at 1. The first 11 loads a,
            // and the second does nothing at index 0. The first 12 loads b, and the second does
            // nothing at the end.
            Press("11");
            Press("11");
            Press("12");
            Press("12");
            Assert.Equal(new[] { Page("a.html"), Page("b.html"), Page("a.html"), Page("b.html") }, loaded);
        }

        [Fact]
        public void AdressBarCommandOpensAndClosesTheBar()
        {
            Press("13");
            Assert.True(AdressBarPanel.Visible);
            Assert.True(AdressTextBox.Focused);
            Press("13");
            Assert.False(AdressBarPanel.Visible);
        }

        [Fact]
        public void EnterInTheAdressBarNavigatesToItsText()
        {
            Press("13");
            AdressTextBox.Text = Page("b.html");
            // Return arrives as a character message straight to the text box, and it must navigate
            // without OK.
            Send(AdressTextBox, WM_CHAR, Keys.Return);
            Assert.Equal(new[] { Page("b.html") }, loaded);
        }

        [Fact]
        public void OkNavigatesOnlyWithTextInTheOpenBar()
        {
            // The bar is still closed here, so OK must not navigate, even though the hidden text
            // box holds a path. Next, with the bar open and the text empty, OK must not navigate
            // either.
            AdressTextBox.Text = Page("a.html");
            Press("OK");
            Press("13");
            AdressTextBox.Text = "";
            Press("OK");
            Assert.Empty(loaded);

            AdressTextBox.Text = Page("b.html");
            Press("OK");
            Assert.Equal(new[] { Page("b.html") }, loaded);
        }

        [Fact]
        public void CancelClosesTheBarFirstThenThePlugIn()
        {
            window.PlugIn.Show(new object[] { Page("a.html") });
            object client = BrowserCtrl.Client;
            // Kept before the plug-in closes, because the test navigates this control afterwards.
            AxWebBrowser browserCtrl = BrowserCtrl;
            Press("13");
            Press("Cancel");
            Assert.False(AdressBarPanel.Visible);
            Assert.True(window.Visible);

            // With the bar closed, Cancel reaches PlugInBase.OnCancel, which raises
            // CloseRequested. The window then closes, and OnFormClosed calls OnDisconnection.
            Press("Cancel");
            Assert.False(window.Visible);
            object none = null;
            browserCtrl.Navigate(Page("b.html"), ref none, ref none, ref none, ref none);
            // After disconnection, a new load must leave Client unchanged.
            Assert.Same(client, browserCtrl.Client);
        }

        [Fact]
        public void OnlyHeaderModeLetsThePageTakeKeys()
        {
            window.PlugIn.Show(new object[] { Page("a.html"), "1" });
            Control page = Find<TextBox>(BrowserCtrl);
            // The TextBox's parent is the engine panel, whose parent is AxWebBrowser. In header
            // mode, ProcessKeyPreview lets the key through, so KeyDown reaches
            // document.TranslateAccelerator.
            Send(page, WM_KEYDOWN, Keys.A);
            Assert.Contains("TranslateAccelerator", console.ToString());

            // Clearing the capture makes the next check see only the new writes.
            console.GetStringBuilder().Clear();
            // Setting DisplayMode through IPlugInDisplay calls OnChangeDisplayMode, which must
            // restore full mode. AxWebBrowser then swallows the key before the TextBox sees it.
            Display.DisplayMode = DispMode.None;
            Assert.False(BrowserCtrl.ProcessKeys);
            Assert.Equal(CmdBarMode.ShowOKAndCancel, window.PlugIn.CommandBarMode);
            Send(page, WM_KEYDOWN, Keys.A);
            Assert.DoesNotContain("TranslateAccelerator", console.ToString());
        }

        [Fact]
        public void MissingPageRaisesNavigateErrorAndThePlugInGoesOn()
        {
            // File.ReadAllText fails here, which is not a WebException, so the stub engine reports
            // INET_E_RESOURCE_NOT_FOUND. Its history stays unchanged, and a later load must still
            // work.
            window.PlugIn.Show(new object[] { Page("missing.html") });
            Assert.Single(errors);
            Assert.Empty(loaded);

            window.PlugIn.Show(new object[] { Page("a.html") });
            Assert.Equal(new[] { Page("a.html") }, loaded);
        }

        [Fact]
        public void EveryPageGetsDocHostUIImplWithExternalInterface()
        {
            window.PlugIn.Show(new object[] { Page("a.html") });
            Assert.Contains("GetHostInfo", console.ToString());
            // The external value is read through the stub window, which asks the document, which
            // asks the UI handler set after the load.
            object external = ((IHTMLWindow2)BrowserCtrl.Client).external;
            Assert.Equal("BelneVel.Browser.ExternalInterface", external.GetType().FullName);
            Assert.Contains("GetExternal", console.ToString());
        }

        [Fact]
        public void UrlHistoryStartsEmpty()
        {
            // A new BrowserConfig must start with an empty URL history.
            Assert.Empty(new BrowserConfig().UrlHistory);
        }
    }
}
