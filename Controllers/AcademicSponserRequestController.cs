/*
 * Handles sponsorship workflow requests stored as WfMasterRequestDto, passing search, read,
 * create, edit and delete to IAcademicSponserAppService. Create and edit stamp audit properties on
 * the DTO, set the service's LogData, and then call Add or Edit. Those calls return, through an
 * out parameter, the employees to notify. Both actions send back the request code together with
 * that list in a MasterRequestPostResponseDto. Every action except the parameterless GET carries
 * DALTATOAuthorizationAction, and any exception goes to GetProblem.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using BLL.Workflow._IAppServices;
using BLL.Workflow._IAppServices.Academic;
using DAL.Workflow;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using SharedKernel.Global.Filters;
using DALTATO.ApiCoreBase;
using DALTATO.Integration;

namespace API.Workflow.Controllers
{
    public class AcademicSponserRequestController : DALTATO.ApiCoreBase.DALTATOControllerBaseController
    {
        /// <summary>
        /// Shared by all actions; Put, Post and Delete write per-request data into its LogData
        /// before they change anything.
        /// </summary>
        private readonly IAcademicSponserAppService _appService;

        public AcademicSponserRequestController(IAcademicSponserAppService appService,
            IConfiguration configuration, IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        public IActionResult GetAcademicSponser()
        {
            // Returns the constant 1 without calling the service.
            return GetOk(1);
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchAcademicSponserRequest")]
        public async Task<IActionResult> SearchAcademicSponserRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // The search criteria come from the request body, and the filtering is done
                // entirely by GetAll in the service.
                var records = _appService.GetAll(search);
                return GetOk(records);
            }
            catch (Exception exc)
            {
                return await GetProblem(exc);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetDetails/{id}")]
        public async Task<IActionResult> GetDetails(int id)
        {
            try
            {
                var record = _appService.GetDetails(id);
                return GetOk(record);
            }
            catch (Exception exc)
            {
                return await GetProblem(exc);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetWithOutSigById/{id}")]
        public async Task<IActionResult> GetWithOutSigById(int id)
        {
            try
            {
                // The service decides what is left out here compared with GetById and GetDetails;
                // the controller only passes the id on and wraps the result.
                var record = _appService.GetWithOutSigById(id);
                return GetOk(record);
            }
            catch (Exception exc)
            {
                return await GetProblem(exc);
            }
        }
        [DALTATOAuthorizationAction]
        [HttpGet("{id}")]
        public async Task<IActionResult> Get(int id)
        {
            try
            {
                var record = _appService.GetById(id);
                return GetOk(record);
            }
            catch (Exception exc)
            {
                return await GetProblem(exc);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, WfMasterRequestDto value)
        {
            // The audit is applied through SetEditAuditProperties outside the try block, so a null
            // body or a failure here does not reach GetProblem.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.ForUpdate));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // The route id overwrites any code sent in the body. For example, PUT to id 5 with
                // a body code of 9 edits request 5.
                value.MasterRequestCode = id;
                // Besides editing, Edit fills lstMailAddresses with the employees whose addresses
                // are returned to the caller.
                _appService.Edit(value,out List<EmployeeDto> lstMailAddresses);
                // The code in the response is the route id, not a value read back from the
                // service.
                var response = new MasterRequestPostResponseDto { MasterRequestCode = id, lstMailAddresses = lstMailAddresses };
                return GetOk(response);
            }
            catch (Exception exc)
            {
                return await GetProblem(exc);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] WfMasterRequestDto value)
        {
            // SetAuditProperties with ForCreate is the creation counterpart of the edit stamp in
            // Put.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.ForCreate));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // LogData is set on the line above so the service can record the insert; Add also
                // outputs the notification list.
                _appService.Add(value, out List<EmployeeDto> lstMailAddresses);
                // Reads MasterRequestCode after Add so the code set during the insert is returned.
                // If it is still null, the response carries 0.
                var response = new MasterRequestPostResponseDto { MasterRequestCode = value.MasterRequestCode ?? 0, lstMailAddresses = lstMailAddresses };
                return GetOk(response);
            }
            catch (Exception exc)
            {
                return await GetProblem(exc);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // Delete returns the HttpStatusCode.OK enum value as its payload and sends no mail
                // list.
                _appService.Remove(id);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception exc)
            {
                return await GetProblem(exc);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchSponserRequestByType")]
        public async Task<IActionResult> SearchSponserRequestByType([FromBody] RequestSearchDto search, int fundStatusCode)
        {
            try
            {
                // Both the criteria and fundStatusCode go to GetRequestsByType, and the controller
                // does no filtering of its own.
                var records = _appService.GetRequestsByType(search, fundStatusCode);
                return GetOk(records);
            }
            catch (Exception exc)
            {
                return await GetProblem(exc);
            }
        }
    }
}
