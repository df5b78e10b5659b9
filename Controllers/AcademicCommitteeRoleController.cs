/*
 * Serves create, read, update and delete endpoints for academic committee roles by forwarding each
 * request to the injected IAcademicCommitteeRoleAppService and passing results to the base
 * controller's GetOk. The read actions return GetAll or GetById output unchanged. The write
 * actions stamp the DTO's Audit, then set the service's LogData from request header values, then
 * call Save or Remove, in that order. All actions catch exceptions and return the awaited
 * GetProblem result; the service calls run synchronously.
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
    public class AcademicCommitteeRoleController : DALTATOControllerBaseController
    {
        /// <summary>
        /// Set once by the constructor. Its LogData is overwritten on each write and is read by the
        /// service call that follows.
        /// </summary>
        private readonly IAcademicCommitteeRoleAppService _appService;

        public AcademicCommitteeRoleController(
            IAcademicCommitteeRoleAppService appService,
            IConfiguration configuration,
            IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        public async Task<IActionResult> GetAcademicCommitteeRole()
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
        public async Task<IActionResult> Put(int id, AcademicCommitteeRoleDto value)
        {
            // Update audit stamp, created before the try block, so an exception here is not
            // handled by GetProblem.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.ModifyAllAuditColumn);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress: IPAddress, ActionBy: ActionBy, MenuCode: MenuCode, WinUserName: WinUserName,
                     IsEnableAudit: IsAuditingDataEnabled);
                // The route id is supplied alongside the DTO rather than written into it.
                _appService.Save(value, id);

                return GetOk(value);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpPost]
        public async Task<IActionResult> Post([FromBody] AcademicCommitteeRoleDto value)
        {
            // Creation audit stamp, likewise built outside the try block.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.CreateAllAuditColumn);

            try
            {

                _appService.LogData = HeaderData.CreateLogData(IPAddress: IPAddress, ActionBy: ActionBy, MenuCode: MenuCode, WinUserName: WinUserName,
                    IsEnableAudit: IsAuditingDataEnabled);

                // Save without an id is the create path, in contrast to Put.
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

                // Responds with the HttpStatusCode.OK enum value as the payload, not with the
                // removed role.
                return GetOk(HttpStatusCode.OK);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
