/*
 * Passes each HTTP action on ProfDevCommunityService statuses to
 * IAcademicProfDevCommunityServiceStatusAppService and wraps the result with GetOk; GetProblem
 * turns any caught exception into the response. Put and Post set Audit on the DTO and both end in
 * the service's Save, which gets the route id from Put and 0 from Post. Delete calls Remove. Each
 * write action assigns LogData on the shared service before calling it. None of the actions carry
 * DALTATOAuthorizationAction.
 */
using System;
using System.Threading.Tasks;
using BLL.Workflow._IAppServices.Academic;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using SharedKernel.Global.Filters;
using DALTATO.ApiCoreBase;
using DALTATO.Integration;
using System.Collections.Generic;
using System.Net;
using DAL.Workflow;


namespace API.Workflow.Controllers
{

    public class AcademicProfDevCommunityServiceStatusController : DALTATOControllerBaseController
    {
        #region 'Ctor'
        /// <summary>
        /// The only dependency the actions call; LogData is written to it before every write.
        /// </summary>
        private readonly IAcademicProfDevCommunityServiceStatusAppService _appService;
        public AcademicProfDevCommunityServiceStatusController(IAcademicProfDevCommunityServiceStatusAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }
        #endregion

        [HttpGet]
        public async Task<IActionResult> GetAcademicProfDevCommunityServiceStatus()
        {
            try
            {
                // GetAll takes no search or paging input, unlike the request controller's search.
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
        public async Task<IActionResult> Put(int id, AcademicProfDevCommunityServiceStatusDto value)
        {
            // The update stamp uses CreatedLocalCreatedUtc. It runs outside the try, so an
            // exception here is not routed through GetProblem.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.CreatedLocalCreatedUtc);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);

                // This action does not copy id into the DTO; Save receives the id as a separate
                // argument.
                _appService.Save(value, id);


                // Responds with the same DTO instance given to Save, including the Audit set
                // above.
                return GetOk(value);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }

        [HttpPost]
        public async Task<IActionResult> Post([FromBody] AcademicProfDevCommunityServiceStatusDto value)
        {
            // The creation stamp uses the CreatedLocal fill option.
            value.Audit = CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.CreatedLocal);
            try
            {
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);
                {
                    // 0 stands where Put passes the route id. The surrounding braces only open a
                    // scope.
                    _appService.Save(value, 0);
                }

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
                _appService.LogData = HeaderData.CreateLogData(IPAddress, ActionBy, MenuCode, WinUserName, IsAuditingDataEnabled);

                _appService.Remove(id);


                // The payload is the HttpStatusCode.OK enum value, not the removed record.
                return GetOk(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }



    }
}
