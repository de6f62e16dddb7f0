/*
 * Limits a certificate's Name to at most 100 characters; an empty Name passes since the minimum is
 * zero.
 */
using FluentValidation;
using HR.Validator.Common;
using Netsis.HR.DTO.School;


namespace HR.Validator.School
{
    public class CertificateDTOValidator : AbstractValidator<CertificateDTO>
    {
        public CertificateDTOValidator()
        {
            RuleFor(x => x.Name).Length(0, 100);
        }


    }
}
