/*
 * Checks an employee driver licence record: its employee and licence type must be set, its text
 * fields are length-limited, and any issue date must be in the past.
 */
using FluentValidation;
using HR.Validator.Common;
using Netsis.HR.DTO.Employee;
using System;

namespace HR.Validator.Employee
{
    public class EmployeeDriverLicenseDtoValidator : AbstractValidator<EmployeeDriverLicenseDTO>
    {
        public EmployeeDriverLicenseDtoValidator()
        {
            // NotEmpty fails on null, on a blank string and on the default value of the property's
            // type.
            RuleFor(x => x.EmployeeId).NotEmpty();
            RuleFor(x => x.LicenseTypeCode).NotEmpty();
            RuleFor(x => x.CityCode).Length(0, 8);
            RuleFor(x => x.DocumentNumber).Length(0, 50);
            RuleFor(x => x.GivingDate).Must(ValidGivingDate);

        }

        /// <summary>
        /// A missing date is accepted, and a date equal to or later than the local clock at
        /// validation time is rejected.
        /// </summary>
        private Boolean ValidGivingDate(DateTime? value)
        {
            if (value != null)
            {
                return value < DateTime.Now;
            }
            return true;
        }
    }
}
