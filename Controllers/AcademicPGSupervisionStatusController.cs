/*
 * Handles HTTP list, read, create, update and delete for AcademicPGSupervisionStatusDto records by
 * forwarding each action to the injected IAcademicPGSupervisionStatusAppService and returning its
 * outcome through the base controller's GetOk. Update and create attach an Audit built from the
 * base class's ActionBy and ActionDate. Both, along with delete, assign the service's LogData from
 * header-derived values before Save or Remove runs. An exception inside any action's try block is
 * given to the base class's GetProblem, whose awaited result is sent back.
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
    public class AcademicPGSupervisionStatusController : DALTATOControllerBaseController
    {
        #region Properties
        /// <summary>
        /// Holds the injected service for this controller instance. Write actions set its LogData
        /// immediately before Save or Remove, and reads never touch it.
        /// </summary>
        private readonly IAcademicPGSupervisionStatusAppService _appService;
        #endregion      
        #region Constructors
        public
            AcademicPGSupervisionStatusController(
            IAcademicPGSupervisionStatusAppService appService,
            IConfiguration configuration,
            IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }
        #endregion
        #region HttpGet - List
        [HttpGet]
        public async Task<IActionResult> GetAcademicPGSupervisionStatus()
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
        #endregion
        #region HttpGet - Single
        [HttpGet("{id}")]
        public async Task<IActionResult> Get(int id)
        {
            try
            {
                // GetById's result is returned through GetOk exactly as the service gives it.
                AcademicPGSupervisionStatusDto result = _appService.GetById(id);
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
        public async Task<IActionResult> Put(int id, AcademicPGSupervisionStatusDto value)
        {
            // Built before the try, so anything thrown here, such as the null reference from a
            // missing body, skips GetProblem.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.OnModify);

            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // Save receives the route id here, while Post calls the same Save with 0. The
                // response is this same DTO object, carrying the Audit set above.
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
        public async Task<IActionResult> Post([FromBody] AcademicPGSupervisionStatusDto value)
        {
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.OnCreate);

            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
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
                // Sends the HttpStatusCode.OK enum value as the response body instead of the
                // deleted record.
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
