/*
 * Exposes one GET action that loads signature-preparation data for a request id through the
 * injected app service. It returns the data via the base controller's GetOk, or the response from
 * GetProblem when the call throws.
 */
using BLL.Workflow._IAppServices;
using BLL.Workflow._IAppServices.AttendanceRequests;
using DAL.Workflow;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using Models.Workflow.AttendanceRequests.Dto;
using SharedKernel.Global.Filters;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using System;
using System.Threading.Tasks;

namespace API.Workflow.Controllers
{
    public class FingerAreaEmployeeRequestController : WorkflowBaseController
    {
        private readonly IFingerAreaEmployeeAppService _appService;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appService"></param>
        /// <param name="configuration"></param>
        /// <param name="integrationManager"></param>
        public FingerAreaEmployeeRequestController(IFingerAreaEmployeeAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager)
            : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        /// <summary>
        /// The id comes from the route segment. This service call is awaited inside the try, unlike
        /// the synchronous calls in the other request controllers, so a faulted task is rethrown
        /// there and reaches the catch.
        /// </summary>
        [HttpGet("GetPrepareForSignatureSave/{id}")]
        public async Task<IActionResult> GetPrepareForSignatureSave(int id)
        {
            try
            {
                var result = await _appService.GetPrepareForSignatureSave(id);
                return GetOk(result);
            }
            catch (Exception ex)
            {
                return await GetProblem(ex);
            }
        }
    }
}
