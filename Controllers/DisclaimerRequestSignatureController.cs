/*
 * Serves disclaimer signature data through an injected IDisclaimerSignaturesAppService. Two
 * lookups by id and a user-based search return service results through GetOk, while the save and
 * vacation-data actions first set LogData and SendMailData on the service. Both of those pass the
 * literal 148 and HeaderData.MobileUserName to CreateLogData, where the other controllers pass
 * MenuCode and WinUserName. Exceptions inside each try are converted by awaiting GetProblem.
 */
using BLL.Workflow._IAppServices.AdministrativeRequests;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow.AdministrativeRequests.Dto;
using SharedKernel.Global.Filters;
using DALTATO.Integration;
using System;
using System.Net;
using System.Threading.Tasks;
using DALTATO.ExtensionMethods.Paging;
using DAL.Workflow;
using DAL.Workflow.Models;
using Newtonsoft.Json.Linq;
using Models.Workflow;

namespace API.Workflow.Controllers
{
    public class DisclaimerRequestSignatureController : WorkflowBaseController
    {
        private readonly IDisclaimerSignaturesAppService _appServiceSignatures;


        public DisclaimerRequestSignatureController(IDisclaimerSignaturesAppService appServiceSignatures, IConfiguration configuration, IIntegrationManagerForCore integrationManager) :
            base(configuration, integrationManager)
        {
            _appServiceSignatures = appServiceSignatures;
        }

        [DALTATOAuthorizationAction]
        [HttpGet]
        // GetDisclaimerSignatureById
        [Route("GetDisclaimerSignatureById/{id}")]
        public async Task<IActionResult> GetDisclaimerSignatureById(int id)
        {
            try
            {
                // This service call is awaited, unlike the user search below, which is called
                // synchronously.
                var entity = await _appServiceSignatures.GetDisclaimerSignatureById(id);
                return GetOk(entity);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }


        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetDisclaimerRequestsSignatures/{id}")]
        public async Task<IActionResult> GetDisclaimerRequestsSignatures(int id)
        {
            try
            {
                var entities = await _appServiceSignatures.GetDisclaimerRequestSignatures(id);
                return GetOk(entities);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }


        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("GetDisclaimerRequestSignaturesByUser")]
        public async Task<IActionResult> GetDisclaimerRequestSignaturesByUser([FromBody] RequestSearchDto search)
        {
            try
            {
                var model = _appServiceSignatures.GetRequestSignaturesByUser(search);
                return GetOk(model);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }


        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SaveDisclaimerSignature")]
        public async Task<IActionResult> SaveDisclaimerSignature([FromBody] DisclaimerSignatureDto value)
        {
            try
            {
                // Log data is built with the fixed value 148 in the menu-code position and with
                // the mobile user name, instead of MenuCode and WinUserName.
                _appServiceSignatures.LogData = HeaderData
                    .CreateLogData(IPAddress, ActionBy, 148, HeaderData.MobileUserName,
                        IsAuditingDataEnabled);

                _appServiceSignatures.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // UserCode and SignatureDate are overwritten from the caller identity and
                // ActionDate, so any values sent in the body for these fields are ignored.
                value.UserCode = ActionBy;
                value.SignatureDate = ActionDate;

                // The save result is not read. Once the call completes without throwing, the
                // response is the HttpStatusCode.OK value.
                await _appServiceSignatures.SaveDisclaimerSignature(value);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// Unlike the other actions here, this one carries no DALTATOAuthorizationAction attribute.
        /// requestId and id are simple parameters with no route template, so they bind from the
        /// query string.
        /// </summary>
        [HttpGet]
        // GetVacDataForDisclaimer
        [Route("GetVacDataForDisclaimer")]
        public async Task<IActionResult> GetVacDataForDisclaimer(int requestId, int id)
        {
            try
            {
                _appServiceSignatures.LogData = HeaderData
                    .CreateLogData(IPAddress, ActionBy, 148, HeaderData.MobileUserName,
                        IsAuditingDataEnabled);

                _appServiceSignatures.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // The call is awaited only for completion. Nothing it produces reaches the
                // response, which is the HttpStatusCode.OK value.
                await _appServiceSignatures.GetVacDataForDisclaimer(requestId, id);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

    }
}
