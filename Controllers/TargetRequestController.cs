/*
 * Maps HTTP routes for target requests onto ITargetRequestAppService. Reads (search, details, by
 * id, without signatures, lookup lists) pass the service result straight to GetOk. Writes stamp
 * audit fields on the incoming WfMasterRequestDto, load logging and mail settings into the
 * service, and then call it. Every action except GetTargetRequest wraps its work in try/catch and
 * turns any exception into the response built by the awaited GetProblem. Create and update answer
 * with a MasterRequestPostResponseDto that holds only the request code.
 */
using BLL.Workflow._IAppServices.AdministrativeRequests;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using SharedKernel.Global.Filters;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using DALTATO.Integration;
using BLL.Workflow._IAppServices;
using DAL.Workflow;
using DALTATO.ExtensionMethods.Paging;
using System.Collections.Generic;

namespace API.Workflow.Controllers
{

    /// <summary>
    /// Target request
    /// </summary>
    public class TargetRequestController : WorkflowBaseController
    {
        /// <summary>
        /// Writes set LogData and SendMailData on this same instance before calling it, so those
        /// values reach the service as state on the object rather than as method arguments.
        /// </summary>
        private readonly ITargetRequestAppService _appService;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appService"></param>
        /// <param name="configuration"></param>
        /// <param name="integrationManager"></param>
        public TargetRequestController(ITargetRequestAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        public IActionResult GetTargetRequest()
        {
            return GetOk(1);
        }

        /// <summary>
        /// Search
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        [HttpPost, Route("SearchTargetRequest")]
        [DALTATOAuthorizationAction]
        public async Task<IActionResult> SearchTargetRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // The search DTO is forwarded untouched and GetAll runs synchronously, so the only
                // awaited work in this action is GetProblem on failure.
                var result = _appService.GetAll(search);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// GetDetails and GetWithOutSigById take the id from the route and return whatever the
        /// service yields. No null check happens here, so a missing record is reported however the
        /// service reports it.
        /// </summary>
        [DALTATOAuthorizationAction]
        [HttpGet, Route("GetDetails/{id}")]
        public async Task<IActionResult> GetDetails(int id)
        {
            try
            {
                var request = _appService.GetDetails(id);
                return GetOk(request);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// Get without signatures
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [DALTATOAuthorizationAction]
        [HttpGet, Route("GetWithOutSigById/{id}")]
        public async Task<IActionResult> GetWithOutSigById(int id)
        {
            try
            {
                var request = _appService.GetWithOutSigById(id);
                return GetOk(request);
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
                var dto = _appService.GetById(id);
                return GetOk(dto);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        /// <summary>
        /// update
        /// </summary>
        /// <param name="id"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        [DALTATOAuthorizationAction]
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, WfMasterRequestDto value)
        {
            // Audit stamping runs before the try, so if value is null or the factory throws, the
            // exception leaves the action without passing through GetProblem.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Modify));
            try
            {
                // LogData is built from the caller's header values (IP address, user, menu code,
                // Windows user name, auditing flag) and SendMailData from the mail flags. Both are
                // assigned before Edit, so they are already set on the service when it runs.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // The route id overrides any MasterRequestCode sent in the body, so a PUT to id 15
                // edits request 15 even if the payload says 12.
                value.MasterRequestCode = id;
                _appService.Edit(value);
                var result = new MasterRequestPostResponseDto();
                result.MasterRequestCode = id;
                return GetOk(result);

            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost, Route("UpdateTargetRequest")]
        public async Task<IActionResult> UpdateTargetRequest([FromBody] WfMasterRequestDto value)
        {
            // Same Modify stamping as Put, and it also runs outside the try.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Modify));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // There is no route id here, so the request code has to arrive in the body. The
                // response reads it back with GetValueOrDefault, so a body without a code yields
                // 0.
                _appService.UpdateTargetRequest(value);
                var result = new MasterRequestPostResponseDto();
                result.MasterRequestCode = value.MasterRequestCode.GetValueOrDefault();

                return GetOk(result);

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
            // SetAuditProperties uses the Create fill option and passes false as its second
            // argument. Like the edit stamping, it runs before the try.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Create), false);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                _appService.Add(value);
                var result = new MasterRequestPostResponseDto();
                // The code is read from value after Add, so the response carries whatever Add left
                // in MasterRequestCode, or 0 if it is still null.
                result.MasterRequestCode = value.MasterRequestCode.GetValueOrDefault();
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// delete
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [DALTATOAuthorizationAction]
        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // Remove is awaited and receives ActionBy along with the id. On success the body
                // is the HttpStatusCode.OK value passed to GetOk, not a response DTO.
                await _appService.Remove(id, ActionBy);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }

        }

        [HttpGet, Route("GetAchievementStatus")]
        public async Task<IActionResult> GetAchievementStatus()
        {
            try
            {
                var entity = _appService.GetAchievementStatus();
                return GetOk(entity);

            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpGet, Route("GetMeasureCategoryCodesByEmployee")]
        public async Task<IActionResult> GetMeasureCategoryCodesByEmployee(int employeeCode)
        {
            try
            {
                // employeeCode is not in the route template, so it is bound from the query string.
                // If it is omitted, model binding leaves it at 0 and that value reaches the
                // service.
                var entity = _appService.GetMeasureCategoryCodesByEmployee(employeeCode);
                return GetOk(entity);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }



}
