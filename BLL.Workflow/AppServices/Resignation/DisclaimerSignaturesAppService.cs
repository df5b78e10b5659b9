/*
 * Lists, reads and gives the signatures of disclaimer requests, and stores a request's vacation
 * balance, using the shared signing rules of WorkflowAppService. The waiting list and signing load
 * each request together with its signatures, because the current level is worked out in memory
 * from them. Giving a signature runs Sign, which can reject or approve the request and then saves
 * it; the approvers Sign returns are not passed back.
 */
using AutoMapper;
using BLL.Workflow._IAppServices;
using BLL.Workflow._IAppServices.AdministrativeRequests;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using Microsoft.EntityFrameworkCore;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BLL.Workflow.AppServices
{
    /// <summary>The signatures of disclaimer (clearance) requests, whose rows come from outside this program.</summary>
    public class DisclaimerSignaturesAppService : WorkflowAppService, IDisclaimerSignaturesAppService
    {
        #region Fields
        /// <summary>
        /// Supplies the vacation balance; only GetVacDataForDisclaimer uses it.
        /// </summary>
        private readonly IWfCommonAppService _wfCommonAppService;
        #endregion Fields

        #region Constructor
        public DisclaimerSignaturesAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager, IWfCommonAppService wfCommonAppService)
            : base(context, mapper, integrationManager)
        {
            _wfCommonAppService = wfCommonAppService;
        }
        #endregion Constructor

        private DisclaimerRequest Find(int id)
        {
            // Signatures are loaded with the request because Sign picks the caller's signature
            // from them; an unknown code throws instead of answering null.
            return _context.DisclaimerRequests.Include(p => p.DisclaimerRequestSignatures).FirstOrDefault(p => p.DisclaimerRequestCode == id)
                ?? throw new KeyNotFoundException($"No disclaimer request has the code {id}.");
        }

        public Task<DisclaimerSignatureDto> GetDisclaimerSignatureById(int id)
        {
            return Task.FromResult(_mapper.Map<DisclaimerSignatureDto>(_context.DisclaimerRequestSignatures.Include(p => p.UserCodeNavigation).FirstOrDefault(p => p.DisclaimerRequestSignatureId == id)));
        }

        public Task<List<DisclaimerSignatureDto>> GetDisclaimerRequestSignatures(int requestId)
        {
            // Level order puts the approvers in signing order; a request with no signatures
            // answers an empty list.
            var rows = _context.DisclaimerRequestSignatures.Include(p => p.UserCodeNavigation).Where(p => p.DisclaimerRequestCode == requestId).OrderBy(p => p.LevelNo).ToList();
            return Task.FromResult(_mapper.Map<List<DisclaimerSignatureDto>>(rows));
        }

        /// <summary>The pending requests waiting at their current level for search.SrchUserId, one page.</summary>
        public PagingResult<DisclaimerRequestDto> GetRequestSignaturesByUser(RequestSearchDto search)
        {
            // Every pending request is read into memory before the level test, so the signature
            // include is needed for CurrentLevel to see all of them.
            return WaitingFor<DisclaimerRequest, DisclaimerRequestDto>(_context.DisclaimerRequests.Include(p => p.EmployeeCodeNavigation).Include(p => p.DisclaimerRequestSignatures),
                p => p.DisclaimerRequestSignatures, search);
        }

        public Task SaveDisclaimerSignature(DisclaimerSignatureDto value)
        {
            var request = Find(value.DisclaimerRequestCode);
            // A null UserCode becomes 0; Sign throws unless the request is pending and that user
            // has a waiting signature at its current level.
            Sign(request, request.DisclaimerRequestSignatures, value.UserCode.GetValueOrDefault(), value.SignatureStatus, value.Notes, value.SignatureDate);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Stores on request requestId its employee's vacation balance on the request date; id is
        /// the signature of that request being given.
        /// </summary>
        public Task GetVacDataForDisclaimer(int requestId, int id)
        {
            // The request must own signature id; a mismatched pair throws KeyNotFoundException
            // before anything is written.
            var request = _context.DisclaimerRequests.FirstOrDefault(p => p.DisclaimerRequestCode == requestId && p.DisclaimerRequestSignatures.Any(s => s.DisclaimerRequestSignatureId == id))
                ?? throw new KeyNotFoundException($"Disclaimer request {requestId} has no signature {id}.");
            // A request with no date gets the balance as of today.
            request.VacationBalance = _wfCommonAppService.GetEmployeeVacationBalanceForResignation(request.EmployeeCode, request.RequestDate ?? DateTime.Today);
            _context.SaveChanges(LogData, "Edit", request);
            return Task.CompletedTask;
        }
    }
}
