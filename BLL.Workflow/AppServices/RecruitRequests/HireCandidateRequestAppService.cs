/*
 * Serves hire-candidate requests, which are master requests with a hire-candidate detail row that
 * shares the master's code, built on RecruitRequestAppService with the type set to HireCandidate.
 * The SaveDetail and WithDetail overrides write that detail and attach it to a DTO. The signature
 * methods reach signatures through the base's Requests query. One query finds the approvers still
 * waiting on pending requests for foreign candidates in the given positions.
 */
using AutoMapper;
using BLL.Workflow._IAppServices.RecruitRequests;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
using DAL.Workflow.Entities.RecruitRequests;
using DAL.Workflow.WorkflowGlobal;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using Microsoft.EntityFrameworkCore;
using Models.Workflow;
using Models.Workflow.RecruitRequests.Dto;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BLL.Workflow.AppServices.RecruitRequests
{
    /// <summary>Hire-candidate requests (a candidate for a new-job request's position) and their signatures.</summary>
    public class HireCandidateRequestAppService : RecruitRequestAppService<WfMasterRequestDto>, IHireCandidateRequestAppService, INewHireRequestSignatureAppService
    {
        #region Constructor
        public HireCandidateRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        #endregion Constructor

        protected override RequestTypeCode RequestType => RequestTypeCode.HireCandidate;

        public PagingResult<WfMasterRequestDto> GetAll(RequestSearchDto search) => Search(search, null);

        public Task<string> GetSectionCodeByNewEmployeesRequestCode(int newEmployeesRequestCode)
        {
            // The section comes from the new-job request with this master code, or null when no
            // such request exists.
            return Task.FromResult(_context.WfNewJobRequests.Where(p => p.MasterRequestCode == newEmployeesRequestCode).Select(p => p.SectionCode).FirstOrDefault());
        }

        public List<int> GetForeignerUsersCodeHaveApprovalReq(List<string> recruitJobPositionCodeList)
        {
            // codes is not run here; it becomes a subquery of the query below, so the whole lookup
            // runs as one database query.
            var codes = _context.WfHireCandidateRequests.Where(p => p.IsForeigner && recruitJobPositionCodeList.Contains(p.RecruitJobPositionCode)).Select(p => p.MasterRequestCode);
            // Only pending requests and their waiting signatures count; for example two pending
            // requests both waiting on user 8, and one waiting on user 3, give 3 and 8.
            return Requests.Where(p => p.WfRequestStatusCode == (int)WfRequestStatusCode.Pending && codes.Contains(p.MasterRequestCode))
                .SelectMany(p => p.WfMasterRequestSignatures).Where(p => p.SignatureStatus == (int)SignatureStatus.Waiting)
                .Select(p => p.UserCode).Distinct().OrderBy(p => p).ToList();
        }

        protected override void SaveDetail(WfMasterRequestDto value)
        {
            // Nothing is written when the DTO has no hire-candidate detail; otherwise
            // MasterRequestCode must already hold a value, since .Value is read.
            if (value.WfHireCandidateRequest != null)
                SaveDetail<WfHireCandidateRequest>(value.MasterRequestCode.Value, value.WfHireCandidateRequest);
        }

        protected override WfMasterRequestDto WithDetail(WfMasterRequestDto dto)
        {
            // The detail is found by the master's code, which is its key, and a null dto passes
            // through unchanged.
            if (dto != null)
                dto.WfHireCandidateRequest = _mapper.Map<WfHireCandidateRequestDto>(_context.WfHireCandidateRequests.Find(dto.MasterRequestCode));
            return dto;
        }

        #region Signatures
        public NewHireRequestSignatureDto GetSignatureById(int id)
        {
            // Going through Requests keeps the search to the requests that query covers rather
            // than every master signature.
            return _mapper.Map<NewHireRequestSignatureDto>(Requests.SelectMany(p => p.WfMasterRequestSignatures).Include(p => p.UserCodeNavigation).FirstOrDefault(p => p.WfMasterRequestSignatureId == id));
        }

        public List<NewHireRequestSignatureDto> GetNewHireRequestSignature(int id)
        {
            // id is the master request code, and signatures are ordered by level and then by user
            // code.
            return _mapper.Map<List<NewHireRequestSignatureDto>>(Requests.Where(p => p.MasterRequestCode == id).SelectMany(p => p.WfMasterRequestSignatures)
                .Include(p => p.UserCodeNavigation).OrderBy(p => p.LevelNo).ThenBy(p => p.UserCode).ToList());
        }

        public PagingResult<WfMasterRequestDto> GetRequestSignaturesByUser(RequestSearchDto search)
        {
            // Employee, status and signatures with their users are included before the query goes
            // to WaitingFor.
            return WaitingFor<WfMasterRequest, WfMasterRequestDto>(Requests.Include(p => p.EmployeeCodeNavigation).Include(p => p.WfRequestStatus).Include(p => p.WfMasterRequestSignatures).ThenInclude(p => p.UserCodeNavigation),
                p => p.WfMasterRequestSignatures, search);
        }

        public void SaveSignature(NewHireRequestSignatureDto value)
        {
            var request = Find(value.MasterRequestCode);
            // Find comes from the base; a missing UserCode is passed as 0.
            Sign(request, request.WfMasterRequestSignatures, value.UserCode.GetValueOrDefault(), value.SignatureStatus, value.Notes, value.SignatureDate);
        }
        #endregion Signatures
    }
}
