using AutoMapper;
using BLL.Workflow._IAppServices.RecruitRequests;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities.RecruitRequests;
using DAL.Workflow.WorkflowGlobal;
using DALTATO.ExtensionMethods;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using Microsoft.EntityFrameworkCore;
using Models.Workflow;
using Models.Workflow.RecruitRequests.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BLL.Workflow.AppServices.RecruitRequests
{
    /// <summary>Casual requests (casual workers asked for a section's position) in their own tables, and their signatures.</summary>
    public class CasualRequestAppService : WorkflowAppService, ICasualRequestAppService, ICasualRequestSignatureAppService
    {
        #region Constructor
        public CasualRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        #endregion Constructor

        public PagingResult<CasualRequestGridDto> GetAll(RequestSearchDto search)
        {
            var userCode = (int?)search.SrchUserId;
            var rows = Named(_context.CasualRequests)
                .WhereIf(search.EmployeeCode.HasValue, p => p.EmployeeCode == search.EmployeeCode)
                .WhereIf(search.WfRequestStatusCode.HasValue, p => p.WfRequestStatusCode == search.WfRequestStatusCode)
                .WhereIf(search.DateFrom.HasValue, p => p.RequestDate >= search.DateFrom)
                .WhereIf(search.DateTo.HasValue, p => p.RequestDate <= search.DateTo)
                .WhereIf(userCode.HasValue, p => p.EmployeeCode == userCode || p.CreatedBy == userCode)
                .OrderByDescending(p => p.RequestDate).ThenByDescending(p => p.CasualRequestCode).ToList();
            return PagingResult<CasualRequestGridDto>.Create(_mapper.Map<List<CasualRequestGridDto>>(rows), search.PageNumber, search.PageSize);
        }

        public CasualRequestDto GetById(int id) => _mapper.Map<CasualRequestDto>(_context.CasualRequests.Find(id));
        public CasualRequestDto GetWithOutSigById(int id) => _mapper.Map<CasualRequestDto>(Named(_context.CasualRequests).FirstOrDefault(p => p.CasualRequestCode == id));

        public CasualRequestDto GetDetails(int id)
        {
            return _mapper.Map<CasualRequestDto>(Named(_context.CasualRequests)
                .Include(p => p.CasualRequestSignatures.OrderBy(s => s.LevelNo)).ThenInclude(p => p.User).FirstOrDefault(p => p.CasualRequestCode == id));
        }

        public void SaveCasualRequest(CasualRequestDto value, int id, long actionBy)
        {
            var entity = id == 0 ? new CasualRequest { EmployeeCode = (int)actionBy, WfRequestStatusCode = (int)WfRequestStatusCode.Pending } : Find(id, false);
            // The status, cancel flag and signatures are the workflow's (the signatures are not loaded, so the
            // map leaves them alone); an employee the DTO leaves out stays.
            value.EmployeeCode ??= entity.EmployeeCode;
            value.WfRequestStatusCode = entity.WfRequestStatusCode;
            value.Canceled = entity.Canceled;
            value.CasualRequestSignatures = null;
            _mapper.Map(value, entity);
            if (id == 0)
            {
                entity.RequestDate ??= DateTime.Now;
                entity.TrackCode = ChooseTrack(value.TrackCode, RequestTypeCode.Casual);
                entity.CasualRequestSignatures = CreateSignatures<CasualRequestSignature>(entity.TrackCode.Value, entity.EmployeeCode);
                _context.CasualRequests.Add(entity);
            }
            _context.SaveChanges(LogData, id == 0 ? "Add" : "Edit", entity);
            value.CasualRequestCode = entity.CasualRequestCode;
            _context.Entry(entity).Collection(p => p.CasualRequestSignatures).Load();
            NotifyApprovers(entity.CasualRequestSignatures, Subject(entity));
        }

        public Task Remove(int id, long actionBy)
        {
            var entity = Find(id);
            _context.CasualRequests.Remove(entity);
            _context.SaveChanges(LogData, "Remove", entity);
            return Task.CompletedTask;
        }

        public void CancelRequest(int id, long actionBy, DateTime actionDate)
        {
            var entity = Find(id);
            entity.Canceled = true;
            entity.WfRequestStatusCode = (int)WfRequestStatusCode.Canceled;
            entity.ModifiedBy = (int)actionBy;
            entity.ModifiedDate = actionDate;
            _context.SaveChanges(LogData, "Cancel", entity);
        }

        public SectionPositionAndBudgetCustom GetSectionAndPositionsAndBuget(long actionBy, byte locationCode)
        {
            var sectionCode = _context.Employees.Where(p => p.EmployeeCode == actionBy && p.LocationCode == locationCode).Select(p => p.SectionCode).FirstOrDefault();
            return new SectionPositionAndBudgetCustom { SectionCode = sectionCode, Positions = _mapper.Map<List<ManpowerBudgetLineDto>>(_context.BudgetLines(sectionCode, null)) };
        }

        /// <summary>The request and the employees at the location who hold its section and position; the list does not depend on securityUser.</summary>
        public CasualRequestAndSectionPositionSecurityUsersCustom GetCasualRequestAndSectionPositionSecurityUsers(int securityUser, byte locationCode, int requestCode)
        {
            var request = GetWithOutSigById(requestCode);
            var users = request == null ? new List<EmployeeDto>() : _mapper.Map<List<EmployeeDto>>(_context.Employees
                .Where(p => p.LocationCode == locationCode && p.SectionCode == request.SectionCode && p.PositionCode == request.PositionCode).OrderBy(p => p.EmployeeCode).ToList());
            return new CasualRequestAndSectionPositionSecurityUsersCustom { CasualRequest = request, SecurityUsers = users };
        }

        #region Signatures
        public CasualRequestSignatureDto GetSignatureById(int id)
        {
            return _mapper.Map<CasualRequestSignatureDto>(_context.CasualRequestSignatures.Include(p => p.User).FirstOrDefault(p => p.CasualRequestSignatureId == id));
        }

        public Task<List<CasualRequestSignatureDto>> GetCasualRequestSignature(int id)
        {
            return Task.FromResult(_mapper.Map<List<CasualRequestSignatureDto>>(_context.CasualRequestSignatures.Include(p => p.User)
                .Where(p => p.CasualRequestCode == id).OrderBy(p => p.LevelNo).ThenBy(p => p.UserCode).ToList()));
        }

        public PagingResult<CasualRequestGridDto> GetRequestSignaturesByUser(RequestSearchDto search)
        {
            var rows = Named(_context.CasualRequests).Include(p => p.CasualRequestSignatures)
                .Where(p => p.WfRequestStatusCode == (int)WfRequestStatusCode.Pending).ToList()
                .Where(p => p.CasualRequestSignatures.Any(s => s.UserCode == search.SrchUserId && s.SignatureStatus == (int)SignatureStatus.Waiting && s.LevelNo == CurrentLevel(p.CasualRequestSignatures)))
                .OrderByDescending(p => p.RequestDate).ThenByDescending(p => p.CasualRequestCode);
            return PagingResult<CasualRequestGridDto>.Create(_mapper.Map<List<CasualRequestGridDto>>(rows), search.PageNumber, search.PageSize);
        }

        public void SaveSignature(CasualRequestSignatureDto value)
        {
            var request = Find(value.CasualRequestCode);
            var level = CurrentLevel(request.CasualRequestSignatures);
            Sign(request, request.CasualRequestSignatures, value.UserCode.GetValueOrDefault(), value.SignatureStatus, value.Notes, value.SignatureDate, Subject(request));
            _context.SaveChanges(LogData, "Sign", request.CasualRequestSignatures.First(p => p.LevelNo == level && p.UserCode == value.UserCode));
        }
        #endregion Signatures

        private CasualRequest Find(int id, bool withSignatures = true)
        {
            return (withSignatures ? _context.CasualRequests.Include(p => p.CasualRequestSignatures) : _context.CasualRequests.AsQueryable()).FirstOrDefault(p => p.CasualRequestCode == id)
                ?? throw new KeyNotFoundException($"No casual request has the code {id}.");
        }

        private static IQueryable<CasualRequest> Named(IQueryable<CasualRequest> requests) => requests.Include(p => p.Employee).Include(p => p.WfRequestStatus);

        private static string Subject(CasualRequest request) => $"Casual request {request.CasualRequestCode} waits for your signature";
    }
}
