/*
 * Limits the length of a bank's Code and Name, taking one of two sets of limits from a flag in
 * ValidatorSettings.
 */
using FluentValidation;
using HR.Validator.Common;
using Netsis.HR.DTO.Common;
namespace HR.Validator.Common
{
    public class BankDTOValidator : AbstractValidator<BankDTO>
    {
        public BankDTOValidator()
        {
            // The flag is read once, in the constructor, and both properties may be left empty.
            if (ValidatorSettings.HasLogoIntegration)
            {
                RuleFor(x => x.Code).Length(0, 33);
                RuleFor(i => i.Name).Length(0, 81);
            }
            else
            {
                RuleFor(x => x.Code).Length(0, 10);
                RuleFor(i => i.Name).Length(0, 50);
            }
           
        }


    }
}
