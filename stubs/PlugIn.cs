// Stand-in for the operator display's plug-in framework (the host program can't be had here):
// only the members that the plug-in calls and that the host stand-in (Host.cs) needs.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BelneVel.KRCModel.Commands;

namespace BelneVel.PlugIn
{
    public enum DispPlacement { DashBoard }

    public enum DispMode { None, Header }

    [Flags]
    public enum CmdBarMode
    {
        ShowOKAndCancel = 1,
        ShowOKCancelAndDefaultCtrl = 2,
        ShowOnlyDefaultCtrl = 4,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PlugInPlacementAttribute : Attribute
    {
        public PlugInPlacementAttribute(DispPlacement placement)
        {
            Placement = placement;
        }

        public DispPlacement Placement { get; }
        public DispMode DisplayMode { get; set; }
        public CmdBarMode CommandBarMode { get; set; }
    }

    public interface IPlugInDisplay
    {
        DispMode DisplayMode { get; set; }
    }

    /// <summary>What the host knows of a plug-in: the commands that its softkeys send.</summary>
    public class PlugInInfo
    {
        public CommandMap Commands = new CommandMap();
    }

    public class PlugInBase : UserControl, IPlugInDisplay
    {
        protected internal readonly PlugInInfo thisPlugIn = new PlugInInfo();
        private DispMode displayMode;

        public PlugInBase(DispMode displayMode, CmdBarMode commandBarMode)
        {
            this.displayMode = displayMode;
            CommandBarMode = commandBarMode;
        }

        /// <summary>Raised when the plug-in sets its command bar mode, so the host shows OK and Cancel as it says.</summary>
        public event EventHandler CommandBarModeChanged;

        /// <summary>Raised when the plug-in asks the host to close it.</summary>
        public event EventHandler CloseRequested;

        public CmdBarMode CommandBarMode { get; private set; }

        public bool Header { get; set; }

        DispMode IPlugInDisplay.DisplayMode
        {
            get { return displayMode; }
            set
            {
                displayMode = value;
                OnChangeDisplayMode();
            }
        }

        protected void SetCommandMap(CommandMap map)
        {
            thisPlugIn.Commands = map;
        }

        protected void SetCommandBarMode(CmdBarMode mode)
        {
            CommandBarMode = mode;
            CommandBarModeChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnChangeDisplayMode() { }

        protected virtual void OnChangeDisplayStyle() { }

        protected internal virtual void OnConnection() { }

        protected internal virtual void OnDisconnection() { }

        public virtual void Show(object[] parameter) { }

        protected internal virtual void OnAccept() { }

        protected internal virtual void OnCancel()
        {
            CloseRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace BelneVel.KRCModel.Commands
{
    public class CommandMap : List<CommandItem> { }

    public class CommandItem
    {
        public delegate void CommandDelegate(object[] args);

        public readonly short Id;
        public readonly CommandDelegate Command;

        public CommandItem(short id, CommandDelegate command)
        {
            Id = id;
            Command = command;
        }
    }
}
