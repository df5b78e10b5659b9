/*
 * Serves change-day-off requests and their signatures from their own tables by calling generic
 * WorkflowAppService helpers with this entity's sets and its signature collection. Writes go
 * through Find, which loads the request with its signatures or throws KeyNotFoundException, so
 * save, remove, cancel and sign all fail the same way on an unknown id. Reads that show names go
 * through Named, which loads the employee and status first.
 */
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
            // Filter narrows the named query by the search, ToList then loads every match, and
            // Page pages that in-memory list into DTOs.
            return Page<ChangeDayoffRequest, ChangeDayoffRequestDto>(Filter(Named(_context.ChangeDayoffRequests), search).ToList(), search);
        }

        public ChangeDayoffRequestDto GetDetails(long id)
        {
            // Loads the request with its employee and status, its signatures sorted by LevelNo,
            // and each signer. An unknown id maps to null.
            return _mapper.Map<ChangeDayoffRequestDto>(Named(_context.ChangeDayoffRequests)
                .Include(p => p.ChangeDayoffRequestSignatures.OrderBy(s => s.LevelNo)).ThenInclude(p => p.User)
                .FirstOrDefault(p => p.ChangeDayoffRequestId == id));
        }

        public ChangeDayoffRequestDto GetById(long id)
        {
            // Unlike GetDetails, no navigation is loaded, so only the request's own columns are
            // mapped.
            return _mapper.Map<ChangeDayoffRequestDto>(_context.ChangeDayoffRequests.FirstOrDefault(p => p.ChangeDayoffRequestId == id));
        }

        /// <summary>Id 0 creates the request, another id edits it; the approvers of the current level are notified.</summary>
        public void SaveChangeDayOffRequest(ChangeDayoffRequestDto value, long id)
        {
            // Id 0 starts a new entity. Any other id goes through Find, which throws
            // KeyNotFoundException for an unknown id.
            var entity = id == 0 ? new ChangeDayoffRequest() : Find(id);
            SaveRequest(entity, value, value.TrackCode, RequestTypeCode.ChangeDayOff, p => p.ChangeDayoffRequestSignatures);
            // Copies the entity's id back into the DTO after SaveRequest, so a caller that created
            // the request can read its id from value.
            value.ChangeDayoffRequestId = entity.ChangeDayoffRequestId;
        }

        /// <summary>Deletes the request with its signatures.</summary>
        public void Remove(long id, long actionBy)
        {
            // Find loads the signatures with the request, so the generic Remove receives them
            // along with it.
            Remove(Find(id));
        }

        public void CancelRequest(long id, long actionBy, DateTime actionDate)
        {
            Cancel(Find(id), actionBy, actionDate);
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
            return WaitingFor<ChangeDayoffRequest, ChangeDayoffRequestDto>(Named(_context.ChangeDayoffRequests).Include(p => p.ChangeDayoffRequestSignatures).ThenInclude(p => p.User), p => p.ChangeDayoffRequestSignatures, search);
        }

        public PagingResult<ChangeDayoffRequestSignatureDto> GetRequestHistoryForEmployee(RequestSearchDto search)
        {
            // WhereIf applies the employee filter only when search.EmployeeCode has a value. The
            // subquery then keeps only signatures whose request belongs to that employee.
            return History<ChangeDayoffRequestSignature, ChangeDayoffRequestSignatureDto>(_context.ChangeDayoffRequestSignatures.Include(p => p.User)
                .WhereIf(search.EmployeeCode.HasValue, p => _context.ChangeDayoffRequests.Any(r => r.ChangeDayoffRequestId == p.ChangeDayoffRequestId && r.EmployeeCode == search.EmployeeCode)), search);
        }

        /// <summary>The caller (value.UserId) gives his waiting signature of the request's current level.</summary>
        public void SaveSignature(ChangeDayoffRequestSignatureDto value)
        {
            var request = Find(value.ChangeDayoffRequestId);
            // Find loads the signatures that Sign works on; the request must exist, or
            // KeyNotFoundException is thrown.
            Sign(request, request.ChangeDayoffRequestSignatures, value.UserId, value.SignatureStatus, value.Notes, value.SignatureDate);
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
            // Adds the employee and request-status navigations used by the list, detail and
            // waiting reads.
            return requests.Include(p => p.Employee).Include(p => p.WfRequestStatus);
        }
        #endregion Helpers
    }
}
