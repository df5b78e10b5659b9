/*
 * Exercises the data repositories directly. Each is resolved from one service scope of the running
 * program, and the test saves through the WorkflowContext from that same scope. The employee test
 * checks the list filters against seeded employees. The vacation test builds two requests sharing
 * a unit number and walks reading, editing, cancelling, signature replacement and deletion. The
 * overtime test stores four overtime types and checks the time-window checks and the blended
 * factors derived from them. After each save, the change tracker is cleared, so the reads that
 * follow load from the database.
 */
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
using DAL.Workflow.Entities.AttendanceRequests;
using DAL.Workflow.Entities.BasicData;
using DAL.Workflow.IRepositories;
using DAL.Workflow.IRepositories.AttendanceRequests;
using DAL.Workflow.IRepositories.BasicData;
using DAL.Workflow.Models;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace API.Workflow.Tests
{
    /// <summary>The repositories, resolved from the started program's services.</summary>
    public class RepositoryTests : IClassFixture<WorkflowFactory>
    {
        private readonly IServiceProvider _services;

        public RepositoryTests(WorkflowFactory factory)
        {
            // xUnit creates a new instance for each test, so each test gets a fresh scope. The
            // tests save with the context resolved from this scope and expect it to hold what the
            // repositories added.
            _services = factory.Services.CreateScope().ServiceProvider;
        }

        /// <summary>
        /// Sorting the codes makes the comparisons independent of the order the repository returns
        /// rows in.
        /// </summary>
        private static int[] Codes(IEnumerable<EmployeeInfo> rows) => rows.Select(p => p.EmployeeCode).OrderBy(p => p).ToArray();

        [Fact]
        public void Employee_lists_and_basic_salary()
        {
            var repo = _services.GetRequiredService<IEmployeeRepo<Employee>>();

            // Seed: 1-3 active (flag and HR status 1), 4 inactive (flag 0, status 2), 5 flag 0 with status 1.
            Assert.Equal(new[] { 1, 2, 3 }, Codes(repo.GetEmployeesList(1, null, null, null, null, null, null, "EG", true)));
            // With 0, SA and false, employee 5 joins the list. Employee 4 is left out either way.
            Assert.Equal(new[] { 1, 2, 3, 5 }, Codes(repo.GetEmployeesList(0, null, null, null, null, null, null, "SA", false)));
            // The list filters narrow the result to employees 3 and 5. The filters in the next
            // call narrow it to employee 2.
            Assert.Equal(new[] { 3, 5 }, Codes(repo.GetEmployeesList(0, new List<byte?> { 1 }, new List<string> { "D1" }, new List<string> { "DP2" }, new List<string> { "S2" }, null, null, "SA", false)));
            Assert.Equal(new[] { 2 }, Codes(repo.GetEmployeesList(1, null, null, null, null, new List<string> { "P2" }, new List<byte?> { 2 }, "EG", true)));

            Assert.Equal(new[] { 1, 2, 3 }, Codes(repo.GetEmployeesByBranchId(1, "EG", false, null)));
            Assert.Equal(new[] { 1, 2, 3, 5 }, Codes(repo.GetEmployeesByBranchId(1, "SA", false, null)));
            Assert.Equal("عمر فاروق", repo.GetEmployeesByBranchId(1, null, false, null).Single(p => p.EmployeeCode == 3).Arabic_Name);
            Assert.Equal(new[] { 1, 2, 3 }, Codes(repo.GetEmployeesIsActiveByBranchId(1, "EG", false, null)));
            Assert.Equal(new[] { 1, 2, 3, 5 }, Codes(repo.GetEmployeesIsActiveByBranchId(1, "SA", false, null)));

            Assert.Equal(5000, repo.GetEmployeeBasicSalary(1));
            Assert.Equal(0, repo.GetEmployeeBasicSalary(2));
        }

        [Fact]
        public void Combined_vacation_request_group_operations()
        {
            var repo = _services.GetRequiredService<ICombinedVacationRequestRepo>();
            var db = _services.GetRequiredService<WorkflowContext>();
            // GetMaxUnitNumber is expected to give the next free unit number: once two requests
            // use it, the next call answers unit + 1.
            var unit = repo.GetMaxUnitNumber();
            // Builds a request for employee 1 in that unit with status 1, track 1 and type 1. The
            // navigation checks below read these references back.
            VacationRequest New() => new VacationRequest { UnitNumber = unit, EmployeeCode = 1, EmployeeId = 1, VacationTypeCode = 1, WfRequestStatusCode = 1, HRApprovalStatus = 1, TrackCode = 1, CreatedBy = 1 };
            var a = New();
            var b = New();
            b.VacationRequestSignatures.Add(new VacationRequestSignature());
            repo.Add(a);
            repo.Add(b);
            // The file is linked to the group through the unit number, not through a request id.
            db.RequestsFiles.Add(new RequestsFile { RequestId = (long)unit });
            db.SaveChanges();
            db.ChangeTracker.Clear();

            Assert.Equal(unit + 1, repo.GetMaxUnitNumber());
            // Summed over the unit, only b's single signature exists.
            Assert.Equal(1, repo.GetWithSigByUnitNum((long)unit).Sum(p => p.VacationRequestSignatures.Count));
            Assert.Equal("Annual", repo.GetVacationListByUnitNum(unit)[0].VacationTypeCodeNavigation.Name);
            var full = repo.GetVacationIncludeNavListByUnitNum(unit);
            Assert.True(full.All(p => p.WfRequestStatus.Name == "Pending" && p.TrackCodeNavigation.TrackCode == 1 && p.CreatedByNavigation.EmployeeCode == 1 && p.EmployeeCodeNavigation.Name == "Ahmed Hassan"));
            Assert.Equal(a.VacationRequestId, repo.GetDetails(unit).VacationRequestId);
            Assert.Equal("Pending", repo.GetById((long)unit).HRApprovalStatusNavigation.Name);
            Assert.Equal(1, repo.GetByIdForCancel((long)unit).TrackCodeNavigation.TrackCode);
            Assert.Equal("أحمد حسن", repo.GetEmployeeName((int)unit, true));
            Assert.Equal("Ahmed Hassan", repo.GetEmployeeName((int)unit, false));
            // Both requests of the unit come back as details, and both count as employee 1's
            // vacation requests.
            Assert.Equal(2, repo.CombinedVacationsRequestDetails(unit).Count);
            Assert.Single(repo.GetRequestsFiles(unit));
            Assert.Equal(2, repo.GetEmployeeVacationRequests(1).Count);

            // Edit copies the values; a cancel entry's removal clears the flag of the request it cancels.
            var edited = New();
            // Uses the same id as a, with EmployeeId 2, so Edit must write these values onto a's
            // row.
            edited.VacationRequestId = a.VacationRequestId;
            edited.EmployeeId = 2;
            repo.Edit(edited);
            repo.SetBaseRequestCanceled(b.VacationRequestId);
            var cancel = New();
            cancel.MainType = 1;
            cancel.CancelRequestNumber = b.VacationRequestId;
            repo.Add(cancel);
            db.SaveChanges();
            db.ChangeTracker.Clear();
            Assert.Equal(2, repo.GetWithOutSigById(a.VacationRequestId).EmployeeId);
            Assert.True(repo.GetWithOutSigById(b.VacationRequestId).Canceled);
            // Removing the cancel entry, which names b in CancelRequestNumber, sets b's Canceled
            // flag back to false.
            repo.Remove(new List<VacationRequest> { repo.GetWithOutSigById(cancel.VacationRequestId) });
            db.SaveChanges();
            db.ChangeTracker.Clear();
            Assert.False(repo.GetWithOutSigById(b.VacationRequestId).Canceled);
            Assert.Null(repo.GetWithOutSigById(cancel.VacationRequestId));

            // Signatures are replaced; deleting the entries not kept moves their signatures to the first kept one.
            repo.SaveRequestSignatures(new VacationRequest { VacationRequestId = b.VacationRequestId, VacationRequestSignatures = { new VacationRequestSignature { VacationRequestId = b.VacationRequestId }, new VacationRequestSignature { VacationRequestId = b.VacationRequestId } } });
            db.SaveChanges();
            db.ChangeTracker.Clear();
            // Keeping only a deletes b. b's two replaced signatures move to a, which had none, so
            // a ends with 2.
            repo.DeleteVacationNotFound(new List<long> { a.VacationRequestId }, unit);
            db.SaveChanges();
            db.ChangeTracker.Clear();
            var kept = repo.GetWithSigByUnitNum((long)unit).Single();
            Assert.Equal(a.VacationRequestId, kept.VacationRequestId);
            Assert.Equal(2, kept.VacationRequestSignatures.Count);

            repo.Remove(new List<VacationRequest> { kept });
            db.SaveChanges();
            Assert.Empty(repo.CombinedVacationsRequestDetails(unit));
            // Removing the last request also leaves no signature rows.
            Assert.Empty(db.VacationRequestSignatures);
        }

        [Fact]
        public void Overtime_types_and_computations()
        {
            var repo = _services.GetRequiredService<IOverTimeTypeRepo>();
            var db = _services.GetRequiredService<WorkflowContext>();
            TimeSpan T(int h, int m = 0) => new TimeSpan(h, m, 0);
            // Type 1 covers 06:00-08:00 at 1.5 and type 3 covers 14:00-16:00 at 2. Type 2 covers
            // 17:00-21:00 at 2.5 and is widened to 22:00 below. Type 4 has no window.
            repo.Add(new OvertimeType { OvertimeTypeCode = 1, FromTime = T(6), ToTime = T(8), Factor = 1.5 });
            repo.Add(new OvertimeType { OvertimeTypeCode = 2, FromTime = T(17), ToTime = T(21), Factor = 2.5 });
            repo.Add(new OvertimeType { OvertimeTypeCode = 3, FromTime = T(14), ToTime = T(16), Factor = 2 });
            repo.Add(new OvertimeType { OvertimeTypeCode = 4, Factor = 1 });
            db.SaveChanges();
            repo.Edit(new OvertimeType { OvertimeTypeCode = 2, FromTime = T(17), ToTime = T(22), Factor = 2.5 });
            db.SaveChanges();
            db.ChangeTracker.Clear();
            Assert.Equal(4, repo.GetAll().Count());
            Assert.Equal(T(22), repo.GetById(2).ToTime);

            // 07:00-15:00: 60 morning minutes at 1.5 and 60 عصر_قبل minutes at 2.
            Assert.Equal(T(1), repo.GetTimeMorning(T(7), T(15), out var evening));
            Assert.Equal(T(1), evening);
            // GetTimeMorning leaves the blended factor on type 4: (60 × 1.5 + 60 × 2) / 120 = 210
            // / 120 = 1.75.
            Assert.Equal(1.75, repo.GetById(4).Factor);

            // 06:30-07:30 lies inside type 1's window. 06:30-09:00 runs past 08:00 and fails.
            Assert.True(repo.CheckFromAndToTimeMorning(T(6, 30), T(7, 30)));
            Assert.False(repo.CheckFromAndToTimeMorning(T(6, 30), T(9)));
            // 14:30-18:00 passes and sets the out flag. A start at 10:00 fails.
            Assert.True(repo.CheckFromAndToTimeEvening(T(14, 30), T(18), out var fromEvening2));
            Assert.True(fromEvening2);
            Assert.False(repo.CheckFromAndToTimeEvening(T(10), T(18), out _));

            // 07:00-14:30: 60 morning minutes at 1.5 and the 30 worked عصر_قبل minutes at 2 give 150 / 90.
            Assert.Equal(150.0 / 90, repo.GetOvertimeTypeOpenLaw(T(7), T(14, 30)).Factor, 10);
            // A span wholly inside type 2's window answers type 2 itself, rather than a blended
            // factor.
            Assert.Equal(2, repo.GetOvertimeTypeOpenLaw(T(17, 30), T(18)).OvertimeTypeCode);
            // Morning variant, 07:00-18:00: (120 min at 2.5 + (60 + 120) min at 1.5) / 300.
            Assert.Equal(1.9, repo.GetOvertimeTypeOpenLawMorning(T(7), T(18)).Factor, 10);
            // Evening variant, 14:30-07:00: ((1 + 90) min at 2.5 + 60 min at 1.5) / 151.
            Assert.Equal(317.5 / 151, repo.GetOvertimeTypeOpenLawEvening(T(14, 30), T(7)).Factor, 10);

            // 14:30 falls inside type 3's 14:00-16:00 window.
            Assert.Equal(3, repo.GetOvertimeTypeByHour(T(14, 30), null).OvertimeTypeCode);
            // No type is found for 10:00, which lies in no stored window.
            Assert.Null(repo.GetOvertimeTypeByTimeFrom(T(10)));

            repo.Remove(repo.GetById(4));
            db.SaveChanges();
            Assert.Null(repo.GetById(4));
        }
    }
}
