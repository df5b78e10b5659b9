/*
 * Serves HTTP list, read, create, update and delete for academic committee types by passing each
 * request to the injected type app service and wrapping the outcome with the base controller's
 * GetOk. Write actions run in a fixed order: stamp audit columns on the body, assign LogData built
 * from request header values, then call Save or Remove. Any exception thrown inside a try block
 * becomes the awaited GetProblem response instead of escaping.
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
    /// <summary>
    /// Type endpoints follow the shared lookup controller pattern with per-change audit logging and
    /// exceptions returned as problem responses.
    /// </summary>
    public class AcademicCommitteeTypeController : DALTATOControllerBaseController
    {
        /// <summary>
        /// Every action goes through this one service; the write actions assign its LogData
        /// property before each Save or Remove call.
        /// </summary>
        private readonly IAcademicCommitteeTypeAppService _appService;

        public AcademicCommitteeTypeController(
            IAcademicCommitteeTypeAppService appService,
            IConfiguration configuration,
            IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        public async Task<IActionResult> GetAcademicCommitteeType()
        {
            try
            {
                // The service calls run synchronously on the request thread; only the catch path
                // awaits anything.
                var result = _appService.GetAll();
                return GetOk(result);
            }
            catch (System.Exception ex)
            {
                // Every exception type lands here; none are filtered or rethrown by this action.
                return await GetProblem(ex);
            }
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> Get(int id)
        {
            try
            {
                // Whatever GetById returns for an unknown id is handed to GetOk as is; only an
                // exception produces a problem response.
                var result = _appService.GetById(id);
                return GetOk(result);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, AcademicCommitteeTypeDto value)
        {
            // Only modify audit columns are filled for updates.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.ModifyAllAuditColumn);
            try
            {
                // Has to come before Save so the audit entry records who changed the type and from
                // where.
                _appService.LogData = HeaderData.CreateLogData(IPAddress: IPAddress, ActionBy: ActionBy, MenuCode: MenuCode, WinUserName: WinUserName,
                     IsEnableAudit: IsAuditingDataEnabled);
                // The route id decides which record the body updates.
                _appService.Save(value, id);

                // The response echoes the request body with its new audit stamp, not a fresh read
                // of the stored record.
                return GetOk(value);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpPost]
        public async Task<IActionResult> Post([FromBody] AcademicCommitteeTypeDto value)
        {
            // The stamp is set outside the try, so an exception while building it escapes this
            // action instead of becoming a problem response.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.CreateAllAuditColumn);

            try
            {

                _appService.LogData = HeaderData.CreateLogData(IPAddress: IPAddress, ActionBy: ActionBy, MenuCode: MenuCode, WinUserName: WinUserName,
                    IsEnableAudit: IsAuditingDataEnabled);

                // Create path; creation audit columns were filled above.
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

                // Log data assigned just before lets the service audit the removal.
                _appService.Remove(id);

                // The body is the status value itself, not the removed record.
                return GetOk(HttpStatusCode.OK);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
