/*
 * Routes task-force requests to ITaskForceRequestAppService, following the same read/write pattern
 * as the target request controller, with WfTaskForceRequestSaveDto as the write payload. Before
 * each write it stamps audit fields, hands logging and mail settings to the service, and copies
 * the caller's IsFromMobile flag into the DTO. Failures inside each try become a response through
 * the awaited GetProblem. GetTaskForceDirections supplies a lookup list and takes no input.
 */
using BLL.Workflow._IAppServices;
using BLL.Workflow._IAppServices.AdministrativeRequests;
using DAL.Workflow;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using SharedKernel.Global.Filters;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using System;
using System.Net;
using System.Threading.Tasks;

namespace API.Workflow.Controllers
{
    /// <summary>
    /// بعثة عمل خارجي
    /// </summary>
    public class TaskForceRequestController : WorkflowBaseController
    {
        /// <summary>
        /// Writes set LogData and SendMailData on this single instance, and those values stay on it
        /// for the service call that follows.
        /// </summary>
        private readonly ITaskForceRequestAppService _appService;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appService"></param>
        /// <param name="configuration"></param>
        /// <param name="integrationManager"></param>
        public TaskForceRequestController(ITaskForceRequestAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        /// <summary>
        /// Search
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        [DALTATOAuthorizationAction]
        [HttpPost, Route("SearchTaskForceRequest")]
        public async Task<IActionResult> SearchTaskForceRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // The search DTO is passed through unchanged and GetAll is called synchronously;
                // its result goes straight to GetOk.
                var result = _appService.GetAll(search);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet, Route("GetDetails/{id}")]
        public async Task<IActionResult> GetDetails(int id)
        {
            try
            {
                // The route id goes straight to the service, and whatever it returns is sent
                // without mapping or a null check.
                var request = _appService.GetDetails(id);
                return GetOk(request);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// Get without signatures
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [DALTATOAuthorizationAction]
        [HttpGet, Route("GetWithOutSigById/{id}")]
        public async Task<IActionResult> GetWithOutSigById(int id)
        {
            try
            {
                var request = _appService.GetWithOutSigById(id);
                return GetOk(request);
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
                var dto = _appService.GetById(id);
                return GetOk(dto);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, WfTaskForceRequestSaveDto value)
        {
            // Edit stamping runs before the try, so a null body or a throwing factory escapes the
            // catch.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Modify));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // The route id replaces any MasterRequestCode in the body. ModifiedBy is then
                // assigned ActionBy after SetEditAuditProperties, so the editor recorded is the
                // header's user whatever the payload or that call set.
                value.MasterRequestCode = id;
                value.ModifiedBy = ActionBy;
                // IsFromMobile is taken from the base controller and overwrites the payload value,
                // so a client cannot set it through the body.
                value.IsFromMobile = IsFromMobile;
                _appService.Edit(value);
                var result = new MasterRequestPostResponseDto();
                // The response echoes the route id rather than anything read back from the
                // service.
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
        public async Task<IActionResult> Post([FromBody] WfTaskForceRequestSaveDto value)
        {
            // Create stamping also runs outside the try. Unlike Put, this action does not assign
            // ModifiedBy.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Create), false);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                value.IsFromMobile = IsFromMobile;
                _appService.Add(value);
                var result = new MasterRequestPostResponseDto();
                // The code is read after Add; GetValueOrDefault gives 0 if Add left it null.
                result.MasterRequestCode = value.MasterRequestCode.GetValueOrDefault();
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// delete
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [DALTATOAuthorizationAction]
        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // Remove is awaited and receives ActionBy. On success the body is the
                // HttpStatusCode.OK value, not a response DTO.
                await _appService.Remove(id, ActionBy);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }


        [HttpGet, Route("GetTaskForceDirections")]
        public async Task<IActionResult> GetTaskForceDirections()
        {
            try
            {
               // This is a synchronous lookup with no parameters, and its result is returned
               // unchanged.
               var entity =  _appService.GetTaskForceDirections();

                return GetOk(entity);

            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }

        }
    }
}
