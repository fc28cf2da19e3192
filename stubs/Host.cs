// Stand-in for the operator display (the host program, which can't be had here): it loads the
// plug-in assembly named first on the command line, creates the class that carries
// PlugInPlacementAttribute with the attribute's modes, puts it in a window above a softkey bar,
// connects it and shows it with the rest of the command line.
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelneVel.KRCModel.Commands;

namespace BelneVel.PlugIn
{
    public class HostWindow : Form
    {
        public readonly PlugInBase PlugIn;
        private readonly Button ok = new Button { Text = "OK" };
        private readonly Button cancel = new Button { Text = "Cancel" };

        public static PlugInBase Create(Type type)
        {
            PlugInPlacementAttribute placement = type.GetCustomAttribute<PlugInPlacementAttribute>();
            return (PlugInBase)Activator.CreateInstance(type, placement.DisplayMode, placement.CommandBarMode);
        }

        public HostWindow(PlugInBase plugIn)
        {
            PlugIn = plugIn;
            Text = plugIn.GetType().FullName;
            ClientSize = new Size(640, 480);
            FlowLayoutPanel softkeys = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            foreach (CommandItem item in plugIn.thisPlugIn.Commands.OrderBy(c => c.Id))
            {
                Button softkey = new Button { Text = item.Id.ToString() };
                softkey.Click += (sender, e) => item.Command(new object[0]);
                softkeys.Controls.Add(softkey);
            }
            ok.Click += (sender, e) => plugIn.OnAccept();
            cancel.Click += (sender, e) => plugIn.OnCancel();
            softkeys.Controls.AddRange(new Control[] { ok, cancel });
            plugIn.Dock = DockStyle.Fill;
            Controls.AddRange(new Control[] { plugIn, softkeys });
            plugIn.CommandBarModeChanged += (sender, e) => ShowCommandBar();
            plugIn.CloseRequested += (sender, e) => Close();
            ShowCommandBar();
            plugIn.OnConnection();
        }

        private void ShowCommandBar()
        {
            ok.Visible = cancel.Visible = (PlugIn.CommandBarMode & CmdBarMode.ShowOnlyDefaultCtrl) == 0;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            PlugIn.OnDisconnection();
            base.OnFormClosed(e);
        }

        [STAThread]
        private static void Main(string[] args)
        {
            Type type = Assembly.LoadFrom(args[0]).GetTypes().First(t => t.IsDefined(typeof(PlugInPlacementAttribute), false));
            HostWindow window = new HostWindow(Create(type));
            window.Shown += (sender, e) => window.PlugIn.Show(args.Skip(1).ToArray<object>());
            Application.Run(window);
        }
    }
}
