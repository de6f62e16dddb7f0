using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElveTor.Interfaces;
using ElveTor.Models;
using SolidWorks.Interop.sldworks;

namespace ElveTor.Utils
{
    /// <summary>
    /// Reads the CAD model for the main screen: the component tree, custom properties, mass
    /// properties and material. The three parameters are copied here from the settings screen.
    /// </summary>
    public static class LBOMMainUIUtils
    {
        /// <summary>Each part's material becomes its child, so the part turns into a semi-product.</summary>
        public static bool HammaddeYarimamDonus { get; set; }

        /// <summary>Tree text: 0 code, 1 name, 2 both.</summary>
        public static int AgactaGosterilecekBilgi { get; set; }

        /// <summary>Hidden components are read only while this is on.</summary>
        public static bool GizliBilesenleriGetir { get; set; }

        /// <summary>
        /// Walks the feature tree from its root and returns the product whose BilesenListesi holds
        /// the components. Each property name is the option name; the CAD property it reads is the
        /// one the user matched to that option. Equal components under one parent (same code and
        /// configuration code) become one entry whose Adet counts them.
        /// </summary>
        public static LBOMProduct traverse_node(TreeControlItem pKokDugum, List<ILBOMSettingOption> pMainOptions, List<ILBOMSettingOption> pCustomPropMatch,
            string pNameStokKodu, string pNameStokAdi, string pNameYapKod, string pNameSldWOlcBr, string pNameERPOlcBr, string pNameBilAciklama, string pNameMalzemeKodu)
        {
            try
            {
                LBOMLogHelper.WriteLog("Çizim ağacı okunuyor");

                LBOMProduct lUrun = new LBOMProduct(pMainOptions, pNameStokKodu, pNameStokAdi, pNameYapKod, pNameSldWOlcBr, pNameERPOlcBr, pNameBilAciklama);
                lUrun.StokKodu = pKokDugum.Text;
                lUrun.StokAdi = pKokDugum.Text;
                AltBilesenleriEkle(pKokDugum, lUrun, lUrun, 1, pMainOptions, pCustomPropMatch, pNameStokKodu, pNameStokAdi, pNameYapKod, pNameSldWOlcBr, pNameERPOlcBr, pNameBilAciklama, pNameMalzemeKodu);
                return lUrun;
            }
            catch (Exception ex)
            {
                LBOMLogHelper.WriteLog("Çizim ağacı okunması sırasında hata:", ex.Message);
                throw new Exception("Çizim ağacı okunması sırasında hata:" + Environment.NewLine + ex.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog("Çizim ağacı okundu");
            }
        }

        private static void AltBilesenleriEkle(TreeControlItem pDugum, LBONSemiComponent pUstBilesen, LBOMProduct pUrun, int pSeviye, List<ILBOMSettingOption> pMainOptions, List<ILBOMSettingOption> pCustomPropMatch,
            string pNameStokKodu, string pNameStokAdi, string pNameYapKod, string pNameSldWOlcBr, string pNameERPOlcBr, string pNameBilAciklama, string pNameMalzemeKodu)
        {
            foreach (TreeControlItem lDugum in pDugum.Children)
            {
                if (lDugum.Hidden && !GizliBilesenleriGetir)
                    continue;

                ModelDoc2 lModel = lDugum.Model;
                string lKonfig = lDugum.ConfigurationName;
                string lStokKodu = getCustomPropertiesValue(lModel, lKonfig, LBOMUtils.GetOptionValue(pCustomPropMatch, pNameStokKodu));
                // Like the top item: without a code property a named configuration gives the
                // code, a Default/Varsayılan one the model name.
                if (lStokKodu == "")
                    lStokKodu = (lKonfig != null && lKonfig.ToUpper() != "DEFAULT" && lKonfig.ToUpper() != "VARSAYILAN") ? lKonfig : getModelName(lModel);
                string lStokAdi = getCustomPropertiesValue(lModel, lKonfig, LBOMUtils.GetOptionValue(pCustomPropMatch, pNameStokAdi));
                if (lStokAdi == "")
                    lStokAdi = lStokKodu;
                string lYapKod = getCustomPropertiesValue(lModel, lKonfig, LBOMUtils.GetOptionValue(pCustomPropMatch, pNameYapKod));

                LBONSemiComponent lBilesen = pUstBilesen.BilesenListesi.Cast<LBONSemiComponent>().FirstOrDefault(x => x.StokKodu == lStokKodu && x.YapKod == lYapKod);
                if (lBilesen != null)
                {
                    lBilesen.Adet = lBilesen.Adet + 1;
                    lBilesen.Miktar = lBilesen.Adet;
                    lBilesen.MiktarSw = lBilesen.Adet;
                    continue;
                }

                lBilesen = createAraBilesen(lStokKodu, lStokAdi, 1, pUstBilesen, pSeviye, pUrun.ReceteID, pUstBilesen.BilesenListesi.Count + 1, 0, 0,
                    GetComponentMass(lModel, TMassType.mtMass), GetComponentMass(lModel, TMassType.mtVolume), GetComponentMass(lModel, TMassType.mtSurfaceArea), 1, lYapKod,
                    getCustomPropertiesValue(lModel, lKonfig, LBOMUtils.GetOptionValue(pCustomPropMatch, pNameBilAciklama)),
                    pMainOptions, pNameStokKodu, pNameStokAdi, pNameYapKod, pNameSldWOlcBr, pNameERPOlcBr, pNameBilAciklama);
                pUstBilesen.BilesenListesi.Add(lBilesen);

                if (lDugum.Children.Count > 0)
                {
                    AltBilesenleriEkle(lDugum, lBilesen, pUrun, pSeviye + 1, pMainOptions, pCustomPropMatch, pNameStokKodu, pNameStokAdi, pNameYapKod, pNameSldWOlcBr, pNameERPOlcBr, pNameBilAciklama, pNameMalzemeKodu);
                }
                else if (HammaddeYarimamDonus)
                {
                    // The material-code property wins and the material name is the fallback; a
                    // part with neither stays a leaf.
                    string lMalzeme = getCustomPropertiesValue(lModel, lKonfig, LBOMUtils.GetOptionValue(pCustomPropMatch, pNameMalzemeKodu));
                    if (lMalzeme == "")
                        lMalzeme = getMaterialName(lModel, lKonfig);
                    if (lMalzeme != "")
                        lBilesen.BilesenListesi.Add(createAraBilesen(lMalzeme, lMalzeme, 1, lBilesen, pSeviye + 1, pUrun.ReceteID, 1, 0, 0, lBilesen.BirimAgirlik, lBilesen.BirimHacim, lBilesen.BirimYuzeyAlani, 1, "", "",
                            pMainOptions, pNameStokKodu, pNameStokAdi, pNameYapKod, pNameSldWOlcBr, pNameERPOlcBr, pNameBilAciklama));
                }
            }
        }

        /// <summary>The custom property's value in the configuration, or "" when it is missing.</summary>
        public static string getCustomPropertiesValue(ModelDoc2 pModel, string pKonfigAdi, string pOzellikAdi)
        {
            try
            {
                if (string.IsNullOrEmpty(pOzellikAdi))
                    return "";
                return pModel.GetCustomProperty(pKonfigAdi, pOzellikAdi) ?? "";
            }
            catch (Exception ex)
            {
                LBOMLogHelper.WriteLog(pOzellikAdi + " özel özelliği okunması sırasında hata:", ex.Message);
                throw new Exception(pOzellikAdi + " özel özelliği okunması sırasında hata:" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>Mass in kg, volume in m³ or surface area in m² of one piece.</summary>
        public static double GetComponentMass(ModelDoc2 pModel, TMassType pMassType)
        {
            try
            {
                switch (pMassType)
                {
                    case TMassType.mtVolume:
                        return pModel.Volume;
                    case TMassType.mtSurfaceArea:
                        return pModel.SurfaceArea;
                    default:
                        return pModel.Mass;
                }
            }
            catch (Exception ex)
            {
                LBOMLogHelper.WriteLog("Kütle özellikleri okunması sırasında hata:", ex.Message);
                throw new Exception("Kütle özellikleri okunması sırasında hata:" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>The material name for the configuration, or "".</summary>
        public static string getMaterialName(ModelDoc2 pModel, string pKonfigAdi)
        {
            try
            {
                return pModel.GetMaterialName(pKonfigAdi) ?? "";
            }
            catch (Exception ex)
            {
                LBOMLogHelper.WriteLog("Malzeme adı okunması sırasında hata:", ex.Message);
                throw new Exception("Malzeme adı okunması sırasında hata:" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>The model's file name without folder and extension.</summary>
        public static string getModelName(ModelDoc2 pModel)
        {
            return Path.GetFileNameWithoutExtension(pModel.GetPathName());
        }

        /// <summary>
        /// Builds one component, not yet added to its parent. Both quantities start at pMiktar;
        /// the parent, level, recipe id and sequence only go to the log.
        /// </summary>
        public static LBONSemiComponent createAraBilesen(string pStokKodu, string pStokAdi, double pMiktar, LBONSemiComponent pUstBilesen, int pSeviye, int pReceteID, int pSiraNo,
            int pOlcuBrSw, int pOlcuBrNet, double pBirimAgirlik, double pBirimHacim, double pBirimYuzeyAlani, double pAdet, string pYapKod, string pBilesenAciklamasi,
            List<ILBOMSettingOption> pMainOptions, string pNameStokKodu, string pNameStokAdi, string pNameYapKod, string pNameSldWOlcBr, string pNameERPOlcBr, string pNameBilAciklama)
        {
            try
            {
                LBOMLogHelper.WriteLog(pStokKodu + " bileşeni oluşturuluyor (üst: " + pUstBilesen.StokKodu + ", seviye " + pSeviye + ", reçete " + pReceteID + ", sıra " + pSiraNo + ")");

                LBONSemiComponent lBilesen = new LBONSemiComponent(pMainOptions, pNameStokKodu, pNameStokAdi, pNameYapKod, pNameSldWOlcBr, pNameERPOlcBr, pNameBilAciklama);
                lBilesen.StokKodu = pStokKodu;
                lBilesen.StokAdi = pStokAdi;
                lBilesen.YapKod = pYapKod;
                lBilesen.Miktar = pMiktar;
                lBilesen.MiktarSw = pMiktar;
                lBilesen.Adet = pAdet;
                lBilesen.OlcuBrSw = pOlcuBrSw;
                lBilesen.OlcuBrNet = pOlcuBrNet;
                lBilesen.BirimAgirlik = pBirimAgirlik;
                lBilesen.BirimHacim = pBirimHacim;
                lBilesen.BirimYuzeyAlani = pBirimYuzeyAlani;
                lBilesen.BilesenAciklamasi = pBilesenAciklamasi;
                lBilesen.NetsiseGonder = true;
                return lBilesen;
            }
            catch (Exception ex)
            {
                LBOMLogHelper.WriteLog(pStokKodu + " bileşeni oluşturulması sırasında hata:", ex.Message);
                throw new Exception(pStokKodu + " bileşeni oluşturulması sırasında hata:" + Environment.NewLine + ex.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog(pStokKodu + " bileşeni oluşturuldu");
            }
        }
    }
}
