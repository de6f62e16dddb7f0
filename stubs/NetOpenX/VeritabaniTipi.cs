// Stand-in for the ERP client library's database type: the kind of server the company database runs on.
namespace NetOpenX
{
    public enum VeritabaniTipi
    {
        MSSQL,
        Oracle
    }
}
