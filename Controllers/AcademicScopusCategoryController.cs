/*
 * Serves Scopus category records over HTTP by passing each action to the injected
 * IAcademicScopusCategoryAppService and wrapping the result with the base controller's GetOk.
 * Create and update first put an audit record, built from the base controller's ActionBy and
 * ActionDate, on the DTO. They then give request metadata to the service through LogData before
 * calling Save, and delete does the same before Remove. Each action catches any exception and
 * returns what GetProblem builds from it.
 */
using BLL.Workflow._IAppServices;
using BLL.Workflow._IAppServices.Academic;
using DAL.Workflow;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using SharedKernel.Global.Filters;
using DALTATO.ApiCoreBase;
using DALTATO.Integration;
using System;
using System.Threading.Tasks;
using System.Net;

namespace API.Workflow.Controllers
{
    public class AcademicScopusCategoryController : DALTATO.ApiCoreBase.DALTATOControllerBaseController
    {
        /// <summary>
        /// One service instance is used by every action, and the write actions overwrite its
        /// LogData on each call, so that property holds state for the current request.
        /// </summary>
        private readonly IAcademicScopusCategoryAppService _appService;

        public AcademicScopusCategoryController(IAcademicScopusCategoryAppService appService,
            IConfiguration configuration, IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        public async Task<IActionResult> GetAcademicScopusCategory()
        {
            try
            {
                // The service call is synchronous; the only awaited work in these actions is
                // GetProblem on the failure path.
                var records = _appService.GetAll();
                return GetOk(records);
            }
            catch (Exception exc)
            {
                return await GetProblem(exc);
            }
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> Get(int id)
        {
            try
            {
                var record = _appService.GetById(id);
                return GetOk(record);
            }
            catch (Exception exc)
            {
                return await GetProblem(exc);
            }
        }

        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, AcademicScopusCategoryDto value)
        {
            // This runs before the try block, so an exception here, such as a null DTO, is not
            // turned into a response by GetProblem. ForUpdate marks the audit as a modification.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.ForUpdate);
            try
            {
                // LogData has to be assigned before Save so the service has the caller's IP
                // address, user, menu code, Windows user name and auditing flag when it writes.
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName,
                                                                  IsAuditingDataEnabled);
                // Passing the route id with the DTO is the only difference from the Post path,
                // which calls Save with the DTO alone.
                _appService.Save(value, id);
                // Returns the DTO as submitted, audit included, rather than re-reading the stored
                // record.
                return GetOk(value);
            }
            catch (Exception exc)
            {
                return await GetProblem(exc);
            }
        }

        [HttpPost]
        public async Task<IActionResult> Post([FromBody] AcademicScopusCategoryDto value)
        {
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.ForCreate);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName,
                                                                  IsAuditingDataEnabled);
                _appService.Save(value);
                return GetOk(value);
            }
            catch (Exception exc)
            {
                return await GetProblem(exc);
            }
        }

        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName,
                                                                  IsAuditingDataEnabled);
                _appService.Remove(id);
                // The payload is the HttpStatusCode.OK enum value itself, not anything produced by
                // Remove.
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception exc)
            {
                return await GetProblem(exc);
            }
        }
    }
}
