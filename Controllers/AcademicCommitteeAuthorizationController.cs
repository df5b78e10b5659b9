/*
 * Serves create, read, update and delete endpoints for academic committee authorization records by
 * forwarding each call to the injected IAcademicCommitteeAuthorizationAppService and passing the
 * result to the base controller's GetOk. The two read actions call GetAll or GetById directly. The
 * three write actions first stamp audit columns onto the incoming DTO, or take just an id for
 * delete, then set the service's LogData from request header values and only then call Save or
 * Remove. Every action catches any exception and returns the awaited GetProblem result; the
 * service calls themselves are synchronous, so that is the only awaited call.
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
    public class AcademicCommitteeAuthorizationController : DALTATOControllerBaseController
    {
        /// <summary>
        /// Assigned once in the constructor. Each write action overwrites its LogData before
        /// calling Save or Remove, so that property carries the current caller's details into the
        /// service.
        /// </summary>
        private readonly IAcademicCommitteeAuthorizationAppService _appService;

        public AcademicCommitteeAuthorizationController(
            IAcademicCommitteeAuthorizationAppService appService,
            IConfiguration configuration,
            IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        public async Task<IActionResult> GetAcademicCommitteeAuthorization()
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
        public async Task<IActionResult> Put(int id, AcademicCommitteeAuthorizationDto value)
        {
            // Uses ModifyAllAuditColumn, where Post uses CreateAllAuditColumn. This runs before
            // the try block, so an exception thrown here is not turned into a GetProblem response.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.ModifyAllAuditColumn);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress: IPAddress, ActionBy: ActionBy, MenuCode: MenuCode, WinUserName: WinUserName,
                     IsEnableAudit: IsAuditingDataEnabled);
                // The route id is passed as its own argument. The DTO is not changed to match it,
                // so Save receives both values.
                _appService.Save(value, id);

                // Echoes back the same DTO that was posted, now carrying the audit stamp set
                // above.
                return GetOk(value);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpPost]
        public async Task<IActionResult> Post([FromBody] AcademicCommitteeAuthorizationDto value)
        {
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.CreateAllAuditColumn);

            try
            {

                _appService.LogData = HeaderData.CreateLogData(IPAddress: IPAddress, ActionBy: ActionBy, MenuCode: MenuCode, WinUserName: WinUserName,
                    IsEnableAudit: IsAuditingDataEnabled);

                // The one-argument Save overload, without an id, is the create path; Put uses the
                // two-argument form.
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

                // The response payload is the HttpStatusCode.OK enum value itself, not the removed
                // record.
                return GetOk(HttpStatusCode.OK);
            }
            catch (System.Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
