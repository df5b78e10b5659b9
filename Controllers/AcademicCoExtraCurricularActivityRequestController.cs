/*
 * Exposes endpoints for co- and extra-curricular activity requests, delegating each to the
 * injected IAcademicCoExtraCurricularActivityAppService. Every service call sits in a try block
 * whose exceptions go to the awaited GetProblem. Write actions stamp audit data on the
 * WfMasterRequestDto and set the service's LogData before calling Add, Edit or Remove. Put and
 * Post wrap their results in a MasterRequestPostResponseDto that pairs the request code with the
 * mail addresses the service returns, rather than returning the address list alone.
 */
using BLL.Workflow._IAppServices.Academic;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SharedKernel.Global.Filters;
using DALTATO.ApiCoreBase;
using DALTATO.ExtensionMethods;
using DALTATO.Integration;
using System;
using System.Net;
using System.Threading.Tasks;

namespace API.Workflow.Controllers
{
    public class AcademicCoExtraCurricularActivityRequestController: DALTATOControllerBaseController
    {
        /// <summary>
        /// Injected per controller instance. Its LogData is reassigned by each write action before
        /// use.
        /// </summary>
        private readonly IAcademicCoExtraCurricularActivityAppService _appService;
        public AcademicCoExtraCurricularActivityRequestController(IAcademicCoExtraCurricularActivityAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager): base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        public IActionResult GetAcademicCoExtraCurricularActivity()
        {
            // Returns the constant 1 without calling the service.
            return GetOk(1);
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchAcademicCoExtraCurricularActivityRequest")]
        public async Task<IActionResult> SearchAcademicCoExtraCurricularActivityRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // The body criteria go to the service unchanged, and its result is returned as is.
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

                var application = _appService.GetDetails(id);
                return GetOk(application);


            }
            catch (Exception ex)
            {
                return await GetProblem(ex);

            }
        }
        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetWithOutSigById/{id}")]
        public async Task<IActionResult> GetWithOutSigById(int id)
        {
            try
            {

                var application = _appService.GetWithOutSigById(id);
                return GetOk(application);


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

                var application = _appService.GetById(id);
                return GetOk(application);


            }
            catch (Exception ex)
            {
                return await GetProblem(ex);

            }
        }

        [DALTATOAuthorizationAction]
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, WfMasterRequestDto value)
        {

            // Applied outside the try, so an exception here, such as one from a null body, skips
            // GetProblem.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Modify));
            try
            {
                // LogData must be assigned before Edit so that call sees this request's IP
                // address, user, menu code and auditing flag.
                _appService.LogData = DAL.Workflow.HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // The route id replaces any body code. PUT on id 12 with a body code of 3 edits
                // request 12.
                value.MasterRequestCode = id;
                _appService.Edit(value, out var preAppMailAdd);
                // Combines the route id with the mail list Edit returned through its out
                // parameter, so the client gets both in one object.
                MasterRequestPostResponseDto masterData = new MasterRequestPostResponseDto();
                masterData.MasterRequestCode = id;
                masterData.lstMailAddresses = preAppMailAdd;
                return GetOk(masterData);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] WfMasterRequestDto value)
        {
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Create), false);
            try
            {
                _appService.LogData = DAL.Workflow.HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // The response code is read from value after this call, so it reflects whatever
                // Add left in MasterRequestCode.
                _appService.Add(value, out var preAppMailAdd);
                MasterRequestPostResponseDto masterData = new MasterRequestPostResponseDto();
                // GetValueOrDefault turns a null code into 0. If MasterRequestCode is still null
                // after Add, the response reports code 0 alongside the mail list.
                masterData.MasterRequestCode = value.MasterRequestCode.GetValueOrDefault();
                masterData.lstMailAddresses = preAppMailAdd;
                return GetOk(masterData);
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
                _appService.LogData = DAL.Workflow.HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.Remove(id);
                // The HttpStatusCode.OK enum value is the response payload.
                return GetOk(System.Net.HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        /// <summary>
        /// search occupies the body, so activityType is bound from another source, such as the
        /// query string, and passed to GetRequestsByType.
        /// </summary>
        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchCoExtraCurricularActivityRequestByType")]
        public async Task<IActionResult> SearchCoExtraCurricularActivityRequestByType([FromBody] RequestSearchDto search,int activityType)
        {
            try
            {
                var result = _appService.GetRequestsByType(search, activityType);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
