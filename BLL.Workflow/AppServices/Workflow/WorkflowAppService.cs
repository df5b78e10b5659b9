using AutoMapper;
using DAL.Workflow;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
using DAL.Workflow.WorkflowGlobal;
using DALTATO.ExtensionMethods;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using Microsoft.EntityFrameworkCore;
using Models.Workflow;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL.Workflow.AppServices
{
    /// <summary>
    /// The signing rules every kind of request shares: its track, its waiting signatures, the
    /// current level, the signature of the caller and the people to notify.
    /// </summary>
    public abstract class WorkflowAppService
    {
        #region Fields
        protected readonly WorkflowContext _context;
        protected readonly IMapper _mapper;
        protected readonly IIntegrationManagerForCore _integrationManager;
        #endregion Fields

        #region Constructor
        protected WorkflowAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager)
        {
            _context = context;
            _mapper = mapper;
            _integrationManager = integrationManager;
        }
        #endregion Constructor

        public LogData LogData { get; set; }
        public SendMailData SendMailData { get; set; }

        /// <summary>The track the request names, else the track of its type, else the default track.</summary>
        protected int ChooseTrack(int? trackCode, RequestTypeCode requestType)
        {
            return trackCode
                ?? _context.WfTracks.Where(p => p.RequestTypeCode == (int)requestType).Select(p => (int?)p.TrackCode).FirstOrDefault()
                ?? _context.WfTracks.Where(p => p.RequestTypeCode == null).Select(p => p.TrackCode).First();
        }

        /// <summary>
        /// One waiting signature per approver of each level of the track, in level order; a level
        /// one of whose approvers is the request's own employee is skipped.
        /// </summary>
        protected List<TSignature> CreateSignatures<TSignature>(int trackCode, int employeeCode) where TSignature : IWfSignature, new()
        {
            return _context.WfTrackLevels.Where(p => p.TrackCode == trackCode).ToList()
                .GroupBy(p => p.LevelNo).Where(level => level.All(p => p.UserCode != employeeCode)).OrderBy(level => level.Key)
                .SelectMany(level => level.Select(p => new TSignature { LevelNo = p.LevelNo, UserCode = p.UserCode, SignatureStatus = (int)SignatureStatus.Waiting }))
                .ToList();
        }

        /// <summary>The lowest level none of whose signatures is given yet; null when every level is signed.</summary>
        protected static int? CurrentLevel(IEnumerable<IWfSignature> signatures)
        {
            var signedLevels = signatures.Where(p => p.SignatureStatus != (int)SignatureStatus.Waiting).Select(p => p.LevelNo).ToHashSet();
            return signatures.Where(p => !signedLevels.Contains(p.LevelNo)).Min(p => (int?)p.LevelNo);
        }

        /// <summary>
        /// While the request is pending, the approvers of its current level, asked to sign it (mailed
        /// when SendMailData.IsSendMail is set); none otherwise.
        /// </summary>
        protected List<EmployeeDto> NotifyApprovers(IWfRequest request, IEnumerable<IWfSignature> signatures)
        {
            if (request.WfRequestStatusCode != (int)WfRequestStatusCode.Pending)
                return new List<EmployeeDto>();
            var level = CurrentLevel(signatures);
            var codes = signatures.Where(p => p.LevelNo == level).Select(p => p.UserCode).ToList();
            var approvers = _mapper.Map<List<EmployeeDto>>(_context.Employees.Where(p => codes.Contains(p.EmployeeCode)).OrderBy(p => p.EmployeeCode).ToList());
            var kind = request is WfMasterRequest master ? ((RequestTypeCode)master.RequestTypeCode).ToString() : request.GetType().Name.Replace("Request", "");
            Notify(approvers, $"{kind} request {_context.KeyOf(request)} waits for your signature");
            return approvers;
        }

        /// <summary>Mails the people when SendMailData.IsSendMail is set.</summary>
        protected void Notify(List<EmployeeDto> people, string subject)
        {
            var addresses = people.Where(p => !string.IsNullOrEmpty(p.Email)).Select(p => p.Email).ToList();
            if (SendMailData != null && SendMailData.IsSendMail && addresses.Count > 0)
                _integrationManager.SendMail(addresses, subject, subject);
        }

        /// <summary>
        /// Gives the caller's waiting signature of the current level (approve or reject, with notes
        /// and date). A rejection rejects the request, the last approval approves it; otherwise the
        /// next level's approvers are answered and notified. The signature is saved and audited.
        /// </summary>
        protected List<EmployeeDto> Sign(IWfRequest request, IEnumerable<IWfSignature> signatures, long userCode, int signatureStatus, string notes, DateTime? signatureDate)
        {
            if (signatureStatus != (int)SignatureStatus.Approved && signatureStatus != (int)SignatureStatus.Rejected)
                throw new ArgumentException("A signature approves (1) or rejects (2) the request.");
            var list = signatures.ToList();
            var level = CurrentLevel(list);
            var signature = request.WfRequestStatusCode != (int)WfRequestStatusCode.Pending ? null
                : list.FirstOrDefault(p => p.LevelNo == level && p.UserCode == userCode);
            if (signature == null)
                throw new InvalidOperationException($"User {userCode} has no signature to give now on this request.");

            signature.SignatureStatus = signatureStatus;
            signature.Notes = notes;
            signature.SignatureDate = signatureDate ?? DateTime.Now;
            if (signatureStatus == (int)SignatureStatus.Rejected)
                request.WfRequestStatusCode = (int)WfRequestStatusCode.Rejected;
            else if (CurrentLevel(list) == null)
                request.WfRequestStatusCode = (int)WfRequestStatusCode.Approved;
            _context.SaveChanges(LogData, "Sign", signature);
            return NotifyApprovers(request, list);
        }

        /// <summary>The rows of a lookup in code order.</summary>
        protected List<TDto> GetLookup<TEntity, TDto>() where TEntity : LookupEntity
        {
            return _mapper.Map<List<TDto>>(_context.Set<TEntity>().OrderBy(p => p.Code).ToList());
        }

        #region Requests of every kind
        /// <summary>Readies a new request: dated, pending, on its track; answers its waiting signatures.</summary>
        protected List<TSignature> Start<TSignature>(WfRequest request, RequestTypeCode requestType, int? trackCode) where TSignature : IWfSignature, new()
        {
            request.RequestDate ??= DateTime.Now;
            request.WfRequestStatusCode = (int)WfRequestStatusCode.Pending;
            request.Canceled = false;
            request.TrackCode = ChooseTrack(trackCode, requestType);
            return CreateSignatures<TSignature>(request.TrackCode.Value, request.EmployeeCode);
        }

        /// <summary>
        /// Saves a request from its DTO: a new one (not yet in the context) starts on its track with
        /// its waiting signatures, a stored one is updated; its key stays its own. While it is
        /// pending, answers the approvers of its current level, notified; otherwise none.
        /// </summary>
        protected List<EmployeeDto> SaveRequest<TRequest, TSignature>(TRequest request, object value, int? trackCode, RequestTypeCode requestType,
            Func<TRequest, List<TSignature>> signatures) where TRequest : WfRequest where TSignature : WfSignature, new()
        {
            var entry = _context.Entry(request);
            var isNew = entry.State == EntityState.Detached;
            var keys = entry.Metadata.FindPrimaryKey().Properties.Select(p => entry.Property(p.Name)).ToList();
            var keyValues = keys.Select(p => p.CurrentValue).ToList();
            _mapper.Map(value, request, value.GetType(), typeof(TRequest));
            keys.ForEach(p => p.CurrentValue = keyValues[keys.IndexOf(p)]);
            if (isNew)
            {
                signatures(request).AddRange(Start<TSignature>(request, requestType, trackCode));
                _context.Add(request);
            }
            _context.SaveChanges(LogData, isNew ? "Add" : "Edit", request);
            return NotifyApprovers(request, signatures(request));
        }

        protected void Cancel(WfRequest request, long actionBy, DateTime actionDate)
        {
            request.Canceled = true;
            request.WfRequestStatusCode = (int)WfRequestStatusCode.Canceled;
            request.ModifiedBy = (int)actionBy;
            request.ModifiedDate = actionDate;
            _context.SaveChanges(LogData, "Cancel", request);
        }

        /// <summary>Deletes the request; its signatures and detail row go with it.</summary>
        protected void Remove(object request)
        {
            _context.Remove(request);
            _context.SaveChanges(LogData, "Remove", request);
        }

        /// <summary>The requests matching the search: employee, status, date range and SrchUserId (his own or created by him).</summary>
        protected static IQueryable<TRequest> Filter<TRequest>(IQueryable<TRequest> requests, RequestSearchDto search) where TRequest : WfRequest
        {
            var userCode = (int?)search.SrchUserId;
            return requests
                .WhereIf(search.EmployeeCode.HasValue, p => p.EmployeeCode == search.EmployeeCode)
                .WhereIf(search.WfRequestStatusCode.HasValue, p => p.WfRequestStatusCode == search.WfRequestStatusCode)
                .WhereIf(search.DateFrom.HasValue, p => p.RequestDate >= search.DateFrom)
                .WhereIf(search.DateTo.HasValue, p => p.RequestDate <= search.DateTo)
                .WhereIf(userCode.HasValue, p => p.EmployeeCode == userCode || p.CreatedBy == userCode);
        }

        /// <summary>Newest first, one page.</summary>
        protected PagingResult<TDto> Page<TRequest, TDto>(IEnumerable<TRequest> requests, RequestSearchDto search) where TRequest : class, IWfRequest
        {
            return PagingResult<TDto>.Create(_mapper.Map<List<TDto>>(requests.OrderByDescending(p => p.RequestDate).ToList()), search.PageNumber, search.PageSize);
        }

        /// <summary>The pending requests waiting at their current level for search.SrchUserId, newest first, one page.</summary>
        protected PagingResult<TDto> WaitingFor<TRequest, TDto>(IQueryable<TRequest> requests, Func<TRequest, IEnumerable<IWfSignature>> signatures, RequestSearchDto search) where TRequest : class, IWfRequest
        {
            var rows = requests.Where(p => p.WfRequestStatusCode == (int)WfRequestStatusCode.Pending).ToList()
                .Where(p => signatures(p).Any(s => s.UserCode == search.SrchUserId && s.LevelNo == CurrentLevel(signatures(p))));
            return Page<TRequest, TDto>(rows, search);
        }

        /// <summary>The signatures already given, newest first, one page.</summary>
        protected PagingResult<TDto> History<TSignature, TDto>(IEnumerable<TSignature> signatures, RequestSearchDto search) where TSignature : IWfSignature
        {
            var given = signatures.Where(p => p.SignatureStatus != (int)SignatureStatus.Waiting).OrderByDescending(p => p.SignatureDate).ToList();
            return PagingResult<TDto>.Create(_mapper.Map<List<TDto>>(given), search.PageNumber, search.PageSize);
        }
        #endregion Requests of every kind
    }
}
