/*
 * Serves HTTP endpoints for scientific activity requests through
 * IAcademicScientificActivityAppService, wrapping each result with GetOk and each caught exception
 * with GetProblem. The parameterless GET is the only action without DALTATOAuthorizationAction and
 * the only one without a try block. Writes stamp audit data on the DTO, then set LogData on the
 * shared service before Add, Edit or Remove. Put and Post reply with a
 * MasterRequestPostResponseDto that pairs the request code with the mail list the service reports.
 */
using BLL.Workflow._IAppServices.Academic;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using DAL.Workflow;
using DALTATO.ApiCoreBase;
using System;
using System.Net;
using System.Threading.Tasks;
using SharedKernel.Global.Filters;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;

namespace API.Workflow.Controllers
{
    public class AcademicScientificActivityRequestController : DALTATOControllerBaseController
    {
        /// <summary>
        /// This one service instance serves all actions; LogData on it is replaced for every write
        /// request.
        /// </summary>
        private readonly IAcademicScientificActivityAppService _appService;

        public AcademicScientificActivityRequestController(
            IAcademicScientificActivityAppService appService,
            IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        public IActionResult GetAcademicScientificActivity()
        {
            // Returns the constant 1 and makes no service call.
            return GetOk(1);
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchAcademicScientificActivityRequest")]
        public async Task<IActionResult> SearchAcademicScientificActivityRequest(
            [FromBody] RequestSearchDto search)
        {
            try
            {
                // GetAll is synchronous; async exists only so the catch can await GetProblem.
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
            // The Edit audit stamp is applied before the try block, so an exception from it is not
            // converted by GetProblem.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Edit));
            try
            {
                // LogData must be in place before Edit so that call sees the caller's IP address,
                // user, menu code and auditing flag.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // Writing the route id into MasterRequestCode makes the URL, not the body, select
                // the request being edited.
                value.MasterRequestCode = id;
                _appService.Edit(value, out var lstMail);
                // The response pairs the route id with Edit's mail list, so the client gets both
                // the code and the addresses.
                return GetOk(new MasterRequestPostResponseDto()
                {
                    MasterRequestCode = id,
                    lstMailAddresses = lstMail
                });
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
            // Creation audit data is built without the Edit fill option and, as in Put, outside
            // the try block.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.Add(value, out var lstMail);
                // MasterRequestCode is read after Add, so a code that Add writes onto the DTO is
                // returned; if it is still null, GetValueOrDefault yields 0.
                return GetOk(new MasterRequestPostResponseDto() {
                    MasterRequestCode = value.MasterRequestCode.GetValueOrDefault(),
                    lstMailAddresses = lstMail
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
                _appService.Remove(id);
                // Responds with the HttpStatusCode.OK enum value as the body.
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchScientificActivityRequestByType")]
        public async Task<IActionResult> SearchScientificActivityRequestByType(
            [FromBody] RequestSearchDto search,
            int scientificActivityType)
        {
            try
            {
                // scientificActivityType arrives outside the body, which is taken by the
                // RequestSearchDto, and is forwarded as the type filter.
                var entities = _appService.GetRequestsByType(search, scientificActivityType);
                return GetOk(entities);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
