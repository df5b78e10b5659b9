/*
 * Declares the request kinds, the request statuses and the signature statuses. RequestTypeCode
 * starts at 1, and each later member is one more than the one before, so Vacation is 36.
 * SignatureStatus starts at 0, the default of the int SignatureStatus on WfSignature, so a new
 * signature reads as Waiting.
 */
namespace DAL.Workflow.WorkflowGlobal
{
    /// <summary>One value per kind of request.</summary>
    public enum RequestTypeCode
    {
        AcademicAward = 1,
        AcademicCoExtraCurricularActivity,
        AcademicCommittee,
        AcademicPGSupervision,
        AcademicProfDevCommunityService,
        AcademicResearchProfile,
        AcademicScientificActivity,
        AcademicSponser,
        AcademicStructInstCapBuildExpansion,
        Scholarship,
        ChangeSectionDepart,
        Vehicle,
        Maintenance,
        MedicalInquiry,
        MedicalInsurance,
        TaskForce,
        PrintBusinessCard,
        Reimbursement,
        Target,
        IntroductionLetter,
        ClientTransfer,
        ClientTaskForce,
        EmployeeDelegation,
        Assignment,
        ManpowerBudget,
        NewJob,
        RenewContract,
        JobOffer,
        HireCandidate,
        Casual,
        Penalty,
        Resignation,
        Disclaimer,
        ChangeDayOff,
        FingerAreaEmployee,
        Vacation
    }

    public enum WfRequestStatusCode
    {
        /// <summary>
        /// Statuses are numbered 1 to 4, so a status code of 0 matches no member.
        /// </summary>
        Pending = 1,
        Approved = 2,
        Rejected = 3,
        Canceled = 4
    }

    public enum SignatureStatus
    {
        Waiting = 0,
        Approved = 1,
        Rejected = 2
    }
}
