/*
 * Drives the recruitment request endpoints over HTTP. Each test files a request for employee 1,
 * reads it back through that kind's read routes, searches for it, edits it and deletes it,
 * checking the JSON it gets back. SetStatus writes a status straight into WorkflowContext, so
 * paths that need an approved or rejected request can be reached without signing. The signature
 * tests switch to Caller(2) and Caller(3) clients to sign level by level, and check that a request
 * shows up for a signer only on that signer's turn.
 */
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
using DAL.Workflow.WorkflowGlobal;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace API.Workflow.Tests
{
    /// <summary>
    /// xUnit builds one WorkflowFactory for all tests of this class, so rows one test leaves can
    /// still be there in another. Most searches therefore check only whether a code is among the
    /// rows, not the exact row set.
    /// </summary>
    public class RecruitRequestTests : IClassFixture<WorkflowFactory>
    {
        private readonly WorkflowFactory _factory;
        /// <summary>
        /// This client comes from Caller(1). Every request in this class is filed with employeeCode
        /// 1, and most reads go through this client too.
        /// </summary>
        private readonly HttpClient _client;

        public RecruitRequestTests(WorkflowFactory factory)
        {
            _factory = factory;
            _client = factory.Caller(1);
        }

        /// <summary>
        /// Reads masterRequestCode from a response. GetProperty throws when the property is absent,
        /// so a response without a code fails the test right here.
        /// </summary>
        private static int Code(JsonElement posted) => posted.GetProperty("masterRequestCode").GetInt32();
        /// <summary>
        /// Projects one integer property from each element of a JSON array and keeps the array's
        /// order. Because of that, Assert.Equal also checks ordering, as with the signer list 2
        /// then 3.
        /// </summary>
        private static int[] Ints(JsonElement rows, string name) => rows.EnumerateArray().Select(p => p.GetProperty(name).GetInt32()).ToArray();
        /// <summary>
        /// Takes a paged response's rows array. Casual requests pass casualRequestCode, because
        /// their rows are keyed by that name.
        /// </summary>
        private static int[] Rows(JsonElement page, string name = "masterRequestCode") => Ints(page.GetProperty("rows"), name);

        /// <summary>
        /// Sets a master request's status directly in the database, using its own scope and
        /// context. This lets a test reach Approved, Rejected or Canceled without the signature
        /// chain. An unknown code makes Find return null, and the assignment then throws.
        /// </summary>
        private void SetStatus(int masterRequestCode, WfRequestStatusCode status)
        {
            using var scope = _factory.Services.CreateScope();
            var context = scope.ServiceProvider.GetRequiredService<WorkflowContext>();
            context.WfMasterRequests.Find(masterRequestCode).WfRequestStatusCode = (int)status;
            context.SaveChanges();
        }

        /// <summary>The reads every master-request kind shares: stored, named, with its two signatures.</summary>
        private async Task<JsonElement> AssertReads(string url, int code)
        {
            // The expected name is the seeded name of employee 1. The signer list must be exactly
            // users 2 then 3, in that order, for each kind checked through this helper.
            Assert.Equal("Ahmed Hassan", (await _client.GetJson($"{url}/GetWithOutSigById/{code}")).GetProperty("employeeName").GetString());
            Assert.Equal(new[] { 2, 3 }, Ints((await _client.GetJson($"{url}/GetDetails/{code}")).GetProperty("wfMasterRequestSignatures"), "userCode"));
            return await _client.GetJson($"{url}/{code}");
        }

        [Fact]
        public async Task Assignment_request_job()
        {
            var code = Code(await _client.PostJson("api/AssignmentRequest", new { employeeCode = 1, notes = "first" }));
            Assert.Equal("first", (await AssertReads("api/AssignmentRequest", code)).GetProperty("notes").GetString());
            // Takes the first row for employee 1 and expects it to be the request just posted,
            // with the status name Pending.
            var row = (await _client.PostJson("api/AssignmentRequest/SearchAssignmentRequest", new { employeeCode = 1 })).GetProperty("rows")[0];
            Assert.Equal(code, row.GetProperty("masterRequestCode").GetInt32());
            Assert.Equal("Pending", row.GetProperty("statusName").GetString());
            Assert.Equal("Full time", (await _client.GetJson("api/AssignmentRequest/GetAssignmentRequestContracts"))[0].GetProperty("name").GetString());

            await _client.PutJson($"api/AssignmentRequest/{code}", new { employeeCode = 1, notes = "second" });
            Assert.Equal("second", (await _client.GetJson($"api/AssignmentRequest/{code}")).GetProperty("notes").GetString());
            await _client.DeleteJson($"api/AssignmentRequest/{code}");
            // An empty filter asks for all assignment requests. The result must be empty, so this
            // test expects no other assignment request to remain.
            Assert.Empty(Rows(await _client.PostJson("api/AssignmentRequest/SearchAssignmentRequest", new { })));
        }

        [Fact]
        public async Task Manpower_budget_request_job()
        {
            var url = "api/ManpowerBudgetRequest";
            var code = Code(await _client.PostJson(url, new { employeeCode = 1, sectionCode = "S5", manpowerBudgetLines = new[] { new { positionCode = "P1", budgetCount = 3 } } }));
            Assert.Equal("P1", (await AssertReads(url, code)).GetProperty("manpowerBudgetLines")[0].GetProperty("positionCode").GetString());
            Assert.Contains(code, Rows(await _client.PostJson($"{url}/GetManpowerBudgetRequestSearch", new { employeeCode = 1 })));

            // The update sends one different line, P2 with count 4. The next query, filtered by
            // this request's code, reports count 4, which shows the stored lines follow the
            // update.
            await _client.PutJson($"{url}/{code}", new { employeeCode = 1, sectionCode = "S5", manpowerBudgetLines = new[] { new { positionCode = "P2", budgetCount = 4 } } });
            Assert.Equal(4, (await _client.GetJson($"{url}/GetPositionBudgetBySection?sectionCode=S5&masterRequestCode={code}"))[0].GetProperty("budgetCount").GetInt32());
            await _client.DeleteJson($"{url}/{code}");
            // DoesNotContain is used rather than Empty, because other tests in this class leave
            // manpower budget requests behind.
            Assert.DoesNotContain(code, Rows(await _client.PostJson($"{url}/GetManpowerBudgetRequestSearch", new { })));
        }

        [Fact]
        public async Task Budget_lines_are_the_requests_or_else_the_sections_approved_ones()
        {
            var url = "api/ManpowerBudgetRequest";
            // Two requests are filed in section S7. One stays pending with line P1; the other is
            // forced to Approved and holds P2 and P3.
            var pending = Code(await _client.PostJson(url, new { employeeCode = 1, sectionCode = "S7", manpowerBudgetLines = new[] { new { positionCode = "P1", budgetCount = 3 } } }));
            var approved = Code(await _client.PostJson(url, new { employeeCode = 1, sectionCode = "S7", manpowerBudgetLines = new[] { new { positionCode = "P2", budgetCount = 1 }, new { positionCode = "P3", budgetCount = 2 } } }));
            SetStatus(approved, WfRequestStatusCode.Approved);

            async Task<string[]> Positions(string query) => (await _client.GetJson($"{url}/GetPositionBudgetBySection?{query}")).EnumerateArray().Select(p => p.GetProperty("positionCode").GetString()).ToArray();
            // With a request code, the answer is that request's own lines, even though the request
            // is only pending.
            Assert.Equal(new[] { "P1" }, await Positions($"sectionCode=S7&masterRequestCode={pending}"));
            // Without a request code, the section's approved request answers, so the pending
            // request's P1 is not mixed in.
            Assert.Equal(new[] { "P2", "P3" }, await Positions("sectionCode=S7"));
            // A request code paired with another section gives nothing: the pending request
            // belongs to S7, and S8 has no approved request.
            Assert.Empty(await Positions($"sectionCode=S8&masterRequestCode={pending}"));
        }

        [Fact]
        public async Task New_job_request_job()
        {
            var url = "api/NewJobRequest";
            var code = Code(await _client.PostJson(url, new { employeeCode = 1, sectionCode = "S2", readJobConditionCodes = new[] { 1, 3 } }));
            Assert.Equal("S2", (await AssertReads(url, code)).GetProperty("sectionCode").GetString());
            Assert.Equal(code, Code(await _client.GetJson($"{url}/GetById/{code}")));
            Assert.Contains(code, Rows(await _client.PostJson($"{url}/SearchNewJobRequest", new { employeeCode = 1 })));

            // Returns the isRead flag of each job condition in response order. Codes 1 and 3 read
            // give true, false, true, so the three conditions come back in the order 1, 2, 3.
            async Task<bool[]> Read(string query) => (await _client.GetJson($"{url}/GetNewJobCondition{query}")).EnumerateArray().Select(p => p.GetProperty("isRead").GetBoolean()).ToArray();
            Assert.Equal(new[] { true, false, true }, await Read($"?masterRequestCode={code}"));
            // With no request code nothing counts as read, so every flag is false.
            Assert.Equal(new[] { false, false, false }, await Read(""));

            await _client.PutJson($"{url}/{code}", new { employeeCode = 1, sectionCode = "S3", readJobConditionCodes = new[] { 2 } });
            Assert.Equal("S3", (await _client.GetJson($"{url}/{code}")).GetProperty("sectionCode").GetString());
            // Sending only code 2 clears 1 and 3. The update replaces the read set rather than
            // adding to it.
            Assert.Equal(new[] { false, true, false }, await Read($"?masterRequestCode={code}"));
            await _client.DeleteJson($"{url}/{code}");
            Assert.DoesNotContain(code, Rows(await _client.PostJson($"{url}/SearchNewJobRequest", new { })));
        }

        [Fact]
        public async Task Renew_contract_request_job()
        {
            var url = "api/RenewContractRequest";
            var code = Code(await _client.PostJson(url, new { employeeCode = 1, newContractEndDate = "2029-01-31" }));
            // The date-only input comes back as a DateTime string with midnight time and no
            // offset.
            Assert.Equal("2029-01-31T00:00:00", (await AssertReads(url, code)).GetProperty("newContractEndDate").GetString());
            Assert.Contains(code, Rows(await _client.PostJson($"{url}/SearchRenewContractRequest", new { employeeCode = 1 })));
            Assert.Equal(2, (await _client.GetJson($"{url}/GetRecommendationType")).GetArrayLength());

            await _client.PutJson($"{url}/{code}", new { employeeCode = 1, newContractEndDate = "2029-02-28" });
            Assert.Equal("2029-02-28T00:00:00", (await _client.GetJson($"{url}/{code}")).GetProperty("newContractEndDate").GetString());
            await _client.DeleteJson($"{url}/{code}");
            Assert.DoesNotContain(code, Rows(await _client.PostJson($"{url}/SearchRenewContractRequest", new { })));
        }

        [Fact]
        public async Task Approved_renewal_is_documented_on_the_employee_who_is_then_due_in_its_range()
        {
            var url = "api/RenewContractRequest";
            var code = Code(await _client.PostJson(url, new { employeeCode = 1, newContractEndDate = "2030-06-30" }));
            // Before approval, DocumentContract must fail with status 500. GetAsync is used so the
            // status code itself can be read.
            Assert.Equal(HttpStatusCode.InternalServerError, (await _client.GetAsync($"{url}/DocumentContract?id={code}")).StatusCode);

            SetStatus(code, WfRequestStatusCode.Approved);
            // Once the request is approved, DocumentContract answers the new end date as a JSON
            // string.
            Assert.Equal("2030-06-30T00:00:00", (await _client.GetJson($"{url}/DocumentContract?id={code}")).GetString());
            // The end date, 30 June 2030, lies between 1 June and 1 July, so employee 1 is listed;
            // the window from 1 July to 1 August leaves the employee out. The response is a plain
            // array, so Ints is applied without Rows.
            Assert.Equal(new[] { 1 }, Ints(await _client.PostJson($"{url}/GetEmployeesRenewContract", new { dateFrom = "2030-06-01", dateTo = "2030-07-01" }), "employeeCode"));
            Assert.Empty(Ints(await _client.PostJson($"{url}/GetEmployeesRenewContract", new { dateFrom = "2030-07-01", dateTo = "2030-08-01" }), "employeeCode"));
        }

        [Fact]
        public async Task Job_offer_request_job()
        {
            var url = "api/JobOfferRequest";
            // The post's response is not used. The code is looked up afterwards by job offer code
            // 501.
            await _client.PostJson(url, new { employeeCode = 1, wfJobOfferRequest = new { jobOfferCode = 501 } });
            var code = (await _client.GetJson($"{url}/GetJobofferRequestId?JobOfferCode=501")).GetInt32();
            Assert.Equal(code, Code(await _client.GetJson($"{url}/GetRequestByJobOfferCode?JobOfferCode=501")));
            Assert.Equal(501, (await _client.GetJson($"{url}/{code}")).GetProperty("wfJobOfferRequest").GetProperty("jobOfferCode").GetInt32());
            Assert.True((await _client.GetJson($"{url}/CheckValidToCancel?JobOfferCode=501")).GetBoolean());

            // Department approval starts out unset. UpdateDepartmentApproval, called with GET,
            // sets it and answers the request code, and the check then reports true.
            Assert.False((await _client.GetJson($"{url}/CheckDepartmentApproval?JobOfferCode=501")).GetBoolean());
            Assert.Equal(code, (await _client.GetJson($"{url}/UpdateDepartmentApproval?JobOfferCode=501")).GetInt32());
            Assert.True((await _client.GetJson($"{url}/CheckDepartmentApproval?JobOfferCode=501")).GetBoolean());

            // Adds track 60, with a single level signed by user 4, straight through the context,
            // so the edit below has a track to move the request onto.
            using (var scope = _factory.Services.CreateScope())
            {
                var context = scope.ServiceProvider.GetRequiredService<WorkflowContext>();
                context.WfTracks.Add(new WfTrack { TrackCode = 60, WfTrackLevels = { new WfTrackLevel { LevelNo = 1, UserCode = 4 } } });
                context.SaveChanges();
            }
            // The edit moves the request to track 60 and section S9. It is called with GET, and
            // its response is not checked.
            await _client.GetJson($"{url}/EditJobOfferRequest?masterRequestCode={code}&trackCode=60&sectionCode=S9");
            Assert.Equal("S9", (await _client.GetJson($"{url}/GetByMasterCode/{code}")).GetProperty("sectionCode").GetString());
            Assert.Equal(60, (await _client.GetJson($"{url}/{code}")).GetProperty("trackCode").GetInt32());
            // After the edit, the request has exactly one signature, for user 4. The old track's
            // signers are replaced by the levels of track 60.
            using (var scope = _factory.Services.CreateScope())
                Assert.Equal(new[] { 4 }, scope.ServiceProvider.GetRequiredService<WorkflowContext>().WfMasterRequestSignatures.Where(p => p.MasterRequestCode == code).Select(p => p.UserCode).ToArray());
        }

        [Fact]
        public async Task Job_offer_is_valid_to_cancel_only_while_its_request_is_pending()
        {
            await _client.PostJson("api/JobOfferRequest", new { employeeCode = 1, wfJobOfferRequest = new { jobOfferCode = 601 } });
            var code = (await _client.GetJson("api/JobOfferRequest/GetJobofferRequestId?JobOfferCode=601")).GetInt32();
            // Each non-pending status, set in turn, must make the request invalid to cancel.
            foreach (var status in new[] { WfRequestStatusCode.Approved, WfRequestStatusCode.Rejected, WfRequestStatusCode.Canceled })
            {
                SetStatus(code, status);
                Assert.False((await _client.GetJson("api/JobOfferRequest/CheckValidToCancel?JobOfferCode=601")).GetBoolean());
            }
            // Job offer 602 has no request, and the check answers 500 instead of false.
            Assert.Equal(HttpStatusCode.InternalServerError, (await _client.GetAsync("api/JobOfferRequest/CheckValidToCancel?JobOfferCode=602")).StatusCode);
        }

        private async Task<int> PostHireCandidate()
        {
            // A new job request in section S2 is created first, because the hire candidate request
            // points to it through newEmployeesRequestCode.
            var newJob = Code(await _client.PostJson("api/NewJobRequest", new { employeeCode = 1, sectionCode = "S2" }));
            var hire = new { newEmployeesRequestCode = newJob, recruitJobPositionCode = "P7", isForeigner = true };
            return Code(await _client.PostJson("api/HireCandidateRequest", new { employeeCode = 1, wfHireCandidateRequest = hire }));
        }

        [Fact]
        public async Task Hire_candidate_request_job()
        {
            var url = "api/HireCandidateRequest";
            var code = await PostHireCandidate();
            var newJob = (await AssertReads(url, code)).GetProperty("wfHireCandidateRequest").GetProperty("newEmployeesRequestCode").GetInt32();
            Assert.Contains(code, Rows(await _client.PostJson($"{url}/SearchHireCandidateRequest", new { employeeCode = 1 })));
            // GetStringAsync compares the raw body, so the section must come back as the bare text
            // S2.
            Assert.Equal("S2", await _client.GetStringAsync($"{url}/GetSectionCodeByNewEmployeesRequestCode/{newJob}"));

            // Sends a GET with a JSON body of position codes and returns the user codes in
            // response order. This needs a hand-built HttpRequestMessage, because GetAsync takes
            // no content.
            async Task<int[]> ForeignerUsers(params string[] positions) => (await _client.SendAsync(new HttpRequestMessage(HttpMethod.Get, $"{url}/GetForeignerUsersCodeHaveApprovalReq")
            { Content = JsonContent.Create(positions) }).Json()).EnumerateArray().Select(p => p.GetInt32()).ToArray();
            // For P7, users 2 and 3 come back, the same codes as the request's signers. P8 alone
            // matches no request, so that list is empty.
            Assert.Equal(new[] { 2, 3 }, await ForeignerUsers("P7", "P8"));
            Assert.Empty(await ForeignerUsers("P8"));

            await _client.PutJson($"{url}/{code}", new { employeeCode = 1, notes = "second" });
            Assert.Equal("second", (await _client.GetJson($"{url}/{code}")).GetProperty("notes").GetString());
            await _client.DeleteJson($"{url}/{code}");
            // The signature test also posts hire candidate requests, so only the absence of this
            // code is checked.
            Assert.DoesNotContain(code, Rows(await _client.PostJson($"{url}/SearchHireCandidateRequest", new { })));
        }

        [Fact]
        public async Task New_hire_request_signature_job()
        {
            var url = "api/NewHireRequestSignature";
            var code = await PostHireCandidate();
            // The signatures are read once here. Element 0 is level 1 for user 2, and its id is
            // used after signing.
            var signatures = await _client.GetJson($"{url}/GetNewHireRequestSignatures/{code}");
            Assert.Equal(new[] { 2, 3 }, Ints(signatures, "userCode"));
            // Only the current level's signer has the request waiting: user 2 sees it, and user 3
            // does not yet.
            Assert.Contains(code, Rows(await _client.PostJson($"{url}/GetRequestSignaturesByUser", new { srchUserId = 2 })));
            Assert.DoesNotContain(code, Rows(await _client.PostJson($"{url}/GetRequestSignaturesByUser", new { srchUserId = 3 })));

            // User 2's client approves with signatureStatus 1 and a note. After that, the request
            // appears in user 3's list.
            await _factory.Caller(2).PostJson($"{url}/SaveSignature", new { masterRequestCode = code, signatureStatus = 1, notes = "fine" });
            var signed = await _client.GetJson($"{url}/GetSignatureById/{signatures[0].GetProperty("wfMasterRequestSignatureId").GetInt32()}");
            Assert.Equal("fine", signed.GetProperty("notes").GetString());
            Assert.Contains(code, Rows(await _client.PostJson($"{url}/GetRequestSignaturesByUser", new { srchUserId = 3 })));
            await _factory.Caller(3).PostJson($"{url}/SaveSignature", new { masterRequestCode = code, signatureStatus = 1 });
            // After user 3 also approves, the hire candidate request reads as Approved, so the
            // last level's approval settles the master request.
            Assert.Equal("Approved", (await _client.GetJson($"api/HireCandidateRequest/GetWithOutSigById/{code}")).GetProperty("statusName").GetString());
        }

        private async Task<int> PostCasual()
        {
            // The casual post's response is not read. The new code is taken from the first row of
            // a one-row search page, which expects the request just posted to be that row.
            await _client.PostJson("api/CasualRequest", new { sectionCode = "S1", positionCode = "P2", notes = "first" });
            return Rows(await _client.PostJson("api/CasualRequest/SearchCasualRequest", new { pageSize = 1 }), "casualRequestCode")[0];
        }

        [Fact]
        public async Task Casual_request_job()
        {
            var url = "api/CasualRequest";
            var code = await PostCasual();
            Assert.Equal("first", (await _client.GetJson($"{url}/{code}")).GetProperty("notes").GetString());
            Assert.Equal("Ahmed Hassan", (await _client.GetJson($"{url}/GetWithOutSigById/{code}")).GetProperty("employeeName").GetString());
            Assert.Equal(new[] { 2, 3 }, Ints((await _client.GetJson($"{url}/GetDetails/{code}")).GetProperty("casualRequestSignatures"), "userCode"));
            Assert.Contains(code, Rows(await _client.PostJson($"{url}/SearchCasualRequest", new { srchUserId = 1 }), "casualRequestCode"));

            // An approved budget for S1 with P2 count 4 is set up, so the section lookup below has
            // a budget to report.
            var budget = Code(await _client.PostJson("api/ManpowerBudgetRequest", new { employeeCode = 1, sectionCode = "S1", manpowerBudgetLines = new[] { new { positionCode = "P2", budgetCount = 4 } } }));
            SetStatus(budget, WfRequestStatusCode.Approved);
            var section = await _client.GetJson($"{url}/GetSectionandPositionsAndBudget/1");
            Assert.Equal("S1", section.GetProperty("sectionCode").GetString());
            Assert.Equal(4, section.GetProperty("positions")[0].GetProperty("budgetCount").GetInt32());
            var users = await _client.GetJson($"{url}/GetCasualRequestAndSectionPositionSecurityUsers?SecurityUser=1&locationCode=1&requestCode={code}");
            Assert.Equal(new[] { 2 }, Ints(users.GetProperty("securityUsers"), "employeeCode"));

            await _client.PutJson($"{url}/{code}", new { sectionCode = "S1", positionCode = "P2", notes = "second" });
            Assert.Equal(new[] { 2, 3 }, Ints((await _client.GetJson($"{url}/GetDetails/{code}")).GetProperty("casualRequestSignatures"), "userCode"));
            await _client.PostJson($"{url}/CancelRequest", new { casualRequestCode = code });
            // After CancelRequest, the status code read back must be 4.
            Assert.Equal(4, (await _client.GetJson($"{url}/{code}")).GetProperty("wfRequestStatusCode").GetInt32());
            await _client.DeleteJson($"{url}/{code}");
            // Both casual tests post requests, so only the absence of this code is checked.
            Assert.DoesNotContain(code, Rows(await _client.PostJson($"{url}/SearchCasualRequest", new { }), "casualRequestCode"));
        }

        [Fact]
        public async Task Casual_request_signature_job_refuses_a_signature_out_of_turn()
        {
            var url = "api/CasualRequestSignature";
            var code = await PostCasual();
            var signatures = await _client.GetJson($"{url}/GetCasualRequestSignatures/{code}");
            Assert.Equal(new[] { 2, 3 }, Ints(signatures, "userCode"));
            // User 3 signs before level 1 is done. PostAsJsonAsync is used so the 500 answer can
            // be checked rather than failing the call.
            var outOfTurn = await _factory.Caller(3).PostAsJsonAsync($"{url}/SaveSignature", new { casualRequestCode = code, signatureStatus = 1 });
            Assert.Equal(HttpStatusCode.InternalServerError, outOfTurn.StatusCode);
            Assert.Contains(code, Rows(await _client.PostJson($"{url}/GetRequestSignaturesByUser", new { srchUserId = 2 }), "casualRequestCode"));

            await _factory.Caller(2).PostJson($"{url}/SaveSignature", new { casualRequestCode = code, signatureStatus = 1, notes = "fine" });
            // Element 0 of the signature list is user 2's level-1 signature, which now holds
            // status 1.
            Assert.Equal(1, (await _client.GetJson($"{url}/GetSignatureById/{signatures[0].GetProperty("casualRequestSignatureId").GetInt32()}")).GetProperty("signatureStatus").GetInt32());
            Assert.Contains(code, Rows(await _client.PostJson($"{url}/GetRequestSignaturesByUser", new { srchUserId = 3 }), "casualRequestCode"));
            // User 3 rejects with signatureStatus 2, which is expected to leave the casual request
            // at status 3.
            await _factory.Caller(3).PostJson($"{url}/SaveSignature", new { casualRequestCode = code, signatureStatus = 2 });
            Assert.Equal(3, (await _client.GetJson($"api/CasualRequest/{code}")).GetProperty("wfRequestStatusCode").GetInt32());
        }
    }
}
