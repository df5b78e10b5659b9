/*
 * Exposes HTTP endpoints for penalty requests and hands each one to the injected
 * IPenaltyRequestAppService, which does the actual work. Each action makes its service call inside
 * a try block. A result goes back through the base controller's GetOk, and any exception goes to
 * GetProblem. Write actions first stamp audit data from the base controller's ActionBy and
 * ActionDate onto the dto. They then assign LogData and SendMailData on the shared service
 * instance right before calling it, so the call sees this request's header values. Read actions
 * pass ids and search objects straight through to the service.
 */
using BLL.Workflow._IAppServices.AdministrativeRequests;
using DAL.Workflow;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using SharedKernel.Global.Filters;
using DALTATO.Integration;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace API.Workflow.Controllers
{
    /// <summary>
    /// With [ApiController], a simple parameter that is not in a route template binds from the
    /// query string, which is how CancelRequest and the lookup actions below receive their
    /// arguments.
    /// </summary>
    [ApiController]
    public class PenaltyRequestController : WorkflowBaseController
    {
        #region - Props -

        /// <summary>
        /// One service instance serves every action; the actions that write assign LogData and
        /// SendMailData on it just before calling it.
        /// </summary>
        private readonly IPenaltyRequestAppService _appService;

        #endregion

        #region - Contractor -

        public PenaltyRequestController(IPenaltyRequestAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        #endregion

        #region - Methods -

        [HttpGet]
        public IActionResult GetPenaltyRequest()
        {
            // Returns the constant 1 through GetOk without touching the service.
            return GetOk(1);
        }

        [DALTATOAuthorizationAction]
        [HttpPost("SearchPenaltyRequest")]
        public async Task<IActionResult> SearchPenaltyRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // Whatever user id the body sent in SrchUserId is replaced by ActionBy before the
                // search runs.
                search.SrchUserId = ActionBy;

                var pGrid = _appService.GetAll(search);

                return GetOk(pGrid);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet("GetDetails/{id}")]
        public async Task<IActionResult> GetDetails(long id)
        {
            try
            {
                // Awaits the async GetDetailsWithNav, unlike GetDetailsWithDiscountNav below,
                // which calls a synchronous service method.
                PenaltyRequestDto pResult = await _appService.GetDetailsWithNav(id);

                return GetOk(pResult);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet("GetDetailsWithDiscountNav/{id}")]
        public async Task<IActionResult> GetDetailsWithDiscountNav(long id)
        {
            try
            {
                // The call is synchronous; the action is async only so that the catch block can
                // await GetProblem.
                PenaltyRequestWithDiscountCust pResult = _appService.GetDetailsWithDiscountNav(id);

                return GetOk(pResult);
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
                var pResult = await _appService.GetById(id);

                return GetOk(pResult);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, PenaltyRequestDto value)
        {
            // Stamps the updating user and date from the request context with the UpdateUserDate
            // fill option; this step runs before the try block, ahead of setting the log and mail
            // data.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.UpdateUserDate));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // The route id overwrites any PenaltyRequestCode in the body and is passed again
                // to the two-argument SavePenaltyRequest, so both values come from the URL; for
                // example, PUT with id 42 and a body code of 7 saves with 42 in both places.
                value.PenaltyRequestCode = id;
                await _appService.SavePenaltyRequest(value, id);
                // The payload is the HttpStatusCode.OK enum value itself, not the saved entity.
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] PenaltyRequestDto value)
        {
            // Uses the CreateUserDate fill option, sets no id, and calls the one-argument
            // SavePenaltyRequest overload.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.CreateUserDate));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                await _appService.SavePenaltyRequest(value);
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
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // Remove receives the acting user along with the id.
                await _appService.Remove(id, ActionBy);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost("CancelRequest")]
        public async Task<IActionResult> CancelRequest(long id)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // The id comes from the query string, because this route template has no
                // placeholder for it.
                _appService.CancelRequest(id, ActionBy, ActionDate);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// This lookup and the three after it have no DALTATOAuthorizationAction attribute, and all
        /// their parameters come from the query string.
        /// </summary>
        [HttpGet("GetPenalitesDaysCountPerMonth")]
        public async Task<IActionResult> GetPenalitesDaysCountPerMonth(int employeeCode,int penaltyRequestCode)
        {
            try
            {
                // The count is a decimal, so it can hold fractional days, and it goes back through
                // GetOk without any change.
                decimal daysCount = _appService.GetPenalitesDaysCountPerMonth(employeeCode,penaltyRequestCode);
                return GetOk(daysCount);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpGet("GetSkippableMainTrack")]
        public async Task<IActionResult> GetSkippableMainTrack(int employeeCode, int requestTypeCode)
        {
            try
            {
                WfTrackDto track = _appService.GetSkippableMainTrack(employeeCode, requestTypeCode);
                return GetOk(track);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpGet("CheckDiscount")]
        public async Task<IActionResult> CheckDiscount(decimal? DiscountByDay, decimal? DiscountByValue, byte? PenaltyCode, int? PenaltyRepeatType)
        {
            try
            {
                // The nullable arguments are forwarded as given, so a value left out of the query
                // reaches the service as null.
                var result = _appService.CheckDiscount(DiscountByDay, DiscountByValue, PenaltyCode, PenaltyRepeatType);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpGet("PenaltyRepeat")]
        public async Task<IActionResult> PenaltyRepeat(int PenaltyRequestCode, DateTime PenaltyDate, short PenaltyCode, int EmployeeCode)
        {
            try
            {
                // Only LogData is assigned here; SendMailData keeps whatever value the service
                // instance already holds.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                var result = _appService.PenaltyRepeat(PenaltyRequestCode, PenaltyDate, PenaltyCode, EmployeeCode);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        [DALTATOAuthorizationAction]
        [HttpGet("GetEmployeePenaltyHistory")]
        public async Task<IActionResult> GetEmployeePenaltyHistory(int employeeCode, byte? period, short? year)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // When period and year are not supplied they stay null, and the list element type
                // is the data layer's EmployeePenaltyHistoryModel.
                List<DAL.Workflow.Models.EmployeePenaltyHistoryModel> Result = _appService.GetEmployeePenaltyHistory(employeeCode, period, year);
                return GetOk(Result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        #endregion
    }
}
