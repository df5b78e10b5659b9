/*
 * Manages casual-worker requests and their signatures in their own tables, using the shared
 * WorkflowAppService helpers for paging, saving, canceling, removing and signing. Named adds the
 * employee and status for display, and Find loads a request with its signatures before any change.
 * A new request is owned by the calling employee. The screen helpers find the caller's section
 * with its budget lines, or the employees at a location who match a request's section and
 * position.
 */
using AutoMapper;
using BLL.Workflow._IAppServices.RecruitRequests;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities.RecruitRequests;
using DAL.Workflow.WorkflowGlobal;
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
            // The filtered list is loaded with ToList before Page works on it.
            return Page<CasualRequest, CasualRequestGridDto>(Filter(Named(_context.CasualRequests), search).ToList(), search);
        }

        /// <summary>
        /// Find returns the bare row without employee or status; GetWithOutSigById adds those two
        /// but still loads no signatures.
        /// </summary>
        public CasualRequestDto GetById(int id) => _mapper.Map<CasualRequestDto>(_context.CasualRequests.Find(id));
        public CasualRequestDto GetWithOutSigById(int id) => _mapper.Map<CasualRequestDto>(Named(_context.CasualRequests).FirstOrDefault(p => p.CasualRequestCode == id));

        public CasualRequestDto GetDetails(int id)
        {
            // Signatures come in level order, each with its user.
            return _mapper.Map<CasualRequestDto>(Named(_context.CasualRequests)
                .Include(p => p.CasualRequestSignatures.OrderBy(s => s.LevelNo)).ThenInclude(p => p.User).FirstOrDefault(p => p.CasualRequestCode == id));
        }

        public void SaveCasualRequest(CasualRequestDto value, int id, long actionBy)
        {
            // An employee the DTO leaves out is the caller's, or stays.
            var entity = id == 0 ? new CasualRequest { EmployeeCode = (int)actionBy } : Find(id);
            // Find's include hands SaveRequest the loaded signatures on an edit, and the entity's
            // code is copied back into value once SaveRequest returns.
            SaveRequest(entity, value, value.TrackCode, RequestTypeCode.Casual, p => p.CasualRequestSignatures);
            value.CasualRequestCode = entity.CasualRequestCode;
        }

        public Task Remove(int id, long actionBy)
        {
            Remove(Find(id));
            return Task.CompletedTask;
        }

        public void CancelRequest(int id, long actionBy, DateTime actionDate)
        {
            Cancel(Find(id), actionBy, actionDate);
        }

        public SectionPositionAndBudgetCustom GetSectionAndPositionsAndBuget(long actionBy, byte locationCode)
        {
            // Takes the caller's section at that location; when the caller has no row there,
            // FirstOrDefault gives the type's default, and that default still goes to BudgetLines.
            var sectionCode = _context.Employees.Where(p => p.EmployeeCode == actionBy && p.LocationCode == locationCode).Select(p => p.SectionCode).FirstOrDefault();
            // Positions are the context's BudgetLines for the section, asked with no master
            // request code.
            return new SectionPositionAndBudgetCustom { SectionCode = sectionCode, Positions = _mapper.Map<List<ManpowerBudgetLineDto>>(_context.BudgetLines(sectionCode, null)) };
        }

        /// <summary>The request and the employees at the location who hold its section and position; the list does not depend on securityUser.</summary>
        public CasualRequestAndSectionPositionSecurityUsersCustom GetCasualRequestAndSectionPositionSecurityUsers(int securityUser, byte locationCode, int requestCode)
        {
            var request = GetWithOutSigById(requestCode);
            // A missing request gives an empty list instead of a failure; employees match on the
            // location and on the request's section and position, in employee-code order.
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
            // Runs synchronously and wraps the list in a completed task; ordering by level and
            // then user code keeps signers on one level in a fixed order.
            return Task.FromResult(_mapper.Map<List<CasualRequestSignatureDto>>(_context.CasualRequestSignatures.Include(p => p.User)
                .Where(p => p.CasualRequestCode == id).OrderBy(p => p.LevelNo).ThenBy(p => p.UserCode).ToList()));
        }

        public PagingResult<CasualRequestGridDto> GetRequestSignaturesByUser(RequestSearchDto search)
        {
            // Only the signatures are included here, not their users.
            return WaitingFor<CasualRequest, CasualRequestGridDto>(Named(_context.CasualRequests).Include(p => p.CasualRequestSignatures), p => p.CasualRequestSignatures, search);
        }

        public void SaveSignature(CasualRequestSignatureDto value)
        {
            var request = Find(value.CasualRequestCode);
            // A missing UserCode is passed as 0.
            Sign(request, request.CasualRequestSignatures, value.UserCode.GetValueOrDefault(), value.SignatureStatus, value.Notes, value.SignatureDate);
        }
        #endregion Signatures

        private CasualRequest Find(int id)
        {
            // Edits, removals, cancellations and signatures start here, so the signatures are
            // loaded and an unknown code throws.
            return _context.CasualRequests.Include(p => p.CasualRequestSignatures).FirstOrDefault(p => p.CasualRequestCode == id)
                ?? throw new KeyNotFoundException($"No casual request has the code {id}.");
        }

        private static IQueryable<CasualRequest> Named(IQueryable<CasualRequest> requests) => requests.Include(p => p.Employee).Include(p => p.WfRequestStatus);

    }
}
