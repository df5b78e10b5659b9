/*
 * Exposes the master-request workflow as the public calls of an academic request controller; a
 * subclass supplies RequestType, which limits every read and write to one kind. The reads differ
 * only in what they load: GetById maps the bare row, GetWithOutSigById adds names, and GetDetails
 * also adds signatures in level order.
 */
using AutoMapper;
using BLL.Workflow._IAppServices;
using DAL.Workflow.ApplicationContext;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using Models.Workflow;
using System.Collections.Generic;

namespace BLL.Workflow.AppServices
{
    /// <summary>The calls of an academic request controller over the master-request workflow.</summary>
    public abstract class AcademicRequestAppService : MasterRequestAppService, IAcademicRequestAppService
    {
        #region Constructor
        protected AcademicRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager)
            : base(context, mapper, integrationManager)
        {
        }
        #endregion Constructor

        public PagingResult<WfMasterRequestDto> GetAll(RequestSearchDto search) => Search(search, null);
        public PagingResult<WfMasterRequestDto> GetRequestsByType(RequestSearchDto search, int requestSubTypeCode) => Search(search, requestSubTypeCode);
        public WfMasterRequestDto GetById(int id) => GetDto<WfMasterRequestDto>(id);
        public WfMasterRequestDto GetWithOutSigById(int id) => GetNamedDto<WfMasterRequestDto>(id, false);
        public WfMasterRequestDto GetDetails(int id) => GetNamedDto<WfMasterRequestDto>(id, true);
        /// <summary>
        /// recipients are the approvers at the new request's lowest waiting level, asked to sign
        /// (mailed when enabled); AddRequest also fills value.MasterRequestCode.
        /// </summary>
        public void Add(WfMasterRequestDto value, out List<EmployeeDto> recipients) => recipients = AddRequest(value);
        /// <summary>
        /// recipients is empty once the request is no longer pending.
        /// </summary>
        public void Edit(WfMasterRequestDto value, out List<EmployeeDto> recipients) => recipients = EditRequest(value);
        public void Remove(int id) => RemoveRequest(id);
    }
}
