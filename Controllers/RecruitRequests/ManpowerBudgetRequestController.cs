/*
 * Handles manpower budget requests through an injected IManpowerBudgetRequestAppService: searches,
 * detail reads and CRUD actions pass straight through, with results wrapped by GetOk and
 * exceptions turned into responses by GetProblem. Post and Put stamp audit fields on a
 * WfManpowerBudgetRequestSaveDto. They assign log and mail data on the service and copy the base
 * controller's IsFromMobile flag onto the DTO before Add or Edit runs. Delete also assigns log and
 * mail data before removal. GetPositionBudget returns budget details for a section, optionally
 * tied to an existing master request.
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

    public class ManpowerBudgetRequestController : WorkflowBaseController
    {
        #region Fields

        /// <summary>
        /// Performs every search, read, write and budget lookup exposed here.
        /// </summary>
        private readonly IManpowerBudgetRequestAppService _appService;

        #endregion Fields


        public ManpowerBudgetRequestController(IManpowerBudgetRequestAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager)
             : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        #region Public Methods
        /// <summary>
        /// Returns the constant 1 without calling the service and carries no authorization
        /// attribute.
        /// </summary>
        [HttpGet]
        public IActionResult GetManpowerBudgetRequest()
        {
            return GetOk(1);
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("GetManpowerBudgetRequestSearch")]
        public async Task<IActionResult> GetManpowerBudgetRequestSearch([FromBody] RequestSearchDto search)
        {
            try
            {
                // GetAll is not awaited; its return value is handed to GetOk unchanged.
                var outPut = _appService.GetAll(search);
                return GetOk(outPut);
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
                // Awaited, unlike the search and GetWithOutSigById calls, so the wrapped value is
                // the completed result.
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
        public async Task<IActionResult> Put(int id, WfManpowerBudgetRequestSaveDto value)
        {
            // Edit audit fields are stamped before the try, so a null body fails outside
            // GetProblem's handling.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate));
            
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // The route id overrides any code in the body: PUT .../8 with a body code of 3
                // edits request 8 and responds with 8.
                value.MasterRequestCode = id;
                // Copied from the base controller before Edit so the DTO passed in already carries
                // the mobile flag.
                value.IsFromMobile = IsFromMobile;
                await _appService.Edit(value);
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
        public async Task<IActionResult> Post([FromBody] WfManpowerBudgetRequestSaveDto value)
        {
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // Set before Add, mirroring Put, so the new request carries the same flag.
                value.IsFromMobile = IsFromMobile;
                await _appService.Add(value);
                // Read after Add has been awaited; a MasterRequestCode still null at that point
                // becomes 0 in the response.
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
                // Unlike the hire candidate controller's Delete, this one also assigns
                // SendMailData before Remove is awaited.
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                await _appService.Remove(id, ActionBy);
                return GetOk(System.Net.HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpGet]
        [Route("GetPositionBudgetBySection")]
        public async Task<IActionResult> GetPositionBudget(string sectionCode, int? masterRequestCode)
        {
            try
            {
                // Called synchronously; the details are returned as produced, with no LogData
                // assigned first.
                var result = _appService.GetPositionBudgetDetails(sectionCode, masterRequestCode);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        #endregion Public Methods
    }
}
