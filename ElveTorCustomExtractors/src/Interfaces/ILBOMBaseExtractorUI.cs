using System.Windows.Forms;
using ElveTor.Models;

namespace ElveTor.Interfaces
{
    /// <summary>
    /// The host of the screens of one ERP variant: it switches between the settings screen and the
    /// main screen, shows progress and saves the tree to the ERP.
    /// </summary>
    public interface ILBOMBaseExtractorUI
    {
        void ChangeExtractorUI(TExtractorActiveUIType pType, TLoadUISource pSource);
        void StartProgress();
        void StopProgress();
        void ExtractToERP(TreeView pTreeView);
        SolidWorks.Interop.sldworks.SldWorks SolidWorksApplication { get; }
        ElveTor.CustomExtractors.BaseBOMSettingUI ExtractorSettingUI { get; }
    }
}
