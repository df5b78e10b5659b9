using AutoMapper;
using DAL.Workflow.ApplicationContext;
using DALTATO.Integration;
using Models.Workflow;
using System.Threading.Tasks;

namespace BLL.Workflow.AppServices.RecruitRequests
{
    /// <summary>
    /// The reads and writes of a recruitment master-request controller; a kind with a detail row
    /// saves it and adds it to the reads in its overrides.
    /// </summary>
    public abstract class RecruitRequestAppService<TDto> : MasterRequestAppService where TDto : WfMasterRequestDto
    {
        #region Constructor
        protected RecruitRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager)
            : base(context, mapper, integrationManager)
        {
        }
        #endregion Constructor

        public Task<TDto> GetById(int id) => Task.FromResult(WithDetail(GetDto<TDto>(id)));
        public TDto GetWithOutSigById(int id) => WithDetail(GetNamedDto<TDto>(id, false));
        public Task<TDto> GetDetails(int id) => Task.FromResult(WithDetail(GetNamedDto<TDto>(id, true)));

        public Task Add(TDto value)
        {
            AddRequest(value);
            SaveDetail(value);
            return Task.CompletedTask;
        }

        public Task Edit(TDto value)
        {
            EditRequest(value);
            SaveDetail(value);
            return Task.CompletedTask;
        }

        public Task Remove(int id, long actionBy)
        {
            RemoveRequest(id);
            return Task.CompletedTask;
        }

        protected virtual void SaveDetail(TDto value)
        {
        }

        protected virtual TDto WithDetail(TDto dto) => dto;

        /// <summary>Copies the request's detail row of type TDetail onto the read DTO.</summary>
        protected TDto WithDetail<TDetail>(TDto dto) where TDetail : class
        {
            var detail = dto == null ? null : _context.Set<TDetail>().Find(dto.MasterRequestCode);
            return detail == null ? dto : (TDto)_mapper.Map(detail, dto, typeof(TDetail), dto.GetType());
        }
    }
}
