/*
 * Declares the client request calls: the async reads and removal from
 * IAdministrativeRequestAsyncAppService, plus add and edit over WfClientMasterRequestDto. The
 * transfer and task-force kinds take these calls unchanged.
 */
using BLL.Workflow._IAppServices.AdministrativeRequests;
using Models.Workflow;
using Models.Workflow.ClientRequests;
using System.Threading.Tasks;

namespace BLL.Workflow._IAppServices.ClientRequests
{
    /// <summary>The calls of a client request controller.</summary>
    public interface IClientRequestAppService : IAdministrativeRequestAsyncAppService<WfMasterRequestDto>
    {
        Task Add(WfClientMasterRequestDto value);
        Task Edit(WfClientMasterRequestDto value);
    }

    public interface IClientTransferRequestAppService : IClientRequestAppService { }
    public interface IClientTaskForceRequestAppService : IClientRequestAppService { }
}
