using System;
using mshtml;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;

namespace BelneVel.Browser
{
    /// <summary>
    /// Implements the MSHTML host callbacks. Every member writes its own name to the console and
    /// returns, and only GetExternal also assigns a ref argument. All other output and ref
    /// parameters keep whatever values the caller put in them.
    /// </summary>
    public class DocHostUIImpl : IDocHostUIHandler
    {
        public DocHostUIImpl()
        {
        }

        #region "IDocHostUIHandler"

        //
        // Summary:
        //     Called by MSHTML to display a customized context (shortcut) menu.
        //
        // Parameters:
        //   dwID:
        //     Identifier of the context menu to display. This same identifier is passed to
        //     other host interface methods.
        //
        //   ppt:
        //     Screen position at which to display the menu.

        public void ShowContextMenu(uint dwID, ref tagPOINT ppt, [MarshalAs(UnmanagedType.IUnknown)] object pcmdtReserved, [MarshalAs(UnmanagedType.IDispatch)] object pdispReserved)
        {
            // The console lines form a trace of the order in which MSHTML calls this handler. The
            // menu identifier, the position and both reserved objects go unread.
            System.Console.WriteLine("ShowContextMenu");
        }

        //
        // Summary:
        //     Called by MSHTML to retrieve user interface information.
        //
        // Parameters:
        //   pInfo:
        //     Pointer to a DOCHOSTUIINFO structure that receives user interface information.
        public void GetHostInfo(ref DOCHOSTUIINFO pInfo)
        {
            // pInfo is not written, so the DOCHOSTUIINFO keeps the flags and sizes the caller
            // filled in.
            System.Console.WriteLine("GetHostInfo");
        }

        //
        // Summary:
        //     Called immediately after MSHTML creates the site object.
        //
        // Parameters:
        //   dwID:
        //     Value of the dwFlag parameter used to display the HTML page or control.
        //
        //   pActiveObject:
        //     Pointer to the MSHTML in-place active object.
        //
        //   pCommandTarget:
        //     Pointer to the MSHTML command target object.
        //
        //   pFrame:
        //     Pointer to the IOleInPlaceFrame interface.
        //
        //   pDoc:
        //     Pointer to the IOleInPlaceUIWindow interface. This is the MSHTML object and
        //     the MSHTML window object.
        public void ShowUI(uint dwID, [MarshalAs(UnmanagedType.Interface)] IntPtr pActiveObject, [MarshalAs(UnmanagedType.Interface)] IntPtr pCommandTarget, [MarshalAs(UnmanagedType.Interface)] IntPtr pFrame, [MarshalAs(UnmanagedType.Interface)] IntPtr pDoc)
        {
            // The four interface pointers arrive as IntPtr values and are neither read nor stored.
            // dwID is not examined either.
            System.Console.WriteLine("ShowUI");
        }

        //
        // Summary:
        //     Called by MSHTML when host UI is about to be destroyed.
        public void HideUI()
        {
            // Produces only a trace line and holds no UI state to tear down.
            System.Console.WriteLine("HideUI");
        }

        //
        // Summary:
        //     Called by MSHTML when the command state of the UI changes.
        public void UpdateUI()
        {
            // Every command state change yields the same trace line, with no detail about which
            // command changed.
            System.Console.WriteLine("UpdateUI");
        }

        //
        // Summary:
        //     Called by MSHTML to enable or disable the toolbars used with your modeless
        //     dialog boxes.
        //
        // Parameters:
        //   fEnable:
        //     If TRUE, enable modeless dialog boxes. If FALSE, disable modeless dialog boxes.
        public void EnableModeless(int fEnable)
        {
            // fEnable is an int used as a BOOL, where nonzero means enable. It is not read, so
            // enabling and disabling leave the same trace.
            System.Console.WriteLine("EnableModeless");
        }

        //
        // Summary:
        //     Called by MSHTML when the document is activated.
        //
        // Parameters:
        //   fActivate:
        //     If TRUE, the document is being activated. If FALSE, the document is being deactivated.
        public void OnDocWindowActivate(int fActivate)
        {
            // fActivate is not read, so activation and deactivation print the same line and the
            // trace does not show the direction.
            System.Console.WriteLine("OnDocWindowActivate");
        }

        //
        // Summary:
        //     Called by MSHTML when the frame is activated.
        //
        // Parameters:
        //   fActivate:
        //     If TRUE, the frame is being activated. If FALSE, the frame is being deactivated.
        public void OnFrameWindowActivate(int fActivate)
        {
            // As with the document window, the trace does not show whether the frame is being
            // activated or deactivated.
            System.Console.WriteLine("OnFrameWindowActivate");
        }

        //
        // Summary:
        //     Called by MSHTML when the view of the object is scaled, clipped, or scrolled.
        //
        // Parameters:
        //   prcBorder:
        //     Pointer to the rectangle, in pixel coordinates, representing the size of the
        //     border.
        //
        //   pUIWindow:
        //     Pointer to the outermost object window.
        //
        //   fRameWindow:
        //     If TRUE, the pUIWindow object is a frame window. If FALSE, the object is a document
        //     window object.
        public void ResizeBorder(ref tagRECT prcBorder, [MarshalAs(UnmanagedType.Interface)] IntPtr pUIWindow, int fRameWindow)
        {
            // prcBorder is passed by ref but never changed, so the border rectangle goes back to
            // the caller as given. pUIWindow and fRameWindow go unread.
            System.Console.WriteLine("ResizeBorder");
        }

        //
        // Summary:
        //     Called by MSHTML to allow the host to translate accelerators.
        //
        // Parameters:
        //   lpmsg:
        //     Pointer to the MSG structure to be processed, to determine whether to translate
        //     an accelerator.
        //
        //   pguidCmdGroup:
        //     Pointer to the identifier of the command group to which the command ID, nCmdID,
        //     belongs.
        //
        //   nCmdID:
        //     Command ID corresponding to the key provided in lpmsg, as retrieved from the
        //     command target given by pguidCmdGroup.
        public void TranslateAccelerator(ref tagMSG lpmsg, ref Guid pguidCmdGroup, uint nCmdID)
        {
            // Every key message routed here only produces a trace line. lpmsg and pguidCmdGroup
            // stay as passed, and nCmdID is not examined.
            System.Console.WriteLine("TranslateAccelerator");
        }

        //
        // Summary:
        //     Called by MSHTML to allow the host to provide a different HKEY_CURRENT_USER\
        //     Software\Microsoft\Internet Explorer\Toolbar registry subkey (registry key) wherein
        //     host customization options, such as toolbar buttons, are retrieved by MSHTML.
        //
        // Parameters:
        //   pchKey:
        //     Pointer to the string that receives the name of the new toolbar registry key.
        //
        //   dw:
        //     Reserved for future use.
        public void GetOptionKeyPath(ref string pchKey, uint dw)
        {
            // pchKey keeps the value passed in, so no alternative registry key is supplied from
            // here.
            System.Console.WriteLine("GetOptionKeyPath");
        }

        //
        // Summary:
        //     Called by MSHTML to provide an IDropTarget interface pointer to the host when
        //     the application is initializing the drag/drop handler for the object.
        //
        // Parameters:
        //   pDropTarget:
        //     Pointer to the IDropTarget interface of the drop target provided by MSHTML.
        //
        //   ppDropTarget:
        //     Pointer that receives a pointer to any Drag and Drop handler that allows MSHTML
        //     to override or reject IDropTarget interface pointers.
        public void GetDropTarget([MarshalAs(UnmanagedType.Interface)] IntPtr pDropTarget, [MarshalAs(UnmanagedType.Interface)] ref IntPtr ppDropTarget)
        {
            // ppDropTarget keeps its incoming value, so no replacement drop target is supplied,
            // and pDropTarget is not read.
            System.Console.WriteLine("GetDropTarget");
        }

        //
        // Summary:
        //     Called by MSHTML to obtain the host's IDispatch interface pointer. This allows
        //     the host to expose host-defined scripting extensions.
        //
        // Parameters:
        //   ppDispatch:
        //     Pointer to the IDispatch that is the external object's dispatch interface.
        public void GetExternal(ref object ppDispatch)
        {
            // A new ExternalInterface is made on each call, so no state is shared between calls.
            // This is the only callback that writes to a ref argument.
            ppDispatch = new ExternalInterface();
            System.Console.WriteLine("GetExternal");
        }

        //
        // Summary:
        //     Called by MSHTML to allow the host to map custom protocols.
        //
        // Parameters:
        //   dwTranslate:
        //     Reserved for future use.
        //
        //   pchURLIn:
        //     Pointer to the string value used to specify the URL.
        //
        //   ppchURLOut:
        //     Pointer to the string that specifies the mapped URL.
        public void TranslateUrl(uint dwTranslate, ref ushort pchURLIn, IntPtr ppchURLOut)
        {
            // Neither argument is read, and nothing is written through ppchURLOut.
            System.Console.WriteLine("TranslateUrl");
        }

        //
        // Summary:
        //     Called by MSHTML to allow the host to replace the MSHTML data object.
        //
        // Parameters:
        //   pDO:
        //     Pointer to the MSHTML-supplied IDataObject.
        //
        //   ppDORet:
        //     Pointer to the host-supplied data object that is to replace the MSHTML data
        //     object.
        public void FilterDataObject(IDataObject pDO, ref IDataObject ppDORet)
        {
            // pDO is not read and ppDORet is left as passed in, so no replacement data object is
            // supplied.
            System.Console.WriteLine("FilterDataObject");
        }
        #endregion
    }

    /// <summary>
    /// Public, COM-visible class, so page script can call its only method, Test, which takes no
    /// arguments and does nothing. It carries no state, which is why a fresh instance per
    /// GetExternal call is harmless.
    /// </summary>
    [ComVisible(true)]
    public class ExternalInterface
    {
        public ExternalInterface()
        {
        }

        public void Test()
        {
        }
    }
}
namespace AxSHDocVw
{
    /// <summary>
    /// These classes carry DWebBrowserEvents2 arguments into .NET handlers. Each constructor copies
    /// its arguments into public fields. Ref arguments are read but never assigned, so changing a
    /// field such as bCancel or cancel after construction does not alter the variable the
    /// constructor was given.
    /// </summary>
    public class DWebBrowserEvents2_BeforeNavigate2Event
    {
        public bool bCancel;
        public object flags;
        public object postData;
        public object pDisp;
        public object targetFrameName;
        public string url;
        public object headers;

        public DWebBrowserEvents2_BeforeNavigate2Event(object pDisp, ref object url, ref object flags, ref object targetFrameName, ref object postData, ref object headers, ref bool bCancel)
        {
            this.pDisp = pDisp;
            this.flags = flags;
            this.postData = postData;
            this.targetFrameName = targetFrameName;
            // url is kept as a string, so a null url throws NullReferenceException here. The
            // NavigateComplete2 and NavigateError classes keep their URL as object and accept
            // null.
            this.url = url.ToString();
            this.headers = headers;
            this.bCancel = bCancel;
        }
    }
    public delegate void DWebBrowserEvents2_BeforeNavigate2EventHandler(object sender, DWebBrowserEvents2_BeforeNavigate2Event e);
    /// <summary>
    /// cx and cy are copied by value from ref int arguments, so later edits to the fields stay in
    /// this object.
    /// </summary>
    public class DWebBrowserEvents2_ClientToHostWindowEvent
    {
        public int cx;
        public int cy;
        public DWebBrowserEvents2_ClientToHostWindowEvent(ref int cx, ref int cy)
        {
            this.cx = cx;
            this.cy = cy;
        }
    }
    public delegate void DWebBrowserEvents2_ClientToHostWindowEventHandler(object sender, DWebBrowserEvents2_ClientToHostWindowEvent e);
    public class DWebBrowserEvents2_CommandStateChangeEvent
    {
        public bool enabled;
        public int command;
        public DWebBrowserEvents2_CommandStateChangeEvent(int command, bool enabled)
        {
            this.command = command;
            this.enabled = enabled;
        }
    }
    public delegate void DWebBrowserEvents2_CommandStateChangeEventHandler(object sender, DWebBrowserEvents2_CommandStateChangeEvent e);
    public class DWebBrowserEvents2_DocumentCompleteEvent
    {
        public object pDisp;
        public object uRL;
        public DWebBrowserEvents2_DocumentCompleteEvent(object pDisp, ref object uRL)
        {
            this.pDisp = pDisp;
            this.uRL = uRL;
        }
    }
    public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);
    public class DWebBrowserEvents2_PrivacyImpactedStateChangeEvent
    {
        public bool bImpacted;
        public DWebBrowserEvents2_PrivacyImpactedStateChangeEvent(bool bImpacted)
        {
            this.bImpacted = bImpacted;
        }
    }
    public class DWebBrowserEvents2_PrintTemplateTeardownEvent
    {
        public object pDisp;
        public DWebBrowserEvents2_PrintTemplateTeardownEvent(object pDisp)
        {
            this.pDisp = pDisp;
        }
    }
    public class DWebBrowserEvents2_PrintTemplateInstantiationEvent
    {
        public object pDisp;
        public DWebBrowserEvents2_PrintTemplateInstantiationEvent(object pDisp)
        {
            this.pDisp = pDisp;
        }
    }
    public class DWebBrowserEvents2_FileDownloadEvent
    {
        public bool cancel;
        public DWebBrowserEvents2_FileDownloadEvent(bool cancel)
        {
            this.cancel = cancel;
        }
    }
    public delegate void DWebBrowserEvents2_FileDownloadEventHandler(object sender, DWebBrowserEvents2_FileDownloadEvent e);
    public class DWebBrowserEvents2_SetSecureLockIconEvent
    {
        public int secureLockIcon;
        public DWebBrowserEvents2_SetSecureLockIconEvent(int secureLockIcon)
        {
            this.secureLockIcon = secureLockIcon;
        }
    }
    /// <summary>
    /// Browser's OnNavigateComplete2 ignores pDisp and uRL and reads the document from the control
    /// instead.
    /// </summary>
    public class DWebBrowserEvents2_NavigateComplete2Event
    {
        public object pDisp;
        public object uRL;
        public DWebBrowserEvents2_NavigateComplete2Event(object pDisp, ref object uRL)
        {
            this.pDisp = pDisp;
            this.uRL = uRL;
        }
    }
    public delegate void DWebBrowserEvents2_NavigateComplete2EventHandler(object sender, DWebBrowserEvents2_NavigateComplete2Event e);
    public class DWebBrowserEvents2_NavigateErrorEvent
    {
        public bool cancel;
        public object statusCode;
        public object targetFrameName;
        public object url;
        public object pDisp;
        /// <summary>
        /// statusCode and targetFrameName stay as the boxed objects passed in; no conversion
        /// happens here.
        /// </summary>
        public DWebBrowserEvents2_NavigateErrorEvent(object pDisp, ref object url, ref object targetFrameName, ref object statusCode, ref bool cancel)
        {
            this.pDisp = pDisp;
            this.url = url;
            this.targetFrameName = targetFrameName;
            this.statusCode = statusCode;
            this.cancel = cancel;
        }
    }
    public delegate void DWebBrowserEvents2_NavigateErrorEventHandler(object sender, DWebBrowserEvents2_NavigateErrorEvent e);
    public class DWebBrowserEvents2_NewWindow2Event
    {
        public object ppDisp;
        public bool cancel;

        /// <summary>
        /// ppDisp is copied from a ref argument, so assigning a new object to the field afterwards
        /// does not reach the caller's variable.
        /// </summary>
        public DWebBrowserEvents2_NewWindow2Event(ref object ppDisp, ref bool cancel)
        {
            this.ppDisp = ppDisp;
            this.cancel = cancel;
        }
    }
    public delegate void DWebBrowserEvents2_NewWindow2EventHandler(object sender, DWebBrowserEvents2_NewWindow2Event e);
    public class DWebBrowserEvents2_WindowSetHeightEvent
    {
        public int height;
        public DWebBrowserEvents2_WindowSetHeightEvent(int height)
        {
            this.height = height;
        }
    }
    public class DWebBrowserEvents2_WindowSetWidthEvent
    {
        public int width;
        public DWebBrowserEvents2_WindowSetWidthEvent(int width)
        {
            this.width = width;
        }
    }
    public class DWebBrowserEvents2_WindowSetTopEvent
    {
        public int top;
        public DWebBrowserEvents2_WindowSetTopEvent(int top)
        {
            this.top = top;
        }
    }
    public class DWebBrowserEvents2_WindowSetLeftEvent
    {
        public int left;
        public DWebBrowserEvents2_WindowSetLeftEvent(int left)
        {
            this.left = left;
        }
    }
    public class DWebBrowserEvents2_WindowSetResizableEvent
    {
        public bool resizable;
        public DWebBrowserEvents2_WindowSetResizableEvent(bool resizable)
        {
            this.resizable = resizable;
        }
    }
    public class DWebBrowserEvents2_OnTheaterModeEvent
    {
        public bool theaterMode;
        public DWebBrowserEvents2_OnTheaterModeEvent(bool theaterMode)
        {
            this.theaterMode = theaterMode;
        }
    }
    public delegate void DWebBrowserEvents2_OnTheaterModeEventHandler(object sender, DWebBrowserEvents2_OnTheaterModeEvent e);
    public class DWebBrowserEvents2_OnFullScreenEvent
    {
        public bool fullScreen;
        public DWebBrowserEvents2_OnFullScreenEvent(bool fullScreen)
        {
            this.fullScreen = fullScreen;
        }
    }
    public delegate void DWebBrowserEvents2_OnFullScreenEventHandler(object sender, DWebBrowserEvents2_OnFullScreenEvent e);
    public class DWebBrowserEvents2_OnStatusBarEvent
    {
        public bool statusBar;
        public DWebBrowserEvents2_OnStatusBarEvent(bool statusBar)
        {
            this.statusBar = statusBar;
        }
    }
    public delegate void DWebBrowserEvents2_OnStatusBarEventHandler(object sender, DWebBrowserEvents2_OnStatusBarEvent e);
    public class DWebBrowserEvents2_OnMenuBarEvent
    {
        public bool menuBar;
        public DWebBrowserEvents2_OnMenuBarEvent(bool menuBar)
        {
            this.menuBar = menuBar;
        }
    }
    public delegate void DWebBrowserEvents2_OnMenuBarEventHandler(object sender, DWebBrowserEvents2_OnMenuBarEvent e);
    public class DWebBrowserEvents2_OnToolBarEvent
    {
        public bool toolBar;
        public DWebBrowserEvents2_OnToolBarEvent(bool toolBar)
        {
            this.toolBar = toolBar;
        }
    }
    public delegate void DWebBrowserEvents2_OnToolBarEventHandler(object sender, DWebBrowserEvents2_OnToolBarEvent e);
    public class DWebBrowserEvents2_OnVisibleEvent
    {
        public bool visible;
        public DWebBrowserEvents2_OnVisibleEvent(bool visible)
        {
            this.visible = visible;
        }
    }
    public class DWebBrowserEvents2_PropertyChangeEvent
    {
        public string szProperty;
        public DWebBrowserEvents2_PropertyChangeEvent(string szProperty)
        {
            this.szProperty = szProperty;
        }
    }
    public class DWebBrowserEvents2_TitleChangeEvent
    {
        public string text;
        public DWebBrowserEvents2_TitleChangeEvent(string text)
        {
            this.text = text;
        }
    }
    public class DWebBrowserEvents2_StatusTextChangeEvent
    {
        public string text;
        public DWebBrowserEvents2_StatusTextChangeEvent(string text)
        {
            this.text = text;
        }
    }
}
