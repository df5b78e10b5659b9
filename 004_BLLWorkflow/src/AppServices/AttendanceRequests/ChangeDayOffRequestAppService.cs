using AutoMapper;
using BLL.Workflow._IAppServices.AttendanceRrequests;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities.AttendanceRequests;
using DAL.Workflow.WorkflowGlobal;
using DALTATO.ExtensionMethods;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using Microsoft.EntityFrameworkCore;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BLL.Workflow.AppServices.AttendanceRequests
{
    /// <summary>Change-day-off requests and their signatures, kept in their own tables.</summary>
    public class ChangeDayOffRequestAppService : WorkflowAppService, IChangeDayOffRequestAppService, IChangeDayOffRequestSignatureAppService
    {
        #region Constructor
        public ChangeDayOffRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager)
            : base(context, mapper, integrationManager)
        {
        }
        #endregion Constructor

        #region Request
        public PagingResult<ChangeDayoffRequestDto> GetAll(RequestSearchDto search)
        {
            var userCode = (int?)search.SrchUserId;
            return Page(Named(_context.ChangeDayoffRequests)
                .WhereIf(search.EmployeeCode.HasValue, p => p.EmployeeCode == search.EmployeeCode)
                .WhereIf(search.WfRequestStatusCode.HasValue, p => p.WfRequestStatusCode == search.WfRequestStatusCode)
                .WhereIf(search.DateFrom.HasValue, p => p.RequestDate >= search.DateFrom)
                .WhereIf(search.DateTo.HasValue, p => p.RequestDate <= search.DateTo)
                .WhereIf(userCode.HasValue, p => p.EmployeeCode == userCode || p.CreatedBy == userCode).ToList(), search);
        }

        public ChangeDayoffRequestDto GetDetails(long id)
        {
            return _mapper.Map<ChangeDayoffRequestDto>(Named(_context.ChangeDayoffRequests)
                .Include(p => p.ChangeDayoffRequestSignatures.OrderBy(s => s.LevelNo)).ThenInclude(p => p.User)
                .FirstOrDefault(p => p.ChangeDayoffRequestId == id));
        }

        public ChangeDayoffRequestDto GetById(long id)
        {
            return _mapper.Map<ChangeDayoffRequestDto>(_context.ChangeDayoffRequests.FirstOrDefault(p => p.ChangeDayoffRequestId == id));
        }

        /// <summary>
        /// A new request is pending with its track's waiting signatures; an edit leaves the workflow
        /// state (status, cancel, signatures) as stored. The approvers of the current level are notified.
        /// </summary>
        public void SaveChangeDayOffRequest(ChangeDayoffRequestDto value, long id)
        {
            ChangeDayoffRequest entity;
            if (id == 0)
            {
                entity = _mapper.Map<ChangeDayoffRequest>(value);
                entity.ChangeDayoffRequestId = 0;
                entity.RequestDate ??= DateTime.Now;
                entity.WfRequestStatusCode = (int)WfRequestStatusCode.Pending;
                entity.Canceled = false;
                entity.TrackCode = ChooseTrack(value.TrackCode, RequestTypeCode.ChangeDayOff);
                entity.ChangeDayoffRequestSignatures = CreateSignatures<ChangeDayoffRequestSignature>(entity.TrackCode.Value, entity.EmployeeCode);
                _context.ChangeDayoffRequests.Add(entity);
            }
            else
            {
                // The map writes defaults for the DTO's null status, cancel and signatures: they are put back.
                entity = Find(id);
                var (status, canceled, signatures) = (entity.WfRequestStatusCode, entity.Canceled, entity.ChangeDayoffRequestSignatures);
                _mapper.Map(value, entity);
                (entity.ChangeDayoffRequestId, entity.WfRequestStatusCode, entity.Canceled, entity.ChangeDayoffRequestSignatures) = (id, status, canceled, signatures);
            }
            _context.SaveChanges(LogData, id == 0 ? "Add" : "Edit", entity);
            value.ChangeDayoffRequestId = entity.ChangeDayoffRequestId;
            NotifyApprovers(entity.ChangeDayoffRequestSignatures, $"ChangeDayOff request {entity.ChangeDayoffRequestId} waits for your signature");
        }

        /// <summary>Deletes the request with its signatures.</summary>
        public void Remove(long id, long actionBy)
        {
            var entity = Find(id);
            _context.ChangeDayoffRequests.Remove(entity);
            _context.SaveChanges(LogData, "Remove", entity);
        }

        public void CancelRequest(long id, long actionBy, DateTime actionDate)
        {
            var entity = Find(id);
            entity.Canceled = true;
            entity.WfRequestStatusCode = (int)WfRequestStatusCode.Canceled;
            entity.ModifiedBy = (int)actionBy;
            entity.ModifiedDate = actionDate;
            _context.SaveChanges(LogData, "Cancel", entity);
        }
        #endregion Request

        #region Signature
        public ChangeDayoffRequestSignatureDto GetSignatureById(int id)
        {
            return _mapper.Map<ChangeDayoffRequestSignatureDto>(_context.ChangeDayoffRequestSignatures.Include(p => p.User).FirstOrDefault(p => p.ChangeDayoffRequestSignatureId == id));
        }

        public async Task<List<ChangeDayoffRequestSignatureDto>> GetChangeDayOffRequestSignatures(long requestId)
        {
            return _mapper.Map<List<ChangeDayoffRequestSignatureDto>>(await _context.ChangeDayoffRequestSignatures.Include(p => p.User)
                .Where(p => p.ChangeDayoffRequestId == requestId).OrderBy(p => p.LevelNo).ToListAsync());
        }

        public PagingResult<ChangeDayoffRequestDto> GetRequestSignaturesByUser(RequestSearchDto search)
        {
            var userCode = (int?)search.SrchUserId;
            return Page(Named(_context.ChangeDayoffRequests).Include(p => p.ChangeDayoffRequestSignatures)
                .Where(p => p.WfRequestStatusCode == (int)WfRequestStatusCode.Pending && p.ChangeDayoffRequestSignatures.Any(s => s.UserCode == userCode && s.SignatureStatus == (int)SignatureStatus.Waiting))
                .ToList().Where(p => p.ChangeDayoffRequestSignatures.Any(s => s.UserCode == userCode && s.LevelNo == CurrentLevel(p.ChangeDayoffRequestSignatures))), search);
        }

        public PagingResult<ChangeDayoffRequestSignatureDto> GetRequestHistoryForEmployee(RequestSearchDto search)
        {
            var rows = _context.ChangeDayoffRequestSignatures.Include(p => p.User)
                .Where(p => p.SignatureStatus != (int)SignatureStatus.Waiting)
                .WhereIf(search.EmployeeCode.HasValue, p => _context.ChangeDayoffRequests.Any(r => r.ChangeDayoffRequestId == p.ChangeDayoffRequestId && r.EmployeeCode == search.EmployeeCode))
                .OrderByDescending(p => p.SignatureDate).ThenByDescending(p => p.ChangeDayoffRequestSignatureId).ToList();
            return PagingResult<ChangeDayoffRequestSignatureDto>.Create(_mapper.Map<List<ChangeDayoffRequestSignatureDto>>(rows), search.PageNumber, search.PageSize);
        }

        /// <summary>The caller (value.UserId) gives his waiting signature of the request's current level.</summary>
        public void SaveSignature(ChangeDayoffRequestSignatureDto value)
        {
            var request = Find(value.ChangeDayoffRequestId);
            var level = CurrentLevel(request.ChangeDayoffRequestSignatures);
            var signature = request.ChangeDayoffRequestSignatures.FirstOrDefault(p => p.LevelNo == level && p.UserCode == value.UserId);
            Sign(request, request.ChangeDayoffRequestSignatures, value.UserId, value.SignatureStatus, value.Notes, value.SignatureDate,
                $"ChangeDayOff request {request.ChangeDayoffRequestId} waits for your signature");
            _context.SaveChanges(LogData, "Sign", signature);
        }
        #endregion Signature

        #region Helpers
        private ChangeDayoffRequest Find(long id)
        {
            return _context.ChangeDayoffRequests.Include(p => p.ChangeDayoffRequestSignatures).FirstOrDefault(p => p.ChangeDayoffRequestId == id)
                ?? throw new KeyNotFoundException($"No change-day-off request has the id {id}.");
        }

        private static IQueryable<ChangeDayoffRequest> Named(IQueryable<ChangeDayoffRequest> requests)
        {
            return requests.Include(p => p.Employee).Include(p => p.WfRequestStatus);
        }

        /// <summary>Newest first, one page.</summary>
        private PagingResult<ChangeDayoffRequestDto> Page(IEnumerable<ChangeDayoffRequest> rows, RequestSearchDto search)
        {
            var ordered = rows.OrderByDescending(p => p.RequestDate).ThenByDescending(p => p.ChangeDayoffRequestId);
            return PagingResult<ChangeDayoffRequestDto>.Create(_mapper.Map<List<ChangeDayoffRequestDto>>(ordered), search.PageNumber, search.PageSize);
        }
        #endregion Helpers
    }
}
