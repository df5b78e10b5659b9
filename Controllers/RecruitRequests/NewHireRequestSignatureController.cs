/*
 * Exposes HTTP endpoints for new-hire request signatures, each a thin wrapper that passes its
 * input to the injected INewHireRequestSignatureAppService and wraps the result with the inherited
 * GetOk. The three reads take an id from the route or a search body from the request. The one
 * write, SaveSignature, first loads logging and mail settings onto the service instance and stamps
 * the caller's identity and date on the DTO. Each action sends any exception to the inherited
 * GetProblem, and that is the only awaited call in each action.
 */
using BLL.Workflow._IAppServices.RecruitRequests;
using DAL.Workflow;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Models.Workflow.RecruitRequests.Dto;
using SharedKernel.Global.Filters;
using DALTATO.Integration;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace API.Workflow.Controllers.RecruitRequests
{
    public class NewHireRequestSignatureController : WorkflowBaseController
    {
        private readonly INewHireRequestSignatureAppService _appServiceSignatures;

        public NewHireRequestSignatureController(INewHireRequestSignatureAppService appServiceSignatures, IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appServiceSignatures = appServiceSignatures;
        }

        [DALTATOAuthorizationAction]
        [HttpGet("GetSignatureById/{id}")]
        public async Task<IActionResult> GetSignatureById(int id)
        {
            try
            {
                var result = _appServiceSignatures.GetSignatureById(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet("GetNewHireRequestSignatures/{id}")]
        public async Task<IActionResult> GetNewHireRequestSignatures(int id)
        {
            try
            {
                List<NewHireRequestSignatureDto> result = _appServiceSignatures.GetNewHireRequestSignature(id);
                return GetOk(result);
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
                var result = _appServiceSignatures.GetRequestSignaturesByUser(search);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost("SaveSignature")]
        public async Task<IActionResult> SaveSignature([FromBody] NewHireRequestSignatureDto value)
        {
            try
            {
                // LogData and SendMailData are properties on the injected service, so they are
                // assigned before SaveSignature runs and are in place for that call. Both are
                // built from inherited request context such as IPAddress, ActionBy and MenuCode.
                _appServiceSignatures.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appServiceSignatures.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // UserCode and SignatureDate are overwritten with the caller's ActionBy and
                // ActionDate, so any values the body sent for them are discarded.
                value.UserCode = ActionBy;
                value.SignatureDate = ActionDate;
                _appServiceSignatures.SaveSignature(value);

                // The response body is the HttpStatusCode.OK value itself, not the saved
                // signature.
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
