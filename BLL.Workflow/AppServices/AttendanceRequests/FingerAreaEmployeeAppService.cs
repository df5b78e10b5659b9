/*
 * Builds the data a signing screen needs for one finger-area request. The request is loaded once,
 * with its employee, its status and every signature with its user, and the rest is worked out from
 * that load. The base's CurrentLevel is asked for the level only while the request is pending. The
 * signatures at that level are then returned in user-code order.
 */
using AutoMapper;
using BLL.Workflow._IAppServices.AttendanceRequests;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.WorkflowGlobal;
using DALTATO.Integration;
using Microsoft.EntityFrameworkCore;
using Models.Workflow.AttendanceRequests.Dto;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BLL.Workflow.AppServices.AttendanceRequests
{
    public class FingerAreaEmployeeAppService : WorkflowAppService, IFingerAreaEmployeeAppService
    {
        #region Constructor
        public FingerAreaEmployeeAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager)
            : base(context, mapper, integrationManager)
        {
        }
        #endregion Constructor

        /// <summary>The request, its current level and the signatures waiting there (none unless the request is pending).</summary>
        public async Task<FingerAreaEmployeePrepareSignatureDto> GetPrepareForSignatureSave(int id)
        {
            // An unknown id throws here instead of returning null, so the mapping below never
            // receives a missing request.
            var request = await _context.FingerAreaEmployeeRequests.Include(p => p.Employee).Include(p => p.WfRequestStatus)
                .Include(p => p.FingerAreaEmployeeRequestSignatures).ThenInclude(p => p.User)
                .FirstOrDefaultAsync(p => p.FingerAreaEmployeeRequestId == id)
                ?? throw new KeyNotFoundException($"No finger-area request has the id {id}.");
            // CurrentLevel gets the whole signature collection loaded above, which is why the
            // query includes the signatures and their users.
            var level = request.WfRequestStatusCode == (int)WfRequestStatusCode.Pending ? CurrentLevel(request.FingerAreaEmployeeRequestSignatures) : null;
            return new FingerAreaEmployeePrepareSignatureDto
            {
                Request = _mapper.Map<FingerAreaEmployeeRequestDto>(request),
                CurrentLevelNo = level,
                WaitingSignatures = _mapper.Map<List<FingerAreaEmployeeRequestSignatureDto>>(request.FingerAreaEmployeeRequestSignatures.Where(p => p.LevelNo == level).OrderBy(p => p.UserCode))
            };
        }
    }
}
