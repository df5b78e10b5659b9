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

        private IQueryable<ResignationRequest> Named => _context.ResignationRequests.Include(p => p.EmployeeCodeNavigation).Include(p => p.WfRequestStatus);

        private ResignationRequest Find(int id)
        {
            return _context.ResignationRequests.Include(p => p.ResignationRequestSignatures).FirstOrDefault(p => p.ResignationRequestCode == id)
                ?? throw new KeyNotFoundException($"No resignation request has the code {id}.");
        }

        private static string WaitSubject(ResignationRequest request) => $"Resignation request {request.ResignationRequestCode} waits for your signature";

        #region Requests
        public PagingResult<ResignationRequestDto> GetAll(RequestSearchDto search)
        {
            var userCode = (int?)search.SrchUserId;
            var rows = Named
                .WhereIf(search.EmployeeCode.HasValue, p => p.EmployeeCode == search.EmployeeCode)
                .WhereIf(search.WfRequestStatusCode.HasValue, p => p.WfRequestStatusCode == search.WfRequestStatusCode)
                .WhereIf(search.DateFrom.HasValue, p => p.RequestDate >= search.DateFrom)
                .WhereIf(search.DateTo.HasValue, p => p.RequestDate <= search.DateTo)
                .WhereIf(userCode.HasValue, p => p.EmployeeCode == userCode || p.CreatedBy == userCode)
                .OrderByDescending(p => p.RequestDate).ThenByDescending(p => p.ResignationRequestCode).ToList();
            return PagingResult<ResignationRequestDto>.Create(_mapper.Map<List<ResignationRequestDto>>(rows), search.PageNumber, search.PageSize);
        }

        public Task<ResignationRequestDto> GetById(int id)
        {
            return Task.FromResult(_mapper.Map<ResignationRequestDto>(_context.ResignationRequests.FirstOrDefault(p => p.ResignationRequestCode == id)));
        }

        /// <summary>The request with its names and its signatures in level order with the signers' names.</summary>
        private ResignationRequest Details(int id)
        {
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
            if (request?.WfRequestStatusCode == (int)WfRequestStatusCode.Pending)
            {
                var level = CurrentLevel(request.ResignationRequestSignatures);
                details.UserSignature = details.ResignationRequestSignatures.FirstOrDefault(p => p.LevelNo == level && p.UserCode == actionBy);
            }
            return Task.FromResult(details);
        }

        public Task SaveResignationRequest(ResignationRequestDto value, int id)
        {
            ResignationRequest entity;
            if (id == 0)
            {
                entity = _mapper.Map<ResignationRequest>(value);
                entity.RequestDate ??= DateTime.Now;
                entity.WfRequestStatusCode = (int)WfRequestStatusCode.Pending;
                entity.TrackCode = ChooseTrack(value.TrackCode, RequestTypeCode.Resignation);
                entity.ResignationRequestSignatures = CreateSignatures<ResignationRequestSignature>(entity.TrackCode.Value, entity.EmployeeCode);
                _context.ResignationRequests.Add(entity);
                _context.SaveChanges(LogData, "Add", entity);
                value.ResignationRequestCode = entity.ResignationRequestCode;
            }
            else
            {
                entity = Find(id);
                _mapper.Map(value, entity);
                _context.SaveChanges(LogData, "Edit", entity);
            }
            NotifyApprovers(entity.ResignationRequestSignatures, WaitSubject(entity));
            return Task.CompletedTask;
        }

        /// <summary>Deletes the request with its signatures.</summary>
        public Task Remove(int id, long actionBy)
        {
            var entity = Find(id);
            _context.ResignationRequests.Remove(entity);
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
            var userCode = (int?)search.SrchUserId;
            var rows = Named.Include(p => p.ResignationRequestSignatures)
                .Where(p => p.WfRequestStatusCode == (int)WfRequestStatusCode.Pending && p.ResignationRequestSignatures.Any(s => s.UserCode == userCode && s.SignatureStatus == (int)SignatureStatus.Waiting))
                .OrderByDescending(p => p.RequestDate).ThenByDescending(p => p.ResignationRequestCode).ToList()
                .Where(p => p.ResignationRequestSignatures.Any(s => s.UserCode == userCode && s.LevelNo == CurrentLevel(p.ResignationRequestSignatures)));
            return PagingResult<ResignationRequestDto>.Create(_mapper.Map<List<ResignationRequestDto>>(rows), search.PageNumber, search.PageSize);
        }

        /// <summary>The signatures given on the requests of search.EmployeeCode, newest first, one page.</summary>
        public PagingResult<ResignationRequestSignatureDto> GetRequestHistory(RequestSearchDto search)
        {
            var rows = _context.ResignationRequestSignatures.Include(p => p.UserCodeNavigation)
                .Where(p => p.SignatureStatus != (int)SignatureStatus.Waiting)
                .WhereIf(search.EmployeeCode.HasValue, p => _context.ResignationRequests.Any(r => r.ResignationRequestCode == p.ResignationRequestCode && r.EmployeeCode == search.EmployeeCode))
                .OrderByDescending(p => p.SignatureDate).ThenByDescending(p => p.ResignationRequestSignatureId).ToList();
            return PagingResult<ResignationRequestSignatureDto>.Create(_mapper.Map<List<ResignationRequestSignatureDto>>(rows), search.PageNumber, search.PageSize);
        }

        public Task SaveSignature(ResignationRequestSignatureDto value)
        {
            var request = Find(value.ResignationRequestCode);
            var level = CurrentLevel(request.ResignationRequestSignatures);
            Sign(request, request.ResignationRequestSignatures, value.UserCode.GetValueOrDefault(), value.SignatureStatus, value.Notes, value.SignatureDate, WaitSubject(request));
            _context.SaveChanges(LogData, "Sign", request.ResignationRequestSignatures.First(p => p.LevelNo == level && p.UserCode == value.UserCode));
            return Task.CompletedTask;
        }
        #endregion Signatures
    }
}
