/*
 * Limits a foreign language level's Name to at most 100 characters; an empty Name passes because
 * the minimum is zero.
 */
using FluentValidation;
using HR.Validator.Common;
using Netsis.HR.DTO.Common;
namespace HR.Validator.Common
{
    public class ForeignLanguageLevelDTOValidator : AbstractValidator<ForeignLanguageLevelDTO>
    {
        public ForeignLanguageLevelDTOValidator()
        {
            RuleFor(x => x.Name).Length(0, 100);
        }


    }
}
