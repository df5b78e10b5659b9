/*
 * Provides HTTP actions that list, read, create, update and delete AcademicOutcomeTypeDto records
 * through the injected IAcademicOutcomeTypeAppService, with results wrapped by the base
 * controller's GetOk. Before a write, the DTO gets an Audit built from the base class's ActionBy
 * and ActionDate. The service's LogData is also filled from request header values, so Save and
 * Remove run with that caller information. Every action catches exceptions from its try block and
 * returns what the base class's GetProblem produces for them.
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
    public class AcademicOutcomeTypeController : DALTATOControllerBaseController
    {
        #region Properties
        /// <summary>
        /// Injected service whose LogData property is reassigned by each write action immediately
        /// before Save or Remove.
        /// </summary>
        private readonly IAcademicOutcomeTypeAppService _appService;
        #endregion      
        #region Constructors
        public
            AcademicOutcomeTypeController(
            IAcademicOutcomeTypeAppService appService,
            IConfiguration configuration,
            IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }
        #endregion
        #region HttpGet - List
        [HttpGet]
        public async Task<IActionResult> GetAcademicOutcomeType()
        {
            try
            {
                // No LogData is set for reads; GetAll's result goes back unchanged through GetOk.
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
                AcademicOutcomeTypeDto result = _appService.GetById(id);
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
        public async Task<IActionResult> Put(int id, AcademicOutcomeTypeDto value)
        {
            // Set before entering try, so an exception here, including one from a null body, is
            // not passed to GetProblem.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.OnModify);

            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // The same Save serves both writes: the route id is passed here, and Post passes 0
                // instead. The DTO object itself, with its Audit, is echoed back.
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
        public async Task<IActionResult> Post([FromBody] AcademicOutcomeTypeDto value)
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
                // The payload is the HttpStatusCode.OK enum value, not the deleted record.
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
