// Stand-in for the CAD host's interop (SolidWorks.Interop.sldworks): the application with its
// active document, opening model files, loading an add-in and creating task panes.
using System.IO;
using SolidWorks.Interop.swpublished;

namespace SolidWorks.Interop.sldworks
{
    public class SldWorks
    {
        private ISwAddin fAddin;
        private int fCookie;

        /// <summary>The document opened last, or null.</summary>
        public object ActiveDoc { get; private set; }

        /// <summary>The task pane created last, or null.</summary>
        public TaskpaneView ActiveTaskpaneView { get; private set; }

        /// <summary>
        /// Opens a JSON model file and makes it the active document. A model whose path ends in
        /// .SLDASM opens as an assembly.
        /// </summary>
        public ModelDoc2 OpenDoc(string pModelFile)
        {
            ModelDoc2 lModel = ModelDoc2.Load(Path.GetFullPath(pModelFile));
            ActiveDoc = lModel;
            return lModel;
        }

        /// <summary>Loads the add-in: it gets this application and a new cookie.</summary>
        public bool LoadAddIn(ISwAddin pAddin)
        {
            fAddin = pAddin;
            fCookie++;
            return pAddin.ConnectToSW(this, fCookie);
        }

        public bool UnloadAddIn()
        {
            if (fAddin == null)
                return false;
            bool lResult = fAddin.DisconnectFromSW();
            fAddin = null;
            return lResult;
        }

        public TaskpaneView CreateTaskpaneView(string pTitle)
        {
            ActiveTaskpaneView = new TaskpaneView(pTitle);
            return ActiveTaskpaneView;
        }
    }
}
