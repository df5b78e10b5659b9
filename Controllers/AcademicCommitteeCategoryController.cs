/*
 * Serves create, read, update and delete endpoints for academic committee categories through the
 * injected IAcademicCommitteeCategoryAppService, passing each result to the base controller's
 * GetOk. Reads go straight to GetAll or GetById. Writes follow a fixed order: stamp the DTO's
 * Audit from ActionBy and ActionDate, set the service's LogData from request header values, then
 * call Save or Remove. Any exception inside an action's try block is handed to the awaited
 * GetProblem; the service calls are synchronous, so that is the only awaited work.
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
    public class AcademicCommitteeCategoryController : DALTATOControllerBaseController
    {
        /// <summary>
        /// Assigned by the constructor only. Its LogData is replaced on every write, so it must be
        /// set before Save or Remove for the right caller to be recorded.
        /// </summary>
        private readonly IAcademicCommitteeCategoryAppService _appService;

        public AcademicCommitteeCategoryController(
            IAcademicCommitteeCategoryAppService appService,
            IConfiguration configuration,
            IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        public async Task<IActionResult> GetAcademicCommitteeCategory()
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
        public async Task<IActionResult> Put(int id, AcademicCommitteeCategoryDto value)
        {
            // The modify-column audit stamp is built outside the try block, so a failure here
            // bypasses GetProblem.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.ModifyAllAuditColumn);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress: IPAddress, ActionBy: ActionBy, MenuCode: MenuCode, WinUserName: WinUserName,
                     IsEnableAudit: IsAuditingDataEnabled);
                // Save is given the route id alongside the DTO; the DTO is not updated to match
                // the id.
                _appService.Save(value, id);

                return GetOk(value);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpPost]
        public async Task<IActionResult> Post([FromBody] AcademicCommitteeCategoryDto value)
        {
            // Create-column audit stamp, set before the try block just as in Put.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.CreateAllAuditColumn);

            try
            {

                _appService.LogData = HeaderData.CreateLogData(IPAddress: IPAddress, ActionBy: ActionBy, MenuCode: MenuCode, WinUserName: WinUserName,
                    IsEnableAudit: IsAuditingDataEnabled);

                // Calling Save without an id is what separates creation from the update in Put.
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

                // Returns the HttpStatusCode.OK enum value as the body rather than any data about
                // the removed category.
                return GetOk(HttpStatusCode.OK);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
