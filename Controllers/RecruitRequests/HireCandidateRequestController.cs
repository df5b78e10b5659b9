/*
 * Exposes hire-candidate requests over HTTP by passing each action's input to an injected
 * IHireCandidateRequestAppService and wrapping the result with the base controller's GetOk. Any
 * exception goes to GetProblem instead. Writes (Post, Put, Delete) first stamp audit fields on the
 * DTO from ActionBy and ActionDate. They then assign per-request log and mail settings, built by
 * HeaderData from base controller values, to properties on the service. Those assignments come
 * immediately before the service call, so the call sees the current request's values.
 */
namespace API.Workflow.Controllers.RecruitRequests
{
    using BLL.Workflow._IAppServices;
    using BLL.Workflow._IAppServices.RecruitRequests;
    using DAL.Workflow;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.Extensions.Configuration;
    using Models.Workflow;
    using Models.Workflow.RecruitRequests.Dto;
    using SharedKernel.Global.Filters;
    using DALTATO.Integration;
    using DALTATO.ExtensionMethods.Paging;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class HireCandidateRequestController : WorkflowBaseController
    {
        #region Fields

        /// <summary>
        /// Performs every search, read and write exposed here; the controller only adds
        /// request-level wiring around it.
        /// </summary>
        private readonly IHireCandidateRequestAppService _appService;

        #endregion Fields
        public HireCandidateRequestController(IHireCandidateRequestAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager)
             : base(configuration, integrationManager)
        {
            _appService = appService;
        }
        #region Public Methods

        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchHireCandidateRequest")]
        public async Task<IActionResult> SearchHireCandidateRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // GetAll is not awaited, so whatever it returns goes to GetOk unchanged; the async
                // signature serves the awaited GetProblem in the catch.
                var outPut = _appService.GetAll(search);
                return GetOk(outPut);
            }
            catch (Exception ex)
            {
                // Every action catches all exceptions this way, so the error response always comes
                // from awaiting GetProblem rather than from an unhandled exception.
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
                var outPut = await _appService.GetDetails(id);
                return GetOk(outPut);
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
                // Called synchronously, unlike GetDetails and GetById, which are awaited.
                var outPut = _appService.GetWithOutSigById(id);
                return GetOk(outPut);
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
                var outPut = await _appService.GetById(id);
                return GetOk(outPut);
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
            // Runs before the try block, so a null body or a failure while stamping edit audit
            // fields is not turned into a GetProblem response.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate));

            try
            {
                // Assigned before Edit so the service instance carries this request's IP address,
                // user, menu code, Windows user name and auditing flag when it runs.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // The route id overrides any code in the body: PUT .../5 with a body code of 9
                // edits request 5 and responds with 5.
                value.MasterRequestCode = id;
                await _appService.Edit(value);
                // The response echoes the route id; nothing is read back from the service.
                var outPut = new MasterRequestPostResponseDto
                {
                    MasterRequestCode = id
                };
                return GetOk(outPut);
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
            // Create audit fields are stamped outside the try, so a null body fails before
            // GetProblem can handle it.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                await _appService.Add(value);
                // Read only after Add has been awaited; if MasterRequestCode is still null at that
                // point the response carries 0.
                var outPut = new MasterRequestPostResponseDto
                {
                    MasterRequestCode = value.MasterRequestCode ?? 0
                };
                return GetOk(outPut);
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
                // ActionBy is passed along with the id; this action assigns LogData but not
                // SendMailData.
                await _appService.Remove(id, ActionBy);
                // The payload is the HttpStatusCode.OK enum value rather than any data about the
                // removed request.
                return GetOk(System.Net.HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// Carries no DALTATOAuthorizationAction attribute, unlike the actions above, but still
        /// assigns LogData before the awaited lookup.
        /// </summary>
        [HttpGet]
        [Route("GetSectionCodeByNewEmployeesRequestCode/{newEmployeesRequestCode}")]
        public async Task<IActionResult> GetSectionCodeByNewEmployeesRequestCode(int newEmployeesRequestCode)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                var outPut = await _appService.GetSectionCodeByNewEmployeesRequestCode(newEmployeesRequestCode);
                return GetOk(outPut);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }



        [HttpGet]
        [Route("GetForeignerUsersCodeHaveApprovalReq")]
        public async Task<IActionResult> GetForeignerUsersCodeHaveApprovalReq(List<string> recruitJobPositionCodeList)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // The job position code list is passed through as bound, and the result is not
                // awaited before being wrapped by GetOk.
                var outPut = _appService.GetForeignerUsersCodeHaveApprovalReq(recruitJobPositionCodeList);
                return GetOk(outPut);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        #endregion Public Methods
    }
}
