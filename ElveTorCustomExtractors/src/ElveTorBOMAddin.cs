using System;
using ElveTor.Utils;
using ElveTor.CustomExtractors.NetsisBOM;
using ElveTor.CustomExtractors.NetsisBOMNetOpenX;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swpublished;

namespace ElveTor.CustomExtractors
{
    /// <summary>
    /// The class the CAD host loads. On connect it puts the extractor in a task pane: the bridge
    /// variant when the environment variable ELVETOR_ERP_BAGLANTI is "NetOpenX", else the REST
    /// variant. On disconnect it closes the pane and disposes the extractor, which ends a bridge.
    /// Errors of the screens' handlers are rethrown to the host, which shows them.
    /// </summary>
    public class ElveTorBOMAddin : ISwAddin
    {
        private SldWorks fSolidWorksApplication;
        private TaskpaneView fTaskpaneView;
        private LBOMBaseExtractorUI fExtractorUI;

        public bool ConnectToSW(object ThisSW, int Cookie)
        {
            try
            {
                LBOMLogHelper.WriteLog("Eklenti yükleniyor");

                fSolidWorksApplication = (SldWorks)ThisSW;
                fTaskpaneView = fSolidWorksApplication.CreateTaskpaneView("ElveTor BOM");

                if (Environment.GetEnvironmentVariable("ELVETOR_ERP_BAGLANTI") == "NetOpenX")
                    fExtractorUI = new NetsisBOMExtractorUINetOpenX(fSolidWorksApplication);
                else
                    fExtractorUI = new NetsisBOMExtractorUI(fSolidWorksApplication);

                return fTaskpaneView.AddControl(fExtractorUI);
            }
            catch (Exception ex)
            {
                LBOMLogHelper.WriteLog("Eklenti yüklenmesi sırasında hata:", ex.Message);
                throw new Exception("Eklenti yüklenmesi sırasında hata:" + Environment.NewLine + ex.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog("Eklenti yüklendi");
            }
        }

        public bool DisconnectFromSW()
        {
            try
            {
                LBOMLogHelper.WriteLog("Eklenti kapatılıyor");

                if (fTaskpaneView != null)
                    fTaskpaneView.DeleteView();

                // Dispose takes the shared main screen out before the child controls go.
                if (fExtractorUI != null)
                    fExtractorUI.Dispose();

                fExtractorUI = null;
                fTaskpaneView = null;
                return true;
            }
            catch (Exception ex)
            {
                LBOMLogHelper.WriteLog("Eklenti kapatılması sırasında hata:", ex.Message);
                throw new Exception("Eklenti kapatılması sırasında hata:" + Environment.NewLine + ex.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog("Eklenti kapatıldı");
            }
        }
    }
}
