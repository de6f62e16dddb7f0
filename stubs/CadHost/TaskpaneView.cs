// Stand-in for the CAD host's interop (SolidWorks.Interop.sldworks): a task pane, shown here as
// a window of its own that holds the add-in's control.
using System.Drawing;
using System.Windows.Forms;

namespace SolidWorks.Interop.sldworks
{
    public class TaskpaneView
    {
        private readonly string fTitle;

        internal TaskpaneView(string pTitle)
        {
            fTitle = pTitle;
        }

        /// <summary>The window showing the pane, once a control has been added.</summary>
        public Form Window { get; private set; }

        /// <summary>Docks the control in a new window of the pane's title and shows it.</summary>
        public bool AddControl(Control pControl)
        {
            Window = new Form();
            Window.Text = fTitle;
            Window.ClientSize = new Size(400, 640);
            pControl.Dock = DockStyle.Fill;
            Window.Controls.Add(pControl);
            Window.Show();
            return true;
        }

        /// <summary>Closes the pane's window; the control is left to its owner.</summary>
        public bool DeleteView()
        {
            if (Window == null)
                return false;
            // A window the user closed is disposed already.
            if (!Window.IsDisposed)
            {
                Window.Controls.Clear();
                Window.Close();
                Window.Dispose();
            }
            Window = null;
            return true;
        }
    }
}
