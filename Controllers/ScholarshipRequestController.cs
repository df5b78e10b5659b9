/*
 * Serves scholarship requests over HTTP. It passes ids, search DTOs and WfMasterRequestDto bodies
 * to IScholarshipRequestAppService and returns results through GetOk. Here Add and Edit are called
 * without await and hand back a list of EmployeeDto through an out parameter. The controller
 * copies that list into MasterRequestPostResponseDto.lstMailAddresses together with the request
 * code. Writes stamp audit fields and assign per-request context properties on the service before
 * the call. An exception inside any try block is returned through the awaited GetProblem.
 */
using System;
using System.Threading.Tasks;
using BLL.Workflow._IAppServices.AdministrativeRequests;
using DAL.Workflow;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using SharedKernel.Global.Filters;
using DALTATO.ApiCoreBase;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using System.Collections.Generic;

namespace API.Workflow.Controllers
{
    /// <summary>
    /// API للـ ScholarshipRequest
    /// </summary>
    public class ScholarshipRequestController : WorkflowBaseController
    {
        private readonly IScholarshipRequestAppService _appService;
        public ScholarshipRequestController(IScholarshipRequestAppService appService, IConfiguration configuration,
            IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appService = appService;
        }
        [HttpGet]
        public IActionResult GetScholarshipRequest()
        {
            return GetOk(1);
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchScholarshipRequest")]
        public async Task<IActionResult> SearchScholarshipRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // GetAll's return value goes to GetOk without await.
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
                // Takes the same id as GetDetails and Get but calls a separate service read, so
                // the route chooses the result shape.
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
            // Edit audit fields come from ActionBy and ActionDate and are set before the try block
            // begins.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);

                // The route id overrides MasterRequestCode in the body. For example, PUT /5 with a
                // body code of 8 edits request 5.
                value.MasterRequestCode = id;
                // Declared without a value because the out parameter guarantees Edit assigns it
                // before returning normally.
                List<EmployeeDto> lstMailAddress;
                _appService.Edit(value,out lstMailAddress);

                var returnOut = new MasterRequestPostResponseDto();
                returnOut.MasterRequestCode = id;
                // The service's list is passed on, so the response carries both the route id and
                // the employees that Edit returned.
                returnOut.lstMailAddresses = lstMailAddress;
                return GetOk(returnOut);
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
            // Creation audit fields are filled with FillOptions.Add before the try block begins.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Add), false);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                List<EmployeeDto> lstMailAddress;
                // Add is not awaited. After it returns, MasterRequestCode is read back from the
                // same DTO and falls back to 0 when null.
                _appService.Add(value, out lstMailAddress);


                var returnOut = new MasterRequestPostResponseDto();
                returnOut.MasterRequestCode = value.MasterRequestCode ?? 0;
                returnOut.lstMailAddresses = lstMailAddress;
                return GetOk(returnOut);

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
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // Unlike Add and Edit, Remove is awaited and receives the caller's ActionBy.
                await _appService.Remove(id, ActionBy);
                // The payload is the HttpStatusCode.OK enum value, not the removed request.
                return GetOk(System.Net.HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);

            }
        }
    }
}
