using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using ElveTor.Models;
using ElveTor.Utils;
using ElveTorNetOpenXBridge;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SolidWorks.Interop.sldworks;

namespace ElveTor.CustomExtractors.NetsisBOMNetOpenX
{
    /// <summary>
    /// The bridge variant of the extractor: the ERP is reached through the bridge process
    /// (ElveTorNetOpenXBridge.exe) over remoting IPC. The settings screen starts the bridge and
    /// connects; this control runs the queries and saves the recipes through it, and stops the
    /// bridge process when it is disposed.
    /// </summary>
    public class NetsisBOMExtractorUINetOpenX : LBOMBaseExtractorUI
    {
        public NetsisBOMExtractorUINetOpenX(SldWorks pApp) : base(pApp)
        {
            try
            {
                LBOMLogHelper.WriteLog("NetOpenX aktarım ekranı oluşturuluyor", false);
                IpcIstemciKanaliKaydet();
                SetExtractorSettingUI(new NetsisBOMSettingUINetOpenX(this));
            }
            catch (Exception lEx)
            {
                LBOMLogHelper.WriteLog("NetOpenX aktarım ekranının oluşturulması sırasında hata:", lEx.Message, false);
                throw new Exception("NetOpenX aktarım ekranının oluşturulması sırasında hata:" + Environment.NewLine + lEx.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog("NetOpenX aktarım ekranı oluşturuldu", false);
            }
        }

        /// <summary>
        /// The bridge process; null until the settings screen starts it.
        /// </summary>
        public Process BridgeProcess { get; set; }

        /// <summary>
        /// The remoting proxy of the bridge's service.
        /// </summary>
        public IElveTorNetOpenXBridgeService Bridge { get; set; }

        /// <summary>
        /// Reads what depends on the connection, once the bridge is connected.
        /// </summary>
        public void RefreshNetOpenXBridge()
        {
            try
            {
                LBOMLogHelper.WriteLog("NetOpenX bağlantı bilgileri okunuyor", false);
                EsnekYapVarOku();
            }
            catch (Exception lEx)
            {
                LBOMLogHelper.WriteLog("NetOpenX bağlantı bilgilerinin okunması sırasında hata:", lEx.Message, false);
                throw new Exception("NetOpenX bağlantı bilgilerinin okunması sırasında hata:" + Environment.NewLine + lEx.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog("NetOpenX bağlantı bilgileri okundu", false);
            }
        }

        /// <summary>
        /// Runs the query through the bridge; the rows are keyed by upper-case column names.
        /// </summary>
        protected override JArray SorguCalistir(string pSql)
        {
            return JArray.Parse(Bridge.SorguCalistir(pSql));
        }

        /// <summary>
        /// Saves the product's recipe through the bridge; the unit index OlcuBrNet 0..2 is sent as 1..3.
        /// </summary>
        protected override void ReceteKaydet(LBONSemiComponent pMamul, List<LBONSemiComponent> pBilesenler)
        {
            try
            {
                LBOMLogHelper.WriteLog(pMamul.StokKodu + " mamulünün reçetesi kaydediliyor", false);
                JArray lSatirlar = new JArray();
                foreach (LBONSemiComponent lBilesen in pBilesenler)
                {
                    JObject lSatir = new JObject();
                    lSatir["HAM_KODU"] = lBilesen.StokKodu;
                    lSatir["HAM_YAPKOD"] = lBilesen.YapKod;
                    lSatir["MIKTAR"] = lBilesen.Miktar;
                    lSatir["OLCU_BR"] = lBilesen.OlcuBrNet + 1;
                    lSatir["ACIKLAMA"] = lBilesen.BilesenAciklamasi;
                    lSatirlar.Add(lSatir);
                }
                Bridge.ReceteKaydet(pMamul.StokKodu, pMamul.YapKod, lSatirlar.ToString(Formatting.None));
            }
            catch (Exception lEx)
            {
                LBOMLogHelper.WriteLog(pMamul.StokKodu + " mamulünün reçetesinin kaydedilmesi sırasında hata:", lEx.Message, false);
                throw new Exception(pMamul.StokKodu + " mamulünün reçetesinin kaydedilmesi sırasında hata:" + Environment.NewLine + lEx.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog(pMamul.StokKodu + " mamulünün reçetesi kaydedildi", false);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                KopruyuDurdur();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Ends the bridge process, killing it if it still runs.
        /// </summary>
        private void KopruyuDurdur()
        {
            try
            {
                LBOMLogHelper.WriteLog("NetOpenX köprüsü durduruluyor", false);
                if (BridgeProcess != null)
                {
                    if (!BridgeProcess.HasExited)
                    {
                        BridgeProcess.Kill();
                        BridgeProcess.WaitForExit(5000);
                    }
                    BridgeProcess.Dispose();
                }
            }
            catch (Exception lEx)
            {
                LBOMLogHelper.WriteLog("NetOpenX köprüsünün durdurulması sırasında hata:", lEx.Message, false);
            }
            finally
            {
                BridgeProcess = null;
                Bridge = null;
                LBOMLogHelper.WriteLog("NetOpenX köprüsü durduruldu", false);
            }
        }

        /// <summary>
        /// The proxy the settings screen builds for ipc:// needs a client channel in this process;
        /// it is registered once.
        /// </summary>
        private static void IpcIstemciKanaliKaydet()
        {
            if (!ChannelServices.RegisteredChannels.Any(x => x is IpcClientChannel))
                ChannelServices.RegisterChannel(new IpcClientChannel(), false);
        }
    }
}
