/*
 * Exercises the penalty request controller and its signature controller over HTTP. A helper posts
 * a penalty for employee 1 and takes its code as the largest one a search returns; each fact then
 * reads, edits, signs, cancels or deletes through that code. The last fact posts penalties across
 * several months and years, cancels one, and checks the discount amount, the repeat count, the
 * monthly day total and the discount check against worked numbers.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace API.Workflow.Tests
{
    public class PenaltyRequestTests : IClassFixture<WorkflowFactory>
    {
        private const string Url = "api/PenaltyRequest";
        private const string SigUrl = "api/PenaltyRequestSignature";
        private readonly WorkflowFactory _factory;

        public PenaltyRequestTests(WorkflowFactory factory)
        {
            _factory = factory;
        }

        /// <summary>Posts a penalty of employee 1 and answers its code (the caller's newest request).</summary>
        private static async Task<int> Create(HttpClient client, int penaltyCode, string date, decimal? days, decimal? value = null)
        {
            await client.PostJson(Url, new { employeeCode = 1, penaltyCode, penaltyDate = date, discountByDay = days, discountByValue = value });
            var found = await client.PostJson($"{Url}/SearchPenaltyRequest", new { pageSize = 0 });
            // The new code is taken as the largest penaltyRequestCode among the rows, so this
            // relies on codes growing with each post and on pageSize 0 returning the new row.
            return found.GetProperty("rows").EnumerateArray().Max(p => p.GetProperty("penaltyRequestCode").GetInt32());
        }

        [Fact]
        public async Task Penalty_request_routes()
        {
            var client = _factory.Caller(21);
            var code = await Create(client, 2, "2023-05-10", 1);

            var details = await client.GetJson($"{Url}/GetDetails/{code}");
            // Details add the penalty name and employee name and list the default signers, users 2
            // and 3.
            Assert.Equal("Absence without leave", details.GetProperty("penaltyName").GetString());
            Assert.Equal("Ahmed Hassan", details.GetProperty("employeeName").GetString());
            Assert.Equal(new[] { 2, 3 }, details.GetProperty("penaltyRequestSignatures").EnumerateArray().Select(p => p.GetProperty("userCode").GetInt32()));

            // The edit changes the penalty, date, days and notes, while the status must stay 1 as
            // it was on create.
            await client.PutJson($"{Url}/{code}", new { employeeCode = 1, penaltyCode = 1, penaltyDate = "2023-05-11", discountByDay = 0.25, notes = "late" });
            var read = await client.GetJson($"{Url}/{code}");
            Assert.Equal("late", read.GetProperty("notes").GetString());
            Assert.Equal(1, read.GetProperty("wfRequestStatusCode").GetInt32());

            // Filtering by employee, period and year must find exactly this one penalty, whose
            // date the edit above set.
            var history = await client.GetJson($"{Url}/GetEmployeePenaltyHistory?employeeCode=1&period=5&year=2023");
            Assert.Equal(code, history.EnumerateArray().Single().GetProperty("penaltyRequestCode").GetInt32());
            // For employee 2 the first track level is flagged isSkipped and the second is kept.
            var track = await client.GetJson($"{Url}/GetSkippableMainTrack?employeeCode=2&requestTypeCode=31");
            Assert.Equal(new[] { true, false }, track.GetProperty("wfTrackLevels").EnumerateArray().Select(p => p.GetProperty("isSkipped").GetBoolean()));

            // Here CancelRequest is a POST with an empty body, and it must set status 4.
            await client.PostJson($"{Url}/CancelRequest?id={code}", null);
            Assert.Equal(4, (await client.GetJson($"{Url}/{code}")).GetProperty("wfRequestStatusCode").GetInt32());
            await client.DeleteJson($"{Url}/{code}");
            // Reading a deleted penalty answers 204 NoContent, where the day-off and delegation
            // lookups in other tests answer 500.
            Assert.Equal(HttpStatusCode.NoContent, (await client.GetAsync($"{Url}/{code}")).StatusCode);
        }

        [Fact]
        public async Task Penalty_is_signed_to_approval_in_turn()
        {
            var code = await Create(_factory.Caller(22), 2, "2022-02-01", 1);
            var approvers = new[] { _factory.Caller(2), _factory.Caller(3) };
            // Builds the SaveSignature body for this penalty with the given signatureStatus and
            // fixed notes.
            object Sign(int status) => new { penaltyRequestCode = code, signatureStatus = status, notes = "seen" };

            var waiting = await approvers[0].PostJson($"{SigUrl}/GetRequestSignaturesByUser", new { srchUserId = 2, pageSize = 0 });
            Assert.Contains(waiting.GetProperty("rows").EnumerateArray(), p => p.GetProperty("penaltyRequestCode").GetInt32() == code);
            // Level 2 may not sign before level 1.
            await Assert.ThrowsAsync<HttpRequestException>(() => approvers[1].PostJson($"{SigUrl}/SaveSignature", Sign(1)));

            // User 2 signs level 1; only then does user 3 find the penalty in their waiting list
            // and sign level 2.
            await approvers[0].PostJson($"{SigUrl}/SaveSignature", Sign(1));
            waiting = await approvers[1].PostJson($"{SigUrl}/GetRequestSignaturesByUser", new { srchUserId = 3, pageSize = 0 });
            Assert.Contains(waiting.GetProperty("rows").EnumerateArray(), p => p.GetProperty("penaltyRequestCode").GetInt32() == code);
            await approvers[1].PostJson($"{SigUrl}/SaveSignature", Sign(1));

            // Two approvals move the status to 2, every signature must hold status 1, and the
            // first one, read by its id, carries its user name.
            Assert.Equal(2, (await approvers[1].GetJson($"{Url}/GetDetails/{code}")).GetProperty("wfRequestStatusCode").GetInt32());
            var signatures = (await approvers[1].GetJson($"{SigUrl}/GetPenaltyRequestSignature/{code}")).EnumerateArray().ToList();
            Assert.All(signatures, p => Assert.Equal(1, p.GetProperty("signatureStatus").GetInt32()));
            var first = await approvers[1].GetJson($"{SigUrl}/GetSignatureById/{signatures[0].GetProperty("penaltyRequestSignatureId").GetInt32()}");
            Assert.Equal("Mona Ali", first.GetProperty("userName").GetString());
            var history = await approvers[1].PostJson($"{SigUrl}/GetRequestHistory", new { employeeCode = 1, pageSize = 0 });
            // The history search for employee 1 returns one row for each signature of this
            // penalty, two in all.
            Assert.Equal(2, history.GetProperty("rows").EnumerateArray().Count(p => p.GetProperty("penaltyRequestCode").GetInt32() == code));
        }

        [Fact]
        public async Task Discount_repeat_and_month_rules()
        {
            var client = _factory.Caller(23);
            // Six penalties for employee 1: three standing ones in one month (1 day, 2 days plus a
            // value of 50, and 0.25 day), 3 days in the following month, 1 day in the previous
            // year, and 1 day in the first month that is canceled below.
            await Create(client, 2, "2021-03-05", 1);
            var second = await Create(client, 2, "2021-03-20", 2, 50);
            await Create(client, 1, "2021-03-25", 0.25m);
            await Create(client, 2, "2021-04-02", 3);
            await Create(client, 2, "2020-12-30", 1);
            // The canceled penalty must drop out of every total below. The second penalty's amount
            // works out as 5000 / 30 × 2 = 333.33, plus 50 = 383.33.
            await client.PostJson($"{Url}/CancelRequest?id={await Create(client, 2, "2021-03-10", 1)}", null);

            // 5000 basic salary: two thirtieths of it plus the value.
            Assert.Equal(383.33m, (await client.GetJson($"{Url}/GetDetailsWithDiscountNav/{second}")).GetProperty("discountAmount").GetDecimal());
            // Earlier absences of 2021 that stand, the request itself left out.
            Assert.Equal(1, (await client.GetJson($"{Url}/PenaltyRepeat?PenaltyRequestCode={second}&PenaltyDate=2021-03-20&PenaltyCode=2&EmployeeCode=1")).GetInt32());
            // Asked with code 0 for a later day of the same month, both earlier standing absences
            // count, giving 2, while the canceled one is still left out.
            Assert.Equal(2, (await client.GetJson($"{Url}/PenaltyRepeat?PenaltyRequestCode=0&PenaltyDate=2021-03-21&PenaltyCode=2&EmployeeCode=1")).GetInt32());
            // The day total for the second penalty's month is 1 + 2 + 0.25 = 3.25. The canceled
            // day, the next month's 3 days and the previous year's day all stay out, so counting
            // the canceled day would give 4.25.
            Assert.Equal(3.25m, (await client.GetJson($"{Url}/GetPenalitesDaysCountPerMonth?employeeCode=1&penaltyRequestCode={second}")).GetDecimal());
            // For penalty 2 and repeat type 2, the check must accept 2 days and reject 3.
            Assert.True((await client.GetJson($"{Url}/CheckDiscount?DiscountByDay=2&PenaltyCode=2&PenaltyRepeatType=2")).GetBoolean());
            Assert.False((await client.GetJson($"{Url}/CheckDiscount?DiscountByDay=3&PenaltyCode=2&PenaltyRepeatType=2")).GetBoolean());
        }
    }
}
