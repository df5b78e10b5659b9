/*
 * Runs resignation and disclaimer requests through their HTTP endpoints, with Caller clients
 * standing in for the requester and for the two signers, users 2 and 3. Create posts a resignation
 * and finds its code by searching. Store writes seed rows straight into WorkflowContext. The tests
 * check turn-taking in signing, the resulting status codes, cancel and delete, and the vacation
 * balance derived from the year's entitlement less approved vacations.
 */
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
using DAL.Workflow.Entities.AttendanceRequests;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace API.Workflow.Tests
{
    public class ResignationRequestTests : IClassFixture<WorkflowFactory>
    {
        private const string Url = "api/ResignationRequest";
        private const string SigUrl = "api/ResignationRequestSignature";
        private readonly WorkflowFactory _factory;

        public ResignationRequestTests(WorkflowFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Saves the given entities in one fresh scope, so they are committed before the HTTP calls
        /// that read them.
        /// </summary>
        private void Store(params object[] rows)
        {
            using var scope = _factory.Services.CreateScope();
            var db = scope.ServiceProvider.GetRequiredService<WorkflowContext>();
            db.AddRange(rows);
            db.SaveChanges();
        }

        /// <summary>Creates a resignation of the employee (track 1: level 1 user 2, level 2 user 3) and answers its code.</summary>
        private async Task<int> Create(int employeeCode)
        {
            // Posts as the employee, then takes the first search row for that employee. This
            // expects no earlier resignation of the same employee to be listed first.
            await _factory.Caller(employeeCode).PostJson(Url, new { employeeCode, requestDate = "2025-07-02", notes = "leaving" });
            var all = await _factory.Caller(employeeCode).PostJson($"{Url}/SearchResignationRequest", new { employeeCode });
            return all.GetProperty("rows")[0].GetProperty("resignationRequestCode").GetInt32();
        }

        [Fact]
        public async Task Resignation_is_created_read_signed_cancelled_and_deleted()
        {
            var owner = _factory.Caller(1);
            var code = await Create(1);
            // The body also sends status 2, but the read below shows 1, so the edit does not take
            // the status from the body.
            await owner.PutJson($"{Url}/{code}", new { employeeCode = 1, notes = "edited", wfRequestStatusCode = 2 });
            var read = await owner.GetJson($"{Url}/{code}");
            Assert.Equal("edited", read.GetProperty("notes").GetString());
            Assert.Equal(1, read.GetProperty("wfRequestStatusCode").GetInt32());
            var full = await owner.GetJson($"{Url}/GetFullDetails/{code}");
            Assert.Equal("Ahmed Hassan", full.GetProperty("employeeName").GetString());
            // The signer names come in level order.
            Assert.Equal(new[] { "Mona Ali", "Omar Farouk" }, full.GetProperty("resignationRequestSignatures").EnumerateArray().Select(p => p.GetProperty("userName").GetString()));

            var mona = _factory.Caller(2);
            var omar = _factory.Caller(3);
            // Reports whether the user's waiting list contains this resignation.
            async Task<bool> Waits(HttpClient client, int user) => (await client.PostJson($"{SigUrl}/GetRequestSignaturesByUser", new { srchUserId = user }))
                .GetProperty("rows").EnumerateArray().Any(p => p.GetProperty("resignationRequestCode").GetInt32() == code);
            Assert.True(await Waits(mona, 2));
            Assert.False(await Waits(omar, 3));
            // User 3 signing before level 1 is refused, and PostJson surfaces the failure as an
            // HttpRequestException.
            await Assert.ThrowsAsync<HttpRequestException>(() => omar.PostJson($"{SigUrl}/SaveSignature", new { resignationRequestCode = code, signatureStatus = 1 }));
            await mona.PostJson($"{SigUrl}/SaveSignature", new { resignationRequestCode = code, signatureStatus = 1, notes = "ok" });
            await omar.PostJson($"{SigUrl}/SaveSignature", new { resignationRequestCode = code, signatureStatus = 1 });
            // With both levels approving, the status read back is 2.
            Assert.Equal(2, (await owner.GetJson($"{Url}/{code}")).GetProperty("wfRequestStatusCode").GetInt32());

            var signatures = await owner.GetJson($"{SigUrl}/GetResignationRequestsSignatures/{code}");
            var first = signatures[0].GetProperty("resignationRequestSignatureId").GetInt32();
            Assert.Equal("ok", (await owner.GetJson($"{SigUrl}/GetSignatureById/{first}")).GetProperty("notes").GetString());
            var history = await owner.PostJson($"{SigUrl}/GetRequestHistory", new { employeeCode = 1 });
            // The history lists the latest signer first: user 3, then user 2.
            Assert.Equal(new[] { 3, 2 }, history.GetProperty("rows").EnumerateArray().Select(p => p.GetProperty("userCode").GetInt32()));

            // Cancel takes the id in the query string and sends no body.
            await owner.PostJson($"{Url}/CancelRequest?id={code}", null);
            Assert.True((await owner.GetJson($"{Url}/{code}")).GetProperty("canceled").GetBoolean());
            await owner.DeleteJson($"{Url}/{code}");
            // Deleting removes the request and its signatures, which the last two checks confirm.
            Assert.Equal(0, (await owner.PostJson($"{Url}/SearchResignationRequest", new { employeeCode = 1 })).GetProperty("totalCount").GetInt32());
            Assert.Empty((await owner.GetJson($"{SigUrl}/GetResignationRequestsSignatures/{code}")).EnumerateArray());
        }

        [Fact]
        public async Task Details_name_the_callers_signature_only_on_his_turn()
        {
            var code = await Create(4);
            // Answers the level of userSignature in the details, or null when that property is
            // JSON null.
            int? Level(JsonElement details) => details.GetProperty("userSignature").ValueKind == JsonValueKind.Null ? null : details.GetProperty("userSignature").GetProperty("levelNo").GetInt32();

            // Before anyone signs, only user 2 has a signature named, at level 1.
            Assert.Equal(1, Level(await _factory.Caller(2).GetJson($"{Url}/GetDetails/{code}")));
            Assert.Null(Level(await _factory.Caller(3).GetJson($"{Url}/GetDetails/{code}")));
            await _factory.Caller(2).PostJson($"{SigUrl}/SaveSignature", new { resignationRequestCode = code, signatureStatus = 1 });
            // After user 2 signs, the turn passes: user 2 gets none, and user 3 gets level 2.
            Assert.Null(Level(await _factory.Caller(2).GetJson($"{Url}/GetDetails/{code}")));
            Assert.Equal(2, Level(await _factory.Caller(3).GetJson($"{Url}/GetDetails/{code}")));
        }

        [Fact]
        public async Task Balance_is_the_entitlement_passed_less_the_approved_vacations_of_the_year()
        {
            // Builds a vacation for employee 3 in unit 90 and type 1, with the given status,
            // canceled flag, start date and length.
            VacationRequest Vacation(int status, bool canceled, string from, double days) =>
                new VacationRequest { UnitNumber = 90, EmployeeCode = 3, EmployeeId = 3, VacationTypeCode = 1, WfRequestStatusCode = status, Canceled = canceled, FromDate = DateTime.Parse(from), NumberOfDays = days };
            // Only the first counts: the others are pending, canceled or of another year.
            Store(Vacation(2, false, "2025-03-01", 4), Vacation(1, false, "2025-04-01", 2), Vacation(2, true, "2025-05-01", 5), Vacation(2, false, "2024-12-01", 3));

            // 21 days a year, 183 of 365 days passed on 2 July 2025: 10.53.
            var client = _factory.CreateClient();
            // 21 × 183 = 3843, and 3843 / 365 = 10.5288, which rounds to 10.53. None of the stored
            // vacations belongs to employee 2.
            Assert.Equal(10.53, (await client.GetJson($"{Url}/GetEmployeeVacationBalanceForResignation?employeeCode=2&requestDate=2025-07-02")).GetDouble());
            // Employee 3 loses the 4 approved days: 10.53 - 4 = 6.53.
            Assert.Equal(6.53, (await client.GetJson($"{Url}/GetEmployeeVacationBalanceForResignation?employeeCode=3&requestDate=2025-07-02")).GetDouble());
        }

        [Fact]
        public async Task Disclaimer_is_signed_and_its_vacation_data_stored()
        {
            const string url = "api/DisclaimerRequestSignature";
            // Seeds disclaimer 7 with signature ids 20 and 21 set explicitly, so the endpoints
            // below can be called by those ids.
            Store(new DisclaimerRequest
            {
                DisclaimerRequestCode = 7, EmployeeCode = 1, RequestDate = new DateTime(2025, 7, 2), TrackCode = 1, WfRequestStatusCode = 1,
                DisclaimerRequestSignatures =
                {
                    new DisclaimerRequestSignature { DisclaimerRequestSignatureId = 20, LevelNo = 1, UserCode = 2 },
                    new DisclaimerRequestSignature { DisclaimerRequestSignatureId = 21, LevelNo = 2, UserCode = 3 }
                }
            });
            var mona = _factory.Caller(2);

            Assert.Equal("Mona Ali", (await mona.GetJson($"{url}/GetDisclaimerSignatureById/20")).GetProperty("userName").GetString());
            Assert.Equal(2, (await mona.GetJson($"{url}/GetDisclaimerRequestsSignatures/7")).GetArrayLength());
            var waiting = await mona.PostJson($"{url}/GetDisclaimerRequestSignaturesByUser", new { srchUserId = 2 });
            // User 2's waiting list names the requester, employee 1.
            Assert.Equal("Ahmed Hassan", waiting.GetProperty("rows")[0].GetProperty("employeeName").GetString());

            // This call is expected to store the vacation balance checked at the end. Its response
            // is not read.
            await _factory.CreateClient().GetJson($"{url}/GetVacDataForDisclaimer?requestId=7&id=20");
            await mona.PostJson($"{url}/SaveDisclaimerSignature", new { disclaimerRequestCode = 7, signatureStatus = 1 });
            await _factory.Caller(3).PostJson($"{url}/SaveDisclaimerSignature", new { disclaimerRequestCode = 7, signatureStatus = 2, notes = "custody open" });

            using var scope = _factory.Services.CreateScope();
            var request = scope.ServiceProvider.GetRequiredService<WorkflowContext>().DisclaimerRequests.Single(p => p.DisclaimerRequestCode == 7);
            // 10.53 equals the entitlement for 2 July 2025 traced in the balance test, with
            // nothing subtracted.
            Assert.Equal(10.53, request.VacationBalance);
            // A rejection at the last level leaves status 3.
            Assert.Equal(3, request.WfRequestStatusCode);
        }
    }
}
