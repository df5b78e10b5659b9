/*
 * Exposes the signature side of resignation requests. It reads a single signature, all signatures
 * of one request, signatures by user and request history, and it saves a signature. Reads take a
 * route id or a RequestSearchDto body and return the service result through GetOk. SaveSignature
 * is the only write: it assigns the service's LogData and SendMailData from the current request,
 * stamps the signer and date onto the DTO, then awaits the save. An exception in any action is
 * returned through the awaited GetProblem.
 */
using System;
using System.Reflection.Metadata.Ecma335;
using System.Threading.Tasks;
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

namespace API.Workflow.Controllers
{
    /// <summary>
    /// API للـ ResignationRequestSignature
    /// </summary>
    public class ResignationRequestSignatureController : WorkflowBaseController
    {
        private readonly IResignationRequestSignaturesAppService _appServiceSignatures;
        public ResignationRequestSignatureController(IResignationRequestSignaturesAppService appServiceSignatures,IConfiguration configuration, IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appServiceSignatures = appServiceSignatures;
        }
        
        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetSignatureById/{id}")]
        public async Task<IActionResult> GetSignatureById(int id)
        {
            try
            {
                // GetSignatureById is not awaited, while GetResignationRequestsSignatures below is
                // awaited.
                var result = _appServiceSignatures.GetSignatureById(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetResignationRequestsSignatures/{id}")]
        public async Task<IActionResult> GetResignationRequestsSignatures(int id)
        {
            try
            {
                var result = await _appServiceSignatures.GetResignationRequestsSignatures(id);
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
                // The criteria arrive in the POST body as a RequestSearchDto, the same type
                // GetRequestHistory takes.
                var result = _appServiceSignatures.GetRequestSignaturesByUser(search);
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
                var result = _appServiceSignatures.GetRequestHistory(search);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }



        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SaveSignature")]
        public async Task<IActionResult> SaveSignature([FromBody] ResignationRequestSignatureDto value)
        {
            try
            {
                // Context is assigned before SaveSignature, so the save runs with this request's
                // IP address, user, menu code, Windows user name and mail flags.
                _appServiceSignatures.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appServiceSignatures.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // UserCode and SignatureDate are overwritten with the caller identity and time
                // from the base controller, so whatever the client sent for them is replaced. For
                // example, a body naming user 15 that is sent by user 3 is saved as user 3.
                value.UserCode = ActionBy;
                value.SignatureDate = ActionDate;

                await _appServiceSignatures.SaveSignature(value);


                // The response carries only the OK status value, not the saved signature.
                return GetOk(System.Net.HttpStatusCode.OK);

            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
