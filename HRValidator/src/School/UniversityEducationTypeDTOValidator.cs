/*
 * Limits a university education type's Name to at most 100 characters; an empty Name passes
 * because the minimum is zero.
 */
using FluentValidation;
using HR.Validator.Common;
using Netsis.HR.DTO.School;


namespace HR.Validator.School
{
    public class UniversityEducationTypeDTOValidator : AbstractValidator<UniversityEducationTypeDTO>
    {
        public UniversityEducationTypeDTOValidator()
        {
            RuleFor(x => x.Name).Length(0, 100);
        }


    }
}
