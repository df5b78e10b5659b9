/*
 * Exposes change-day-off requests over HTTP by handing each action to an injected
 * IChangeDayOffRequestAppService. Results go back through the base controller's GetOk, and any
 * exception the service throws is turned into a response by GetProblem. Read actions call the
 * service directly. Write actions first stamp audit fields on the DTO from ActionBy and
 * ActionDate, then assign LogData, and for saves and cancellation SendMailData, onto the service
 * before calling it. Create and update both go through SaveChangeDayOffRequest and differ only in
 * the id they pass.
 */
using API.Workflow.Controllers.ClientRequests;
using BLL.Workflow._IAppServices.AttendanceRrequests;
using DAL.Workflow;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using SharedKernel.Global.Filters;
using DALTATO.Integration;
using System;
using System.Net;
using System.Threading.Tasks;

namespace API.Workflow.Controllers.AttendanceRequests
{
    [ApiController]
    public class ChangeDayOffRequestController : WorkflowBaseController
    {
        /// <summary>
        /// Shared by every action of this controller; the write actions overwrite its LogData and
        /// SendMailData properties each time, so those must be assigned before the service call
        /// that follows them.
        /// </summary>
        private readonly IChangeDayOffRequestAppService _appService;

        public ChangeDayOffRequestController(IChangeDayOffRequestAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        /// <summary>
        /// Has no DALTATOAuthorizationAction attribute, unlike the other actions here, and answers
        /// with the constant 1 without touching the service.
        /// </summary>
        [HttpGet]
        public IActionResult GetChangeDayOffRequest()
        {
            return GetOk(1);
        }
        #region CRUD
        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchChangeDayOffRequest")]
        public async Task<IActionResult> SearchChangeDayOffRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // The service call is synchronous; in these read actions the only await is on
                // GetProblem inside the catch block.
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
        public async Task<IActionResult> GetDetails(long id)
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
        [HttpGet("{id}")]
        public async Task<IActionResult> Get(long id)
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
        public async Task<IActionResult> Put(int id, ChangeDayoffRequestDto value)
        {
            // Audit stamping runs before the try block, so an exception thrown here is not routed
            // through GetProblem.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.SaveEdit));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // The route id replaces any ChangeDayoffRequestId sent in the body, and the same
                // id is also passed as the second argument to the save.
                value.ChangeDayoffRequestId = id;
                _appService.SaveChangeDayOffRequest(value, id);

                // The response payload is the HttpStatusCode.OK value itself, not the saved
                // request.
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] ChangeDayoffRequestDto value)
        {
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.SaveNew));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // Post passes 0 where Put passes the route id; apart from that argument, the audit
                // stamping and Put's id assignment, the two save calls are identical.
                _appService.SaveChangeDayOffRequest(value, 0);

                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        [DALTATOAuthorizationAction]
        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(long id)
        {
            try
            {
                // Delete sets LogData but not SendMailData, unlike the save and cancel actions.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.Remove(id, ActionBy);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        #endregion CRUD

        /// <summary>
        /// Cancellation is a GET with no {id} placeholder in its route, so id is bound from the
        /// query string (for example CancelRequest?id=42); ActionBy and ActionDate are passed on as
        /// the canceller and the cancel time.
        /// </summary>
        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("CancelRequest")]
        public async Task<IActionResult> CancelRequest(long id)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                _appService.CancelRequest(id, ActionBy, ActionDate);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
