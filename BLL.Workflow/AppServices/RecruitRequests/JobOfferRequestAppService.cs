/*
 * Handles job-offer requests: a master request plus a job-offer detail row that is keyed by the
 * master's code and points at a job offer through JobOfferCode. Saving adds or edits the master
 * through MasterRequestAppService and then inserts or updates the detail. Moving a request to
 * another track replaces its signatures with those of the new track and notifies approvers after
 * the save. Lookups by job offer go through Offer, which takes the newest detail when one offer
 * has several requests.
 */
using AutoMapper;
using BLL.Workflow._IAppServices.RecruitRequests;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
using DAL.Workflow.Entities.RecruitRequests;
using DAL.Workflow.WorkflowGlobal;
using DALTATO.Integration;
using Models.Workflow;
using Models.Workflow.RecruitRequests.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BLL.Workflow.AppServices.RecruitRequests
{
    /// <summary>Job-offer requests: a master request that refers to a job offer of the recruitment system by its code.</summary>
    public class JobOfferRequestAppService : MasterRequestAppService, IJobOfferRequestAppService
    {
        #region Constructor
        public JobOfferRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        #endregion Constructor

        protected override RequestTypeCode RequestType => RequestTypeCode.JobOffer;

        public Task SaveJobOfferRequest(WfMasterRequestDto request, int id)
        {
            // A zero id adds a new master; any other id is put on the DTO before the edit.
            if (id == 0)
                AddRequest(request);
            else
            {
                request.MasterRequestCode = id;
                EditRequest(request);
            }
            // request.WfJobOfferRequest is dereferenced, so it must be present; its master code is
            // copied only after the add or edit has run.
            var offer = request.WfJobOfferRequest;
            offer.MasterRequestCode = request.MasterRequestCode;
            var detail = _context.WfJobOfferRequests.Find(offer.MasterRequestCode);
            // The detail is added when no row has that key and updated in place otherwise, and the
            // save below writes it.
            if (detail == null)
                _context.WfJobOfferRequests.Add(_mapper.Map<WfJobOfferRequest>(offer));
            else
                _mapper.Map(offer, detail);
            _context.SaveChanges();
            return Task.CompletedTask;
        }

        public Task EditJobOfferRequest(int masterRequestCode, int trackCode, string sectionCode, DateTime clientDate)
        {
            var request = Find(masterRequestCode);
            request.TrackCode = trackCode;
            // All old signatures are dropped, and new ones are created from the new track for the
            // request's employee.
            request.WfMasterRequestSignatures.Clear();
            request.WfMasterRequestSignatures.AddRange(CreateSignatures<WfMasterRequestSignature>(trackCode, request.EmployeeCode));
            // LogData is dereferenced here, and its ActionBy becomes the modifier.
            request.ModifiedBy = (int)LogData.ActionBy;
            request.ModifiedDate = clientDate;
            // The job-offer detail must exist under this master code for its section to change.
            _context.WfJobOfferRequests.Find(masterRequestCode).SectionCode = sectionCode;
            _context.SaveChanges(LogData, "Edit", request);
            // Notification comes after the save, so a save that throws notifies no one.
            NotifyApprovers(request, request.WfMasterRequestSignatures);
            return Task.CompletedTask;
        }

        public int UpdateDepartmentApprovalByJobOfferCode(int jobOfferCode)
        {
            var detail = Offer(jobOfferCode);
            // Only the newest detail for this offer is marked, and its master code is returned.
            detail.DepartmentApproval = true;
            _context.SaveChanges(LogData, "Edit", detail);
            return detail.MasterRequestCode;
        }

        public bool CheckValidToCancel(int jobOfferCode)
        {
            var code = Offer(jobOfferCode).MasterRequestCode;
            // True only while the master request is pending; First throws if Requests has no row
            // with that code.
            return Requests.Where(p => p.MasterRequestCode == code).Select(p => p.WfRequestStatusCode).First() == (int)WfRequestStatusCode.Pending;
        }

        public bool CheckDepartmentApproval(int jobOfferCode) => Offer(jobOfferCode).DepartmentApproval;
        public WfJobOfferRequestDto GetJobOffer(int jobOfferCode) => _mapper.Map<WfJobOfferRequestDto>(Offer(jobOfferCode));
        public WfJobOfferRequestDto GetByMasterRequestId(int id) => _mapper.Map<WfJobOfferRequestDto>(_context.WfJobOfferRequests.Find(id));
        public int GetJobOfferRequestId(int jobOfferCode) => Offer(jobOfferCode).MasterRequestCode;

        public WfMasterRequestDto GetById(int id)
        {
            var dto = GetDto<WfMasterRequestDto>(id);
            // GetDto comes from the base, and the job-offer detail is attached only when the
            // master exists.
            if (dto != null)
                dto.WfJobOfferRequest = GetByMasterRequestId(id);
            return dto;
        }

        /// <summary>The job offer's request detail (the latest when the offer was requested again).</summary>
        private WfJobOfferRequest Offer(int jobOfferCode)
        {
            // For example, an offer requested under master codes 12 and 30 resolves to 30; an
            // offer with no request throws.
            return _context.WfJobOfferRequests.Where(p => p.JobOfferCode == jobOfferCode).OrderByDescending(p => p.MasterRequestCode).FirstOrDefault()
                ?? throw new KeyNotFoundException($"No job offer request refers to job offer {jobOfferCode}.");
        }
    }
}
