/*
 * Serves casual-request signatures over HTTP through an injected
 * ICasualRequestSignatureAppService. It offers three reads (one signature by id, all signatures of
 * a request, a user-based search) and one save. Each action returns its result through GetOk and
 * sends caught exceptions to GetProblem. SaveSignature sets the service's LogData and SendMailData
 * before saving, and overwrites who signed and when from the current request context.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using BLL.Workflow._IAppServices.RecruitRequests;
using Models.Workflow.RecruitRequests.Dto;
using Microsoft.Extensions.Configuration;
using DAL.Workflow;
using DALTATO.Integration;
using SharedKernel.Global.Filters;
using System.Net;

namespace API.Workflow.Controllers.RecruitRequests
{
    public class CasualRequestSignatureController : WorkflowBaseController
    {
        private readonly ICasualRequestSignatureAppService _appServiceSignatures;

        #region ctor
        public CasualRequestSignatureController(ICasualRequestSignatureAppService appServiceSignatures, IConfiguration configuration, IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appServiceSignatures = appServiceSignatures;
        }
        #endregion ctor

        [DALTATOAuthorizationAction]
        [Route("GetSignatureById/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetSignatureById(int id)
        {
            try
            {
                // This is a synchronous call whose result type is inferred, so the response shape
                // follows whatever the service returns.
                var casualRequestSignature = _appServiceSignatures.GetSignatureById(id);
                return GetOk(casualRequestSignature);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [Route("GetCasualRequestSignatures/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetCasualRequestSignatures(int id)
        {
            try
            {
                // This is the only read here that is awaited, as GetCasualRequestSignature is
                // asynchronous.
                var casualRequestSignature = await _appServiceSignatures.GetCasualRequestSignature(id);
                return GetOk(casualRequestSignature);

            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [Route("GetRequestSignaturesByUser")]
        [HttpPost]
        public async Task<IActionResult> GetRequestSignaturesByUser([FromBody]Models.Workflow.RequestSearchDto search)
        {
            try
            {
                // The search DTO is written with its full namespace, Models.Workflow, which this
                // file does not import.
                var result = _appServiceSignatures.GetRequestSignaturesByUser(search);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [Route("SaveSignature")]
        [HttpPost]
        public async Task<IActionResult> SaveSignature([FromBody]CasualRequestSignatureDto value)
        {
            try
            {
                _appServiceSignatures.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appServiceSignatures.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // The client-supplied UserCode and SignatureDate are replaced, so every saved
                // signature records ActionBy at ActionDate.
                value.UserCode = ActionBy;
                value.SignatureDate = ActionDate;
                _appServiceSignatures.SaveSignature(value);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
