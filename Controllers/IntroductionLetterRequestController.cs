/*
 * Exposes CRUD and lookup endpoints for introduction letter requests, all backed by a single
 * IIntroductionletterRequestAppService. Put and Post both end in SaveIntroductionletterRequest;
 * they differ in which audit stamping runs and in Put forcing MasterRequestCode to the route id.
 * Every write action, including Delete and SendEmailAfterApprovingRequest, assigns LogData and
 * SendMailData on the service before the call. The three letter lookup actions carry no
 * DALTATOAuthorizationAction attribute. Exceptions raised inside each try are converted by
 * awaiting GetProblem.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using BLL.Workflow._IAppServices.AdministrativeRequests;
using Models.Workflow;
using SharedKernel.Global.Filters;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using Models.Workflow.AdministrativeRequests.Dto;
using Newtonsoft.Json.Linq;
using DAL.Workflow;
using Models.Workflow.BasicData.Dto;
using System.Net;
using BLL.Workflow._IAppServices;
using Microsoft.AspNetCore.Http;

namespace API.Workflow.Controllers
{
    public class IntroductionLetterRequestController : WorkflowBaseController
    {
        /// <summary>
        /// Every action shares this service. Write actions assign LogData and SendMailData on it
        /// immediately before each call.
        /// </summary>
        private readonly IIntroductionletterRequestAppService _appService;

        public IntroductionLetterRequestController(IIntroductionletterRequestAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager) :
            base(configuration, integrationManager)
        {
            _appService = appService;
        }

        //SearchIntroductionletterRequest
        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchIntroductionletterRequest")]
        public async Task<IActionResult> SearchIntroductionletterRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // Called synchronously. The search DTO goes to the service unchanged, and its
                // result is returned as is.
                var model = _appService.GetAll(search);
                return GetOk(model);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetDetails/{id}")]
        //GetDetails
        public async Task<IActionResult> GetDetails(int id)
        {
            try
            {
                var model = await _appService.GetDetails(id);
                return GetOk(model);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet]
        // GetWithOutSigById
        [Route("GetWithOutSigById/{id}")]
        public async Task<IActionResult> GetWithOutSigById(int id)
        {
            try
            {
                // GetWithOutSigById is called synchronously, while GetById and GetDetails are
                // awaited.
                var model = _appService.GetWithOutSigById(id);
                return GetOk(model);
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
                var model = await _appService.GetById(id);
                return GetOk(model);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, WfIntroductionletterRequestSaveDto value)
        {
            // fill audit properties
            value.SetEditAuditProperties(CreateModifyDto
              .CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Modify));
            // SetEditAuditProperties runs before this try, so a failure there bypasses GetProblem.
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);

                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // The route id replaces any MasterRequestCode from the body. Apart from the audit
                // fill, this is the only difference in input between Put and Post before the
                // shared save call.
                value.MasterRequestCode = id;
                value.IsFromMobile = IsFromMobile;

                // Put and Post both use SaveIntroductionletterRequest. Here the service receives
                // the DTO with MasterRequestCode already set to the route id.
                await _appService.SaveIntroductionletterRequest(value);
                // Unlike the change-section Put, this response returns only the code and no mail
                // address list.
                return GetOk(new MasterRequestPostResponseDto()
                {
                    MasterRequestCode = id
                });
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] WfIntroductionletterRequestSaveDto value)
        {
            // fill audit properties
            value.SetAuditProperties(CreateModifyDto
              .CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Add));

            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);

                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // MasterRequestCode is left as sent, so it is null unless the caller supplied it
                // or the save sets it.
                value.IsFromMobile = IsFromMobile;

                await _appService.SaveIntroductionletterRequest(value);
                // Reads MasterRequestCode after the save. If it is still null, the response
                // reports 0.
                return GetOk(new MasterRequestPostResponseDto()
                {
                    MasterRequestCode = value.MasterRequestCode ?? 0
                });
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

                // This Delete sets SendMailData as well as LogData before Remove.
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                await _appService.Remove(id, ActionBy);

                // The payload is the HttpStatusCode.OK enum value, returned only if Remove
                // completes without throwing.
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("SendEmailAfterApprovingRequest")]
        public async Task<IActionResult> SendEmailAfterApprovingRequest(int id)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);

                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // This GET triggers a service action. id has no route placeholder, so it binds
                // from the query string, and ActionBy is passed along with it.
                await _appService.SendEmailAfterApprovingRequest(id, ActionBy);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpGet]
        [Route("GetletterTypes")]
        public async Task<IActionResult> GetletterTypes()
        {
            try
            {
                // Takes no input, and the service result is returned directly without mapping.
                var model = _appService.GetletterTypes();
                return GetOk(model);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpGet]
        [Route("GetLetterAuthorities")]
        public async Task<IActionResult> GetLetterAuthorities()
        {
            try
            {
                var model = _appService.GetLetterAuthorities();
                return GetOk(model);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpGet]
        [Route("GetLetterAuthentications")]
        public async Task<IActionResult> GetLetterAuthentications()
        {
            try
            {
                var model = _appService.GetLetterAuthentications();
                return GetOk(model);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
