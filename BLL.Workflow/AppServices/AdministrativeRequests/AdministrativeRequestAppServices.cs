/*
 * Defines the administrative request services, one per request kind, over the master-request
 * workflow. Each service fixes its RequestTypeCode and gets listing, reading and removal from the
 * AdministrativeRequestAppService bases. Its Add and Edit hand the DTO to AddRequest or
 * EditRequest. The card, target and letter services then write their detail row through SaveDetail
 * and read it back by overriding WithDetail. That order matters, because the detail is keyed by
 * the MasterRequestCode the DTO holds after the request is saved. The file ends with a standalone
 * service that lists a request's signatures by level.
 */
using AutoMapper;
using BLL.Workflow._IAppServices.AdministrativeRequests;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities.AdministrativeRequests;
using DAL.Workflow.WorkflowGlobal;
using DALTATO.Integration;
using Microsoft.EntityFrameworkCore;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using Models.Workflow.BasicData.Dto;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BLL.Workflow.AppServices.AdministrativeRequests
{
    /// <summary>
    /// Scholarship requests read as plain WfMasterRequestDto. The class keeps the base's default
    /// WithDetail, so GetById and GetDetails return the master fields only.
    /// </summary>
    public class ScholarshipRequestAppService : AdministrativeRequestAppService<WfMasterRequestDto>, IScholarshipRequestAppService
    {
        public ScholarshipRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.Scholarship;

        /// <summary>
        /// The out parameter carries the employee list that AddRequest returns, so the controller
        /// gets the recipients without a second query; Edit does the same with EditRequest.
        /// </summary>
        public void Add(WfMasterRequestDto value, out List<EmployeeDto> recipients) => recipients = AddRequest(value);
        public void Edit(WfMasterRequestDto value, out List<EmployeeDto> recipients) => recipients = EditRequest(value);
    }

    public class ChangeSectionDepartRequestAppService : AdministrativeRequestAppService<WfMasterRequestDto>, IChangeSectionDepartRequestAppService
    {
        public ChangeSectionDepartRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.ChangeSectionDepart;

        /// <summary>
        /// Same shape as the scholarship service, but Add and Edit take the change-section save DTO
        /// while reads still answer WfMasterRequestDto.
        /// </summary>
        public void Add(WfChangeSectionDepartRequestSaveDto value, out List<EmployeeDto> recipients) => recipients = AddRequest(value);
        public void Edit(WfChangeSectionDepartRequestSaveDto value, out List<EmployeeDto> recipients) => recipients = EditRequest(value);
    }

    public class VehicleRequestAppService : AdministrativeRequestAppService<WfMasterRequestDto>, IVehicleRequestAppService
    {
        public VehicleRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.Vehicle;

        /// <summary>
        /// Here the list AddRequest returns is dropped, so callers of the vehicle, maintenance,
        /// medical-inquiry and task-force services get no recipients back.
        /// </summary>
        public void Add(WfVehiclesRequestSaveDto value) => AddRequest(value);
        public void Edit(WfVehiclesRequestSaveDto value) => EditRequest(value);
    }

    public class MaintenanceRequestAppService : AdministrativeRequestAppService<WfMasterRequestDto>, IMaintenanceRequestAppService
    {
        public MaintenanceRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.Maintenance;

        public void Add(WfMaintenancesRequestSaveDto value) => AddRequest(value);
        public void Edit(WfMaintenancesRequestSaveDto value) => EditRequest(value);
    }

    public class MedicalInquiryRequestAppService : AdministrativeRequestAppService<WfMasterRequestDto>, IMedicalInquiryRequestAppService
    {
        public MedicalInquiryRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.MedicalInquiry;

        public void Add(WfMedicalInquiryContractRequestSaveDto value) => AddRequest(value);
        public void Edit(WfMedicalInquiryContractRequestSaveDto value) => EditRequest(value);
    }

    public class TaskForceRequestAppService : AdministrativeRequestAppService<WfMasterRequestDto>, ITaskForceRequestAppService
    {
        public TaskForceRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.TaskForce;

        public void Add(WfTaskForceRequestSaveDto value) => AddRequest(value);
        public void Edit(WfTaskForceRequestSaveDto value) => EditRequest(value);
        /// <summary>
        /// Task-force directions come from the generic GetLookup over the TaskForceDirection
        /// entity, mapped to its DTO.
        /// </summary>
        public List<TaskForceDirectionDto> GetTaskForceDirections() => GetLookup<TaskForceDirection, TaskForceDirectionDto>();
    }

    /// <summary>
    /// TDto is the save DTO here, so every inherited read returns an object that WithDetail can
    /// fill with CardNo.
    /// </summary>
    public class PrintBusinessCardRequestAppService : AdministrativeRequestAppService<WfPrintBusinessCardRequestSaveDto>, IPrintBusinessCardRequestAppService
    {
        public PrintBusinessCardRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.PrintBusinessCard;

        public void Add(WfPrintBusinessCardRequestSaveDto value)
        {
            // AddRequest goes first because SaveCardNo keys the detail row by
            // value.MasterRequestCode.Value. That code must be set by then, or .Value throws
            // InvalidOperationException.
            AddRequest(value);
            SaveCardNo(value);
        }

        public void Edit(WfPrintBusinessCardRequestSaveDto value)
        {
            EditRequest(value);
            SaveCardNo(value);
        }

        public List<string> GetAllCardNo()
        {
            // Lists the card numbers in use across all card requests: nulls are dropped,
            // duplicates merged, then the rest sorted. For example, stored "B", null, "A", "A"
            // give ["A", "B"].
            return _context.WfPrintBusinessCardRequests.Where(p => p.CardNo != null).Select(p => p.CardNo).Distinct().OrderBy(p => p).ToList();
        }

        protected override WfPrintBusinessCardRequestSaveDto WithDetail(WfPrintBusinessCardRequestSaveDto dto)
        {
            // Find looks the detail up by key using the request's master code. When no detail row
            // exists, CardNo is set to null.
            if (dto != null)
                dto.CardNo = _context.WfPrintBusinessCardRequests.Find(dto.MasterRequestCode)?.CardNo;
            return dto;
        }

        private void SaveCardNo(WfPrintBusinessCardRequestSaveDto value)
        {
            // A null CardNo in the DTO keeps the stored one, so Add and Edit cannot clear a card
            // number. For example, stored "123" plus an edit without CardNo stays "123".
            SaveDetail<WfPrintBusinessCardRequest>(value.MasterRequestCode.Value, p => p.CardNo = value.CardNo ?? p.CardNo);
        }
    }

    public class ReimbursementRequestAppService : AdministrativeRequestAppService<WfMasterRequestDto>, IReimbursementRequestAppService
    {
        public ReimbursementRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.Reimbursement;

        /// <summary>
        /// The work runs synchronously, and the returned task is already complete, matching a
        /// controller that awaits it.
        /// </summary>
        public Task Add(WfReimbursementRequestSaveDto value)
        {
            AddRequest(value);
            return Task.CompletedTask;
        }

        public Task Edit(WfReimbursementRequestSaveDto value)
        {
            EditRequest(value);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns the save DTO through GetDto without passing it through WithDetail, unlike the
        /// inherited reads.
        /// </summary>
        public WfReimbursementRequestSaveDto GetDetailCustomForSave(int requestId) => GetDto<WfReimbursementRequestSaveDto>(requestId);
    }

    /// <summary>
    /// Target requests keep MeasureCategoryCode and AchievementStatusCode in a WfTargetRequest row
    /// keyed by the master code. Add and Edit write that row after the request, and WithDetail
    /// copies it back into reads.
    /// </summary>
    public class TargetRequestAppService : AdministrativeRequestAppService<WfMasterRequestDto>, ITargetRequestAppService
    {
        public TargetRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.Target;

        public void Add(WfMasterRequestDto value)
        {
            AddRequest(value);
            SaveTarget(value);
        }

        public void Edit(WfMasterRequestDto value)
        {
            EditRequest(value);
            SaveTarget(value);
        }

        public void UpdateTargetRequest(WfMasterRequestDto value)
        {
            // Loads the stored request first and keys the detail by its code. Unlike SaveTarget,
            // the status is assigned as given, so a null AchievementStatusCode clears it.
            var request = Find(value.MasterRequestCode.GetValueOrDefault());
            SaveDetail<WfTargetRequest>(request.MasterRequestCode, p => p.AchievementStatusCode = value.AchievementStatusCode);
        }

        public List<AchievementStatusDto> GetAchievementStatus() => GetLookup<AchievementStatus, AchievementStatusDto>();

        public List<int> GetMeasureCategoryCodesByEmployee(int employeeCode)
        {
            // Joins this service's Requests for the employee with their target rows, then keeps
            // the distinct non-null measure categories in ascending order. For example, categories
            // 3, null, 1, 3 give [1, 3].
            return Requests.Where(p => p.EmployeeCode == employeeCode)
                .Join(_context.WfTargetRequests, p => p.MasterRequestCode, p => p.MasterRequestCode, (request, target) => target.MeasureCategoryCode)
                .Where(p => p != null).Select(p => p.Value).Distinct().OrderBy(p => p).ToList();
        }

        protected override WfMasterRequestDto WithDetail(WfMasterRequestDto dto)
        {
            // A null DTO skips the lookup, and a request with no target row is returned with the
            // DTO's own values untouched.
            var target = dto == null ? null : _context.WfTargetRequests.Find(dto.MasterRequestCode);
            if (target != null)
            {
                dto.MeasureCategoryCode = target.MeasureCategoryCode;
                dto.AchievementStatusCode = target.AchievementStatusCode;
            }
            return dto;
        }

        private void SaveTarget(WfMasterRequestDto value)
        {
            SaveDetail<WfTargetRequest>(value.MasterRequestCode.Value, p =>
            {
                // Each field falls back to the stored value when the DTO's is null, so Add and
                // Edit only overwrite what the caller supplied.
                p.MeasureCategoryCode = value.MeasureCategoryCode ?? p.MeasureCategoryCode;
                p.AchievementStatusCode = value.AchievementStatusCode ?? p.AchievementStatusCode;
            });
        }
    }

    /// <summary>
    /// Uses the async base, so GetById and GetDetails return tasks wrapping the same synchronous
    /// reads.
    /// </summary>
    public class MedicalInsuranceRequestAppService : AdministrativeRequestAsyncAppService<WfMasterRequestDto>, IMedicalInsuranceRequestAppService
    {
        public MedicalInsuranceRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.MedicalInsurance;

        public Task SaveMedicalInsuranceRequest(WfMedicalInsuranceRequestSaveDto value, int id)
        {
            // SaveRequest adds when MasterRequestCode is null or 0 and edits otherwise, so one
            // entry point serves both.
            SaveRequest(value);
            return Task.CompletedTask;
        }

        public List<MedicalInsuranceRequestStatusDto> GetMedicalInsuranceRequestStatus() => GetLookup<MedicalInsuranceRequestStatus, MedicalInsuranceRequestStatusDto>();
    }

    /// <summary>
    /// TDto is the introduction-letter save DTO, so reads come back with the three letter codes
    /// filled by WithDetail.
    /// </summary>
    public class IntroductionletterRequestAppService : AdministrativeRequestAsyncAppService<WfIntroductionletterRequestSaveDto>, IIntroductionletterRequestAppService
    {
        public IntroductionletterRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.IntroductionLetter;

        public Task SaveIntroductionletterRequest(WfIntroductionletterRequestSaveDto value)
        {
            SaveRequest(value);
            // Runs after SaveRequest because it needs the master code. A null letter code keeps
            // the stored value, as in the other detail saves.
            SaveDetail<WfIntroductionletterRequest>(value.MasterRequestCode.Value, p =>
            {
                p.LetterTypeCode = value.LetterTypeCode ?? p.LetterTypeCode;
                p.LetterAuthorityCode = value.LetterAuthorityCode ?? p.LetterAuthorityCode;
                p.LetterAuthenticationCode = value.LetterAuthenticationCode ?? p.LetterAuthenticationCode;
            });
            return Task.CompletedTask;
        }

        public Task SendEmailAfterApprovingRequest(int id, long actionBy)
        {
            // Find(id) gives the request's EmployeeCode. That employee's row is mapped to
            // EmployeeDto so Notify can send the message to that one employee.
            var employee = _mapper.Map<EmployeeDto>(_context.Employees.Find(Find(id).EmployeeCode));
            Notify(new List<EmployeeDto> { employee }, $"Your introduction letter request {id} is approved");
            return Task.CompletedTask;
        }

        public List<LetterTypeDto> GetletterTypes() => GetLookup<LetterType, LetterTypeDto>();
        public List<LetterAuthorityDto> GetLetterAuthorities() => GetLookup<LetterAuthority, LetterAuthorityDto>();
        public List<LetterAuthenticationDto> GetLetterAuthentications() => GetLookup<LetterAuthentication, LetterAuthenticationDto>();

        protected override WfIntroductionletterRequestSaveDto WithDetail(WfIntroductionletterRequestSaveDto dto)
        {
            // Copies the three letter codes from the detail row keyed by the master code. A null
            // DTO or a missing row leaves the DTO as it is.
            var letter = dto == null ? null : _context.WfIntroductionletterRequests.Find(dto.MasterRequestCode);
            if (letter != null)
            {
                dto.LetterTypeCode = letter.LetterTypeCode;
                dto.LetterAuthorityCode = letter.LetterAuthorityCode;
                dto.LetterAuthenticationCode = letter.LetterAuthenticationCode;
            }
            return dto;
        }
    }

    /// <summary>
    /// Derives from the non-generic base, so it has no inherited GetAll or GetWithOutSigById. It
    /// defines its own GetById, and an Add with no matching Edit.
    /// </summary>
    public class EmployeeDelegationRequestAppService : AdministrativeRequestAppService, IEmployeeDelegationRequestAppService
    {
        public EmployeeDelegationRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.EmployeeDelegation;

        public Task<WfEmployeeDelegationRequestDto> GetById(int id)
        {
            // DelegationId comes from the first delegation row with this master code; if there is
            // none, it gets the default of its type.
            var dto = GetDto<WfEmployeeDelegationRequestDto>(id);
            if (dto != null)
                dto.DelegationId = _context.EmployeeDelegations.Where(p => p.MasterRequestCode == id).Select(p => p.DelegationId).FirstOrDefault();
            return Task.FromResult(dto);
        }

        public Task Add(WfMasterRequestDto value)
        {
            AddRequest(value);
            // After AddRequest has set the code, a delegation row is linked to it and saved on its
            // own, logged with LogData under the action "Add".
            var delegation = new EmployeeDelegation { MasterRequestCode = value.MasterRequestCode.Value };
            _context.EmployeeDelegations.Add(delegation);
            _context.SaveChanges(LogData, "Add", delegation);
            return Task.CompletedTask;
        }

        public int GetMasterRequestCodeByDelegationId(int delegationId)
        {
            // The cast to int? makes a missing row give null instead of 0, so an unknown id throws
            // KeyNotFoundException rather than returning code 0.
            return _context.EmployeeDelegations.Where(p => p.DelegationId == delegationId).Select(p => (int?)p.MasterRequestCode).FirstOrDefault()
                ?? throw new KeyNotFoundException($"No delegation has the id {delegationId}.");
        }
    }

    /// <summary>
    /// Stands alone: it takes only the context and mapper and reads the master-request signature
    /// table directly.
    /// </summary>
    public class MasterRequestsSignatureAppService : IMasterRequestsSignatureAppService
    {
        #region Fields
        private readonly WorkflowContext _context;
        private readonly IMapper _mapper;
        #endregion Fields

        #region Constructor
        public MasterRequestsSignatureAppService(WorkflowContext context, IMapper mapper)
        {
            _context = context;
            _mapper = mapper;
        }
        #endregion Constructor

        public Task<List<WfMasterRequestSignatureDto>> GetMasterRequestsSignatures(int masterRequestCode, bool withNavigation)
        {
            var query = _context.WfMasterRequestSignatures.Where(p => p.MasterRequestCode == masterRequestCode);
            // The user navigation is loaded only when asked for, so callers that don't need user
            // data skip the join.
            if (withNavigation)
                query = query.Include(p => p.UserCodeNavigation);
            // Signatures come back ordered by LevelNo, and a request with none gives an empty
            // list. The query runs synchronously and Task.FromResult wraps the result.
            return Task.FromResult(_mapper.Map<List<WfMasterRequestSignatureDto>>(query.OrderBy(p => p.LevelNo).ToList()));
        }
    }
}
