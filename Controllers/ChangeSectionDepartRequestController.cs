/*
 * Exposes HTTP endpoints for change-section/department requests, each forwarding to an injected
 * IChangeSectionDepartRequestAppService and wrapping the result with the base controller's GetOk.
 * Reads pass the route id or the search DTO straight through. Writes first stamp audit fields on
 * the DTO, then set LogData and SendMailData on the service from request header values, then call
 * Edit, Add or Remove, so those properties must be assigned before each write call. Any exception
 * thrown inside a try block is turned into a response by awaiting GetProblem.
 */
using BLL.Workflow._IAppServices.AdministrativeRequests;
using DAL.Workflow;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using Newtonsoft.Json.Linq;
using SharedKernel.Global.Filters;
using DALTATO.ApiCoreBase;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace API.Workflow.Controllers
{
    public class ChangeSectionDepartRequestController : WorkflowBaseController
    {
        /// <summary>
        /// Every action uses this one service instance. Write actions overwrite its LogData and
        /// SendMailData properties just before calling it, so those properties act as per-call
        /// inputs carried on the service.
        /// </summary>
        private readonly IChangeSectionDepartRequestAppService _appService;

        public ChangeSectionDepartRequestController(IChangeSectionDepartRequestAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager) :
            base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        public IActionResult GetChangeSectionDepartRequest()
        {
            // Returns the constant 1 through GetOk without touching the service.
            return GetOk(1);
        }

        //SearchChangeSectionDepartRequest
        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchChangeSectionDepartRequest")]
        public async Task<IActionResult> SearchChangeSectionDepartRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // GetAll is called synchronously, so the only await in this action is on the error
                // path.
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
                var model = _appService.GetDetails(id);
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
                var model = _appService.GetById(id);
                return GetOk(model);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        //WfChangeSectionDepartRequest
        [DALTATOAuthorizationAction]
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, WfChangeSectionDepartRequestSaveDto value)
        {
            // fill audit properties
            value.SetEditAuditProperties(CreateModifyDto
              .CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Modify));

            // The audit stamping above runs outside this try, so an exception from it is not
            // routed through GetProblem.
            try
            {
                // LogData and SendMailData are assigned before Edit so that the service already
                // holds this request's header values when Edit runs.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);

                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // The route id overrides any MasterRequestCode in the body, so a PUT to /5 always
                // edits request 5 whatever the payload says.
                value.MasterRequestCode = id;
                value.IsFromMobile = IsFromMobile;

                //first save data
                List<EmployeeDto> lstMailAddresses;
                // Edit fills lstMailAddresses through its out parameter, and the list is returned
                // to the caller together with the route id.
                _appService.Edit(value, out lstMailAddresses);

                return GetOk(new MasterRequestPostResponseDto
                {
                    MasterRequestCode = id,
                    lstMailAddresses = lstMailAddresses
                });
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] WfChangeSectionDepartRequestSaveDto value)
        {

            // fill audit properties
            value.SetAuditProperties(CreateModifyDto
              .CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Add));

            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);

                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                value.IsFromMobile = IsFromMobile;

                //first save data
                List<EmployeeDto> lstMailAddresses;
                // Add fills the mail list through its out parameter. MasterRequestCode is read
                // from value afterwards, so the response carries whatever code the service left on
                // the DTO, or 0 if it is still null.
                _appService.Add(value, out lstMailAddresses);

                return GetOk(new MasterRequestPostResponseDto
                {
                    MasterRequestCode = value.MasterRequestCode ?? 0,
                    lstMailAddresses = lstMailAddresses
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
                // Only LogData is set here, and Remove also receives ActionBy directly.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);

                await _appService.Remove(id, ActionBy);

                // The payload is the HttpStatusCode.OK value itself, not a record.
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

    }
}
