/*
 * Handles penalty requests and their approval signatures. Listing, saving, canceling, removing and
 * signing go through the shared WorkflowAppService helpers, while this class adds the penalty
 * rules. Named adds the employee, status and penalty navigations for screens, and Find loads a
 * request with its signatures before any change or signature. Standing limits an employee's
 * penalties to those neither rejected nor canceled; the repeat count and the monthly day total are
 * counted over it. The discount amount turns the basic salary into a day value of one thirtieth
 * and adds the fixed value.
 */
using AutoMapper;
using BLL.Workflow._IAppServices.AdministrativeRequests;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
using DAL.Workflow.IRepositories;
using DAL.Workflow.Models;
using DAL.Workflow.WorkflowGlobal;
using DALTATO.ExtensionMethods;
using DALTATO.ExtensionMethods.Paging;
using DALTATO.Integration;
using Microsoft.EntityFrameworkCore;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BLL.Workflow.AppServices.AdministrativeRequests
{
    /// <summary>Penalty requests (own tables) and their signatures.</summary>
    public class PenaltyRequestAppService : WorkflowAppService, IPenaltyRequestAppService, IPenaltyRequestSignaturesAppService
    {
        #region Fields
        private readonly IEmployeeRepo<Employee> _employeeRepo;
        #endregion Fields

        #region Constructor
        public PenaltyRequestAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager, IEmployeeRepo<Employee> employeeRepo)
            : base(context, mapper, integrationManager)
        {
            _employeeRepo = employeeRepo;
        }
        #endregion Constructor

        #region Requests
        public PagingResult<PenaltyRequestDto> GetAll(RequestSearchDto search)
        {
            // Filter composes on the query, but ToList runs it before Page is called, so Page
            // receives the whole filtered list.
            return Page<PenaltyRequest, PenaltyRequestDto>(Filter(Named(_context.PenaltyRequests), search).ToList(), search);
        }

        public async Task<PenaltyRequestDto> GetDetailsWithNav(long id)
        {
            // Signatures come included in level order, each with its signing user.
            return _mapper.Map<PenaltyRequestDto>(await Named(_context.PenaltyRequests)
                .Include(p => p.PenaltyRequestSignatures.OrderBy(s => s.LevelNo)).ThenInclude(s => s.User)
                .FirstOrDefaultAsync(p => p.PenaltyRequestCode == id));
        }

        public PenaltyRequestWithDiscountCust GetDetailsWithDiscountNav(long id)
        {
            var entity = Named(_context.PenaltyRequests).FirstOrDefault(p => p.PenaltyRequestCode == id)
                ?? throw new KeyNotFoundException($"No penalty request has the code {id}.");
            // Mapping into a new PenaltyRequestWithDiscountCust fills the inherited DTO fields and
            // returns that same instance, so the cast keeps the derived type that holds
            // DiscountAmount.
            var result = _mapper.Map<PenaltyRequest, PenaltyRequestDto>(entity, new PenaltyRequestWithDiscountCust()) as PenaltyRequestWithDiscountCust;
            // The cast to decimal happens before dividing, so the day value keeps its fraction: a
            // basic salary of 3000 gives 100 per day.
            var dayValue = (decimal)_employeeRepo.GetEmployeeBasicSalary(entity.EmployeeCode) / 30;
            // A missing day or value discount counts as 0; for example 1.5 days at 100 plus a
            // value of 50 gives 200.00, rounded to two places.
            result.DiscountAmount = Math.Round(dayValue * entity.DiscountByDay.GetValueOrDefault() + entity.DiscountByValue.GetValueOrDefault(), 2);
            return result;
        }

        public async Task<PenaltyRequestDto> GetById(long id)
        {
            // Reads the bare row, without navigations or signatures.
            return _mapper.Map<PenaltyRequestDto>(await _context.PenaltyRequests.FirstOrDefaultAsync(p => p.PenaltyRequestCode == id));
        }

        public Task SavePenaltyRequest(PenaltyRequestDto value, int id = 0)
        {
            // An edit goes through Find, so the request arrives with its signatures loaded and an
            // unknown code throws.
            var entity = id == 0 ? new PenaltyRequest() : Find(id);
            SaveRequest(entity, value, value.TrackCode, RequestTypeCode.Penalty, p => p.PenaltyRequestSignatures);
            // The entity's code is copied into value after SaveRequest returns, so the caller gets
            // the code the entity holds at that point.
            value.PenaltyRequestCode = entity.PenaltyRequestCode;
            return Task.CompletedTask;
        }

        /// <summary>Deletes the request with its signatures.</summary>
        public Task Remove(long id, long actionBy)
        {
            Remove(Find(id));
            return Task.CompletedTask;
        }

        public void CancelRequest(long id, long actionBy, DateTime actionDate)
        {
            Cancel(Find(id), actionBy, actionDate);
        }

        public decimal GetPenalitesDaysCountPerMonth(int employeeCode, int penaltyRequestCode)
        {
            // The request's own penalty date picks the month; an unknown code throws from Find.
            var date = Find(penaltyRequestCode).PenaltyDate;
            // The request itself is counted if it still stands. For example, standing penalties of
            // 1 and 0.5 days in the same month, plus one with no day discount, give 1.5, because
            // null day discounts add nothing to the sum.
            return Standing(employeeCode).Where(p => p.PenaltyDate.Year == date.Year && p.PenaltyDate.Month == date.Month)
                .Select(p => p.DiscountByDay).ToList().Sum().GetValueOrDefault();
        }

        public WfTrackDto GetSkippableMainTrack(int employeeCode, int requestTypeCode)
        {
            // The track is chosen for the request type alone, and First throws if that track code
            // has no row.
            var trackCode = ChooseTrack(null, (RequestTypeCode)requestTypeCode);
            var track = _mapper.Map<WfTrackDto>(_context.WfTracks.Include(p => p.WfTrackLevels).First(p => p.TrackCode == trackCode));
            // Levels are matched by number, so every entry that shares a level with one of the
            // employee's own levels is flagged as well. For example, with levels 1 and 3 held by
            // employee 5 and level 2 by another user, levels 1 and 3 come back skipped for
            // employee 5.
            var skippedLevels = track.WfTrackLevels.Where(p => p.UserCode == employeeCode).Select(p => p.LevelNo).ToList();
            track.WfTrackLevels = track.WfTrackLevels.OrderBy(p => p.LevelNo).ToList();
            track.WfTrackLevels.ForEach(p => p.IsSkipped = skippedLevels.Contains(p.LevelNo));
            return track;
        }

        /// <summary>True when the days and the value given are those the penalty allows for the repeat type (none allowed counts as 0).</summary>
        public bool CheckDiscount(decimal? discountByDay, decimal? discountByValue, short? penaltyCode, int? penaltyRepeatType)
        {
            // When no rule matches, allowed stays null and both allowed amounts count as 0. For a
            // rule of 1 day and no value, the inputs (1, null) pass and (1, 10) do not.
            var allowed = _context.PenaltyDiscounts.FirstOrDefault(p => p.PenaltyCode == penaltyCode && p.PenaltyRepeatType == penaltyRepeatType);
            return discountByDay.GetValueOrDefault() == (allowed?.DiscountByDay).GetValueOrDefault()
                && discountByValue.GetValueOrDefault() == (allowed?.DiscountByValue).GetValueOrDefault();
        }

        public int PenaltyRepeat(int penaltyRequestCode, DateTime penaltyDate, short penaltyCode, int employeeCode)
        {
            // Only earlier dates in the same calendar year count, and the request itself is left
            // out by its code. For example, two earlier standing penalties of this kind this year
            // and one from the previous year give 2. A penalty on the same date is not counted.
            return Standing(employeeCode).Count(p => p.PenaltyCode == penaltyCode && p.PenaltyRequestCode != penaltyRequestCode
                && p.PenaltyDate < penaltyDate && p.PenaltyDate.Year == penaltyDate.Year);
        }

        public List<EmployeePenaltyHistoryModel> GetEmployeePenaltyHistory(int employeeCode, byte? period, short? year)
        {
            // Unlike Standing, no status is excluded, so rejected and canceled penalties appear
            // too; period filters by month number and year by year, each only when it has a value.
            return _context.PenaltyRequests.Where(p => p.EmployeeCode == employeeCode)
                .WhereIf(period.HasValue, p => p.PenaltyDate.Month == period)
                .WhereIf(year.HasValue, p => p.PenaltyDate.Year == year)
                .OrderByDescending(p => p.PenaltyDate)
                .Select(p => new EmployeePenaltyHistoryModel
                {
                    PenaltyRequestCode = p.PenaltyRequestCode,
                    PenaltyDate = p.PenaltyDate,
                    PenaltyCode = p.PenaltyCode,
                    PenaltyName = p.Penalty.Name,
                    PenaltyArabicName = p.Penalty.ArabicName,
                    PenaltyRepeatType = p.PenaltyRepeatType,
                    DiscountByDay = p.DiscountByDay,
                    DiscountByValue = p.DiscountByValue,
                    WfRequestStatusCode = p.WfRequestStatusCode
                }).ToList();
        }
        #endregion Requests

        #region Signatures
        public PenaltyRequestSignatureDto GetSignatureById(int id)
        {
            return _mapper.Map<PenaltyRequestSignatureDto>(_context.PenaltyRequestSignatures.Include(p => p.User).FirstOrDefault(p => p.PenaltyRequestSignatureId == id));
        }

        public async Task<List<PenaltyRequestSignatureDto>> GetPenaltyRequestSignature(int id)
        {
            // id is compared to the request code, and the signatures come in level order with
            // their users.
            return _mapper.Map<List<PenaltyRequestSignatureDto>>(await _context.PenaltyRequestSignatures.Include(p => p.User)
                .Where(p => p.PenaltyRequestCode == id).OrderBy(p => p.LevelNo).ToListAsync());
        }

        public PagingResult<PenaltyRequestDto> GetRequestSignaturesByUser(RequestSearchDto search)
        {
            // WaitingFor receives the request query with signatures and their users already
            // included, plus the selector naming the collection that holds the signatures.
            return WaitingFor<PenaltyRequest, PenaltyRequestDto>(Named(_context.PenaltyRequests).Include(p => p.PenaltyRequestSignatures).ThenInclude(p => p.User), p => p.PenaltyRequestSignatures, search);
        }

        public PagingResult<PenaltyRequestSignatureDto> GetRequestHistoryForEmployee(RequestSearchDto search)
        {
            // With an employee code, only signatures whose request belongs to that employee are
            // kept, through a subquery on the requests; without one, every signature goes to
            // History.
            return History<PenaltyRequestSignature, PenaltyRequestSignatureDto>(_context.PenaltyRequestSignatures.Include(p => p.User)
                .WhereIf(search.EmployeeCode.HasValue, p => _context.PenaltyRequests.Any(r => r.PenaltyRequestCode == p.PenaltyRequestCode && r.EmployeeCode == search.EmployeeCode)), search);
        }

        public Task SaveSignatureAsync(PenaltyRequestSignatureDto value)
        {
            // Find loads the signatures, and Sign receives them together with the request.
            var request = Find(value.PenaltyRequestCode);
            // A missing UserCode is passed as 0.
            Sign(request, request.PenaltyRequestSignatures, value.UserCode.GetValueOrDefault(), value.SignatureStatus, value.Notes, value.SignatureDate);
            return Task.CompletedTask;
        }
        #endregion Signatures

        #region Helpers
        private PenaltyRequest Find(long id)
        {
            // Edits, removals, cancellations and signatures all start here, so the signatures are
            // loaded and an unknown code throws instead of returning null.
            return _context.PenaltyRequests.Include(p => p.PenaltyRequestSignatures).FirstOrDefault(p => p.PenaltyRequestCode == id)
                ?? throw new KeyNotFoundException($"No penalty request has the code {id}.");
        }

        private static IQueryable<PenaltyRequest> Named(IQueryable<PenaltyRequest> requests)
        {
            return requests.Include(p => p.Employee).Include(p => p.Status).Include(p => p.Penalty);
        }

        /// <summary>The employee's penalties that stand: neither rejected nor canceled.</summary>
        private IQueryable<PenaltyRequest> Standing(int employeeCode)
        {
            return _context.PenaltyRequests.Where(p => p.EmployeeCode == employeeCode
                && p.WfRequestStatusCode != (int)WfRequestStatusCode.Rejected && p.WfRequestStatusCode != (int)WfRequestStatusCode.Canceled);
        }

        #endregion Helpers
    }
}
