/*
 * Holds four recruitment request services built on RecruitRequestAppService: assignment, manpower
 * budget, new job and contract renewal. Each sets its request type, and those with a detail table
 * supply SaveDetail and WithDetail through generic helpers keyed by the master code. Beyond that
 * they add lookups for screens, a section's budget lines and the job conditions a new-job request
 * has read. For renewals, they add the step that writes an approved renewal's new end date onto
 * the employee.
 */
using AutoMapper;
using BLL.Workflow._IAppServices.RecruitRequests;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
using DAL.Workflow.Entities.RecruitRequests;
using DAL.Workflow.IRepositories;
using DAL.Workflow.Models;
using DAL.Workflow.WorkflowGlobal;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using Models.Workflow;
using Models.Workflow.BasicData.Dto;
using Models.Workflow.RecruitRequests.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BLL.Workflow.AppServices.RecruitRequests
{
    public class AssignmentRequestAppService : RecruitRequestAppService<WfAssignmentRequestSaveDto>, IAssignmentRequestAppService
    {
        public AssignmentRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.Assignment;

        public PagingResult<AssignmentRequestOutPutGridDto> GetAll(RequestSearchDto search)
        {
            // The base search result is remapped row by row to the grid DTO, keeping the total
            // count.
            var page = Search(search, null);
            return new PagingResult<AssignmentRequestOutPutGridDto> { Rows = _mapper.Map<List<AssignmentRequestOutPutGridDto>>(page.Rows), TotalCount = page.TotalCount };
        }

        public List<ContractDto> GetAssignmentRequestContracts() => GetLookup<Contract, ContractDto>();
    }

    public class ManpowerBudgetRequestAppService : RecruitRequestAppService<WfManpowerBudgetRequestSaveDto>, IManpowerBudgetRequestAppService
    {
        public ManpowerBudgetRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.ManpowerBudget;

        public PagingResult<WfMasterRequestDto> GetAll(RequestSearchDto search) => Search(search, null);
        /// <summary>
        /// The section and the optional master request code both go to the context's BudgetLines.
        /// </summary>
        public List<ManpowerBudgetLineDto> GetPositionBudgetDetails(string sectionCode, int? masterRequestCode) => _mapper.Map<List<ManpowerBudgetLineDto>>(_context.BudgetLines(sectionCode, masterRequestCode));
        /// <summary>
        /// MasterRequestCode must hold a value when the detail is saved, since .Value is read.
        /// </summary>
        protected override void SaveDetail(WfManpowerBudgetRequestSaveDto value) => SaveDetail<WfManpowerBudgetRequest>(value.MasterRequestCode.Value, value);
        protected override WfManpowerBudgetRequestSaveDto WithDetail(WfManpowerBudgetRequestSaveDto dto) => WithDetail<WfManpowerBudgetRequest>(dto);
    }

    public class NewJobRequestAppService : RecruitRequestAppService<WfNewJobRequestSaveDto>, INewJobRequestAppService
    {
        public NewJobRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.NewJob;

        public PagingResult<WfMasterRequestDto> GetAll(RequestSearchDto search) => Search(search, null);
        public Task<WfNewJobRequestSaveDto> GetDetailsForNewJobFront(int id) => GetDetails(id);
        /// <summary>
        /// A DTO that already carries a master code is edited; one without it is added.
        /// </summary>
        public Task SaveNewJobRequest(WfNewJobRequestSaveDto value) => value.MasterRequestCode.HasValue ? Edit(value) : Add(value);
        /// <summary>
        /// The cast to long picks the inherited Remove(int, long); without it, this call would
        /// resolve to this same method.
        /// </summary>
        public Task Remove(int id, int actionBy) => Remove(id, (long)actionBy);

        public List<JobConditionDto> GetConditionRead(int? masterRequestCode)
        {
            // The read codes are empty when no code is given, when no new-job detail has that
            // code, or when its list is null. For example, read codes 2 and 5 mark only conditions
            // 2 and 5 of the lookup as read.
            var read = (masterRequestCode.HasValue ? _context.WfNewJobRequests.Find(masterRequestCode.Value)?.ReadJobConditionCodes : null) ?? new List<int>();
            var conditions = GetLookup<JobCondition, JobConditionDto>();
            conditions.ForEach(p => p.IsRead = read.Contains(p.Code));
            return conditions;
        }

        /// <summary>
        /// MasterRequestCode must hold a value when the detail is saved, since .Value is read.
        /// </summary>
        protected override void SaveDetail(WfNewJobRequestSaveDto value) => SaveDetail<WfNewJobRequest>(value.MasterRequestCode.Value, value);
        protected override WfNewJobRequestSaveDto WithDetail(WfNewJobRequestSaveDto dto) => WithDetail<WfNewJobRequest>(dto);
    }

    public class RenewContractRequestAppService : RecruitRequestAppService<WfRenewContractRequestSaveDto>, IRenewContractRequestAppService
    {
        #region Fields
        private readonly IEmployeeRepo<Employee> _employeeRepo;
        #endregion Fields

        public RenewContractRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager, IEmployeeRepo<Employee> employeeRepo)
            : base(context, mapper, integrationManager)
        {
            _employeeRepo = employeeRepo;
        }

        protected override RequestTypeCode RequestType => RequestTypeCode.RenewContract;

        public PagingResult<WfMasterRequestDto> GetAll(RequestSearchDto search) => Search(search, null);
        /// <summary>
        /// As in the new-job service, the cast to long sends the call to the inherited overload
        /// instead of back into this method.
        /// </summary>
        public Task Remove(int id, int actionBy) => Remove(id, (long)actionBy);
        public List<RecommendationTypeDto> GetRecommendationType() => GetLookup<RecommendationType, RecommendationTypeDto>();

        public Task<DateTime?> DocumentContract(int id)
        {
            var request = Find(id);
            // Only an approved renewal is written to the employee; any other status throws.
            if (request.WfRequestStatusCode != (int)WfRequestStatusCode.Approved)
                throw new InvalidOperationException($"Renewal request {id} is not approved.");
            var employee = _context.Employees.Find(request.EmployeeCode);
            // The renewal detail shares the master's code, so id finds it.
            employee.ContractExpireDate = _context.WfRenewContractRequests.Find(id).NewContractEndDate;
            _context.SaveChanges(LogData, "Edit", employee);
            return Task.FromResult(employee.ContractExpireDate);
        }

        public List<EmployeeInfo> GetEmployeesRenewContract(GetEmployeesRenewContractDto search, int actionBy)
        {
            // The caller's location is used, or 0 when the caller has no row or no location.
            var branchId = _context.Employees.Where(p => p.EmployeeCode == actionBy).Select(p => p.LocationCode).FirstOrDefault() ?? 0;
            // Employees are kept when their contract expiry falls within the search range, both
            // ends included.
            return _employeeRepo.GetEmployeesByBranchId(branchId, null, false, new EmployeeSearch())
                .Where(p => p.ContractExpireDate >= search.DateFrom && p.ContractExpireDate <= search.DateTo).ToList();
        }

        protected override void SaveDetail(WfRenewContractRequestSaveDto value) => SaveDetail<WfRenewContractRequest>(value.MasterRequestCode.Value, value);
        protected override WfRenewContractRequestSaveDto WithDetail(WfRenewContractRequestSaveDto dto) => WithDetail<WfRenewContractRequest>(dto);
    }
}
