/*
 * Plain data carriers for a bank, one of its branches (linked to the bank through BankCode), and a
 * foreign language level.
 */
namespace Netsis.HR.DTO.Common
{
    public class BankDTO
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public class BankBranchDTO
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string BankCode { get; set; }
    }

    public class ForeignLanguageLevelDTO
    {
        public string Name { get; set; }
    }
}
