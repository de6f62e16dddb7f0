namespace ElveTor.Models
{
    /// <summary>
    /// One bill-of-materials line as the tree text shows it: stock code, name and configuration
    /// code.
    /// </summary>
    public class LBOMComponent
    {
        public string StokKodu { get; set; } = "";
        public string StokAdi { get; set; } = "";
        public string YapKod { get; set; } = "";
    }
}
