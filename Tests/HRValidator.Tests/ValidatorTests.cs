/*
 * Exercises FluentValidation rules from the HR validators. The checks cover bank and branch
 * lengths and the branch bank code under both values of the static integration flag, driver
 * licence rules, the 100-character Name limit across nine lookup validators, and the TcIdentity
 * and StringDateTime extensions through a local DTO. Tests that change the flag reset it to false
 * in finally, so later tests see the default.
 */
using System;
using FluentValidation;
using HR.Validator;
using HR.Validator.Common;
using HR.Validator.Employee;
using HR.Validator.School;
using Netsis.HR.DTO.Common;
using Netsis.HR.DTO.Employee;
using Netsis.HR.DTO.School;
using Xunit;

namespace HRValidator.Tests
{
    /// <summary>
    /// One class, so the tests that switch the static integration setting never run side by side.
    /// </summary>
    public class ValidatorTests
    {
        /// <summary>
        /// This local DTO lets the two extension rules be tested apart from any HR DTO. Tarih is an
        /// object so that both strings and other types can reach StringDateTime.
        /// </summary>
        private class KimlikDTO
        {
            public string TcNo { get; set; }
            public object Tarih { get; set; }
        }

        private class KimlikDTOValidator : AbstractValidator<KimlikDTO>
        {
            public KimlikDTOValidator()
            {
                RuleFor(x => x.TcNo).TcIdentity();
                RuleFor(x => x.Tarih).StringDateTime();
            }
        }

        /// <summary>
        /// Uzun(3), for example, returns "AAA".
        /// </summary>
        private static string Uzun(int pUzunluk)
        {
            return new string('A', pUzunluk);
        }

        [Theory]
        [InlineData(false, 10, 50, true)]
        [InlineData(false, 11, 50, false)]
        [InlineData(false, 10, 51, false)]
        [InlineData(true, 33, 81, true)]
        [InlineData(true, 34, 81, false)]
        [InlineData(true, 33, 82, false)]
        public void BankLimitsFollowIntegrationMode(bool pEntegrasyon, int pKodUzunluk, int pAdUzunluk, bool pGecerli)
        {
            ValidatorSettings.HasLogoIntegration = pEntegrasyon;
            try
            {
                var lBanka = new BankDTO { Code = Uzun(pKodUzunluk), Name = Uzun(pAdUzunluk) };
                var lSube = new BankBranchDTO { Code = Uzun(pKodUzunluk), Name = Uzun(pAdUzunluk), BankCode = "B1" };
                Assert.Equal(pGecerli, new BankDTOValidator().Validate(lBanka).IsValid);
                Assert.Equal(pGecerli, new BankBranchDTOValidator().Validate(lSube).IsValid);
            }
            finally
            {
                ValidatorSettings.HasLogoIntegration = false;
            }
        }

        [Theory]
        [InlineData(false, "", false)]
        [InlineData(false, "12345678901", false)]
        [InlineData(true, "", false)]
        [InlineData(true, "12345678901", true)]
        public void BankBranchRequiresBankCodeInBothModes(bool pEntegrasyon, string pBankaKodu, bool pGecerli)
        {
            ValidatorSettings.HasLogoIntegration = pEntegrasyon;
            try
            {
                var lSube = new BankBranchDTO { BankCode = pBankaKodu };
                Assert.Equal(pGecerli, new BankBranchDTOValidator().Validate(lSube).IsValid);
            }
            finally
            {
                ValidatorSettings.HasLogoIntegration = false;
            }
        }

        [Fact]
        public void DriverLicenseRules()
        {
            var lValidator = new EmployeeDriverLicenseDtoValidator();
            // EmployeeId, LicenseTypeCode, CityCode and DocumentNumber together form a valid
            // baseline. A GivingDate of yesterday passes, while one of tomorrow fails.
            var lEhliyet = new EmployeeDriverLicenseDTO { EmployeeId = 7, LicenseTypeCode = "B", CityCode = "34", DocumentNumber = "A1" };
            Assert.True(lValidator.Validate(lEhliyet).IsValid);

            lEhliyet.GivingDate = DateTime.Now.AddDays(-1);
            Assert.True(lValidator.Validate(lEhliyet).IsValid);

            lEhliyet.GivingDate = DateTime.Now.AddDays(1);
            Assert.False(lValidator.Validate(lEhliyet).IsValid);

            // A missing EmployeeId or LicenseTypeCode fails, as do a 9-character CityCode and a
            // 51-character DocumentNumber.
            Assert.False(lValidator.Validate(new EmployeeDriverLicenseDTO { LicenseTypeCode = "B" }).IsValid);
            Assert.False(lValidator.Validate(new EmployeeDriverLicenseDTO { EmployeeId = 7 }).IsValid);
            Assert.False(lValidator.Validate(new EmployeeDriverLicenseDTO { EmployeeId = 7, LicenseTypeCode = "B", CityCode = Uzun(9) }).IsValid);
            Assert.False(lValidator.Validate(new EmployeeDriverLicenseDTO { EmployeeId = 7, LicenseTypeCode = "B", DocumentNumber = Uzun(51) }).IsValid);
        }

        [Theory]
        [InlineData(typeof(ForeignLanguageLevelDTOValidator), typeof(ForeignLanguageLevelDTO))]
        [InlineData(typeof(CertificateDTOValidator), typeof(CertificateDTO))]
        [InlineData(typeof(HighSchoolSectionDTOValidator), typeof(HighSchoolSectionDTO))]
        [InlineData(typeof(HighSchoolTypeDTOValidator), typeof(HighSchoolTypeDTO))]
        [InlineData(typeof(UniversityDTOValidator), typeof(UniversityDTO))]
        [InlineData(typeof(UniversityEducationTypeDTOValidator), typeof(UniversityEducationTypeDTO))]
        [InlineData(typeof(UniversityFacultyDTOValidator), typeof(UniversityFacultyDTO))]
        [InlineData(typeof(UniversityInstituteDTOValidator), typeof(UniversityInstituteDTO))]
        [InlineData(typeof(UniversitySectionDTOValidator), typeof(UniversitySectionDTO))]
        public void LookupNameIsLimitedToHundredCharacters(Type pValidatorTipi, Type pDtoTipi)
        {
            // The non-generic IValidator with ValidationContext<object> lets one test body check
            // any DTO type. Name is set by reflection, so each DTO needs a writable string Name
            // property.
            var lValidator = (IValidator)Activator.CreateInstance(pValidatorTipi);
            var lDto = Activator.CreateInstance(pDtoTipi);
            pDtoTipi.GetProperty("Name").SetValue(lDto, Uzun(100));
            Assert.True(lValidator.Validate(new ValidationContext<object>(lDto)).IsValid);
            pDtoTipi.GetProperty("Name").SetValue(lDto, Uzun(101));
            Assert.False(lValidator.Validate(new ValidationContext<object>(lDto)).IsValid);
        }

        [Theory]
        [InlineData("12345678950", true)]
        [InlineData("12345678951", false)]
        [InlineData("1234567895", false)]
        [InlineData("1234567895A", false)]
        [InlineData(null, true)]
        public void TcIdentity(string pTcNo, bool pGecerli)
        {
            Assert.Equal(pGecerli, new KimlikDTOValidator().Validate(new KimlikDTO { TcNo = pTcNo }).IsValid);
        }

        [Theory]
        [InlineData("2024-05-01", true)]
        [InlineData("abc", false)]
        [InlineData(42, false)]
        [InlineData(null, true)]
        public void StringDateTime(object pTarih, bool pGecerli)
        {
            Assert.Equal(pGecerli, new KimlikDTOValidator().Validate(new KimlikDTO { Tarih = pTarih }).IsValid);
        }
    }
}
