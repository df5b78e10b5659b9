/*
 * Handles academic committee workflow requests, carried as WfMasterRequestDto and keyed by
 * MasterRequestCode, through the injected IAcademicCommitteeAppService. Besides single-record
 * reads, it offers two POST searches driven by a RequestSearchDto in the body. Its create and edit
 * actions return a MasterRequestPostResponseDto that pairs the request code with the employee list
 * the service hands back through an out parameter. Every action except GetAcademicCommittee
 * carries DALTATOAuthorizationAction and sends exceptions to the awaited GetProblem. Before each
 * write, the service's LogData is filled from request header values.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using BLL.Workflow._IAppServices.Academic;
using DAL.Workflow;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Models.Workflow;
using Microsoft.AspNetCore.Mvc;
using SharedKernel.Global.Filters;
using System.Net;
using DALTATO.ApiCoreBase;
using Microsoft.Extensions.Configuration;
using DALTATO.ExtensionMethods.Paging;
using Microsoft.Extensions.Localization;
using DALTATO.Integration;

namespace API.Workflow.Controllers
{
    public class AcademicCommitteeRequestController : DALTATOControllerBaseController
    {
        /// <summary>
        /// Assigned in the constructor. The write actions set its LogData right before Add, Edit or
        /// Remove, so that call sees the current caller's details.
        /// </summary>
        private readonly IAcademicCommitteeAppService _appService;

        public AcademicCommitteeRequestController(
           IAcademicCommitteeAppService appService,
           IConfiguration configuration,
           IIntegrationManagerForCore integrationManager)
           : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        public IActionResult GetAcademicCommittee()
        {
            return GetOk(1);
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchAcademicCommitteeRequest")]
        public async Task<IActionResult> SearchAcademicCommitteeRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                var result = _appService.GetAll(search);
                return GetOk(result);
            }
            catch (System.Exception ex)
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
                var result = _appService.GetDetails(id);
                return GetOk(result);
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
                var result = _appService.GetWithOutSigById(id);
                return GetOk(result);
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
                var result = _appService.GetById(id);
                return GetOk(result);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, WfMasterRequestDto value)
        {
            // Audit data goes through the DTO's SetEditAuditProperties method with the
            // modify-column option. It runs before the try block, so a failure here does not reach
            // GetProblem.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.ModifyAllAuditColumn));
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress: IPAddress, ActionBy: ActionBy, MenuCode: MenuCode, WinUserName: WinUserName,
                    IsEnableAudit: IsAuditingDataEnabled);
                // The route id overwrites whatever MasterRequestCode the body held, so the record
                // edited is the one named in the URL.
                value.MasterRequestCode = id;
                List<EmployeeDto> lstMailAddresses = new List<EmployeeDto>();
                // lstMailAddresses is an out argument, so Edit must assign it. The empty list
                // created just above is therefore replaced by the list Edit produces.
                _appService.Edit(value, out lstMailAddresses);
                MasterRequestPostResponseDto pResult = new MasterRequestPostResponseDto();
                // The returned code is the route id, not a value read back from the service.
                pResult.MasterRequestCode = id;
                pResult.lstMailAddresses = lstMailAddresses;

                return GetOk(pResult);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] WfMasterRequestDto value)
        {
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.CreateAllAuditColumn),false);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress: IPAddress, ActionBy: ActionBy, MenuCode: MenuCode, WinUserName: WinUserName,
                    IsEnableAudit: IsAuditingDataEnabled);
                List<EmployeeDto> lstMailAddresses = new List<EmployeeDto>();
                // As with Edit, Add must assign the out list, replacing the one created above.
                _appService.Add(value, out lstMailAddresses);
                MasterRequestPostResponseDto pResult = new MasterRequestPostResponseDto();
                // The code is read from the same DTO instance after Add. GetValueOrDefault turns a
                // null into 0, so a response code of 0 means the DTO carried no code after Add.
                pResult.MasterRequestCode = value.MasterRequestCode.GetValueOrDefault();
                pResult.lstMailAddresses = lstMailAddresses;

                return GetOk(pResult);
            }
            catch (System.Exception ex)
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
                _appService.LogData = HeaderData.CreateLogData(IPAddress: IPAddress, ActionBy: ActionBy, MenuCode: MenuCode, WinUserName: WinUserName,
                    IsEnableAudit: IsAuditingDataEnabled);

                _appService.Remove(id);

                // The body is the HttpStatusCode.OK enum value, not the removed request.
                return GetOk(HttpStatusCode.OK);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [DALTATOAuthorizationAction]
        [HttpPost]
        [Route("SearchCommitteeRequestByType")]
        public async Task<IActionResult> SearchCommitteeRequestByType([FromBody] RequestSearchDto search, int committeeType)
        {
            try
            {
                var result = _appService.GetRequestsByType(search, committeeType);
                return GetOk(result);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
