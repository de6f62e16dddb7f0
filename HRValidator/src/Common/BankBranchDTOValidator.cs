/*
 * Declares the length and presence rules for a bank branch, taking one of two sets of limits from
 * a flag in ValidatorSettings.
 */
using FluentValidation;
using HR.Validator.Common;
using Netsis.HR.DTO.Common;
namespace HR.Validator.Common
{
    public class BankBranchDTOValidator : AbstractValidator<BankBranchDTO>
    {
        public BankBranchDTOValidator()
        {
            // The flag is read when the validator is built, so an existing instance keeps its
            // limits even if the setting changes later.
            if (ValidatorSettings.HasLogoIntegration)
            {
                RuleFor(x => x.Code).Length(0, 33);
                RuleFor(i => i.Name).Length(0, 81);

                // NotEmpty rejects a null or blank BankCode, which the zero-minimum Length rules
                // on Code and Name would accept.
                RuleFor(x => x.BankCode).NotEmpty().Length(1, 33);
            }
            else
            {
                RuleFor(x => x.Code).Length(0, 10);
                RuleFor(i => i.Name).Length(0, 50);

                RuleFor(x => x.BankCode).NotEmpty().Length(1, 10);
            }
        
        }


    }
}
