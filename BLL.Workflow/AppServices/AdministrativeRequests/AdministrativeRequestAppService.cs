using AutoMapper;
using DAL.Workflow.ApplicationContext;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using Models.Workflow;
using System.Threading.Tasks;

namespace BLL.Workflow.AppServices.AdministrativeRequests
{
    /// <summary>What the administrative and client request services share over the master-request workflow.</summary>
    public abstract class AdministrativeRequestAppService : MasterRequestAppService
    {
        #region Constructor
        protected AdministrativeRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager)
            : base(context, mapper, integrationManager)
        {
        }
        #endregion Constructor

        /// <summary>Removes the request with its signatures and detail row; the caller is already in LogData.</summary>
        public Task Remove(int id, long actionBy)
        {
            RemoveRequest(id);
            return Task.CompletedTask;
        }

        /// <summary>Adds the request when the DTO has no code, else edits it.</summary>
        protected void SaveRequest(WfMasterRequestDto value)
        {
            if (value.MasterRequestCode.GetValueOrDefault() == 0)
                AddRequest(value);
            else
                EditRequest(value);
        }
    }

    /// <summary>The reads of a controller that calls them synchronously; they answer TDto.</summary>
    public abstract class AdministrativeRequestAppService<TDto> : AdministrativeRequestAppService where TDto : WfMasterRequestDto
    {
        #region Constructor
        protected AdministrativeRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager)
            : base(context, mapper, integrationManager)
        {
        }
        #endregion Constructor

        public PagingResult<WfMasterRequestDto> GetAll(RequestSearchDto search) => Search(search, null);
        public TDto GetById(int id) => WithDetail(GetDto<TDto>(id));
        public TDto GetWithOutSigById(int id) => WithDetail(GetNamedDto<TDto>(id, false));
        public TDto GetDetails(int id) => WithDetail(GetNamedDto<TDto>(id, true));

        /// <summary>Adds the kind's detail fields to a request read (none by default).</summary>
        protected virtual TDto WithDetail(TDto dto) => dto;
    }

    /// <summary>The same reads where the controller awaits GetById and GetDetails.</summary>
    public abstract class AdministrativeRequestAsyncAppService<TDto> : AdministrativeRequestAppService where TDto : WfMasterRequestDto
    {
        #region Constructor
        protected AdministrativeRequestAsyncAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager)
            : base(context, mapper, integrationManager)
        {
        }
        #endregion Constructor

        public PagingResult<WfMasterRequestDto> GetAll(RequestSearchDto search) => Search(search, null);
        public Task<TDto> GetById(int id) => Task.FromResult(WithDetail(GetDto<TDto>(id)));
        public TDto GetWithOutSigById(int id) => WithDetail(GetNamedDto<TDto>(id, false));
        public Task<TDto> GetDetails(int id) => Task.FromResult(WithDetail(GetNamedDto<TDto>(id, true)));

        /// <summary>Adds the kind's detail fields to a request read (none by default).</summary>
        protected virtual TDto WithDetail(TDto dto) => dto;
    }
}
