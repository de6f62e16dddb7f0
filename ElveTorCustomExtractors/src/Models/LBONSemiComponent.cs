using System.Collections.Generic;
using ElveTor.Interfaces;

namespace ElveTor.Models
{
    /// <summary>
    /// A component of the tree with its children, quantities and units. "M" marks a semi-product
    /// whose sent children form its recipe, "H" a leaf or raw material.
    /// </summary>
    public class LBONSemiComponent : LBOMComponent
    {
        public LBONSemiComponent(List<ILBOMSettingOption> pMainOptions, string pNameStokKodu, string pNameStokAdi, string pNameYapKod,
            string pNameSldWOlcBr, string pNameERPOlcBr, string pNameBilAciklama)
        {
            SettingOptions = new LBOMComponentSettingOptions(this, pMainOptions, pNameStokKodu, pNameStokAdi, pNameYapKod, pNameSldWOlcBr, pNameERPOlcBr, pNameBilAciklama);
        }

        public List<LBOMComponent> BilesenListesi { get; } = new List<LBOMComponent>();
        public bool ParentNode { get; set; }
        public string Tip { get; set; } = "H";
        public bool NetsiseGonder { get; set; } = true;
        /// <summary>Quantity to send, in the chosen ERP unit.</summary>
        public double Miktar { get; set; }
        /// <summary>Quantity in the chosen CAD-side unit.</summary>
        public double MiktarSw { get; set; }
        public double Adet { get; set; }
        /// <summary>CAD-side unit index 0-8.</summary>
        public int OlcuBrSw { get; set; }
        /// <summary>ERP unit index 0-2 (OLCU_BR1..3).</summary>
        public int OlcuBrNet { get; set; }
        public LBOMUnitOfMeas OlcuBr { get; set; }
        public double BirimAgirlik { get; set; }
        public double BirimHacim { get; set; }
        public double BirimYuzeyAlani { get; set; }
        public string BilesenAciklamasi { get; set; } = "";
        /// <summary>
        /// The component's value for each main screen option, by option name.
        /// </summary>
        public LBOMComponentSettingOptions SettingOptions { get; }
    }

    /// <summary>
    /// Maps main screen option names to a component's values. The six field names given to the
    /// component map to its live properties; any other main option reads as its own value, or ""
    /// for a name that is not a main option.
    /// </summary>
    public class LBOMComponentSettingOptions
    {
        private readonly LBONSemiComponent fBilesen;
        private readonly Dictionary<string, string> fDigerDegerler = new Dictionary<string, string>();
        private readonly string fNameStokKodu, fNameStokAdi, fNameYapKod, fNameSldWOlcBr, fNameERPOlcBr, fNameBilAciklama;

        public LBOMComponentSettingOptions(LBONSemiComponent pBilesen, List<ILBOMSettingOption> pMainOptions, string pNameStokKodu, string pNameStokAdi,
            string pNameYapKod, string pNameSldWOlcBr, string pNameERPOlcBr, string pNameBilAciklama)
        {
            fBilesen = pBilesen;
            fNameStokKodu = pNameStokKodu;
            fNameStokAdi = pNameStokAdi;
            fNameYapKod = pNameYapKod;
            fNameSldWOlcBr = pNameSldWOlcBr;
            fNameERPOlcBr = pNameERPOlcBr;
            fNameBilAciklama = pNameBilAciklama;
            foreach (ILBOMSettingOption lSo in pMainOptions)
                fDigerDegerler[lSo.Name] = lSo.Value;
        }

        public string this[string pOptionName]
        {
            get
            {
                if (pOptionName == fNameStokKodu) return fBilesen.StokKodu;
                if (pOptionName == fNameStokAdi) return fBilesen.StokAdi;
                if (pOptionName == fNameYapKod) return fBilesen.YapKod;
                if (pOptionName == fNameSldWOlcBr) return fBilesen.OlcuBrSw.ToString();
                if (pOptionName == fNameERPOlcBr) return fBilesen.OlcuBrNet.ToString();
                if (pOptionName == fNameBilAciklama) return fBilesen.BilesenAciklamasi;
                string lDeger;
                return fDigerDegerler.TryGetValue(pOptionName, out lDeger) ? lDeger : "";
            }
        }
    }
}
