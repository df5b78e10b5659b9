/*
 * Serves the signature side of change-day-off requests through
 * IChangeDayOffRequestSignatureAppService, returning GetOk on success or GetProblem when the
 * service throws. Reads fetch one signature by id, the signatures of one request, user-filtered
 * requests and an employee's request history; the last two take a RequestSearchDto body. The
 * single write, SaveSignature, assigns LogData and SendMailData to the service and stamps the
 * signer and time before saving.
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
    /// <summary>
    /// Unlike ChangeDayOffRequestController, this class carries no [ApiController] attribute of its
    /// own.
    /// </summary>
    public class ChangeDayOffRequestSignatureController : WorkflowBaseController
    {
        /// <summary>
        /// Unlike the other controllers here, this field has no underscore, so the constructor uses
        /// "this." to tell it apart from the parameter with the same name.
        /// </summary>
        private readonly IChangeDayOffRequestSignatureAppService appService;

        public ChangeDayOffRequestSignatureController(IChangeDayOffRequestSignatureAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            this.appService = appService;
        }
        #region Request
        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetSignatureById/{id}")]
        public async Task<IActionResult> GetSignatureById(int id)
        {
            try
            {
                var result = appService.GetSignatureById(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetChangeDayOffRequestSignature/{id}")]
        public async Task<IActionResult> GetChangeDayOffRequestSignature(int id)
        {
            try
            {
                // The only awaited service call in this controller; the other reads run
                // synchronously.
                var result = await appService.GetChangeDayOffRequestSignatures(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("GetRequestSignaturesByUser")]
        public async Task<IActionResult> GetRequestSignaturesByUser([FromBody] RequestSearchDto search)
        {
            try
            {
                var result = appService.GetRequestSignaturesByUser(search);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("GetRequestHistory")]
        public async Task<IActionResult> GetRequestHistory([FromBody] RequestSearchDto search)
        {
            try
            {

                // The action is named GetRequestHistory but calls GetRequestHistoryForEmployee,
                // passing the search body through unchanged.
                var result = appService.GetRequestHistoryForEmployee(search);

                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        #endregion Request
        #region Signature
        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SaveSignature")]
        public async Task<IActionResult> SaveSignature([FromBody] ChangeDayoffRequestSignatureDto value)
        {
            try
            {
                // Both properties are assigned before SaveSignature so they are already in place
                // when the save runs.
                appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // UserId and SignatureDate are overwritten from ActionBy and ActionDate, so any
                // signer or date sent in the body is discarded.
                value.UserId = ActionBy;
                value.SignatureDate = ActionDate;
                appService.SaveSignature(value);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        #endregion Signature
    }
}
