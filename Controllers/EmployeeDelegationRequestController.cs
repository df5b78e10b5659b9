/*
 * Handles employee delegation requests through IEmployeeDelegationRequestAppService, with
 * IMasterRequestsSignatureAppService used only to load signatures. Several actions accept a
 * delegation id and first translate it into a master request code with
 * GetMasterRequestCodeByDelegationId, then use that code for the read, the signature lookup or the
 * delete. Post stamps add-audit fields, sets LogData and SendMailData on the service, then awaits
 * Add. Exceptions inside each try are returned through GetProblem.
 */
using BLL.Workflow._IAppServices.AdministrativeRequests;
using BLL.Workflow._IAppServices;
using DAL.Workflow;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using Models.Workflow.BasicData.Dto;
using SharedKernel.Global.Filters;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace API.Workflow.Controllers
{
    public class EmployeeDelegationRequestController : WorkflowBaseController
    {
        private readonly IEmployeeDelegationRequestAppService _appService;
        /// <summary>
        /// Used only by GetMasterRequestsSigsByDelegationId.
        /// </summary>
        private readonly IMasterRequestsSignatureAppService _appServiceSignature;

        public EmployeeDelegationRequestController(IEmployeeDelegationRequestAppService appService, IMasterRequestsSignatureAppService appServiceSignature, IConfiguration configuration, IIntegrationManagerForCore integrationManager) :
            base(configuration, integrationManager)
        {
            _appService = appService;
            _appServiceSignature = appServiceSignature;
        }

        [DALTATOAuthorizationAction]
        [HttpGet("{id}")]
        public async Task<IActionResult> Get(int id)
        {
            try
            {
                var model = await _appService.GetById(id);
                return GetOk(model);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] WfMasterRequestDto value)
        {
            // fill audit properties
            value.SetAuditProperties(CreateModifyDto
              .CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Add));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);

                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // Only MasterRequestCode is read back after Add, falling back to 0 when it is
                // null. No mail list is returned here.
                await _appService.Add(value);
                return GetOk(new MasterRequestPostResponseDto
                {
                    MasterRequestCode = value.MasterRequestCode ?? 0
                });
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet]
        // GetMasterRequestsSigsByDelegationId
        [Route("GetMasterRequestsSigsByDelegationId")]
        public async Task<IActionResult> GetMasterRequestsSigsByDelegationId(int delegationId)
        {
            try
            {
                // The delegation id is never passed to the signature service; only the master
                // request code resolved here is.
                var masterRequestCode = _appService.GetMasterRequestCodeByDelegationId(delegationId);

                var entities = await _appServiceSignature.GetMasterRequestsSignatures(masterRequestCode, false);

                return GetOk(entities);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetMasterRequestByDelegationId/{id}")]
        public async Task<IActionResult> GetMasterRequestByDelegationId(int id)
        {
            try
            {
                // Resolves the delegation to its master request, then loads it with the same
                // GetById that Get uses, so both actions return the same model shape.
                var masterRequestCode = _appService.GetMasterRequestCodeByDelegationId(id);
                var model = await _appService.GetById(masterRequestCode);
                return GetOk(model);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpDelete("DeleteRequestByDelegationId/{id}")]
        public async Task<IActionResult> DeleteRequestByDelegationId(int id)
        {
            try
            {
                // LogData is set before the code is resolved, so it is in place when Remove runs.
                // SendMailData is not set in this action.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);

                var masterRequestCode = _appService.GetMasterRequestCodeByDelegationId(id);

                // Remove receives the resolved master request code, not the delegation id from the
                // route, together with ActionBy.
                await _appService.Remove(masterRequestCode, ActionBy);

                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
