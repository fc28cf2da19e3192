// Stand-in for MSHTML, the web browser engine's documents (a renderer that can't be had here):
// the interfaces and structures that DocHostUIImpl and Browser use, and the engine's document
// and window, which call the document's UI handler where MSHTML would.
using System;

namespace mshtml
{
    /// <summary>
    /// Imitates the MSHTML interop types. The document and window here only pass calls on to the UI
    /// handler that was set.
    /// </summary>
    public struct tagPOINT
    {
        public int x;
        public int y;
    }

    /// <summary>
    /// This struct is empty here, unlike the MSHTML interop tagRECT, which has left, top, right and
    /// bottom fields.
    /// </summary>
    public struct tagRECT { }

    public struct tagMSG
    {
        public uint message;
        public IntPtr wParam;
    }

    public struct DOCHOSTUIINFO { }

    public interface IDocHostUIHandler
    {
        void ShowContextMenu(uint dwID, ref tagPOINT ppt, object pcmdtReserved, object pdispReserved);
        void GetHostInfo(ref DOCHOSTUIINFO pInfo);
        void ShowUI(uint dwID, IntPtr pActiveObject, IntPtr pCommandTarget, IntPtr pFrame, IntPtr pDoc);
        void HideUI();
        void UpdateUI();
        void EnableModeless(int fEnable);
        void OnDocWindowActivate(int fActivate);
        void OnFrameWindowActivate(int fActivate);
        void ResizeBorder(ref tagRECT prcBorder, IntPtr pUIWindow, int fRameWindow);
        void TranslateAccelerator(ref tagMSG lpmsg, ref Guid pguidCmdGroup, uint nCmdID);
        void GetOptionKeyPath(ref string pchKey, uint dw);
        void GetDropTarget(IntPtr pDropTarget, ref IntPtr ppDropTarget);
        void GetExternal(ref object ppDispatch);
        void TranslateUrl(uint dwTranslate, ref ushort pchURLIn, IntPtr ppchURLOut);
        void FilterDataObject(System.Windows.Forms.IDataObject pDO, ref System.Windows.Forms.IDataObject ppDORet);
    }

    public interface ICustomDoc
    {
        void SetUIHandler(IDocHostUIHandler pUIHandler);
    }

    public interface IHTMLWindow2
    {
        object external { get; }
    }

    public interface IHTMLDocument2
    {
        IHTMLWindow2 parentWindow { get; }
    }

    public class HTMLDocument : IHTMLDocument2, ICustomDoc
    {
        private readonly HTMLWindow window;
        private IDocHostUIHandler handler;

        public HTMLDocument()
        {
            window = new HTMLWindow(this);
        }

        public IHTMLWindow2 parentWindow
        {
            get { return window; }
        }

        public void SetUIHandler(IDocHostUIHandler pUIHandler)
        {
            handler = pUIHandler;
            DOCHOSTUIINFO info = new DOCHOSTUIINFO();
            handler?.GetHostInfo(ref info);
        }

        public void ShowContextMenu(int x, int y)
        {
            tagPOINT point = new tagPOINT { x = x, y = y };
            handler?.ShowContextMenu(0, ref point, null, null);
        }

        public void TranslateAccelerator(uint message, IntPtr key)
        {
            tagMSG msg = new tagMSG { message = message, wParam = key };
            Guid group = Guid.Empty;
            handler?.TranslateAccelerator(ref msg, ref group, 0);
        }

        public object GetExternal()
        {
            object external = null;
            handler?.GetExternal(ref external);
            return external;
        }
    }

    public class HTMLWindow : IHTMLWindow2
    {
        private readonly HTMLDocument document;

        public HTMLWindow(HTMLDocument document)
        {
            this.document = document;
        }

        public object external
        {
            get { return document.GetExternal(); }
        }
    }
}
