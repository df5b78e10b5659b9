/*
 * Serves endpoints for contract-renewal requests over the injected
 * IRenewContractRequestAppService. These cover search, detail and id reads, create, edit and
 * delete, a contract document read, a lookup of employees eligible for renewal and a
 * recommendation-type list. Unlike the new-job controller, create and edit go to separate service
 * methods, Add and Edit. Writes stamp audit properties on the DTO from the inherited ActionBy and
 * ActionDate before the try. They then set LogData and SendMailData on the service instance ahead
 * of the call, while DocumentContract sets only LogData. Each try block passes exceptions to the
 * inherited GetProblem.
 */
using BLL.Workflow._IAppServices.RecruitRequests;
using DAL.Workflow;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Models.Workflow.BasicData.Dto;
using Models.Workflow.RecruitRequests.Dto;
using SharedKernel.Global.Filters;
using DALTATO.Integration;
using System;
using System.Net;
using System.Threading.Tasks;

namespace API.Workflow.Controllers.RecruitRequests
{
    public class RenewContractRequestController : WorkflowBaseController
    {
        private readonly IRenewContractRequestAppService _appService;

        public RenewContractRequestController(IRenewContractRequestAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        public IActionResult GetRenewContractRequest()
        {
            return GetOk(1);
        }

        /// <summary>
        /// The search filters arrive as a POSTed body, and the result of the synchronous GetAll
        /// goes straight to GetOk.
        /// </summary>
        [DALTATOAuthorizationAction]
        [HttpPost("SearchRenewContractRequest")]
        public async Task<IActionResult> SearchRenewContractRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                var result = _appService.GetAll(search);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet("GetDetails/{id}")]
        public async Task<IActionResult> GetDetails(int id)
        {
            try
            {
                // GetDetails is awaited here, while GetAll and GetWithOutSigById are synchronous
                // calls.
                var result = await _appService.GetDetails(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet("GetWithOutSigById/{id}")]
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

        /// <summary>
        /// Reads a request by id.
        /// </summary>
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
        public async Task<IActionResult> Put(int id, WfRenewContractRequestSaveDto value)
        {
            // The edit audit fields are stamped before the try, so an exception from this call is
            // not passed to GetProblem.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Edit));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // The route id replaces any MasterRequestCode in the body. Unlike the new-job Put,
                // ModifiedBy is not assigned here, so the caller reaches the DTO only through the
                // audit properties set above.
                value.MasterRequestCode = id;
                value.IsFromMobile = IsFromMobile;
                await _appService.Edit(value);
                return GetOk(new MasterRequestPostResponseDto { MasterRequestCode = id });
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] WfRenewContractRequestSaveDto value)
        {
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Create), false);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                value.IsFromMobile = IsFromMobile;
                await _appService.Add(value);
                // The code is read from the DTO after Add, so a value set there during the add
                // reaches the client. A code that is still null is sent as 0.
                return GetOk(new MasterRequestPostResponseDto { MasterRequestCode = value.MasterRequestCode.GetValueOrDefault() });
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

                // The caller's ActionBy, cast to int, is passed together with the id.
                await _appService.Remove(id, (int)ActionBy);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// The id is bound from the query string because the DocumentContract template has no id
        /// segment. A request that omits it binds the default 0.
        /// </summary>
        [HttpGet]
        [DALTATOAuthorizationAction]
        [Route("DocumentContract")]
        public async Task<IActionResult> DocumentContract(int id)
        {
            try
            {
                // Only LogData is assigned before this read, and SendMailData is not set.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                var result = await _appService.DocumentContract(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost("GetEmployeesRenewContract")]
        public async Task<IActionResult> GetEmployeesRenewContract([FromBody] GetEmployeesRenewContractDto search)
        {
            try
            {
                // The eligible employees are scoped by the caller's
                // ActionBy as an int, in addition to the search body.
                var result = _appService.GetEmployeesRenewContract(search, (int)ActionBy);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// This action has no DALTATOAuthorizationAction attribute, unlike most actions in this
        /// controller, and the lookup takes no input.
        /// </summary>
        [HttpGet("GetRecommendationType")]
        public async Task<IActionResult> GetRecommendationType()
        {
            try
            {
                var result = _appService.GetRecommendationType();
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
