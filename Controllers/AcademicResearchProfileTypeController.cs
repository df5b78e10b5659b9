/*
 * Serves create, read, update and delete endpoints for research profile types by delegating to
 * IAcademicResearchProfileTypeAppService and returning results through GetOk. Each action catches
 * exceptions and returns the GetProblem response instead. Unlike the request controllers, no
 * action here carries DALTATOAuthorizationAction. Writes set Audit on the DTO, then LogData on the
 * service, then call Save or Remove.
 */
using BLL.Workflow._IAppServices.Academic;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using System;
using System.Net;
using System.Threading.Tasks;
using DAL.Workflow;
using DALTATO.ApiCoreBase;
using DALTATO.Integration;

namespace API.Workflow.Controllers
{
    public class AcademicResearchProfileTypeController : DALTATOControllerBaseController
    {
        private readonly IAcademicResearchProfileTypeAppService _appService;

        public AcademicResearchProfileTypeController(
            IAcademicResearchProfileTypeAppService appService,
            IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appService = appService;
        }
        [HttpGet]
        public async Task<IActionResult> GetAcademicResearchProfileType()
        {
            try
            {
                // Returns every type from GetAll, with no search or paging argument.
                var entities = _appService.GetAll();
                return GetOk(entities);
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
                var entity = _appService.GetById(id);
                return GetOk(entity);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, AcademicResearchProfileTypeDto value)
        {
            // Audit is assigned directly before the try block using the Edit fill option, so a
            // failure here bypasses GetProblem.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.Edit);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // The two-argument Save receives the route id, while Post uses the one-argument
                // overload.
                _appService.Save(value, id);
                // The body is the same DTO instance that was passed to Save, so anything Save set
                // on it is included.
                return GetOk(value);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpPost]
        public async Task<IActionResult> Post([FromBody] AcademicResearchProfileTypeDto value)
        {
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // Save and the return share one line; the response is the posted DTO after Save
                // has run.
                _appService.Save(value); return GetOk(value);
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
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.Remove(id);
                // The body is the HttpStatusCode.OK enum value.
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
