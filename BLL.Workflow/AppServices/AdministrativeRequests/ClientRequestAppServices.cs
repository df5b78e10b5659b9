/*
 * Defines the client request services. ClientRequestAppService adds Add and Edit on top of the
 * async administrative base, with WfMasterRequestDto as the read type, and the two concrete
 * classes only fix their RequestTypeCode. Add and Edit do their work synchronously and hand back
 * an already completed task.
 */
using AutoMapper;
using BLL.Workflow._IAppServices.ClientRequests;
using BLL.Workflow.AppServices.AdministrativeRequests;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.WorkflowGlobal;
using DALTATO.Integration;
using Models.Workflow;
using Models.Workflow.ClientRequests;
using System.Threading.Tasks;

namespace BLL.Workflow.AppServices.ClientRequests
{
    /// <summary>The calls of a client request controller over the master-request workflow.</summary>
    public abstract class ClientRequestAppService : AdministrativeRequestAsyncAppService<WfMasterRequestDto>, IClientRequestAppService
    {
        #region Constructor
        protected ClientRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager)
            : base(context, mapper, integrationManager)
        {
        }
        #endregion Constructor

        /// <summary>
        /// AddRequest does all the work synchronously, so the task returned is already complete.
        /// </summary>
        public Task Add(WfClientMasterRequestDto value)
        {
            AddRequest(value);
            return Task.CompletedTask;
        }

        public Task Edit(WfClientMasterRequestDto value)
        {
            EditRequest(value);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// ClientTransfer and ClientTaskForce share every member through the abstract base and differ
    /// only in the RequestTypeCode they return.
    /// </summary>
    public class ClientTransferRequestAppService : ClientRequestAppService, IClientTransferRequestAppService
    {
        public ClientTransferRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.ClientTransfer;
    }

    public class ClientTaskForceRequestAppService : ClientRequestAppService, IClientTaskForceRequestAppService
    {
        public ClientTaskForceRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.ClientTaskForce;
    }
}
