/*
 * Runs administrative request controllers over HTTP through a shared WorkflowFactory. A theory
 * takes thirteen controllers through create, read, search, edit and delete, keyed by the
 * masterRequestCode in the post's answer, and another checks seeded lookup lists. Three facts
 * check fields that only some requests keep: business card numbers, target categories and
 * achievement statuses, reimbursement data read for saving, introduction letter codes with the
 * mail written on approval, and delegation requests found and deleted by their delegation id.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace API.Workflow.Tests
{
    public class AdministrativeRequestTests : IClassFixture<WorkflowFactory>
    {
        private readonly WorkflowFactory _factory;

        public AdministrativeRequestTests(WorkflowFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Every post in this class is read back through this code; an answer without
        /// masterRequestCode makes GetProperty throw and fails the test.
        /// </summary>
        private static int Code(JsonElement posted) => posted.GetProperty("masterRequestCode").GetInt32();

        [Theory]
        [InlineData("ScholarshipRequest", "SearchScholarshipRequest", true)]
        [InlineData("ChangeSectionDepartRequest", "SearchChangeSectionDepartRequest", true)]
        [InlineData("VehicleRequest", "SearchVehicleRequest", false)]
        [InlineData("MaintenanceRequest", "SearchMaintenanceRequest", false)]
        [InlineData("MedicalInquiryRequest", "SearchMedicalInquiryRequest", false)]
        [InlineData("TaskForceRequest", "SearchTaskForceRequest", false)]
        [InlineData("PrintBusinessCardRequest", "SearchPrintBusinessCardRequest", false)]
        [InlineData("ReimbursementRequest", "SearchReimbursementRequest", false)]
        [InlineData("TargetRequest", "SearchTargetRequest", false)]
        [InlineData("ClientTransferRequest", "SearchClientTransferRequest", false)]
        [InlineData("ClientTaskForceRequest", "SearchClientTaskForceRequest", false)]
        [InlineData("MedicalInsuranceRequest", "SearchMedicalInsuranceRequest", false)]
        [InlineData("IntroductionLetterRequest", "SearchIntroductionletterRequest", false)]
        public async Task Request_is_created_read_searched_edited_and_deleted(string controller, string search, bool answersApprovers)
        {
            var client = _factory.Caller(1);
            var url = "api/" + controller;

            var posted = await client.PostJson(url, new { employeeCode = 1, notes = "first" });
            var code = Code(posted);
            // Only the scholarship and section change rows set answersApprovers. Their post answer
            // must carry lstMailAddresses with employee 2 first, the same user who signs first in
            // GetDetails below.
            if (answersApprovers)
                Assert.Equal(2, posted.GetProperty("lstMailAddresses")[0].GetProperty("employeeCode").GetInt32());

            var details = await client.GetJson($"{url}/GetDetails/{code}");
            // The default track's two levels, users 2 and 3, are expected in level order.
            Assert.Equal(new[] { 2, 3 }, details.GetProperty("wfMasterRequestSignatures").EnumerateArray().Select(p => p.GetProperty("userCode").GetInt32()));
            Assert.Equal("Ahmed Hassan", (await client.GetJson($"{url}/GetWithOutSigById/{code}")).GetProperty("employeeName").GetString());
            // Contains is used instead of Single because other tests of this class post requests
            // for employee 1 to some of the same controllers. pageSize 0 is sent, and the new code
            // must be among the rows.
            var found = await client.PostJson($"{url}/{search}", new { employeeCode = 1, pageSize = 0 });
            Assert.Contains(found.GetProperty("rows").EnumerateArray(), p => p.GetProperty("masterRequestCode").GetInt32() == code);

            await client.PutJson($"{url}/{code}", new { employeeCode = 1, notes = "second" });
            Assert.Equal("second", (await client.GetJson($"{url}/{code}")).GetProperty("notes").GetString());

            // After the delete, the same search must no longer list this code, though other rows
            // may remain.
            await client.DeleteJson($"{url}/{code}");
            found = await client.PostJson($"{url}/{search}", new { employeeCode = 1, pageSize = 0 });
            Assert.DoesNotContain(found.GetProperty("rows").EnumerateArray(), p => p.GetProperty("masterRequestCode").GetInt32() == code);
        }

        /// <summary>
        /// Each row gives a lookup route and the number of rows seeded for it; the first row must
        /// have code 1.
        /// </summary>
        [Theory]
        [InlineData("TaskForceRequest/GetTaskForceDirections", 2)]
        [InlineData("TargetRequest/GetAchievementStatus", 3)]
        [InlineData("MedicalInsuranceRequest/GetMedicalInsuranceRequestStatus", 3)]
        [InlineData("IntroductionLetterRequest/GetletterTypes", 2)]
        [InlineData("IntroductionLetterRequest/GetLetterAuthorities", 3)]
        [InlineData("IntroductionLetterRequest/GetLetterAuthentications", 2)]
        public async Task Seeded_lookup_is_listed(string route, int count)
        {
            var rows = await _factory.Caller(1).GetJson("api/" + route);
            Assert.Equal(count, rows.GetArrayLength());
            Assert.Equal(1, rows[0].GetProperty("code").GetInt32());
        }

        [Fact]
        public async Task Detail_fields_are_stored_and_answered()
        {
            var client = _factory.Caller(1);

            // The card number sent on create must be read back from the request and must also
            // appear among all card numbers.
            var card = Code(await client.PostJson("api/PrintBusinessCardRequest", new { employeeCode = 1, cardNo = "BC-100" }));
            Assert.Equal("BC-100", (await client.GetJson($"api/PrintBusinessCardRequest/{card}")).GetProperty("cardNo").GetString());
            Assert.Contains("BC-100", (await client.GetJson("api/PrintBusinessCardRequest/GetAllCardNo")).EnumerateArray().Select(p => p.GetString()));

            // measureCategoryCode is set on create and achievementStatusCode later by the POST to
            // UpdateTargetRequest. GetDetails must show both, so the update has to leave the
            // category in place.
            var target = Code(await client.PostJson("api/TargetRequest", new { employeeCode = 1, measureCategoryCode = 5 }));
            await client.PostJson("api/TargetRequest/UpdateTargetRequest", new { masterRequestCode = target, employeeCode = 1, achievementStatusCode = 3 });
            var read = await client.GetJson($"api/TargetRequest/GetDetails/{target}");
            Assert.Equal(5, read.GetProperty("measureCategoryCode").GetInt32());
            Assert.Equal(3, read.GetProperty("achievementStatusCode").GetInt32());
            // The category list for employee 1 must be exactly one value, the 5 sent above.
            Assert.Equal(new[] { 5 }, (await client.GetJson("api/TargetRequest/GetMeasureCategoryCodesByEmployee?employeeCode=1")).EnumerateArray().Select(p => p.GetInt32()));

            var reimbursement = Code(await client.PostJson("api/ReimbursementRequest", new { employeeCode = 1, notes = "taxi" }));
            // GetDetailCustomForSave takes the id as requestId in the query string and must answer
            // the same masterRequestCode and notes.
            var forSave = await client.GetJson($"api/ReimbursementRequest/GetDetailCustomForSave?requestId={reimbursement}");
            Assert.Equal(reimbursement, Code(forSave));
            Assert.Equal("taxi", forSave.GetProperty("notes").GetString());
        }

        [Fact]
        public async Task Introduction_letter_keeps_its_codes_and_mails_the_employee_when_approved()
        {
            var client = _factory.Caller(1);
            var code = Code(await client.PostJson("api/IntroductionLetterRequest", new { employeeCode = 1, letterTypeCode = 2, letterAuthorityCode = 3 }));
            // The edit sends only letterAuthenticationCode, yet the read must still hold the type
            // 2 and authority 3 given on create, beside the new authentication 2.
            await client.PutJson($"api/IntroductionLetterRequest/{code}", new { employeeCode = 1, letterAuthenticationCode = 2 });
            var read = await client.GetJson($"api/IntroductionLetterRequest/{code}");
            Assert.Equal(new[] { 2, 3, 2 }, new[] { "letterTypeCode", "letterAuthorityCode", "letterAuthenticationCode" }.Select(p => read.GetProperty(p).GetInt32()));

            // Approval mail is written as .eml files under the mail folder of the factory's
            // Folder. Exactly one of them must have a Subject line naming this code, and it must
            // be addressed To the employee.
            await client.GetJson($"api/IntroductionLetterRequest/SendEmailAfterApprovingRequest?id={code}");
            var subject = $"Subject: Your introduction letter request {code} is approved";
            var mail = Directory.GetFiles(Path.Combine(_factory.Folder, "mail"), "*.eml").Select(File.ReadAllText).Single(p => p.Contains(subject));
            Assert.Contains("To: ahmed@localhost", mail);
        }

        [Fact]
        public async Task Delegation_request_is_found_signed_and_deleted_by_its_delegation_id()
        {
            var client = _factory.Caller(1);
            var code = Code(await client.PostJson("api/EmployeeDelegationRequest", new { employeeCode = 1 }));
            // The delegation id is not sent on create; it is read back from the stored request and
            // then used as the only key for the lookups below.
            var delegationId = (await client.GetJson($"api/EmployeeDelegationRequest/{code}")).GetProperty("delegationId").GetInt32();

            Assert.Equal(code, Code(await client.GetJson($"api/EmployeeDelegationRequest/GetMasterRequestByDelegationId/{delegationId}")));
            var signatures = await client.GetJson($"api/EmployeeDelegationRequest/GetMasterRequestsSigsByDelegationId?delegationId={delegationId}");
            // The signatures found through the delegation id are the default levels, users 2 and
            // 3, in order.
            Assert.Equal(new[] { 2, 3 }, signatures.EnumerateArray().Select(p => p.GetProperty("userCode").GetInt32()));

            // After DeleteRequestByDelegationId, the lookup by the same id must fail with 500.
            await client.DeleteJson($"api/EmployeeDelegationRequest/DeleteRequestByDelegationId/{delegationId}");
            var gone = await client.GetAsync($"api/EmployeeDelegationRequest/GetMasterRequestByDelegationId/{delegationId}");
            Assert.Equal(HttpStatusCode.InternalServerError, gone.StatusCode);
        }
    }
}
