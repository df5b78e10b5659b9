/*
 * Declares the basic-data lookups of administrative requests as empty LookupDto subclasses. The
 * last three supply the introduction letter codes.
 */
namespace Models.Workflow.BasicData.Dto
{
    public class TaskForceDirectionDto : LookupDto { }
    public class AchievementStatusDto : LookupDto { }
    public class MedicalInsuranceRequestStatusDto : LookupDto { }
    public class LetterTypeDto : LookupDto { }
    public class LetterAuthorityDto : LookupDto { }
    public class LetterAuthenticationDto : LookupDto { }
}
