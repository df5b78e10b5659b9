/*
 * Serves job-offer workflow calls by forwarding each action's arguments to an injected
 * IJobOfferRequestAppService and returning the outcome through GetOk, or through GetProblem when
 * an exception is thrown. Post, EditJobOfferRequest, UpdateDepartmentApproval and GetJobOffer
 * assign LogData on the service just before calling it, and the first two also assign
 * SendMailData. The remaining reads and checks call the service directly. None of these actions
 * carries the DALTATOAuthorizationAction attribute.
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
    using System.Threading.Tasks;
    using System.Net;

    public class JobOfferRequestController : WorkflowBaseController
    {
        #region Fields

        /// <summary>
        /// Performs all job-offer saves, edits, approval updates and lookups exposed here.
        /// </summary>
        private readonly IJobOfferRequestAppService _appService;

        #endregion Fields


        public JobOfferRequestController(IJobOfferRequestAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager)
             : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        #region Public Methods

        [HttpPost]
        public async Task<IActionResult> Post([FromBody] WfMasterRequestDto request)
        {
            // Audit fields are stamped before the try, so a null request body fails outside
            // GetProblem's handling.
            request.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate));

            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // A literal 0 is passed as the second argument; the response is only the OK status
                // value, not the saved request.
                await _appService.SaveJobOfferRequest(request, 0);

                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpGet]
        [Route("EditJobOfferRequest")]
        public async Task<IActionResult> EditJobOfferRequest(int masterRequestCode, int trackCode, string sectionCode)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // The current UTC time is converted by the base controller's GetClientDateTime,
                // and that client-side date, not server-local time, is handed to the edit.
                DateTime clientDate = GetClientDateTime(DateTime.UtcNow);
                await _appService.EditJobOfferRequest(masterRequestCode, trackCode, sectionCode, clientDate);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpGet]
        [Route("UpdateDepartmentApproval")]
        public async Task<IActionResult> UpdateDepartmentApproval(int JobOfferCode)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // The integer returned by the service is sent back unchanged as the response body.
                int result = _appService.UpdateDepartmentApprovalByJobOfferCode(JobOfferCode);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpGet]
        [Route("GetRequestByJobOfferCode")]
        public async Task<IActionResult> GetJobOffer(int JobOfferCode)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // Not awaited; whatever GetJobOffer returns for the code is wrapped directly.
                var outPut = _appService.GetJobOffer(JobOfferCode);
                return GetOk(outPut);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpGet]
        [Route("CheckValidToCancel")]
        public async Task<IActionResult> CheckValidToCancel(int JobOfferCode)
        {
            try
            {
                // No LogData is assigned before this check or the department approval check below.
                var outPut = _appService.CheckValidToCancel(JobOfferCode);
                return GetOk(outPut);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpGet]
        [Route("CheckDepartmentApproval")]
        public async Task<IActionResult> CheckDepartmentApproval(int JobOfferCode)
        {
            try
            {
                var outPut = _appService.CheckDepartmentApproval(JobOfferCode);
                return GetOk(outPut);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }



        [HttpGet("{id}")]
        public async Task<IActionResult> Get(int id)
        {
            try
            {
                // GetById is called synchronously here, and its result is wrapped as returned.
                var outPut = _appService.GetById(id);
                return GetOk(outPut);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// The route id is a master request code, looked up through GetByMasterRequestId rather
        /// than by job offer code.
        /// </summary>
        [Route("GetByMasterCode/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetByMasterCode(int id)
        {
            try
            {
                var outPut = _appService.GetByMasterRequestId(id);
                return GetOk(outPut);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpGet]
        [Route("GetJobofferRequestId")]
        public async Task<IActionResult> GetJobofferRequestId(int JobOfferCode)
        {
            try
            {
                // Maps a job offer code to its request id, returning the service's result
                // unchanged.
                var outPut = _appService.GetJobOfferRequestId(JobOfferCode);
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
