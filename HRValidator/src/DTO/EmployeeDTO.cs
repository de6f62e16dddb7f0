/*
 * One driver licence of an employee: the licence type code, city code, document number, and a
 * giving date that may be absent.
 */
using System;

namespace Netsis.HR.DTO.Employee
{
    public class EmployeeDriverLicenseDTO
    {
        public int EmployeeId { get; set; }
        public string LicenseTypeCode { get; set; }
        public string CityCode { get; set; }
        public string DocumentNumber { get; set; }
        public DateTime? GivingDate { get; set; }
    }
}
