/*
 * Serves create, read, update and delete endpoints for academic committee levels by delegating to
 * the injected IAcademicCommitteeLevelAppService and wrapping results with the base controller's
 * GetOk. GetAll and GetById are called directly for reads. For writes, the DTO's Audit is filled
 * first, then the service's LogData is built from header values such as IPAddress and MenuCode,
 * and finally Save or Remove runs. Each try block routes exceptions to the awaited GetProblem; no
 * service call is awaited.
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
    public class AcademicCommitteeLevelController : DALTATOControllerBaseController
    {
        /// <summary>
        /// Set in the constructor. Write actions reassign its LogData each time, and must do so
        /// before the service call that reads it.
        /// </summary>
        private readonly IAcademicCommitteeLevelAppService _appService;

        public AcademicCommitteeLevelController(
            IAcademicCommitteeLevelAppService appService,
            IConfiguration configuration,
            IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        public async Task<IActionResult> GetAcademicCommitteeLevel()
        {
            try
            {
                var result = _appService.GetAll();
                return GetOk(result);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }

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

        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, AcademicCommitteeLevelDto value)
        {
            // ModifyAllAuditColumn marks this as an update stamp. It sits before the try block, so
            // errors here are not converted by GetProblem.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.ModifyAllAuditColumn);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress: IPAddress, ActionBy: ActionBy, MenuCode: MenuCode, WinUserName: WinUserName,
                     IsEnableAudit: IsAuditingDataEnabled);
                // The id from the URL is passed next to the DTO rather than copied into it.
                _appService.Save(value, id);

                return GetOk(value);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpPost]
        public async Task<IActionResult> Post([FromBody] AcademicCommitteeLevelDto value)
        {
            // CreateAllAuditColumn marks this as a creation stamp, built before the try block.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.CreateAllAuditColumn);

            try
            {

                _appService.LogData = HeaderData.CreateLogData(IPAddress: IPAddress, ActionBy: ActionBy, MenuCode: MenuCode, WinUserName: WinUserName,
                    IsEnableAudit: IsAuditingDataEnabled);

                // With no id argument, this Save call is the creation path.
                _appService.Save(value);

                return GetOk(value);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress: IPAddress, ActionBy: ActionBy, MenuCode: MenuCode, WinUserName: WinUserName,
                    IsEnableAudit: IsAuditingDataEnabled);

                _appService.Remove(id);

                // The body is the HttpStatusCode.OK enum value, not the deleted level.
                return GetOk(HttpStatusCode.OK);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
