/*
 * Handles CRUD endpoints for co- and extra-curricular location records and forwards each to the
 * injected IAcademicCoExtraCurricularLocationAppService. Reads wrap the service result in GetOk.
 * Put and Post stamp Audit, set LogData, and call Save, passing the route id or 0. Delete sets
 * LogData and calls Remove. Exceptions raised inside the try blocks are passed to the awaited
 * GetProblem. These actions carry no DALTATOAuthorizationAction attribute.
 */
using BLL.Workflow._IAppServices.Academic;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SharedKernel.Global.Filters;
using DALTATO.ApiCoreBase;
using DALTATO.ExtensionMethods;
using DALTATO.Integration;
using System;
using System.Net;
using System.Threading.Tasks;

namespace API.Workflow.Controllers
{
    public class AcademicCoExtraCurricularLocationController : DALTATOControllerBaseController
    {
        /// <summary>
        /// Shared by all actions. Write actions set its LogData immediately before calling it.
        /// </summary>
        private readonly IAcademicCoExtraCurricularLocationAppService _appService;
        public AcademicCoExtraCurricularLocationController(IAcademicCoExtraCurricularLocationAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        public async Task<IActionResult> GetAcademicCoExtraCurricularLocation()
        {
            try
            {
                var result = _appService.GetAll();

                return GetOk(result);


            }
            catch (Exception ex)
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
            catch (Exception ex)
            {
                return await GetProblem(ex);

            }
        }

        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, AcademicCoExtraCurricularLocationDto value)
        {
            // Set before the try, so a null value throws outside GetProblem's handling.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Modify);
            try
            {
                _appService.LogData = DAL.Workflow.HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // Save receives the route id here. Post uses the same call with 0 for a new
                // record.
                _appService.Save(value, id);
                // Returns the DTO object handed to Save rather than anything the service returns.
                return GetOk(value);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpPost]
        public async Task<IActionResult> Post([FromBody] AcademicCoExtraCurricularLocationDto value)
        {
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Create);
            try
            {
                _appService.LogData = DAL.Workflow.HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // The id of 0 marks this Save call as the create path, in contrast to Put.
                _appService.Save(value, 0);
                return GetOk(value);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);

            }
        }


        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            try
            {
                _appService.LogData = DAL.Workflow.HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.Remove(id);
                // Only reached when Remove does not throw. The OK enum value is the payload.
                return GetOk(System.Net.HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
