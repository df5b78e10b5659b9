/*
 * Handles client transfer requests on the same model as the task-force controller:
 * WfClientMasterRequestDto bodies keyed by a master request code, with each action delegating to
 * IClientTransferRequestAppService. Successful results are wrapped by GetOk, and exceptions are
 * converted by GetProblem. Before Add, Edit or Remove, the write actions stamp audit data and hand
 * request-derived LogData, and for saves SendMailData, to the service. Add and Edit return a
 * MasterRequestPostResponseDto carrying the code.
 */
using BLL.Workflow._IAppServices.ClientRequests;
using DAL.Workflow;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Models.Workflow.ClientRequests;
using SharedKernel.Global.Filters;
using DALTATO.Integration;
using System;
using System.Net;
using System.Threading.Tasks;

namespace API.Workflow.Controllers.ClientRequests
{
    public class ClientTransferRequestController : WorkflowBaseController
    {
        private readonly IClientTransferRequestAppService _appService;
        /// <summary>
        /// Only the service is stored; configuration and the integration manager go to the
        /// WorkflowBaseController constructor.
        /// </summary>
        public ClientTransferRequestController(IClientTransferRequestAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        /// <summary>
        /// Returns the constant 1 with no authorization attribute and no service call.
        /// </summary>
        [HttpGet]
        public IActionResult GetClientTransferRequest()
        {
            return GetOk(1);
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchClientTransferRequest")]
        public async Task<IActionResult> SearchClientTransferRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // Search runs synchronously against the service, as does GetWithOutSigById;
                // GetDetails and GetById are awaited.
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
                var result = await _appService.GetDetails(id);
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
                var result = await _appService.GetById(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, WfClientMasterRequestDto value)
        {
            // Audit fields are set before entering the try, so an exception from this call escapes
            // GetProblem.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.SaveEdit));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // The body's MasterRequestCode is replaced by the route id, and that same id is
                // what the response reports.
                value.MasterRequestCode = id;
                await _appService.Edit(value);
                var result = new MasterRequestPostResponseDto();
                result.MasterRequestCode = id;
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] WfClientMasterRequestDto value)
        {
            // SetAuditProperties receives a second argument, false, which the edit path does not
            // pass.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.SaveNew), false);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                await _appService.Add(value);
                var result = new MasterRequestPostResponseDto();
                // After Add returns, the code is taken from the DTO; for example, a null code
                // yields 0 in the response.
                result.MasterRequestCode = value.MasterRequestCode ?? default(int);
                return GetOk(result);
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
                // SendMailData is not set before removal; ActionBy identifies who deletes the
                // request.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                await _appService.Remove(id, ActionBy);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
