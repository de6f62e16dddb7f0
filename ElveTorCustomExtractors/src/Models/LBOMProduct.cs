using System.Collections.Generic;
using ElveTor.Interfaces;

namespace ElveTor.Models
{
    /// <summary>
    /// The top item built by the traversal; its BilesenListesi holds the model's components.
    /// </summary>
    public class LBOMProduct : LBONSemiComponent
    {
        public LBOMProduct(List<ILBOMSettingOption> pMainOptions, string pNameStokKodu, string pNameStokAdi, string pNameYapKod,
            string pNameSldWOlcBr, string pNameERPOlcBr, string pNameBilAciklama)
            : base(pMainOptions, pNameStokKodu, pNameStokAdi, pNameYapKod, pNameSldWOlcBr, pNameERPOlcBr, pNameBilAciklama)
        {
        }

        public int ReceteID { get; set; }
    }
}
