/*
 * Exposes HTTP endpoints for assignment requests. Each endpoint hands its work to an injected
 * IAssignmentRequestAppService and passes the result to GetOk, or any caught exception to
 * GetProblem. Read actions pass their arguments straight through: search, details, by id, without
 * signatures, and contracts. Write actions (Put, Post, Delete) follow a fixed order: stamp audit
 * fields on the DTO, set LogData and SendMailData on the service from request headers, then call
 * the service, so the service sees this request's log and mail settings when it runs. Put and Post
 * reply with the request code, not the saved DTO.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using BLL.Workflow._IAppServices.RecruitRequests;
using DAL.Workflow;
using Models.Workflow;
using Models.Workflow.RecruitRequests.Dto;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;
using DALTATO.Integration;
using SharedKernel.Global.Filters;
using DALTATO.ExtensionMethods.Paging;
using System.Net;

namespace API.Workflow.Controllers.RecruitRequests
{
    public class AssignmentRequestController : WorkflowBaseController
    {
        /// <summary>
        /// One service instance is shared by every action in this controller. Each write action
        /// sets its LogData and SendMailData just before the service operation runs.
        /// </summary>
        private readonly IAssignmentRequestAppService _appService;

        public AssignmentRequestController(IAssignmentRequestAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        // GET: api/<controller>
        [HttpGet]
        public IActionResult GetAssignmentRequest()
        {
            // Passes the constant 1 to GetOk without touching the service or any data.
            return GetOk(1);
        }

        [DALTATOAuthorizationAction]
        [Route("SearchAssignmentRequest")]
        [HttpPost]
        public async Task<IActionResult> SearchAssignmentRequest([FromBody]RequestSearchDto search)
        {
            try
            {
                // GetAll runs synchronously, so the method awaits only GetProblem in the catch
                // block.
                PagingResult<AssignmentRequestOutPutGridDto> retVal = _appService.GetAll(search);
                return GetOk(retVal);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [Route("GetDetails/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetDetails(int id)
        {
            try
            {
                WfMasterRequestDto assignmentRequest = await _appService.GetDetails(id);
                return GetOk(assignmentRequest);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [Route("GetWithOutSigById/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetWithOutSigById(int id)
        {
            try
            {
                // Unlike GetDetails and Get, this service call is not awaited and returns the DTO
                // directly.
                WfMasterRequestDto retVal = _appService.GetWithOutSigById(id);
                return GetOk(retVal);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        // GET api/<controller>/5
        [DALTATOAuthorizationAction]
        [HttpGet("{id}")]
        public async Task<IActionResult> Get(int id)
        {
            try
            {
                WfMasterRequestDto assignmentRequest = await _appService.GetById(id);
                return GetOk(assignmentRequest);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        // PUT api/<controller>/5
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, WfAssignmentRequestSaveDto value)
        {
            // This runs before the try block, so an exception while building or applying the edit
            // audit data does not go through GetProblem.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Edit));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // The route id replaces any MasterRequestCode sent in the body, so Edit always
                // receives the record named in the URL.
                value.MasterRequestCode = id;
                // Copied from the base controller onto the DTO before Edit reads it.
                value.IsFromMobile = base.IsFromMobile;
                await _appService.Edit(value);
                // The response carries only the code taken from the route; for example, PUT .../42
                // returns MasterRequestCode 42 whatever Edit did.
                var retVal = new MasterRequestPostResponseDto { MasterRequestCode = id };
                return GetOk(retVal);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        // POST api/<controller>
        [HttpPost]
        public async Task<IActionResult> Post([FromBody]WfAssignmentRequestSaveDto value)
        {
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Add));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                value.IsFromMobile = base.IsFromMobile;
                await _appService.Add(value);
                // This is read after Add completes, so it returns whatever code is on value at
                // that point; if MasterRequestCode is still null, the response carries 0.
                var retVal = new MasterRequestPostResponseDto { MasterRequestCode = value.MasterRequestCode ?? default(int) };
                return GetOk(retVal);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        // DELETE api/<controller>/5
        [DALTATOAuthorizationAction]
        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // ActionBy is passed along with the id, so the service receives who performed the
                // removal.
                await _appService.Remove(id, ActionBy);
                // The payload is the HttpStatusCode.OK enum value itself, not a record.
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// Get assignment request contracts
        /// </summary>
        /// <returns></returns>

        [Route("GetAssignmentRequestContracts")]
        [HttpGet]
        public async Task<IActionResult> GetAssignmentRequestContracts()
        {
            try
            {
                // This action has no DALTATOAuthorizationAction attribute, unlike the other
                // service-backed actions in this controller.
                List<ContractDto> retVal = _appService.GetAssignmentRequestContracts();
                return GetOk(retVal);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

    }
}
