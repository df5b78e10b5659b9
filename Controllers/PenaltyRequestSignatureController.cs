/*
 * Serves the signature side of penalty requests: reading single signatures, listing signatures by
 * user, an employee's request history, and saving a new signature. Each action delegates to
 * IPenaltyRequestSignaturesAppService inside a try block, returning results through GetOk and
 * exceptions through GetProblem. SaveSignature is the only action that writes. It sets LogData and
 * SendMailData on the service and fills the signer and date from the request context before
 * saving.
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
using System.Net;
using System.Threading.Tasks;

namespace API.Workflow.Controllers
{
    public class PenaltyRequestSignatureController : WorkflowBaseController
    {
        #region - Props -

        /// <summary>
        /// Shared by every action; only SaveSignature assigns its LogData and SendMailData.
        /// </summary>
        private readonly IPenaltyRequestSignaturesAppService _appServiceSignatures;

        #endregion

        #region - Contractor -

        public PenaltyRequestSignatureController(IPenaltyRequestSignaturesAppService appServiceSignatures, IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appServiceSignatures = appServiceSignatures;
        }

        #endregion

        #region - Methods -

        [DALTATOAuthorizationAction]
        [HttpGet("GetSignatureById/{id}")]
        public async Task<IActionResult> GetSignatureById(int id)
        {
            try
            {
                // GetSignatureById is called synchronously, while GetPenaltyRequestSignature below
                // is awaited; both take an int id from the route.
                var pResult = _appServiceSignatures.GetSignatureById(id);

                return GetOk(pResult);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet("GetPenaltyRequestSignature/{id}")]
        public async Task<IActionResult> GetPenaltyRequestSignature(int id)
        {
            try
            {

                var pResult = await _appServiceSignatures.GetPenaltyRequestSignature(id);

                return GetOk(pResult);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost("GetRequestSignaturesByUser")]
        public async Task<IActionResult> GetRequestSignaturesByUser([FromBody] RequestSearchDto search)
        {
            try
            {
                // The search dto is passed as received; unlike SearchPenaltyRequest, this action
                // writes no user id into it.
                var pGrid = _appServiceSignatures.GetRequestSignaturesByUser(search);

                return GetOk(pGrid);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost("GetRequestHistory")]
        public async Task<IActionResult> GetRequestHistory([FromBody] RequestSearchDto search)
        {
            try
            {
                // The route name GetRequestHistory maps to the service's
                // GetRequestHistoryForEmployee.
                var pGrid = _appServiceSignatures.GetRequestHistoryForEmployee(search);

                return GetOk(pGrid);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost("SaveSignature")]
        public async Task<IActionResult> SaveSignature([FromBody] PenaltyRequestSignatureDto value)
        {
            try
            {
                _appServiceSignatures.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appServiceSignatures.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // UserCode and SignatureDate are replaced with ActionBy and ActionDate, so
                // whatever the body sent for the signer and date is overwritten before
                // SaveSignatureAsync runs.
                value.UserCode = ActionBy;
                value.SignatureDate = ActionDate;
                await _appServiceSignatures.SaveSignatureAsync(value);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        #endregion
    }
}
