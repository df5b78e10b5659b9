/*
 * Serves supervision requests as WfMasterRequestDto records through
 * IAcademicPGSupervisionAppService. It offers paged searches, three single-record reads that call
 * different service methods, and create, edit and delete actions. Most actions carry
 * DALTATOAuthorizationAction; the parameterless list action does not, and it returns a constant
 * instead of calling the service. Create and edit stamp audit properties on the DTO and assign the
 * service's LogData from header values. The service then fills a list of EmployeeDto entries,
 * which is returned with the request code in a MasterRequestPostResponseDto. Exceptions inside
 * each try block are handed to the base class's GetProblem.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using AutoMapper;
using FluentValidation;
using Newtonsoft.Json;
using SharedKernel.Global.Filters;

using Models.Workflow;

using GlobalIntegration = DALTATO.Integration.IntegrationManager;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;

using DALTATO.ApiCoreBase;
using DALTATO.Integration;
using DALTATO.ExtensionMethods;
using DALTATO.ExtensionMethods.Paging;

using BLL.Workflow._IAppServices.Academic;
using BLL.Workflow._IAppServices;
using DAL.Workflow;

namespace API.Workflow.Controllers
{
    /// <summary>
    /// Supervision request controller; the route name comes from the class name.
    /// </summary>
    public class AcademicPGSupervisionRequestController : DALTATOControllerBaseController
    {
        #region Properties
        /// <summary>
        /// Injected service. LogData is assigned on it before each Add, Edit or Remove, so that
        /// call runs with the current request's header details.
        /// </summary>
        private readonly IAcademicPGSupervisionAppService _appService;
        #endregion      
        #region Constructors
        public
            AcademicPGSupervisionRequestController(
            IAcademicPGSupervisionAppService appService,
            IConfiguration configuration,
            IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }
        #endregion
        #region HttpGet - List
        [HttpGet]
        public IActionResult GetAcademicPGSupervision()
        {
            // Answers with the constant 1 through GetOk, with no service call and no authorization
            // attribute.
            return GetOk(1);
        }
        [DALTATOAuthorizationAction()]
        [HttpPost]
        [Route("SearchAcademicPGSupervisionRequest")]
        public async Task<IActionResult> SearchAcademicPGSupervisionRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // Search criteria travel in the request body, which is why this read is a POST.
                // The service builds the PagingResult from those criteria.
                PagingResult<WfMasterRequestDto> result = _appService.GetAll(search);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        #endregion
        #region HttpGet - single
        [DALTATOAuthorizationAction()]
        [HttpGet]
        [Route("GetDetails/{id}")]
        public async Task<IActionResult> GetDetails(int id)
        {
            try
            {
                // GetDetails, GetWithOutSigById and GetById all take the same id and return
                // WfMasterRequestDto, but each calls a separate service method, so their contents
                // can differ.
                WfMasterRequestDto result = _appService.GetDetails(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        #endregion

        #region HttpGet - single
        [DALTATOAuthorizationAction()]
        [HttpGet]
        [Route("GetWithOutSigById/{id}")]
        public async Task<IActionResult> GetWithOutSigById(int id)
        {
            try
            {
                WfMasterRequestDto result = _appService.GetWithOutSigById(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        #endregion
        #region HttpGet - Single
        [DALTATOAuthorizationAction]
        [HttpGet("{id}")]
        public async Task<IActionResult> Get(int id)
        {
            try
            {
                WfMasterRequestDto result = _appService.GetById(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        #endregion
        #region HttpPut
        [DALTATOAuthorizationAction()]
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, WfMasterRequestDto value)
        {
            // Audit properties are set before the try block, so a failure here, including a null
            // body, bypasses GetProblem.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.OnModify));            
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // The route id overwrites any MasterRequestCode sent in the body, so the code
                // passed to Edit is the one named in the URL.
                value.MasterRequestCode = id;
                List<EmployeeDto> lstMailAddresses;
                // Edit fills lstMailAddresses through an out parameter. The response carries that
                // list and the route id rather than the edited DTO.
                _appService.Edit(value,out lstMailAddresses);

                MasterRequestPostResponseDto model = new MasterRequestPostResponseDto();
                model.MasterRequestCode = id;
                model.lstMailAddresses = lstMailAddresses;
                
                return GetOk(model);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        #endregion
        #region HttpPost
        [DALTATOAuthorizationAction()]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] WfMasterRequestDto value)
        {
            // Uses SetAuditProperties with OnCreate, whereas Put uses SetEditAuditProperties with
            // OnModify.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.OnCreate),false);            

            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                List<EmployeeDto> lstMailAddresses;
                _appService.Add(value,out lstMailAddresses);
                MasterRequestPostResponseDto model = new MasterRequestPostResponseDto();
                // Reads MasterRequestCode after Add has run. If it is still null, the response
                // reports 0; for example, a null code yields MasterRequestCode 0 alongside the
                // mail list.
                model.MasterRequestCode = value.MasterRequestCode??0;
                model.lstMailAddresses = lstMailAddresses;                
                return GetOk(model);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        #endregion
        #region HttpDelete
        [DALTATOAuthorizationAction()]
        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.Remove(id);
                // The body is the HttpStatusCode.OK enum value, not the removed request.
                return GetOk(System.Net.HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        #endregion      

        #region RequestsByType
        /// <summary>
        /// instituteCode has no source attribute, so it binds from the query string while the
        /// search comes from the body.
        /// </summary>
        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchPGSupervisionRequestByType")]
        public async Task<IActionResult> SearchPGSupervisionRequestByType([FromBody] RequestSearchDto search, int instituteCode)
        {
            try
            {
                // The body search and the query-string instituteCode both go to GetRequestsByType.
                // When instituteCode is absent from the query, it binds as the int default 0.
                PagingResult<WfMasterRequestDto> result = _appService.GetRequestsByType(search, instituteCode);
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
