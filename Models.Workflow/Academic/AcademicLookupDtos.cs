/*
 * Declares the academic lookups. Each is an empty subclass of LookupDto, so each carries only a
 * code, a name, an Arabic name and the audit columns. They differ from one another only by type.
 */
namespace Models.Workflow
{
    /// <summary>
    /// A member added to one of these classes reaches that lookup alone; a column shared by all of
    /// them belongs on LookupDto.
    /// </summary>
    public class AcademicAwardTypeDto : LookupDto { }
    public class AcademicBeneficiaryTypeDto : LookupDto { }
    public class AcademicCoExtraCurricularLocationDto : LookupDto { }
    public class AcademicCommitteeAuthorizationDto : LookupDto { }
    public class AcademicCommitteeCategoryDto : LookupDto { }
    public class AcademicCommitteeLevelDto : LookupDto { }
    public class AcademicCommitteeRoleDto : LookupDto { }
    public class AcademicCommitteeTypeDto : LookupDto { }
    public class AcademicNURoleDto : LookupDto { }
    public class AcademicOnCampusLocationDto : LookupDto { }
    public class AcademicOutcomeTypeDto : LookupDto { }
    public class AcademicPGSupervisionStatusDto : LookupDto { }
    public class AcademicPartnerDto : LookupDto { }
    public class AcademicProfDevCommunityServiceStatusDto : LookupDto { }
    public class AcademicProfDevCommunityServiceTypeDto : LookupDto { }
    public class AcademicProgramTitleTypeDto : LookupDto { }
    public class AcademicProjectTypeDto : LookupDto { }
    public class AcademicResearchProfileTypeDto : LookupDto { }
    public class AcademicSchoolTitleTypeDto : LookupDto { }
    public class AcademicScientificActivityTypeDto : LookupDto { }
    public class AcademicScopusCategoryDto : LookupDto { }
    public class AcademicSemesterDto : LookupDto { }
    public class AcademicSponserRoleDto : LookupDto { }
}
