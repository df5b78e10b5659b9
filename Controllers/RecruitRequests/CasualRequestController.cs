/*
 * Serves HTTP endpoints for casual requests by passing each call to an injected
 * ICasualRequestAppService. The result is wrapped with GetOk, or any caught exception with
 * GetProblem. Write actions (Put, Post, Delete, CancelRequest) first set LogData and SendMailData
 * on the shared service from request headers and only then call it; Put and Post also stamp audit
 * fields on the DTO before their try block. Put and Post both go through SaveCasualRequest, told
 * apart by the code argument: the route id for an edit, 0 for a new request. Two lookup actions
 * return combined section, position, budget and security-user data.
 */
using BLL.Workflow._IAppServices.RecruitRequests;
using DAL.Workflow;
using Microsoft.AspNetCore.Mvc;
using Models.Workflow;
using Models.Workflow.RecruitRequests.Dto;
using DALTATO.ExtensionMethods.Paging;
using System;
using System.Net;
using System.Threading.Tasks;
using DALTATO.Integration;
using Microsoft.Extensions.Configuration;
using SharedKernel.Global.Filters;

namespace API.Workflow.Controllers.RecruitRequests
{
    public class CasualRequestController : WorkflowBaseController
    {
        #region members

        /// <summary>
        /// A single service instance is used by every action. Its LogData and SendMailData values
        /// are overwritten at the start of each write.
        /// </summary>
        private readonly ICasualRequestAppService _appService;

        #endregion members

        #region ctor

        public CasualRequestController(ICasualRequestAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        #endregion ctor

        // GET: api/<controller>
        [HttpGet]
        public IActionResult GetCasualRequest()
        {
            // Returns the constant 1 through GetOk without calling the service.
            return GetOk(1);
        }

        [DALTATOAuthorizationAction]
        [Route("SearchCasualRequest")]
        [HttpPost]
        public async Task<IActionResult> SearchCasualRequest([FromBody]RequestSearchDto search)
        {
            try
            {
                // This is a synchronous call; apart from the catch path, nothing in this action is
                // awaited.
                PagingResult<CasualRequestGridDto> retVal = _appService.GetAll(search);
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
                // The result of GetDetails is handed to GetOk unchanged, including a null.
                CasualRequestDto casualRequest = _appService.GetDetails(id);
                return GetOk(casualRequest);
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
                CasualRequestDto result = _appService.GetById(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        // PUT api/<controller>/5
        [DALTATOAuthorizationAction]
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, CasualRequestDto value)
        {
            // This sits before the try, so failures while stamping edit audit data bypass
            // GetProblem.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Edit));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // The DTO code is set from the route and id is also passed separately, so both
                // carry the same value. For example, PUT .../17 saves with CasualRequestCode 17
                // and code argument 17.
                value.CasualRequestCode = id;
                _appService.SaveCasualRequest(value, id, ActionBy);
                // Replies with the HttpStatusCode.OK enum value; nothing from SaveCasualRequest is
                // returned to the caller.
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        // POST api/<controller>
        [DALTATOAuthorizationAction]

        [HttpPost]
        public async Task<IActionResult> Post([FromBody]CasualRequestDto value)
        {
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Add));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // Uses the same save method as Put, but passes 0 where Put passes the route id.
                _appService.SaveCasualRequest(value, 0, ActionBy);
                return GetOk(HttpStatusCode.OK);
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
                // Remove is awaited here, unlike SaveCasualRequest in Put and Post.
                await _appService.Remove(id, ActionBy);
                return GetOk(HttpStatusCode.OK);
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
                CasualRequestDto retVal = _appService.GetWithOutSigById(id);
                return GetOk(retVal);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]

        [Route("CancelRequest")]
        [HttpPost]
        public async Task<IActionResult> CancelRequest([FromBody]CancelCasualRequestDto model)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // A null CasualRequestCode in the body becomes 0 before it reaches the service.
                // ActionBy and ActionDate are passed alongside it.
                _appService.CancelRequest(model.CasualRequestCode ?? default(int), ActionBy, ActionDate);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// Has no DALTATOAuthorizationAction attribute. The route value binds to a byte, so only 0
        /// to 255 fits.
        /// </summary>
        [Route("GetSectionandPositionsAndBudget/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetSectionandPositionsAndBudget(byte id)
        {
            try
            {
                // The current ActionBy is passed in with the id, so the result depends on the
                // caller as well as on the route value.
                SectionPositionAndBudgetCustom retVal = _appService.GetSectionAndPositionsAndBuget(ActionBy, id);
                return GetOk(retVal);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }

        }


        [DALTATOAuthorizationAction]
        [Route("GetCasualRequestAndSectionPositionSecurityUsers")]
        [HttpGet]
        public async Task<IActionResult> GetCasualRequestAndSectionPositionSecurityUsers(int SecurityUser, byte locationCode, int requestCode)
        {
            try
            {
                // No route template holds these parameters, so they are bound from the query
                // string, for example ?SecurityUser=5&locationCode=2&requestCode=40.
                CasualRequestAndSectionPositionSecurityUsersCustom retVal = _appService.GetCasualRequestAndSectionPositionSecurityUsers(SecurityUser, locationCode, requestCode);
                return GetOk(retVal);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }

        }

    }
}
