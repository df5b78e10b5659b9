/*
 * Computes an employee's remaining vacation days on a resignation date from a configured yearly
 * entitlement, less approved vacation requests read through the vacation repository.
 */
using BLL.Workflow._IAppServices;
using DAL.Workflow;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
using DAL.Workflow.IRepositories.AttendanceRequests;
using DAL.Workflow.WorkflowGlobal;
using System;
using System.Globalization;
using System.Linq;

namespace BLL.Workflow.AppServices
{
    public class WfCommonAppService : IWfCommonAppService
    {
        #region Fields
        private readonly WorkflowContext _context;
        private readonly ICombinedVacationRequestRepo _vacationRequestRepo;
        #endregion Fields

        #region Constructor
        public WfCommonAppService(WorkflowContext context, ICombinedVacationRequestRepo vacationRequestRepo)
        {
            _context = context;
            _vacationRequestRepo = vacationRequestRepo;
        }
        #endregion Constructor

        /// <summary>
        /// The yearly entitlement times the share of the year passed on requestDate, less the days of
        /// the employee's approved vacations (not canceled, not cancellation entries) starting that year;
        /// rounded to 2 places.
        /// </summary>
        public double GetEmployeeVacationBalanceForResignation(int employeeCode, DateTime requestDate)
        {
            // The value is parsed with the invariant culture, so it needs a dot as decimal
            // separator; a missing parameter makes Find return null and this line throw.
            var yearlyDays = double.Parse(_context.Set<ConfigParameter>().Find(ConfigParametersKeys.WFYearlyVacationDays).ParameterValue, CultureInfo.InvariantCulture);
            // For example, 21 yearly days on 1 July 2023 (day 182 of 365) earn 21 × 182 / 365 ≈
            // 10.47.
            var earned = yearlyDays * requestDate.DayOfYear / (DateTime.IsLeapYear(requestDate.Year) ? 366 : 365);
            // A request without FromDate is left out, and a request that starts in the request's
            // year counts all its days, even those that run into the next year.
            var taken = _vacationRequestRepo.GetEmployeeVacationRequests(employeeCode)
                .Where(p => p.WfRequestStatusCode == (int)WfRequestStatusCode.Approved && !p.Canceled && p.MainType != 1 && p.FromDate?.Year == requestDate.Year)
                .Sum(p => p.NumberOfDays);
            // The balance goes negative when more days were taken than earned: 10.47 earned less
            // 12 taken gives -1.53.
            return Math.Round(earned - taken, 2);
        }
    }
}
