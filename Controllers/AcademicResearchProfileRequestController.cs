/*
 * Serves HTTP endpoints for research profile requests. Each action hands the call to the injected
 * IAcademicResearchProfileAppService and wraps the result with GetOk from
 * DALTATOControllerBaseController. Every action except the parameterless GET catches any exception
 * and returns the response GetProblem builds from it. Write actions stamp audit data on the DTO
 * first, then set request log data on the shared app service before calling Add, Edit or Remove,
 * so that call can read it.
 */
using BLL.Workflow._IAppServices.Academic;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using DAL.Workflow;
using SharedKernel.Global.Filters;
using DALTATO.ApiCoreBase;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using System;
using System.Net;
using System.Threading.Tasks;

namespace API.Workflow.Controllers
{
    public class AcademicResearchProfileRequestController : DALTATOControllerBaseController
    {
        /// <summary>
        /// This one service instance backs every action, and its LogData property is overwritten on
        /// each write request just before the service call.
        /// </summary>
        private readonly IAcademicResearchProfileAppService _appService;

        public AcademicResearchProfileRequestController(
            IAcademicResearchProfileAppService appService,
            IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        public IActionResult GetAcademicResearchProfile()
        {
            // Returns the constant 1 without touching the app service, and without the
            // DALTATOAuthorizationAction attribute the other actions carry.
            return GetOk(1);
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchAcademicResearchProfileRequest")]
        public async Task<IActionResult> SearchAcademicResearchProfileRequest(
            [FromBody] RequestSearchDto search)
        {
            try
            {
                // GetAll runs synchronously; the action is async only so the catch block can await
                // GetProblem.
                var entities = _appService.GetAll(search);
                return GetOk(entities);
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
                var entity = _appService.GetDetails(id);
                return GetOk(entity);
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
                var entity = _appService.GetWithOutSigById(id);
                return GetOk(entity);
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
                var entity = _appService.GetById(id);
                return GetOk(entity);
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
            // Audit stamping with the Edit fill option runs before the try block, so anything
            // thrown here is not turned into a GetProblem response.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Edit));
            try
            {
                // Log data has to be assigned before Edit so that the service call sees this
                // request's IP address, user, menu code and auditing flag.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // The route id overwrites any MasterRequestCode sent in the body, so the URL
                // decides which request is edited.
                value.MasterRequestCode = id;
                _appService.Edit(value, out var lstMail);
                return GetOk(lstMail);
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
            // CreateFactory is called without FillOptions.Edit here, unlike Put, and this too
            // happens outside the try block.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // Add hands back a mail list through its out parameter, and that list is the whole
                // response body; no request code is returned here.
                _appService.Add(value, out var lstMail);
                return GetOk(lstMail);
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
                _appService.Remove(id);
                // The response body is the HttpStatusCode.OK enum value, not the removed entity.
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }


        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchResearchProfileRequestByType")]
        public async Task<IActionResult> SearchResearchProfileRequestByType(
            [FromBody] RequestSearchDto search, int researchProfileType)
        {
            try
            {
                // researchProfileType is not read from the body, because the body holds the
                // RequestSearchDto; it is passed unchanged to GetRequestsByType as the type
                // filter.
                var entities = _appService.GetRequestsByType(search, researchProfileType);
                return GetOk(entities);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
