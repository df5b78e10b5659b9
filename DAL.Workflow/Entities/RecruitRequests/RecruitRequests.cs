/*
 * Holds the recruitment entities: three lookups, the casual request with its signatures, and
 * detail rows for manpower budget, new job, contract renewal, job offer and hire candidate
 * requests. Each detail row is keyed on MasterRequestCode through IMasterRequestDetail, so its
 * request columns and signatures live on the WfMasterRequest row. The casual request instead
 * derives from WfRequest and has its own signature table.
 */
using System;
using System.Collections.Generic;

namespace DAL.Workflow.Entities.RecruitRequests
{
    #region Lookups
    public class Contract : LookupEntity { }
    public class RecommendationType : LookupEntity { }
    /// <summary>A condition of a new job that the requester marks as read.</summary>
    public class JobCondition : LookupEntity { }
    #endregion Lookups

    #region Detail rows of master requests (keyed on MasterRequestCode)
    /// <summary>The budget lines a manpower budget request asks for one section.</summary>
    public class WfManpowerBudgetRequest : IMasterRequestDetail
    {
        public int MasterRequestCode { get; set; }
        public string SectionCode { get; set; }
        /// <summary>
        /// Each line holds one position and its count. The list starts empty, so a new request can
        /// add lines without a null check.
        /// </summary>
        public List<ManpowerBudgetLine> ManpowerBudgetLines { get; set; } = new List<ManpowerBudgetLine>();
    }

    public class ManpowerBudgetLine
    {
        public string PositionCode { get; set; }
        public int BudgetCount { get; set; }
    }

    public class WfNewJobRequest : IMasterRequestDetail
    {
        public int MasterRequestCode { get; set; }
        public string SectionCode { get; set; }
        /// <summary>
        /// These are codes of the JobCondition rows the requester marked as read. The list starts
        /// empty.
        /// </summary>
        public List<int> ReadJobConditionCodes { get; set; } = new List<int>();
    }

    public class WfRenewContractRequest : IMasterRequestDetail
    {
        public int MasterRequestCode { get; set; }
        public DateTime? NewContractEndDate { get; set; }
    }

    public class WfJobOfferRequest : IMasterRequestDetail
    {
        public int MasterRequestCode { get; set; }
        public int JobOfferCode { get; set; }
        public string SectionCode { get; set; }
        /// <summary>
        /// This is a bool, not a status code, so it records only yes or no.
        /// </summary>
        public bool DepartmentApproval { get; set; }
    }

    public class WfHireCandidateRequest : IMasterRequestDetail
    {
        public int MasterRequestCode { get; set; }
        /// <summary>The new-job request the candidate is hired for.</summary>
        public int NewEmployeesRequestCode { get; set; }
        public string RecruitJobPositionCode { get; set; }
        /// <summary>
        /// This is a flag on the hire request itself, not read from the Employee row.
        /// </summary>
        public bool IsForeigner { get; set; }
    }
    #endregion Detail rows of master requests (keyed on MasterRequestCode)

    #region Casual requests
    public class CasualRequest : WfRequest
    {
        public int CasualRequestCode { get; set; }
        public string SectionCode { get; set; }
        public string PositionCode { get; set; }

        public Employee Employee { get; set; }
        public WfRequestStatus WfRequestStatus { get; set; }
        public List<CasualRequestSignature> CasualRequestSignatures { get; set; } = new List<CasualRequestSignature>();
    }

    public class CasualRequestSignature : WfSignature
    {
        public int CasualRequestSignatureId { get; set; }
        /// <summary>
        /// Links the signature to its CasualRequest by that request's code.
        /// </summary>
        public int CasualRequestCode { get; set; }

        public Employee User { get; set; }
    }
    #endregion Casual requests
}
