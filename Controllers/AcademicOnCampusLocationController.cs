/*
 * Serves AcademicOnCampusLocationDto records over HTTP by passing each action straight to the
 * injected IAcademicOnCampusLocationAppService and returning its result through the base
 * controller's GetOk. Create and update set the DTO's Audit from ActionBy and ActionDate, with
 * OnCreate or OnModify fill options. Then create, update and delete assign the service's LogData
 * from header-derived values before calling Save or Remove. Exceptions raised inside each try
 * block are passed to the base class's GetProblem, and its awaited result is returned instead.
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
    public class AcademicOnCampusLocationController : DALTATOControllerBaseController
    {
        #region Properties
        /// <summary>
        /// Shared by every action of this instance. LogData is assigned on it right before each
        /// Save or Remove call, never for reads.
        /// </summary>
        private readonly IAcademicOnCampusLocationAppService _appService;
        #endregion      
        #region Constructors
        public
            AcademicOnCampusLocationController(
            IAcademicOnCampusLocationAppService appService,
            IConfiguration configuration,
            IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }
        #endregion
        #region HttpGet - List
        [HttpGet]
        public async Task<IActionResult> GetAcademicOnCampusLocation()
        {
            try
            {
                // GetAll is called without filter or paging arguments, and whatever it yields is
                // returned as is.
                var result = _appService.GetAll();
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        #endregion
        #region HttpGet - Single
        [HttpGet("{id}")]
        public async Task<IActionResult> Get(int id)
        {
            try
            {
                AcademicOnCampusLocationDto result = _appService.GetById(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        #endregion
        #region HttpPut
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, AcademicOnCampusLocationDto value)
        {
            // Runs outside the try block, so a failure here, such as a null value from a missing
            // body, bypasses GetProblem.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.OnModify);

            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.Save(value, id);
                return GetOk(value);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        #endregion
        #region HttpPost
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] AcademicOnCampusLocationDto value)
        {
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.OnCreate);

            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // Post passes 0 where Put passes the route id. Together with the OnCreate audit,
                // this is what separates creation from update in the shared Save call.
                _appService.Save(value, 0);
                return GetOk(value);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        #endregion
        #region HttpDelete
        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                _appService.Remove(id);
                // Returns the HttpStatusCode.OK enum value as the payload rather than any record.
                return GetOk(System.Net.HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
        #endregion        
    }
}
