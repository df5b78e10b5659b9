/*
 * Keeps resignation requests and their signatures in their own tables and runs them through the
 * shared track, signing, paging and mail rules of WorkflowAppService. A save maps the DTO onto a
 * new or a stored entity; a new one starts pending with its track's waiting signatures. The list
 * and detail reads load the employee and status for display, and the detail and waiting reads also
 * load signatures with their signers. Signing, cancelling and removing all start from Find, which
 * loads the signatures.
 */
using AutoMapper;
using BLL.Workflow._IAppServices.AdministrativeRequests;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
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

namespace BLL.Workflow.AppServices
{
    /// <summary>Resignation requests in their own tables, and their signatures.</summary>
    public class ResignationRequestAppService : WorkflowAppService, IResignationRequestAppService, IResignationRequestSignaturesAppService
    {
        #region Constructor
        public ResignationRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager)
            : base(context, mapper, integrationManager)
        {
        }
        #endregion Constructor

        /// <summary>
        /// Includes the employee and status the list and detail DTOs show; it is a base query that
        /// the reads narrow further.
        /// </summary>
        private IQueryable<ResignationRequest> Named => _context.ResignationRequests.Include(p => p.EmployeeCodeNavigation).Include(p => p.WfRequestStatus);

        private ResignationRequest Find(int id)
        {
            // Signatures are loaded because Sign, and a save of a stored request, read them.
            return _context.ResignationRequests.Include(p => p.ResignationRequestSignatures).FirstOrDefault(p => p.ResignationRequestCode == id)
                ?? throw new KeyNotFoundException($"No resignation request has the code {id}.");
        }


        #region Requests
        public PagingResult<ResignationRequestDto> GetAll(RequestSearchDto search)
        {
            // Every matching request is loaded first; Page then sorts by request date, newest
            // first, and cuts the page in memory.
            return Page<ResignationRequest, ResignationRequestDto>(Filter(Named, search).ToList(), search);
        }

        public Task<ResignationRequestDto> GetById(int id)
        {
            return Task.FromResult(_mapper.Map<ResignationRequestDto>(_context.ResignationRequests.FirstOrDefault(p => p.ResignationRequestCode == id)));
        }

        /// <summary>The request with its names and its signatures in level order with the signers' names.</summary>
        private ResignationRequest Details(int id)
        {
            // The filtered include sorts the signatures by LevelNo as they load.
            return Named.Include(p => p.ResignationRequestSignatures.OrderBy(s => s.LevelNo)).ThenInclude(p => p.UserCodeNavigation)
                .FirstOrDefault(p => p.ResignationRequestCode == id);
        }

        public Task<ResignationRequestDto> GetFullDetailsNavigation(int id)
        {
            return Task.FromResult(_mapper.Map<ResignationRequestDto>(Details(id)));
        }

        /// <summary>The full details, with the caller's waiting signature of the current level as UserSignature.</summary>
        public Task<ResignationRequestDto> GetDetailsNavigation(int id, long actionBy)
        {
            var request = Details(id);
            var details = _mapper.Map<ResignationRequestDto>(request);
            // A missing request fails this test through the null-conditional, so only a found
            // pending request gets a UserSignature.
            if (request?.WfRequestStatusCode == (int)WfRequestStatusCode.Pending)
            {
                // With level 1 signed and level 2 all waiting, this gives 2; the caller's level-2
                // signature, if there is one, becomes UserSignature, otherwise it stays null.
                var level = CurrentLevel(request.ResignationRequestSignatures);
                details.UserSignature = details.ResignationRequestSignatures.FirstOrDefault(p => p.LevelNo == level && p.UserCode == actionBy);
            }
            return Task.FromResult(details);
        }

        public Task SaveResignationRequest(ResignationRequestDto value, int id)
        {
            // Id 0 makes a new, detached entity, which SaveRequest starts on a track chosen from
            // value.TrackCode; any other id must exist, or Find throws.
            var entity = id == 0 ? new ResignationRequest() : Find(id);
            SaveRequest(entity, value, value.TrackCode, RequestTypeCode.Resignation, p => p.ResignationRequestSignatures);
            // The DTO gets the key assigned on save; the approvers that SaveRequest answers are
            // dropped here.
            value.ResignationRequestCode = entity.ResignationRequestCode;
            return Task.CompletedTask;
        }

        /// <summary>Deletes the request with its signatures.</summary>
        public Task Remove(int id, long actionBy)
        {
            // Find throws for an unknown id before anything is deleted.
            Remove(Find(id));
            return Task.CompletedTask;
        }

        public void CancelRequest(int id, long actionBy, DateTime actionDate)
        {
            // Cancel marks the request cancelled whatever its status and records actionBy and
            // actionDate as its last change.
            Cancel(Find(id), actionBy, actionDate);
        }
        #endregion Requests

        #region Signatures
        public ResignationRequestSignatureDto GetSignatureById(int id)
        {
            return _mapper.Map<ResignationRequestSignatureDto>(_context.ResignationRequestSignatures.Include(p => p.UserCodeNavigation).FirstOrDefault(p => p.ResignationRequestSignatureId == id));
        }

        public Task<List<ResignationRequestSignatureDto>> GetResignationRequestsSignatures(int requestId)
        {
            var rows = _context.ResignationRequestSignatures.Include(p => p.UserCodeNavigation).Where(p => p.ResignationRequestCode == requestId).OrderBy(p => p.LevelNo).ToList();
            return Task.FromResult(_mapper.Map<List<ResignationRequestSignatureDto>>(rows));
        }

        /// <summary>The pending requests waiting at their current level for search.SrchUserId, one page.</summary>
        public PagingResult<ResignationRequestDto> GetRequestSignaturesByUser(RequestSearchDto search)
        {
            // All pending requests are read into memory, so signatures and signers are included
            // for the current-level test and for the DTO.
            return WaitingFor<ResignationRequest, ResignationRequestDto>(Named.Include(p => p.ResignationRequestSignatures).ThenInclude(p => p.UserCodeNavigation), p => p.ResignationRequestSignatures, search);
        }

        /// <summary>The signatures given on the requests of search.EmployeeCode, newest first, one page.</summary>
        public PagingResult<ResignationRequestSignatureDto> GetRequestHistory(RequestSearchDto search)
        {
            // The employee filter is a subquery on the request table; History then drops waiting
            // signatures and sorts in memory, so without EmployeeCode every signature is read.
            return History<ResignationRequestSignature, ResignationRequestSignatureDto>(_context.ResignationRequestSignatures.Include(p => p.UserCodeNavigation)
                .WhereIf(search.EmployeeCode.HasValue, p => _context.ResignationRequests.Any(r => r.ResignationRequestCode == p.ResignationRequestCode && r.EmployeeCode == search.EmployeeCode)), search);
        }

        public Task SaveSignature(ResignationRequestSignatureDto value)
        {
            var request = Find(value.ResignationRequestCode);
            // A null UserCode becomes 0; Sign throws unless the request is pending and that user
            // has a waiting signature at its current level.
            Sign(request, request.ResignationRequestSignatures, value.UserCode.GetValueOrDefault(), value.SignatureStatus, value.Notes, value.SignatureDate);
            return Task.CompletedTask;
        }
        #endregion Signatures
    }
}
