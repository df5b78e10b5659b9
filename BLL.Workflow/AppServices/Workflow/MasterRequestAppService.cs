using AutoMapper;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
using DAL.Workflow.WorkflowGlobal;
using DALTATO.ExtensionMethods;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using Microsoft.EntityFrameworkCore;
using Models.Workflow;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL.Workflow.AppServices
{
    /// <summary>
    /// The life of a master request of one kind: save with its track's signatures, edit, remove,
    /// cancel, the three reads and the search.
    /// </summary>
    public abstract class MasterRequestAppService : WorkflowAppService
    {
        #region Constructor
        protected MasterRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager)
            : base(context, mapper, integrationManager)
        {
        }
        #endregion Constructor

        protected abstract RequestTypeCode RequestType { get; }

        protected IQueryable<WfMasterRequest> Requests => _context.WfMasterRequests.Where(p => p.RequestTypeCode == (int)RequestType);

        protected WfMasterRequest Find(int id)
        {
            return Requests.Include(p => p.WfMasterRequestSignatures).FirstOrDefault(p => p.MasterRequestCode == id)
                ?? throw new KeyNotFoundException($"No {RequestType} request has the code {id}.");
        }

        /// <summary>Saves a new request, pending, with its track's waiting signatures; fills the DTO's code and answers the first approvers.</summary>
        protected List<EmployeeDto> AddRequest(WfMasterRequestDto value)
        {
            var entity = new WfMasterRequest { RequestTypeCode = (int)RequestType };
            var approvers = SaveRequest(entity, value, value.TrackCode, RequestType, p => p.WfMasterRequestSignatures);
            value.MasterRequestCode = entity.MasterRequestCode;
            return approvers;
        }

        /// <summary>Updates the stored request from the DTO and answers the approvers of its current level.</summary>
        protected List<EmployeeDto> EditRequest(WfMasterRequestDto value)
        {
            return SaveRequest(Find(value.MasterRequestCode.GetValueOrDefault()), value, null, RequestType, p => p.WfMasterRequestSignatures);
        }

        /// <summary>Deletes the request with its signatures (and its detail row, by cascade).</summary>
        protected void RemoveRequest(int id)
        {
            Remove(Find(id));
        }

        /// <summary>Fills and saves the request's detail row, adding it when the request has none yet.</summary>
        protected void SaveDetail<TDetail>(int masterRequestCode, Action<TDetail> fill) where TDetail : class, IMasterRequestDetail, new()
        {
            var detail = _context.Set<TDetail>().Find(masterRequestCode);
            var isNew = detail == null;
            if (isNew)
            {
                detail = new TDetail { MasterRequestCode = masterRequestCode };
                _context.Add(detail);
            }
            fill(detail);
            _context.SaveChanges(LogData, isNew ? "Add" : "Edit", detail);
        }

        /// <summary>Saves the request's detail row from the source DTO's members of the same names.</summary>
        protected void SaveDetail<TDetail>(int masterRequestCode, object source) where TDetail : class, IMasterRequestDetail, new()
        {
            SaveDetail<TDetail>(masterRequestCode, detail => _mapper.Map(source, detail, source.GetType(), typeof(TDetail)));
        }

        protected TDto GetDto<TDto>(int id) where TDto : WfMasterRequestDto
        {
            return _mapper.Map<TDto>(Requests.FirstOrDefault(p => p.MasterRequestCode == id));
        }

        /// <summary>The request with its names and, when asked, its signatures in level order with the signers' names.</summary>
        protected TDto GetNamedDto<TDto>(int id, bool withSignatures) where TDto : WfMasterRequestDto
        {
            var query = Named(Requests);
            if (withSignatures)
                query = query.Include(p => p.WfMasterRequestSignatures.OrderBy(s => s.LevelNo)).ThenInclude(p => p.UserCodeNavigation);
            return _mapper.Map<TDto>(query.FirstOrDefault(p => p.MasterRequestCode == id));
        }

        /// <summary>The kind's requests matching the search (and the sub-type when given), newest first, one page.</summary>
        protected PagingResult<WfMasterRequestDto> Search(RequestSearchDto search, int? requestSubTypeCode)
        {
            return Page<WfMasterRequest, WfMasterRequestDto>(Named(Filter(Requests, search)).WhereIf(requestSubTypeCode.HasValue, p => p.RequestSubTypeCode == requestSubTypeCode).ToList(), search);
        }

        private static IQueryable<WfMasterRequest> Named(IQueryable<WfMasterRequest> requests)
        {
            return requests.Include(p => p.EmployeeCodeNavigation).Include(p => p.WfRequestStatus);
        }
    }
}
