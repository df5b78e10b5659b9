/*
 * Passes each HTTP action on workflow requests to the injected
 * IAcademicProfDevCommunityServiceAppService and wraps the returned value with GetOk. Every action
 * except the parameterless GET carries DALTATOAuthorizationAction. Put, Post and Delete first
 * assign a LogData built from the base controller's request values to the shared service, then
 * call it. Put and Post also stamp audit data on the DTO and return the mail address list that the
 * service hands back through an out parameter. Inside each try block, an exception becomes the
 * response through GetProblem.
 */
using System;
using System.Threading.Tasks;
using BLL.Workflow._IAppServices.Academic;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using SharedKernel.Global.Filters;
using DALTATO.ApiCoreBase;
using DALTATO.Integration;
using System.Collections.Generic;
using System.Net;
using DAL.Workflow;

namespace API.Workflow.Controllers
{

    public class AcademicProfDevCommunityServiceRequestController : DALTATOControllerBaseController
    {
        #region 'Ctor'
        /// <summary>
        /// The only dependency the actions call. Write actions set its LogData before calling it;
        /// searches and reads leave LogData alone.
        /// </summary>
        private readonly IAcademicProfDevCommunityServiceAppService _appService;
        /// <summary>
        /// Configuration and the integration manager go straight to the base controller; only the
        /// app service is kept here.
        /// </summary>
        public AcademicProfDevCommunityServiceRequestController(IAcademicProfDevCommunityServiceAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }
        #endregion

        [HttpGet]
        public IActionResult GetAcademicProfDevCommunityService()
        {
            // Returns the constant 1 without touching the service or any request data.
            return GetOk(1);
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchAcademicProfDevCommunityServiceRequest")]
        public async Task<IActionResult> SearchAcademicProfDevCommunityServiceRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // The service call is synchronous; the method is async only so the catch can await
                // GetProblem.
                var paginatedList = _appService.GetAll(search);

                return GetOk(paginatedList);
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
                var result = _appService.GetDetails(id);
                return GetOk(result);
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
                // Takes the same id as GetDetails and Get but goes through the service's
                // GetWithOutSigById, so any difference in the result comes from the service.
                var result = _appService.GetWithOutSigById(id);
                return GetOk(result);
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
        public async Task<IActionResult> Put(int id, WfMasterRequestDto value)
        {
            // The update stamp uses the CreatedLocalCreatedUtc fill option with IsNewRecord false,
            // unlike Post. It runs before the try, so an exception here is not passed to
            // GetProblem.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.CreatedLocalCreatedUtc), IsNewRecord: false);
            try
            {
                // LogData is built from the caller's IP, user, menu code and Windows user name
                // plus the auditing flag, and is set on the service before Edit is called.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // The route id overwrites any MasterRequestCode sent in the body, so the URL
                // decides which record Edit receives.
                value.MasterRequestCode = id;
                List<EmployeeDto> lstMailAddresses = null;
                // Edit fills lstMailAddresses through its out parameter, and the list goes back
                // unchanged in the response.
                _appService.Edit(value, out lstMailAddresses);

                var postResponse = new MasterRequestPostResponseDto();
                postResponse.MasterRequestCode = id;
                postResponse.lstMailAddresses = lstMailAddresses;
                return GetOk(postResponse);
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
            // The creation stamp uses the CreatedLocal fill option and passes no IsNewRecord
            // argument.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.CreatedLocal));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                List<EmployeeDto> lstMailAddresses = null;
                _appService.Add(value, out lstMailAddresses);

                var postResponse = new MasterRequestPostResponseDto();
                // MasterRequestCode is read after Add returns. If it is still null, the response
                // reports 0.
                postResponse.MasterRequestCode = value.MasterRequestCode ?? 0;
                postResponse.lstMailAddresses = lstMailAddresses;
                return GetOk(postResponse);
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

                // Remove receives only the id; a delete builds no audit stamp, only LogData.
                _appService.Remove(id);


                // The payload is the HttpStatusCode.OK enum value, not a record.
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// serviceType has no binding attribute, so it comes from route or query values while the
        /// body binds to search. Both are passed to GetRequestsByType.
        /// </summary>
        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchProfDevCommunityServiceRequestByType")]
        public async Task<IActionResult> SearchProfDevCommunityServiceRequestByType([FromBody] RequestSearchDto search, int serviceType)
        {
            try
            {
                var paginatedList = _appService.GetRequestsByType(search, serviceType);

                return GetOk(paginatedList);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
