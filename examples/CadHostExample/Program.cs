using System;
using System.Windows.Forms;
using ElveTor.CustomExtractors;
using SolidWorks.Interop.sldworks;

namespace CadHostExample
{
    /// <summary>
    /// Plays the CAD host: opens the model file given on the command line in the host stand-in,
    /// loads the add-in, shows its task pane until the window is closed, then unloads the add-in.
    /// Errors the add-in's handlers rethrow are shown in a message box, as a host would.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Kullanım: CadHostExample.exe <model.json>");
                return 1;
            }

            Application.EnableVisualStyles();
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (s, e) => MessageBox.Show(e.Exception.Message, "ElveTor BOM", MessageBoxButtons.OK, MessageBoxIcon.Error);

            SldWorks lApp = new SldWorks();
            lApp.OpenDoc(args[0]);
            lApp.LoadAddIn(new ElveTorBOMAddin());
            Application.Run(lApp.ActiveTaskpaneView.Window);
            lApp.UnloadAddIn();
            return 0;
        }
    }
}
