/*
 * Exposes HTTP endpoints for business card print requests and hands each one to
 * IPrintBusinessCardRequestAppService. Read actions pass an int id or a RequestSearchDto straight
 * to synchronous service calls. Put and Post stamp audit fields and set LogData, SendMailData and
 * IsFromMobile. They then call Edit or Add and answer with a MasterRequestPostResponseDto that
 * carries the master request code. Every action wraps its work in a try block whose catch returns
 * the base controller's GetProblem.
 */
using BLL.Workflow._IAppServices.AdministrativeRequests;
using DAL.Workflow;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using SharedKernel.Global.Filters;
using DALTATO.Integration;
using System;
using System.Net;
using System.Threading.Tasks;

namespace API.Workflow.Controllers
{
    public class PrintBusinessCardRequestController : WorkflowBaseController
    {
        #region - Props -

        private readonly IPrintBusinessCardRequestAppService _appService;

        #endregion

        #region - Contractor -

        public PrintBusinessCardRequestController(IPrintBusinessCardRequestAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        #endregion
        #region - Methods -

        [HttpGet]
        public IActionResult GetPrintBusinessCardRequest()
        {
            // Returns the constant 1 through GetOk without touching the service.
            return GetOk(1);
        }

        [HttpPost("SearchPrintBusinessCardRequest")]
        [DALTATOAuthorizationAction]
        public async Task<IActionResult> SearchPrintBusinessCardRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // The search dto goes to GetAll unchanged, with no user id written into it.
                var pGrid = _appService.GetAll(search);

                return GetOk(pGrid);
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
                // This lookup, GetWithOutSigById and Get all take the same int route id, but each
                // calls a different service method.
                var pResult = _appService.GetDetails(id);

                return GetOk(pResult);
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
                var pResult = _appService.GetWithOutSigById(id);

                return GetOk(pResult);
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
                var pResult = _appService.GetById(id);

                return GetOk(pResult);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, WfPrintBusinessCardRequestSaveDto value)
        {
            // Stamps the updating user and date from the request context before the try block
            // runs.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.UpdateUserDate));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // The dto's MasterRequestCode is taken from the route id, replacing any value in
                // the body.
                value.MasterRequestCode = id;
                // IsFromMobile comes from the base controller, not from the request body.
                value.IsFromMobile = IsFromMobile;
                _appService.Edit(value);
                // The response echoes the route id rather than anything returned by Edit; for
                // example, PUT with id 15 answers with MasterRequestCode 15.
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
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] WfPrintBusinessCardRequestSaveDto value)
        {
            // This SetAuditProperties call passes an extra false argument that the penalty request
            // Post does not pass.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.CreateUserDate), false);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                value.IsFromMobile = IsFromMobile;

                _appService.Add(value);
                var result = new MasterRequestPostResponseDto();
                // The code is read back from the same dto after Add, so it reflects any value Add
                // set on it; if it is still null, GetValueOrDefault yields 0.
                result.MasterRequestCode = value.MasterRequestCode.GetValueOrDefault();
                return GetOk(result);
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
                // Remove is awaited and receives the acting user along with the id.
                await _appService.Remove(id, ActionBy);
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        /// <summary>
        /// The route comes from a separate [Route] attribute instead of a template on [HttpGet],
        /// and there is no DALTATOAuthorizationAction attribute on this action.
        /// </summary>
        [HttpGet]
        [Route("GetAllCardNo")]
        public async Task<IActionResult> GetAllCardNo()
        {
            try
            {
                var result = _appService.GetAllCardNo();

                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        #endregion
    }
}
