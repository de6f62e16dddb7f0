using System.Collections.Generic;

namespace NetOpenX.Rest.Client.Model
{
    /// <summary>
    /// A recipe: the product (code and configuration code) and its components. Saving it
    /// replaces the product's earlier recipe.
    /// </summary>
    public class JRecete
    {
        public string MamulKodu { get; set; }
        public string MamulYapKod { get; set; }
        public List<JReceteKalem> Kalemler { get; set; } = new List<JReceteKalem>();
    }

    /// <summary>
    /// One component line (lines are numbered in list order); OlcuBr is the ERP unit 1, 2 or 3 the quantity is given in.
    /// </summary>
    public class JReceteKalem
    {
        public string HamKodu { get; set; }
        public string HamYapKod { get; set; }
        public double Miktar { get; set; }
        public int OlcuBr { get; set; }
        public string Aciklama { get; set; }
    }
}
