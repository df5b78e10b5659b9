/*
 * Serves resignation requests over HTTP. Route ids, search DTOs and body DTOs go to
 * IResignationRequestAppService, while one vacation-balance lookup goes to IWfCommonAppService
 * instead. Creation and update both end in SaveResignationRequest and differ only in its second
 * argument: Post passes 0 and Put passes the route id. Before each write (save, remove or cancel),
 * the controller assigns request context to the service's LogData and SendMailData properties, so
 * those assignments must come before the call. Results go out through GetOk, and exceptions caught
 * in each action go through the awaited GetProblem.
 */
using BLL.Workflow._IAppServices;
using BLL.Workflow._IAppServices.AdministrativeRequests;
using DAL.Workflow;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using SharedKernel.Global.Filters;
using DALTATO.ApiCoreBase;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace API.Workflow.Controllers
{
    /// <summary>
    /// API للـ ResignationRequest
    /// </summary>
    [ApiController]
    public class ResignationRequestController : WorkflowBaseController
    {
        private readonly IResignationRequestAppService _appService;
        /// <summary>
        /// Used only by GetEmployeeVacationBalanceForResignation; every other action goes through
        /// _appService.
        /// </summary>
        private readonly IWfCommonAppService _wfCommonAppService;
        public ResignationRequestController(IResignationRequestAppService appService, IWfCommonAppService wfCommonAppService, IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appService = appService;
            _wfCommonAppService = wfCommonAppService;
        }
        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchResignationRequest")]
        public async Task<IActionResult> SearchResignationRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // Unlike GetDetails and Get, GetAll is not awaited here, and its return value goes
                // to GetOk as is.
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
                // The caller's ActionBy goes to the service along with the id, whereas
                // GetFullDetails below passes the id alone.
                var result = await _appService.GetDetailsNavigation(id, ActionBy);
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
        public async Task<IActionResult> Put(int id, ResignationRequestDto value)
        {
            // Edit audit fields are filled from ActionBy and ActionDate before the try block
            // begins.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate));
            try
            {
                // Context is assigned before SaveResignationRequest so that the save runs with
                // this request's IP address, user, menu code, Windows user name and mail flags.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // The route id overwrites ResignationRequestCode in the body and is also passed as
                // the second argument, so the two agree. For example, PUT /9 saves request 9
                // whatever code the body carried.
                value.ResignationRequestCode = id;
                await _appService.SaveResignationRequest(value, id);
                // Only the OK status value is returned, not the saved request or its code.
                return GetOk(System.Net.HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] ResignationRequestDto value)
        {
            // Creation audit fields are stamped with FillOptions.Add before the try block begins.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Add));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // Passing 0 as the second argument is the only thing separating this call from
                // Put's call to the same service method. The response likewise carries no new
                // request code.
                await _appService.SaveResignationRequest(value, 0);
                return GetOk(System.Net.HttpStatusCode.OK);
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

                // Remove receives the caller's ActionBy along with the route id.
                await _appService.Remove(id, ActionBy);
                return GetOk(System.Net.HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);

            }
        }

        /// <summary>
        /// The id is not part of the route template, so it binds from the query string. For
        /// example, POST .../CancelRequest?id=4 passes 4.
        /// </summary>
        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("CancelRequest")]
        public async Task<IActionResult> CancelRequest(int id)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // The service receives the caller and the action time from the base controller as
                // well as the id.
                _appService.CancelRequest(id, ActionBy, ActionDate);
                return GetOk(System.Net.HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        /// <summary>
        /// Both employeeCode and requestDate bind from the query string. The lookup goes to the
        /// shared workflow service rather than the resignation service, so no LogData or
        /// SendMailData is assigned.
        /// </summary>
        [HttpGet]
        [Route("GetEmployeeVacationBalanceForResignation")]
        public async Task<IActionResult> GetEmployeeVacationBalanceForResignation(int employeeCode, DateTime requestDate)
        {
            try
            {
                var vacationBalance = _wfCommonAppService.GetEmployeeVacationBalanceForResignation(employeeCode, requestDate);
                return GetOk(vacationBalance);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }

        }
        /// <summary>
        /// No ActionBy is passed to the service.
        /// </summary>
        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetFullDetails/{id}")]
        public async Task<IActionResult> GetFullDetails(int id)
        {
            try
            {
                // Calls GetFullDetailsNavigation, which is a different service call from the
                // GetDetailsNavigation used by the GetDetails route.
                var result = await _appService.GetFullDetailsNavigation(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

    }
}
