/*
 * Gives HTTP access to AcademicPartnerDto records, covering listing, reading by id, creating,
 * updating and deleting. Each action is forwarded to the injected IAcademicPartnerAppService, and
 * the outcome is wrapped with the base controller's GetOk. Writes put an Audit on the DTO from the
 * base class's ActionBy and ActionDate. They also fill the service's LogData from request header
 * values before Save or Remove is called. If code inside an action's try block throws, the
 * exception is passed to the base class's GetProblem, and its awaited result is returned.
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
    public class AcademicPartenerController : DALTATOControllerBaseController
    {
        #region Properties
        /// <summary>
        /// Injected service for this instance. Its LogData is reassigned at the start of every
        /// write, just before Save or Remove.
        /// </summary>
        private readonly IAcademicPartnerAppService _appService;
        #endregion      
        #region Constructors
        public
            AcademicPartenerController(
            IAcademicPartnerAppService appService,
            IConfiguration configuration,
            IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }
        #endregion
        #region HttpGet - List
        [HttpGet]
        public async Task<IActionResult> GetAcademicPartener()
        {
            try
            {
                // Reads set no LogData; GetAll is called with no arguments and its result goes
                // straight to GetOk.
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
                AcademicPartnerDto result = _appService.GetById(id);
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
        public async Task<IActionResult> Put(int id, AcademicPartnerDto value)
        {
            // Done outside the try, so an exception here, including the one a null body causes,
            // never reaches GetProblem.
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
        public async Task<IActionResult> Post([FromBody] AcademicPartnerDto value)
        {
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.OnCreate);

            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // Post hands 0 to the shared Save where Put hands the route id. The same DTO
                // instance, with its OnCreate audit, is what the caller gets back.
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
                // The payload returned is the HttpStatusCode.OK enum value, not the removed
                // partner.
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
