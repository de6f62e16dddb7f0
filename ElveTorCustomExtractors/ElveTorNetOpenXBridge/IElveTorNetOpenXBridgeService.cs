namespace ElveTorNetOpenXBridge
{
    /// <summary>
    /// The bridge's remoting service: the add-in reaches the ERP client library through it.
    /// </summary>
    public interface IElveTorNetOpenXBridgeService
    {
        /// <summary>
        /// Logs in to the company. pDbType 0 is MSSQL, 1 is Oracle. A failed login leaves Bagli() false.
        /// </summary>
        void NetsiseBaglan(int pDbType, string pDbName, string pNetsisUser, string pNetsisPassword, int pBranchCode);
        bool Bagli();
        /// <summary>
        /// Opens the stock lookup; returns the chosen stock code, or "" when cancelled.
        /// </summary>
        string StokRehberi();
        /// <summary>
        /// Opens the configuration-code lookup for the stock; returns the chosen code, or "" when cancelled.
        /// </summary>
        string YapKodRehberi(string pStokKodu);
        /// <summary>
        /// Runs the query; returns the rows as a JSON array of objects keyed by upper-case column names.
        /// </summary>
        string SorguCalistir(string pSql);
        /// <summary>
        /// Replaces the product's recipe. pBilesenlerJson is a JSON array of objects with
        /// HAM_KODU, HAM_YAPKOD, MIKTAR, OLCU_BR (1..3) and ACIKLAMA.
        /// </summary>
        void ReceteKaydet(string pMamulKodu, string pMamulYapKod, string pBilesenlerJson);
    }
}
