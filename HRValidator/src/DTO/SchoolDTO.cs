/*
 * Name-only data carriers for education lookups: certificates, high school sections and types,
 * universities, and university education types, faculties, institutes and sections. Each type
 * holds a single Name, so the types differ from one another only in what they are called.
 */
namespace Netsis.HR.DTO.School
{
    public class CertificateDTO
    {
        public string Name { get; set; }
    }

    public class HighSchoolSectionDTO
    {
        public string Name { get; set; }
    }

    public class HighSchoolTypeDTO
    {
        public string Name { get; set; }
    }

    public class UniversityDTO
    {
        public string Name { get; set; }
    }

    public class UniversityEducationTypeDTO
    {
        public string Name { get; set; }
    }

    public class UniversityFacultyDTO
    {
        public string Name { get; set; }
    }

    public class UniversityInstituteDTO
    {
        public string Name { get; set; }
    }

    public class UniversitySectionDTO
    {
        public string Name { get; set; }
    }
}
