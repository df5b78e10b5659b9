/*
 * Exposes list, single-read, create, update and delete HTTP actions for AcademicNURoleDto records,
 * each passing the request to the injected IAcademicNURoleAppService and wrapping the outcome with
 * the base controller's GetOk. Write actions first stamp an audit object on the DTO from the base
 * class's ActionBy and ActionDate. They then assign the service's LogData from request header
 * values before calling Save or Remove. Any exception thrown inside an action's try block goes to
 * the base class's GetProblem, and its awaited result becomes the response.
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
    public class AcademicNURoleController : DALTATOControllerBaseController
    {
        #region Properties
        /// <summary>
        /// Injected per controller instance. Write actions assign its LogData just before Save or
        /// Remove, so that call runs with the current request's header details.
        /// </summary>
        private readonly IAcademicNURoleAppService _appService;
        #endregion      
        #region Constructors
        public
            AcademicNURoleController(
            IAcademicNURoleAppService appService,
            IConfiguration configuration,
            IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }
        #endregion
        #region HttpGet - List
        [HttpGet]
        public async Task<IActionResult> GetAcademicNURole()
        {
            try
            {
                // Read actions leave LogData unassigned; only the write actions set it.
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
                AcademicNURoleDto result = _appService.GetById(id);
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
        public async Task<IActionResult> Put(int id, AcademicNURoleDto value)
        {
            // Audit is built before the try block, so an exception here is not routed to
            // GetProblem, for example when a missing body leaves value null.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.OnModify);

            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                // Put and Post share Save: Put passes the route id and Post passes 0. The response
                // echoes the same DTO object after Save, including its new Audit.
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
        public async Task<IActionResult> Post([FromBody] AcademicNURoleDto value)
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
                // The response body is the HttpStatusCode.OK enum value, not the removed record.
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
