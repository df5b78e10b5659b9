/*
 * Declares the lookups that academic requests pick from. Every class here adds nothing to
 * LookupEntity, so each holds only a Code, a Name, an Arabic name and the audit columns. The
 * separate types are what tell one lookup's rows from another's.
 */
namespace DAL.Workflow.Entities.Academic
{
    /// <summary>
    /// WfMasterRequest gives award and committee types as examples of RequestSubTypeCode, so an
    /// award request may carry a code of this lookup there.
    /// </summary>
    public class AcademicAwardType : LookupEntity { }
    public class AcademicBeneficiaryType : LookupEntity { }
    public class AcademicCoExtraCurricularLocation : LookupEntity { }
    public class AcademicCommitteeAuthorization : LookupEntity { }
    public class AcademicCommitteeCategory : LookupEntity { }
    public class AcademicCommitteeLevel : LookupEntity { }
    public class AcademicCommitteeRole : LookupEntity { }
    public class AcademicCommitteeType : LookupEntity { }
    public class AcademicNURole : LookupEntity { }
    public class AcademicOnCampusLocation : LookupEntity { }
    public class AcademicOutcomeType : LookupEntity { }
    public class AcademicPGSupervisionStatus : LookupEntity { }
    public class AcademicPartner : LookupEntity { }
    public class AcademicProfDevCommunityServiceStatus : LookupEntity { }
    public class AcademicProfDevCommunityServiceType : LookupEntity { }
    public class AcademicProgramTitleType : LookupEntity { }
    public class AcademicProjectType : LookupEntity { }
    public class AcademicResearchProfileType : LookupEntity { }
    public class AcademicSchoolTitleType : LookupEntity { }
    public class AcademicScientificActivityType : LookupEntity { }
    public class AcademicScopusCategory : LookupEntity { }
    public class AcademicSemester : LookupEntity { }
    public class AcademicSponserRole : LookupEntity { }
}
