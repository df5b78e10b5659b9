/*
 * Serves create, read, update and delete endpoints for new-job requests over the injected
 * INewJobRequestAppService, plus a search and a condition lookup. Reads pass the id or search body
 * straight through to the service. Writes first stamp audit properties on the DTO from the
 * inherited ActionBy and ActionDate, then load LogData and SendMailData onto the service instance,
 * and only then call the service. Put and Post both call SaveNewJobRequest and differ in the audit
 * method they use and in Put copying the route id and ModifiedBy onto the DTO. Exceptions raised
 * inside each try become a response through the inherited GetProblem.
 */
using BLL.Workflow._IAppServices.RecruitRequests;
using DAL.Workflow;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Models.Workflow.RecruitRequests.Dto;
using SharedKernel.Global.Filters;
using DALTATO.Integration;
using System;
using System.Net;
using System.Threading.Tasks;

namespace API.Workflow.Controllers.RecruitRequests
{
    public class NewJobRequestController : WorkflowBaseController
    {
        private readonly INewJobRequestAppService _appService;

        public NewJobRequestController(INewJobRequestAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [DALTATOAuthorizationAction]
        [HttpPost("SearchNewJobRequest")]
        public async Task<IActionResult> SearchNewJobRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                var result = _appService.GetAll(search);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet("GetDetails/{id}")]
        public async Task<IActionResult> GetDetails(int id)
        {
            try
            {
                var result = await _appService.GetDetailsForNewJobFront(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpGet("GetWithOutSigById/{id}")]
        public async Task<IActionResult> GetWithOutSigById(int id)
        {
            try
            {
                // This is a synchronous service call, unlike the awaited GetById and
                // GetDetailsForNewJobFront reads.
                var result = _appService.GetWithOutSigById(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// This route and GetById return the same thing.
        /// </summary>
        [DALTATOAuthorizationAction]
        [HttpGet("{id}")]
        public async Task<IActionResult> Get(int id)
        {
            try
            {
                var result = await _appService.GetById(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [Route("GetById/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetById(int id)
        {
            try
            {
                var result = await _appService.GetById(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, WfNewJobRequestSaveDto value)
        {
            // The edit audit fields are set before the try, so an exception thrown here skips
            // GetProblem and is not turned into its response.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Edit));
            try
            {
                // These settings are held on the injected service instance, so they must be
                // assigned before SaveNewJobRequest to apply to it.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // The route id overrides any MasterRequestCode in the body, and ModifiedBy is
                // forced to the caller. For example, a PUT with id 42 saves with MasterRequestCode
                // 42 whatever the body held.
                value.MasterRequestCode = id;
                value.ModifiedBy = ActionBy;
                value.IsFromMobile = IsFromMobile;
                await _appService.SaveNewJobRequest(value);
                // Echoes the route id rather than reading it back from the DTO.
                return GetOk(new MasterRequestPostResponseDto { MasterRequestCode = id });
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] WfNewJobRequestSaveDto value)
        {
            // The create-mode audit fields are stamped outside the try, so exceptions from this
            // call bypass GetProblem.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Create), false);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                value.IsFromMobile = IsFromMobile;
                await _appService.SaveNewJobRequest(value);
                // MasterRequestCode is read after the save, so a code the service sets on the DTO
                // is what the client receives. If the code is still null, the response carries 0.
                return GetOk(new MasterRequestPostResponseDto { MasterRequestCode = value.MasterRequestCode.GetValueOrDefault() });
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

                // ActionBy is cast to int and passed with the id. No DTO is stamped here because
                // only the id is sent.
                await _appService.Remove(id, (int)ActionBy);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// This action has no DALTATOAuthorizationAction attribute, unlike the others in this
        /// controller. masterRequestCode binds from the query string and arrives as null when it is
        /// absent.
        /// </summary>
        [HttpGet("GetNewJobCondition")]
        public async Task<IActionResult> GetNewJobCondition(int? masterRequestCode)
        {
            try
            {
                var res = _appService.GetConditionRead(masterRequestCode);
                return GetOk(res);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
