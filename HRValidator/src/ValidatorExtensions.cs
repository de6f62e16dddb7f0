/*
 * Defines two custom property checks, one for strings that parse as dates and one for TC identity
 * numbers, and exposes each as an extension method on a rule builder. Both checks accept a null
 * value and reject any value that is not a string. A required field therefore needs its own
 * presence rule as well.
 */
using System;
using FluentValidation;
using FluentValidation.Validators;
using HR.Validator.Common;
using System.Text.RegularExpressions;
namespace HR.Validator
{
    internal class StringDateTimeValidator<T> : PropertyValidator
    {
        public StringDateTimeValidator() : base("The value provided is not a valid date") { }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            // Null passes, so absence is left to rules such as NotEmpty.
            if (context.PropertyValue == null) return true;
            if (!(context.PropertyValue is string)) return false;

            DateTime dt;
            // TryParse uses the current culture, so the same text can parse differently, or not at
            // all, on machines with different regional settings.
            return DateTime.TryParse((string)context.PropertyValue, out dt);
        }
    }

    internal class TcIdentityValidator<T> : PropertyValidator
    {
        public TcIdentityValidator() : base("The value provided is not a valid TC identity number") { }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            if (context.PropertyValue == null) return true;
            if (!(context.PropertyValue is string)) return false;

            // A string that is not eleven digits fails here as well as one with a wrong check
            // digit.
            return ValidateTcIdentity((string)context.PropertyValue);
        }

        private static bool ValidateTcIdentity(string identityNo)
        {
            // Eleven ASCII digits, the first not zero, so each Substring below yields one digit.
            Regex regex = new Regex(@"^[1-9][0-9]{10}$");

            if (!regex.IsMatch(identityNo))
                return false;

            // Each position becomes an int so that the check sums below are plain arithmetic.
            int[] digits = new int[11];
            digits[0] = Convert.ToInt32(identityNo.Substring(0, 1));
            digits[1] = Convert.ToInt32(identityNo.Substring(1, 1));
            digits[2] = Convert.ToInt32(identityNo.Substring(2, 1));
            digits[3] = Convert.ToInt32(identityNo.Substring(3, 1));
            digits[4] = Convert.ToInt32(identityNo.Substring(4, 1));
            digits[5] = Convert.ToInt32(identityNo.Substring(5, 1));
            digits[6] = Convert.ToInt32(identityNo.Substring(6, 1));
            digits[7] = Convert.ToInt32(identityNo.Substring(7, 1));
            digits[8] = Convert.ToInt32(identityNo.Substring(8, 1));
            digits[9] = Convert.ToInt32(identityNo.Substring(9, 1));
            digits[10] = Convert.ToInt32(identityNo.Substring(10, 1));

            // For 10000000078 the even indices 0, 2, 4, 6 and 8 sum to 1 and the odd indices 1, 3,
            // 5 and 7 sum to 0. Digit 9 must be (1*7 + 0*9) % 10 = 7. Digit 10 must equal both the
            // sum of the first ten digits, (1 + 7) % 10 = 8, and (1*8) % 10 = 8, so the number
            // passes. Changing any single digit breaks at least one of these tests.
            if (((digits[0] + digits[2] + digits[4] + digits[6] + digits[8] + digits[1] + digits[3] + digits[5] + digits[7] + digits[9]) % 10) != digits[10] ||
                ((digits[0] + digits[2] + digits[4] + digits[6] + digits[8]) * 7 + (digits[1] + digits[3] + digits[5] + digits[7]) * 9) % 10 != digits[9] ||
                ((digits[0] + digits[2] + digits[4] + digits[6] + digits[8]) * 8) % 10 != digits[10])
            {
                return false;
            }

            return true;
        }


    }

    public static class ValidatorExtensions
    {
        //Object Must Be DateTime
        public static IRuleBuilderOptions<T, TProperty> StringDateTime<T, TProperty>(this IRuleBuilder<T, TProperty> ruleBuilder)
        {
            return ruleBuilder.SetValidator(new StringDateTimeValidator<TProperty>());
        }

        //Check TC Identity. Len and Logic
        public static IRuleBuilderOptions<T, TProperty> TcIdentity<T, TProperty>(this IRuleBuilder<T, TProperty> ruleBuilder)
        {
            // Adds the format and check-digit test; a null value still passes.
            return ruleBuilder.SetValidator(new TcIdentityValidator<TProperty>());
        }



    }
}
