/*
 * Exposes reimbursement requests over HTTP. Each action takes its route id, query value or body
 * DTO, hands the work to the injected IReimbursementRequestAppService and returns the result
 * through GetOk. Write actions first stamp audit fields on the DTO from ActionBy and ActionDate,
 * which the base controller resolves. They then assign LogData and SendMailData on the service
 * before calling Add, Edit or Remove, because the service receives that per-request context
 * through those properties rather than as arguments. An exception inside any try block is returned
 * through the awaited GetProblem.
 */
using System;
using System.ComponentModel.Design;
using System.Threading.Tasks;
using BLL.Workflow._IAppServices.AdministrativeRequests;
using Hangfire.Storage;
using API.Workflow.Controllers;
using DAL.Workflow;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using SharedKernel.Global.Filters;
using Models.Workflow.AdministrativeRequests.Dto;
using DALTATO.ApiCoreBase;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using System.Collections.Generic;

namespace API.Workflow.Controllers
{
    public class ReimbursementRequestController : WorkflowBaseController
    {
        /// <summary>
        /// Used by each action except GetReimbursementRequest. LogData and SendMailData are
        /// reassigned on it before each write, so they must be set before the call that reads them.
        /// </summary>
        private readonly IReimbursementRequestAppService _appService;
        /// <summary>
        /// ctor
        /// </summary>
        public ReimbursementRequestController(IReimbursementRequestAppService appService, IConfiguration configuration,
            IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appService = appService;
        }
        [HttpGet]
        public IActionResult GetReimbursementRequest()
        {
            return GetOk(1);
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchReimbursementRequest")]
        public async Task<IActionResult> SearchReimbursementRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // GetAll is not awaited, and its return value goes to GetOk unchanged.
                var result = _appService.GetAll(search);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }

        }

        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetDetails/{id}")]
        public async Task<IActionResult> GetDetails(int id)
        {
            try
            {
                var result = _appService.GetDetails(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetWithOutSigById/{id}")]
        public async Task<IActionResult> GetWithOutSigById(int id)
        {
            try
            {
                // Takes the same id as GetDetails and Get but calls a separate service read, so
                // the route decides which shape of result the caller gets.
                var result = _appService.GetWithOutSigById(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet("{id}")]
        public async Task<IActionResult> Get(int id)
        {
            try
            {
                var result = _appService.GetById(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, WfReimbursementRequestSaveDto value)
        {
            // Edit audit fields come from the caller identity and time held by the base
            // controller, not from the request body.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate));
            try
            {
                // Both context properties are set before Edit, so the edit sees this request's IP
                // address, user, menu code, Windows user name, auditing flag and mail flags.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // The route id overrides any MasterRequestCode in the body. For example, a body
                // for request 7 sent with PUT to /5 edits request 5.
                value.MasterRequestCode = id;
                // IsFromMobile is taken from the base controller, not from the client's DTO.
                value.IsFromMobile = IsFromMobile;
                await _appService.Edit(value);

                // The response echoes the route id rather than a value read back from the service.
                var returnOut = new MasterRequestPostResponseDto();
                returnOut.MasterRequestCode = id;
                return GetOk(returnOut);

            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] WfReimbursementRequestSaveDto value)
        {
            // Creation audit fields are filled from ActionBy and ActionDate with FillOptions.Add
            // before the try block begins.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Add), false);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                value.IsFromMobile = IsFromMobile;
                await _appService.Add(value);

                var returnOut = new MasterRequestPostResponseDto();
                // MasterRequestCode is read back from the same DTO after Add. If it is still null,
                // the response carries 0.
                returnOut.MasterRequestCode = value.MasterRequestCode ?? 0;
              
                return GetOk(returnOut);

            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }


        [DALTATOAuthorizationAction]
        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // Remove receives the caller identity held by the base controller along with the
                // route id.
                await _appService.Remove(id, ActionBy);
                // The payload is the HttpStatusCode.OK enum value itself, passed to GetOk like any
                // other result.
                return GetOk(System.Net.HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);

            }
        }
        /// <summary>
        /// requestId is bound from the query string rather than the route.
        /// </summary>
        [DALTATOAuthorizationAction]
        [HttpGet("GetDetailCustomForSave")]
        public async Task<IActionResult> GetDetailCustomForSave(int requestId)
        {
            try
            {
                // requestId binds by name, so GET .../GetDetailCustomForSave?requestId=12 passes
                // 12. A missing value leaves the int at 0.
                var result = _appService.GetDetailCustomForSave(requestId);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
