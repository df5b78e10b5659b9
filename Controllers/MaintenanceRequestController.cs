/*
 * Exposes maintenance requests over HTTP by passing each action to the injected
 * IMaintenanceRequestAppService. Each action returns the result through GetOk, or returns the
 * awaited GetProblem result when the call throws. Read actions (search, details, the unsigned view
 * and the plain lookup) pass their argument straight through to the service. Write actions (edit,
 * create, delete) first copy request header data into the service's LogData and SendMailData
 * properties and only then call the service, so those shared properties must be set before Edit,
 * Add or Remove runs. Edit and create respond with only the master request code, not the saved
 * record.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BLL.Workflow._IAppServices.AdministrativeRequests;
using DAL.Workflow;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using SharedKernel.Global.Filters;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;

namespace API.Workflow.Controllers
{
    public class MaintenanceRequestController : WorkflowBaseController
    {
        #region GlobalVariables


        /// <summary>
        /// One service instance backs every action in this controller, and each write action
        /// overwrites its LogData and SendMailData before using it.
        /// </summary>
        private readonly IMaintenanceRequestAppService _appService;


        #endregion

        #region Constructor


        /// <summary>
        /// configuration and integrationManager go only to WorkflowBaseController; this class keeps
        /// just the app service.
        /// </summary>
        public MaintenanceRequestController(IMaintenanceRequestAppService appService,
            IConfiguration configuration,
            IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {

            _appService = appService;

        }



        #endregion


        #region Search


        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchMaintenanceRequest")]
        public async Task<IActionResult> SearchMaintenanceRequest([FromBody] RequestSearchDto search)
        {

            try
            {

                // GetAll is called synchronously and its result is handed to GetOk as is; the
                // method is async only so the catch can await GetProblem.
                var result = _appService.GetAll(search);
                return GetOk(result);
            }

            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        #endregion

        #region GetDetails


        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetDetails/{id}")]
        public async Task<IActionResult> GetDetails(int id)
        {
            try
            {
                // The id is passed through unchecked, so a missing or non-positive id is left for
                // GetDetails to handle.
                var result = _appService.GetDetails(id);
                return GetOk(result);
            }
            catch (Exception exc)
            {
                return await GetProblem(exc);
            }
        }

        #endregion

        #region GetWithOutSigById

        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetWithOutSigById/{id}")]
        public async Task<IActionResult> GetWithOutSigById(int id)
        {
            try
            {
                // Same shape as GetDetails, but reads through GetWithOutSigById.
                var result = _appService.GetWithOutSigById(id);
                return GetOk(result);
            }
            catch (Exception exc)
            {
                return await GetProblem(exc);
            }
        }
        #endregion

        #region GetById

        [DALTATOAuthorizationAction]
        [HttpGet("{id}")]
        public async Task<IActionResult> Get(int id)
        {
            try
            {
                var result = _appService.GetById(id);

                return GetOk(result);
            }
            catch (Exception exc)
            {
                return await GetProblem(exc);
            }
        }
        #endregion

        #region Edit


        [DALTATOAuthorizationAction]
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, WfMaintenancesRequestSaveDto value)
        {

            // This runs before the try, so an exception raised while filling the edit audit fields
            // is not turned into a GetProblem response.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Modify));
            try
            {

                // The logging and mail settings taken from the headers are stored on the service
                // before Edit, so the save can read this request's caller, IP and flags.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // The route id overwrites any code sent in the body, so PUT .../7 edits request 7
                // whatever the body says.
                value.MasterRequestCode = id;
                // ModifiedBy is assigned here from the same ActionBy that was already passed to
                // SetEditAuditProperties.
                value.ModifiedBy = ActionBy;
                value.IsFromMobile = IsFromMobile;
                _appService.Edit(value);
                // The response echoes the route id rather than anything returned by Edit.
                var res = new MasterRequestPostResponseDto();
                res.MasterRequestCode = id;
                return GetOk(res);
            }
            catch (Exception exp)
            {
                return await GetProblem(exp);
            }

        }

        #endregion

        #region Create


        [DALTATOAuthorizationAction]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] WfMaintenancesRequestSaveDto value)
        {

            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Create));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                value.IsFromMobile = IsFromMobile;
                _appService.Add(value);
                var res = new MasterRequestPostResponseDto();
                // The code is read from value after Add returns, and a null code reaches the
                // client as 0.
                res.MasterRequestCode = value.MasterRequestCode ?? 0;
                return GetOk(res);
            }
            catch (Exception exp)
            {
                return await GetProblem(exp);
            }

        }
        #endregion

        #region Delete


        [DALTATOAuthorizationAction]
        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // Remove is the only service call in this controller that is awaited, so its
                // asynchronous failures land in the catch. ActionBy names the caller who removes
                // the request.
                await _appService.Remove(id, ActionBy);
                // The response body is the HttpStatusCode.OK enum value itself, not a record.
                return GetOk(System.Net.HttpStatusCode.OK);
            }
            catch (Exception exp)
            {
                return await GetProblem(exp);
            }
        }

        #endregion

    }
}
