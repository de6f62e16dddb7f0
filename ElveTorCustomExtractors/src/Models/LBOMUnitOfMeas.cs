namespace ElveTor.Models
{
    /// <summary>
    /// One STSABIT row: the stock's three ERP units and the ratios of units 2 and 3 to unit 1.
    /// </summary>
    public class LBOMUnitOfMeas
    {
        public string Stok_Kodu { get; set; } = "";
        public string OlcuBr1 { get; set; } = "";
        public string OlcuBr2 { get; set; } = "";
        public string OlcuBr3 { get; set; } = "";
        public double pay_1 { get; set; } = 1;
        public double payda_1 { get; set; } = 1;
        public double pay2 { get; set; } = 1;
        public double payda2 { get; set; } = 1;
    }
}
