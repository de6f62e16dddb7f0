using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using ElveTor.Utils;
using ElveTor.Models;
using NetOpenX.Rest.Client;
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Model.Enums;
using SolidWorks.Interop.sldworks;

namespace ElveTor.CustomExtractors.NetsisBOM
{
    /// <summary>
    /// The REST variant: holds its settings screen and the main screen, and reaches the ERP through
    /// the REST client handed over by a successful validation.
    /// </summary>
    public class NetsisBOMExtractorUI : LBOMBaseExtractorUI
    {
        private oAuth2 fRestClient;
        private string fDBSchema = "dbo.";

        public NetsisBOMExtractorUI(SldWorks pSolidWorksApplication)
            : base(pSolidWorksApplication)
        {
            SetExtractorSettingUI(new NetsisBOMSettingUI(this));
        }

        /// <summary>
        /// Prefix of the ERP's SQL functions: "dbo." on MSSQL, the database user and a dot on
        /// Oracle.
        /// </summary>
        public string DBSchema
        {
            get { return fDBSchema; }
        }

        /// <summary>
        /// Keeps the logged-in client and reads the values that depend on the connection.
        /// </summary>
        public void RefreshRest(oAuth2 pRestClient)
        {
            try
            {
                LBOMLogHelper.WriteLog("Rest bağlantı bilgileri güncelleniyor", false);

                fRestClient = pRestClient;

                if (pRestClient.Session.DbType == JTVTTipi.vtOracle)
                    fDBSchema = pRestClient.Session.DbUser + ".";
                else
                    fDBSchema = "dbo.";

                EsnekYapVarOku();
            }
            catch (Exception E)
            {
                LBOMLogHelper.WriteLog("Rest bağlantı bilgilerinin güncellenmesi sırasında hata:", E.Message, false);
                throw (new Exception("Rest bağlantı bilgilerinin güncellenmesi sırasında hata:" + Environment.NewLine + E.Message));
            }
            finally
            {
                LBOMLogHelper.WriteLog("Rest bağlantı bilgileri güncellendi", false);
            }
        }

        protected override JArray SorguCalistir(string pSql)
        {
            return fRestClient.Query(pSql);
        }

        /// <summary>
        /// Saves the product's recipe through the REST recipe call. Quantities are in the ERP unit
        /// the component has chosen (OlcuBrNet 0..2 is unit 1..3).
        /// </summary>
        protected override void ReceteKaydet(LBONSemiComponent pMamul, List<LBONSemiComponent> pBilesenler)
        {
            try
            {
                LBOMLogHelper.WriteLog(pMamul.StokKodu + " stok kodunun reçetesi kaydediliyor", false);

                JRecete lRecete = new JRecete();
                lRecete.MamulKodu = pMamul.StokKodu;
                lRecete.MamulYapKod = pMamul.YapKod;

                foreach (LBONSemiComponent lBilesen in pBilesenler)
                {
                    JReceteKalem lKalem = new JReceteKalem();
                    lKalem.HamKodu = lBilesen.StokKodu;
                    lKalem.HamYapKod = lBilesen.YapKod;
                    lKalem.Miktar = lBilesen.Miktar;
                    lKalem.OlcuBr = lBilesen.OlcuBrNet + 1;
                    lKalem.Aciklama = lBilesen.BilesenAciklamasi;
                    lRecete.Kalemler.Add(lKalem);
                }

                fRestClient.SaveRecipe(lRecete);
            }
            catch (Exception E)
            {
                LBOMLogHelper.WriteLog(pMamul.StokKodu + " stok kodunun reçetesi kaydedilmesi sırasında hata:", E.Message, false);
                throw (new Exception(pMamul.StokKodu + " stok kodunun reçetesi kaydedilmesi sırasında hata:" + Environment.NewLine + E.Message));
            }
            finally
            {
                LBOMLogHelper.WriteLog(pMamul.StokKodu + " stok kodunun reçetesi kaydedildi", false);
            }
        }
    }
}
