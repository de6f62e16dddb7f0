// Stand-in for the ERP client library's recipe line: one component of a product's recipe.
namespace NetOpenX
{
    public class ReceteSatiri
    {
        public string HamKodu { get; set; }
        public string HamYapKod { get; set; }
        public double Miktar { get; set; }
        /// <summary>1, 2 or 3: the stock's first, second or third unit.</summary>
        public int OlcuBr { get; set; }
        public string Aciklama { get; set; }
    }
}
