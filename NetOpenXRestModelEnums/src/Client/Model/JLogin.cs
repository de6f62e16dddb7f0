using NetOpenX.Rest.Model.Enums;

namespace NetOpenX.Rest.Client.Model
{
    /// <summary>
    /// The login sent to the token call: the ERP user and the company database to work in.
    /// </summary>
    public class JLogin
    {
        public int BranchCode { get; set; }
        public string NetsisUser { get; set; }
        public string NetsisPassword { get; set; }
        public JTVTTipi DbType { get; set; }
        public string DbName { get; set; }
        public string DbUser { get; set; }
        public string DbPassword { get; set; }
    }
}
