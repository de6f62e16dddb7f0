/*
 * Limits a high school section's Name to at most 100 characters; an empty Name passes because the
 * minimum is zero.
 */
using FluentValidation;
using HR.Validator.Common;
using Netsis.HR.DTO.School;


namespace HR.Validator.School
{
    public class HighSchoolSectionDTOValidator : AbstractValidator<HighSchoolSectionDTO>
    {
        public HighSchoolSectionDTOValidator()
        {
            RuleFor(x => x.Name).Length(0, 100);
        }


    }
}
