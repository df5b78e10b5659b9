using DAL.Workflow;
using DALTATO.ExtensionMethods.Paging;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using Models.Workflow.BasicData.Dto;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLL.Workflow._IAppServices.AdministrativeRequests
{
    /// <summary>The reads and the removal of a request controller that reads synchronously; the reads answer TDto.</summary>
    public interface IAdministrativeRequestAppService<TDto>
    {
        LogData LogData { get; set; }
        SendMailData SendMailData { get; set; }
        PagingResult<WfMasterRequestDto> GetAll(RequestSearchDto search);
        TDto GetById(int id);
        TDto GetWithOutSigById(int id);
        TDto GetDetails(int id);
        Task Remove(int id, long actionBy);
    }

    /// <summary>The same calls where the controller awaits GetById and GetDetails.</summary>
    public interface IAdministrativeRequestAsyncAppService<TDto>
    {
        LogData LogData { get; set; }
        SendMailData SendMailData { get; set; }
        PagingResult<WfMasterRequestDto> GetAll(RequestSearchDto search);
        Task<TDto> GetById(int id);
        TDto GetWithOutSigById(int id);
        Task<TDto> GetDetails(int id);
        Task Remove(int id, long actionBy);
    }

    public interface IScholarshipRequestAppService : IAdministrativeRequestAppService<WfMasterRequestDto>
    {
        void Add(WfMasterRequestDto value, out List<EmployeeDto> recipients);
        void Edit(WfMasterRequestDto value, out List<EmployeeDto> recipients);
    }

    public interface IChangeSectionDepartRequestAppService : IAdministrativeRequestAppService<WfMasterRequestDto>
    {
        void Add(WfChangeSectionDepartRequestSaveDto value, out List<EmployeeDto> recipients);
        void Edit(WfChangeSectionDepartRequestSaveDto value, out List<EmployeeDto> recipients);
    }

    public interface IVehicleRequestAppService : IAdministrativeRequestAppService<WfMasterRequestDto>
    {
        void Add(WfVehiclesRequestSaveDto value);
        void Edit(WfVehiclesRequestSaveDto value);
    }

    public interface IMaintenanceRequestAppService : IAdministrativeRequestAppService<WfMasterRequestDto>
    {
        void Add(WfMaintenancesRequestSaveDto value);
        void Edit(WfMaintenancesRequestSaveDto value);
    }

    public interface IMedicalInquiryRequestAppService : IAdministrativeRequestAppService<WfMasterRequestDto>
    {
        void Add(WfMedicalInquiryContractRequestSaveDto value);
        void Edit(WfMedicalInquiryContractRequestSaveDto value);
    }

    public interface ITaskForceRequestAppService : IAdministrativeRequestAppService<WfMasterRequestDto>
    {
        void Add(WfTaskForceRequestSaveDto value);
        void Edit(WfTaskForceRequestSaveDto value);
        List<TaskForceDirectionDto> GetTaskForceDirections();
    }

    public interface IPrintBusinessCardRequestAppService : IAdministrativeRequestAppService<WfPrintBusinessCardRequestSaveDto>
    {
        void Add(WfPrintBusinessCardRequestSaveDto value);
        void Edit(WfPrintBusinessCardRequestSaveDto value);
        List<string> GetAllCardNo();
    }

    public interface IReimbursementRequestAppService : IAdministrativeRequestAppService<WfMasterRequestDto>
    {
        Task Add(WfReimbursementRequestSaveDto value);
        Task Edit(WfReimbursementRequestSaveDto value);
        /// <summary>The stored request shaped as the save DTO, to be edited and posted back.</summary>
        WfReimbursementRequestSaveDto GetDetailCustomForSave(int requestId);
    }

    public interface ITargetRequestAppService : IAdministrativeRequestAppService<WfMasterRequestDto>
    {
        void Add(WfMasterRequestDto value);
        void Edit(WfMasterRequestDto value);
        /// <summary>Writes the achievement status of a stored target request.</summary>
        void UpdateTargetRequest(WfMasterRequestDto value);
        List<AchievementStatusDto> GetAchievementStatus();
        /// <summary>The measure categories of the employee's target requests.</summary>
        List<int> GetMeasureCategoryCodesByEmployee(int employeeCode);
    }

    public interface IMedicalInsuranceRequestAppService : IAdministrativeRequestAsyncAppService<WfMasterRequestDto>
    {
        /// <summary>Creates the request when the DTO has no code, else edits it (the routes pass id 0).</summary>
        Task SaveMedicalInsuranceRequest(WfMedicalInsuranceRequestSaveDto value, int id);
        List<MedicalInsuranceRequestStatusDto> GetMedicalInsuranceRequestStatus();
    }

    public interface IIntroductionletterRequestAppService : IAdministrativeRequestAsyncAppService<WfIntroductionletterRequestSaveDto>
    {
        /// <summary>Creates the request when the DTO has no code, else edits it.</summary>
        Task SaveIntroductionletterRequest(WfIntroductionletterRequestSaveDto value);
        /// <summary>Mails the request's employee that his letter request is approved.</summary>
        Task SendEmailAfterApprovingRequest(int id, long actionBy);
        List<LetterTypeDto> GetletterTypes();
        List<LetterAuthorityDto> GetLetterAuthorities();
        List<LetterAuthenticationDto> GetLetterAuthentications();
    }

    public interface IEmployeeDelegationRequestAppService
    {
        LogData LogData { get; set; }
        SendMailData SendMailData { get; set; }
        Task<WfEmployeeDelegationRequestDto> GetById(int id);
        /// <summary>Saves the request and a delegation row for it.</summary>
        Task Add(WfMasterRequestDto value);
        int GetMasterRequestCodeByDelegationId(int delegationId);
        Task Remove(int id, long actionBy);
    }

    public interface IMasterRequestsSignatureAppService
    {
        /// <summary>The master request's signatures in level order; withNavigation adds the signers' names.</summary>
        Task<List<WfMasterRequestSignatureDto>> GetMasterRequestsSignatures(int masterRequestCode, bool withNavigation);
    }
}
