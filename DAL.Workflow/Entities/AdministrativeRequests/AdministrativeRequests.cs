namespace DAL.Workflow.Entities.AdministrativeRequests
{
    public class TaskForceDirection : LookupEntity { }
    public class AchievementStatus : LookupEntity { }
    public class MedicalInsuranceRequestStatus : LookupEntity { }
    public class LetterType : LookupEntity { }
    public class LetterAuthority : LookupEntity { }
    public class LetterAuthentication : LookupEntity { }

    /// <summary>The detail row of a print business card request.</summary>
    public class WfPrintBusinessCardRequest : IMasterRequestDetail
    {
        public int MasterRequestCode { get; set; }
        public string CardNo { get; set; }
    }

    /// <summary>The detail row of a target request.</summary>
    public class WfTargetRequest : IMasterRequestDetail
    {
        public int MasterRequestCode { get; set; }
        public int? MeasureCategoryCode { get; set; }
        public int? AchievementStatusCode { get; set; }
    }

    /// <summary>The detail row of an introduction letter request: the codes chosen from the letter lookups.</summary>
    public class WfIntroductionletterRequest : IMasterRequestDetail
    {
        public int MasterRequestCode { get; set; }
        public int? LetterTypeCode { get; set; }
        public int? LetterAuthorityCode { get; set; }
        public int? LetterAuthenticationCode { get; set; }
    }

    /// <summary>The delegation an employee delegation request is made for.</summary>
    public class EmployeeDelegation
    {
        public int DelegationId { get; set; }
        public int MasterRequestCode { get; set; }
    }
}
