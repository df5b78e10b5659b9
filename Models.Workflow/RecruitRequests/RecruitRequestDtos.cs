/*
 * Adds the recruitment part of the workflow model. WfMasterRequestDto gets two nullable detail
 * members that stay out of JSON answers while null. The file also declares the recruit lookups,
 * the save DTO of each recruit master request kind, and the casual request shapes for lists,
 * details, signatures, cancelling and combined answers. Each save DTO inherits every master
 * request field and the signature list, so a kind declares only what it adds. Kinds with an empty
 * body, such as the assignment save, differ only by type.
 */
using Models.Workflow.RecruitRequests.Dto;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Models.Workflow
{
    /// <summary>The detail that job-offer and hire-candidate requests carry; left out of the answers of other kinds.</summary>
    public partial class WfMasterRequestDto
    {
        /// <summary>
        /// The condition governs writing only, so a posted body can still fill this member when it
        /// is read.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public WfJobOfferRequestDto WfJobOfferRequest { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public WfHireCandidateRequestDto WfHireCandidateRequest { get; set; }
    }
}

namespace Models.Workflow.BasicData.Dto
{
    /// <summary>
    /// Sits in the basic-data namespace beside the other lookups, so it is found there and not
    /// under the recruit namespace.
    /// </summary>
    public class RecommendationTypeDto : LookupDto { }
}

namespace Models.Workflow.RecruitRequests.Dto
{
    public class ContractDto : LookupDto { }

    public class JobConditionDto : LookupDto
    {
        /// <summary>Whether the request's requester marked the condition as read.</summary>
        public bool IsRead { get; set; }
    }

    #region Master request kinds
    /// <summary>
    /// Has no audit columns or signatures; it holds only the columns of one list row.
    /// </summary>
    public class AssignmentRequestOutPutGridDto
    {
        public int? MasterRequestCode { get; set; }
        public int EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeArabicName { get; set; }
        public DateTime? RequestDate { get; set; }
        public int? WfRequestStatusCode { get; set; }
        public string StatusName { get; set; }
        public string StatusArabicName { get; set; }
    }

    public class WfAssignmentRequestSaveDto : WfMasterRequestDto { }

    public class WfManpowerBudgetRequestSaveDto : WfMasterRequestDto
    {
        /// <summary>
        /// Section and position codes are strings here, while employee and request codes are ints.
        /// </summary>
        public string SectionCode { get; set; }
        public List<ManpowerBudgetLineDto> ManpowerBudgetLines { get; set; }
    }

    public class ManpowerBudgetLineDto
    {
        public string PositionCode { get; set; }
        public int BudgetCount { get; set; }
    }

    public class WfNewJobRequestSaveDto : WfMasterRequestDto
    {
        public string SectionCode { get; set; }
        public List<int> ReadJobConditionCodes { get; set; }
    }

    public class WfRenewContractRequestSaveDto : WfMasterRequestDto
    {
        /// <summary>
        /// Nullable, so a post that leaves the date out binds as null rather than
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? NewContractEndDate { get; set; }
    }

    /// <summary>The employees whose contract ends between the two dates.</summary>
    public class GetEmployeesRenewContractDto
    {
        /// <summary>
        /// Neither date is nullable, so a body that leaves one out binds it as DateTime.MinValue.
        /// </summary>
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
    }

    public class WfJobOfferRequestDto
    {
        public int? MasterRequestCode { get; set; }
        public int JobOfferCode { get; set; }
        public string SectionCode { get; set; }
        /// <summary>
        /// A non-nullable bool, so a body that leaves it out binds as false.
        /// </summary>
        public bool DepartmentApproval { get; set; }
    }

    public class WfHireCandidateRequestDto
    {
        public int NewEmployeesRequestCode { get; set; }
        public string RecruitJobPositionCode { get; set; }
        public bool IsForeigner { get; set; }
    }

    /// <summary>
    /// Adds nothing to the master signature, so a new-hire signature has exactly its columns.
    /// </summary>
    public class NewHireRequestSignatureDto : WfMasterRequestSignatureDto { }
    #endregion Master request kinds

    #region Casual requests
    /// <summary>
    /// Derives from AuditDto rather than WfRequestDto, so it declares its own employee, date and
    /// status fields. CasualRequestDto extends it with track, notes, the cancel flag and
    /// signatures.
    /// </summary>
    public class CasualRequestGridDto : AuditDto
    {
        public int? CasualRequestCode { get; set; }
        public int? EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeArabicName { get; set; }
        public DateTime? RequestDate { get; set; }
        public string SectionCode { get; set; }
        public string PositionCode { get; set; }
        public int? WfRequestStatusCode { get; set; }
        public string StatusName { get; set; }
        public string StatusArabicName { get; set; }
    }

    public class CasualRequestDto : CasualRequestGridDto
    {
        public int? TrackCode { get; set; }
        public string Notes { get; set; }
        public bool? Canceled { get; set; }
        public List<CasualRequestSignatureDto> CasualRequestSignatures { get; set; }
    }

    public class CasualRequestSignatureDto : WfSignatureDto
    {
        public int CasualRequestSignatureId { get; set; }
        public int CasualRequestCode { get; set; }
    }

    /// <summary>
    /// The cancel body carries only the request code; left out, the code binds as null.
    /// </summary>
    public class CancelCasualRequestDto
    {
        public int? CasualRequestCode { get; set; }
    }

    /// <summary>The caller's section and the budget of its positions.</summary>
    public class SectionPositionAndBudgetCustom
    {
        public string SectionCode { get; set; }
        public List<ManpowerBudgetLineDto> Positions { get; set; }
    }

    /// <summary>A casual request and the employees of its section and position at the location.</summary>
    public class CasualRequestAndSectionPositionSecurityUsersCustom
    {
        public CasualRequestDto CasualRequest { get; set; }
        public List<EmployeeDto> SecurityUsers { get; set; }
    }
    #endregion Casual requests
}
