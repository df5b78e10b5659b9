using DAL.Workflow;
using DAL.Workflow.Models;
using DALTATO.ExtensionMethods.Paging;
using Models.Workflow;
using Models.Workflow.BasicData.Dto;
using Models.Workflow.RecruitRequests.Dto;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLL.Workflow._IAppServices.RecruitRequests
{
    /// <summary>The caller's details and mail flags that every recruitment service reads.</summary>
    public interface IRecruitAppService
    {
        LogData LogData { get; set; }
        SendMailData SendMailData { get; set; }
    }

    public interface IAssignmentRequestAppService : IRecruitAppService
    {
        PagingResult<AssignmentRequestOutPutGridDto> GetAll(RequestSearchDto search);
        Task<WfAssignmentRequestSaveDto> GetDetails(int id);
        WfAssignmentRequestSaveDto GetWithOutSigById(int id);
        Task<WfAssignmentRequestSaveDto> GetById(int id);
        Task Add(WfAssignmentRequestSaveDto value);
        Task Edit(WfAssignmentRequestSaveDto value);
        Task Remove(int id, long actionBy);
        List<ContractDto> GetAssignmentRequestContracts();
    }

    public interface IManpowerBudgetRequestAppService : IRecruitAppService
    {
        PagingResult<WfMasterRequestDto> GetAll(RequestSearchDto search);
        Task<WfManpowerBudgetRequestSaveDto> GetDetails(int id);
        WfManpowerBudgetRequestSaveDto GetWithOutSigById(int id);
        Task<WfManpowerBudgetRequestSaveDto> GetById(int id);
        Task Add(WfManpowerBudgetRequestSaveDto value);
        Task Edit(WfManpowerBudgetRequestSaveDto value);
        Task Remove(int id, long actionBy);
        /// <summary>The section's budget lines of that request, or of its approved requests when no code is given.</summary>
        List<ManpowerBudgetLineDto> GetPositionBudgetDetails(string sectionCode, int? masterRequestCode);
    }

    public interface INewJobRequestAppService : IRecruitAppService
    {
        PagingResult<WfMasterRequestDto> GetAll(RequestSearchDto search);
        Task<WfNewJobRequestSaveDto> GetDetailsForNewJobFront(int id);
        WfNewJobRequestSaveDto GetWithOutSigById(int id);
        Task<WfNewJobRequestSaveDto> GetById(int id);
        /// <summary>Creates the request when the DTO has no code, else edits that request.</summary>
        Task SaveNewJobRequest(WfNewJobRequestSaveDto value);
        Task Remove(int id, int actionBy);
        /// <summary>The job conditions, each marked as read or not for that request (none marked without a code).</summary>
        List<JobConditionDto> GetConditionRead(int? masterRequestCode);
    }

    public interface IRenewContractRequestAppService : IRecruitAppService
    {
        PagingResult<WfMasterRequestDto> GetAll(RequestSearchDto search);
        Task<WfRenewContractRequestSaveDto> GetDetails(int id);
        WfRenewContractRequestSaveDto GetWithOutSigById(int id);
        Task<WfRenewContractRequestSaveDto> GetById(int id);
        Task Add(WfRenewContractRequestSaveDto value);
        Task Edit(WfRenewContractRequestSaveDto value);
        Task Remove(int id, int actionBy);
        /// <summary>Moves the employee's contract end to the approved renewal's new end; answers that date.</summary>
        Task<DateTime?> DocumentContract(int id);
        /// <summary>The employees of the caller's branch whose contract ends in the search's date range.</summary>
        List<EmployeeInfo> GetEmployeesRenewContract(GetEmployeesRenewContractDto search, int actionBy);
        List<RecommendationTypeDto> GetRecommendationType();
    }

    public interface IJobOfferRequestAppService : IRecruitAppService
    {
        /// <summary>Id 0 creates the request with its job-offer detail; another id edits that request.</summary>
        Task SaveJobOfferRequest(WfMasterRequestDto request, int id);
        /// <summary>Moves the request to that track (its signatures start again) and section.</summary>
        Task EditJobOfferRequest(int masterRequestCode, int trackCode, string sectionCode, DateTime clientDate);
        /// <summary>Marks the department approval of the job offer's request; answers the request's code.</summary>
        int UpdateDepartmentApprovalByJobOfferCode(int jobOfferCode);
        WfJobOfferRequestDto GetJobOffer(int jobOfferCode);
        /// <summary>Whether the job offer's request is still pending (not approved, rejected or canceled).</summary>
        bool CheckValidToCancel(int jobOfferCode);
        bool CheckDepartmentApproval(int jobOfferCode);
        WfMasterRequestDto GetById(int id);
        WfJobOfferRequestDto GetByMasterRequestId(int id);
        /// <summary>The code of the job offer's request.</summary>
        int GetJobOfferRequestId(int jobOfferCode);
    }

    public interface IHireCandidateRequestAppService : IRecruitAppService
    {
        PagingResult<WfMasterRequestDto> GetAll(RequestSearchDto search);
        Task<WfMasterRequestDto> GetDetails(int id);
        WfMasterRequestDto GetWithOutSigById(int id);
        Task<WfMasterRequestDto> GetById(int id);
        Task Add(WfMasterRequestDto value);
        Task Edit(WfMasterRequestDto value);
        Task Remove(int id, long actionBy);
        /// <summary>The section of the new-job request.</summary>
        Task<string> GetSectionCodeByNewEmployeesRequestCode(int newEmployeesRequestCode);
        /// <summary>The users holding a waiting signature on pending requests for foreign candidates in those positions.</summary>
        List<int> GetForeignerUsersCodeHaveApprovalReq(List<string> recruitJobPositionCodeList);
    }

    public interface INewHireRequestSignatureAppService : IRecruitAppService
    {
        NewHireRequestSignatureDto GetSignatureById(int id);
        /// <summary>The signatures of the hire-candidate request, in level order.</summary>
        List<NewHireRequestSignatureDto> GetNewHireRequestSignature(int id);
        /// <summary>The hire-candidate requests waiting at their current level for search.SrchUserId.</summary>
        PagingResult<WfMasterRequestDto> GetRequestSignaturesByUser(RequestSearchDto search);
        void SaveSignature(NewHireRequestSignatureDto value);
    }

    public interface ICasualRequestAppService : IRecruitAppService
    {
        PagingResult<CasualRequestGridDto> GetAll(RequestSearchDto search);
        CasualRequestDto GetDetails(int id);
        CasualRequestDto GetById(int id);
        CasualRequestDto GetWithOutSigById(int id);
        /// <summary>Id 0 creates the request (for the caller when it names no employee); another id edits that request.</summary>
        void SaveCasualRequest(CasualRequestDto value, int id, long actionBy);
        Task Remove(int id, long actionBy);
        void CancelRequest(int id, long actionBy, DateTime actionDate);
        SectionPositionAndBudgetCustom GetSectionAndPositionsAndBuget(long actionBy, byte locationCode);
        CasualRequestAndSectionPositionSecurityUsersCustom GetCasualRequestAndSectionPositionSecurityUsers(int securityUser, byte locationCode, int requestCode);
    }

    public interface ICasualRequestSignatureAppService : IRecruitAppService
    {
        CasualRequestSignatureDto GetSignatureById(int id);
        /// <summary>The signatures of the casual request, in level order.</summary>
        Task<List<CasualRequestSignatureDto>> GetCasualRequestSignature(int id);
        /// <summary>The casual requests waiting at their current level for search.SrchUserId.</summary>
        PagingResult<CasualRequestGridDto> GetRequestSignaturesByUser(RequestSearchDto search);
        void SaveSignature(CasualRequestSignatureDto value);
    }
}
