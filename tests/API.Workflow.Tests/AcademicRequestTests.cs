/*
 * Drives the academic request controllers over HTTP through a shared WorkflowFactory and checks
 * what they answer. One theory takes nine controllers through the same life cycle: post, search,
 * search by type, three kinds of read, edit and delete. Each step's answer builds the next URL. A
 * second theory calls routes across the whole API with no caller and expects each to refuse with
 * 401. A fact posts committee requests and reads back their signers to check how a track is
 * chosen, adding tracks to the database midway so that later posts see them.
 */
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
using DAL.Workflow.WorkflowGlobal;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace API.Workflow.Tests
{
    /// <summary>
    /// IClassFixture makes xUnit create one WorkflowFactory for all tests of this class and pass it
    /// to the constructor, so every test shares that instance and whatever it stores.
    /// </summary>
    public class AcademicRequestTests : IClassFixture<WorkflowFactory>
    {
        private readonly WorkflowFactory _factory;

        public AcademicRequestTests(WorkflowFactory factory)
        {
            _factory = factory;
        }

        [Theory]
        [InlineData("AcademicAwardRequest", "SearchAwardRequestByType", "awardType")]
        [InlineData("AcademicCoExtraCurricularActivityRequest", "SearchCoExtraCurricularActivityRequestByType", "activityType")]
        [InlineData("AcademicCommitteeRequest", "SearchCommitteeRequestByType", "committeeType")]
        [InlineData("AcademicPGSupervisionRequest", "SearchPGSupervisionRequestByType", "instituteCode")]
        [InlineData("AcademicProfDevCommunityServiceRequest", "SearchProfDevCommunityServiceRequestByType", "serviceType")]
        [InlineData("AcademicResearchProfileRequest", "SearchResearchProfileRequestByType", "researchProfileType")]
        [InlineData("AcademicScientificActivityRequest", "SearchScientificActivityRequestByType", "scientificActivityType")]
        [InlineData("AcademicSponserRequest", "SearchSponserRequestByType", "fundStatusCode")]
        [InlineData("AcademicStructInstCapBuildExpansionRequest", "SearchStructInstCapBuildExpansionRequestByType", "activityTypeCode")]
        public async Task Request_is_posted_read_found_edited_and_deleted(string route, string byTypeRoute, string typeParameter)
        {
            var client = _factory.Caller(1);
            var url = "api/" + route;

            // The requestSubTypeCode of 7 is the value that the by-type search below must match.
            var posted = await client.PostJson(url, new { employeeCode = 1, requestSubTypeCode = 7, notes = "first" });
            // Some controllers answer with the approver list itself and others with an object
            // holding it in lstMailAddresses; either way, exactly one approver, employee 2, is
            // expected for a request of employee 1.
            var approvers = posted.ValueKind == JsonValueKind.Array ? posted : posted.GetProperty("lstMailAddresses");
            Assert.Equal(2, approvers.EnumerateArray().Single().GetProperty("employeeCode").GetInt32());

            // Single requires that the caller's search finds exactly one row at this point; the
            // code used by every later step comes from that row.
            var found = await client.PostJson($"{url}/Search{route}", new { srchUserId = 1, pageNumber = 1, pageSize = 10 });
            var code = found.GetProperty("rows").EnumerateArray().Single().GetProperty("masterRequestCode").GetInt32();
            // The posted code is compared only when the answer is an object with a non-zero
            // masterRequestCode; array answers carry no code, so the code from the search is the
            // one used from here on.
            if (posted.ValueKind == JsonValueKind.Object && posted.GetProperty("masterRequestCode").GetInt32() != 0)
                Assert.Equal(code, posted.GetProperty("masterRequestCode").GetInt32());

            // With the type parameter set to 7 the by-type search must return the posted request,
            // and with 8 it must return none: for the PG supervision row that is instituteCode=7
            // against instituteCode=8.
            var byType = await client.PostJson($"{url}/{byTypeRoute}?{typeParameter}=7", new { });
            Assert.Equal(code, byType.GetProperty("rows").EnumerateArray().Single().GetProperty("masterRequestCode").GetInt32());
            Assert.Equal(0, (await client.PostJson($"{url}/{byTypeRoute}?{typeParameter}=8", new { })).GetProperty("totalCount").GetInt32());

            // The same code is read three ways. The plain read returns the stored notes,
            // GetWithOutSigById adds the employee and status names but an empty signature list,
            // and GetDetails lists both signers by name in level order.
            var stored = await client.GetJson($"{url}/{code}");
            Assert.Equal("first", stored.GetProperty("notes").GetString());
            var withoutSignatures = await client.GetJson($"{url}/GetWithOutSigById/{code}");
            Assert.Equal("Ahmed Hassan", withoutSignatures.GetProperty("employeeName").GetString());
            Assert.Equal("Pending", withoutSignatures.GetProperty("statusName").GetString());
            Assert.Empty(withoutSignatures.GetProperty("wfMasterRequestSignatures").EnumerateArray());
            var details = await client.GetJson($"{url}/GetDetails/{code}");
            Assert.Equal(new[] { "Mona Ali", "Omar Farouk" }, details.GetProperty("wfMasterRequestSignatures").EnumerateArray().Select(p => p.GetProperty("userName").GetString()));

            // The edit sends only employeeCode and notes, and the read after it must show the new
            // notes.
            await client.PutJson($"{url}/{code}", new { employeeCode = 1, notes = "second" });
            Assert.Equal("second", (await client.GetJson($"{url}/{code}")).GetProperty("notes").GetString());

            // After the delete, the same search, now sent without paging fields, must count zero
            // rows.
            await client.DeleteJson($"{url}/{code}");
            Assert.Equal(0, (await client.PostJson($"{url}/Search{route}", new { srchUserId = 1 })).GetProperty("totalCount").GetInt32());
        }

        /// <summary>
        /// Each row names an HTTP method and a route under api/, and the routes reach well beyond
        /// the academic controllers; GET rows send no body and POST rows send an empty JSON object.
        /// </summary>
        [Theory]
        [InlineData("POST", "AcademicAwardRequest/SearchAcademicAwardRequest")]
        [InlineData("GET", "AcademicCommitteeRequest/1")]
        [InlineData("GET", "AcademicPGSupervisionRequest/1")]
        [InlineData("POST", "AcademicPGSupervisionRequest/SearchPGSupervisionRequestByType?instituteCode=5")]
        [InlineData("GET", "AcademicStructInstCapBuildExpansionRequest/1")]
        [InlineData("GET", "ChangeSectionDepartRequest/1")]
        [InlineData("GET", "CasualRequest/GetCasualRequestAndSectionPositionSecurityUsers?SecurityUser=1&locationCode=1&requestCode=1")]
        [InlineData("GET", "ScholarshipRequest/1")]
        [InlineData("POST", "TargetRequest/UpdateTargetRequest")]
        [InlineData("GET", "VehicleRequest/1")]
        [InlineData("GET", "AcademicSponserRequest/1")]
        [InlineData("GET", "MedicalInsuranceRequest/1")]
        [InlineData("GET", "HireCandidateRequest/1")]
        [InlineData("GET", "AcademicAwardRequest/1")]
        [InlineData("POST", "AcademicAwardRequest/SearchAwardRequestByType?awardType=5")]
        [InlineData("GET", "AcademicCoExtraCurricularActivityRequest/1")]
        [InlineData("POST", "AcademicCoExtraCurricularActivityRequest/SearchCoExtraCurricularActivityRequestByType?activityType=5")]
        [InlineData("POST", "AcademicCommitteeRequest/SearchCommitteeRequestByType?committeeType=5")]
        [InlineData("GET", "AcademicProfDevCommunityServiceRequest/1")]
        [InlineData("POST", "AcademicProfDevCommunityServiceRequest/SearchProfDevCommunityServiceRequestByType?serviceType=5")]
        [InlineData("GET", "AcademicResearchProfileRequest/1")]
        [InlineData("POST", "AcademicResearchProfileRequest/SearchResearchProfileRequestByType?researchProfileType=5")]
        [InlineData("GET", "AcademicScientificActivityRequest/1")]
        [InlineData("POST", "AcademicScientificActivityRequest/SearchScientificActivityRequestByType?scientificActivityType=5")]
        [InlineData("POST", "AcademicSponserRequest/SearchSponserRequestByType?fundStatusCode=5")]
        [InlineData("POST", "AcademicStructInstCapBuildExpansionRequest/SearchStructInstCapBuildExpansionRequestByType?activityTypeCode=5")]
        [InlineData("GET", "EmployeeDelegationRequest/1")]
        [InlineData("GET", "EmployeeDelegationRequest/GetMasterRequestsSigsByDelegationId?delegationId=1")]
        [InlineData("GET", "EmployeeDelegationRequest/GetMasterRequestByDelegationId/1")]
        [InlineData("GET", "IntroductionLetterRequest/1")]
        [InlineData("GET", "MaintenanceRequest/1")]
        [InlineData("GET", "MedicalInquiryRequest/1")]
        [InlineData("GET", "PrintBusinessCardRequest/1")]
        [InlineData("GET", "AssignmentRequest/1")]
        [InlineData("GET", "HireCandidateRequest/GetWithOutSigById/1")]
        [InlineData("GET", "ManpowerBudgetRequest/1")]
        [InlineData("GET", "NewJobRequest/1")]
        [InlineData("GET", "NewJobRequest/GetById/1")]
        [InlineData("GET", "RenewContractRequest/1")]
        [InlineData("POST", "RenewContractRequest/GetEmployeesRenewContract")]
        [InlineData("GET", "ReimbursementRequest/1")]
        [InlineData("GET", "ReimbursementRequest/GetDetailCustomForSave?requestId=1")]
        [InlineData("GET", "ResignationRequest/1")]
        [InlineData("GET", "ResignationRequest/GetFullDetails/1")]
        [InlineData("GET", "TargetRequest/1")]
        [InlineData("GET", "TaskForceRequest/1")]
        [InlineData("GET", "PenaltyRequest/GetDetailsWithDiscountNav/1")]
        [InlineData("GET", "PenaltyRequest/GetEmployeePenaltyHistory?employeeCode=1")]
        [InlineData("POST", "ChangeDayOffRequestSignature/GetRequestHistory")]
        public async Task Authorized_route_answers_401_without_a_caller(string method, string route)
        {
            // A client from CreateClient, unlike the clients from Caller, must be refused with
            // Unauthorized on every listed route.
            var client = _factory.CreateClient();
            var response = method == "GET" ? await client.GetAsync("api/" + route) : await client.PostAsJsonAsync("api/" + route, new { });
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        }

        [Fact]
        public async Task Track_is_the_named_one_else_the_types_else_the_default_and_skips_the_own_level()
        {
            var client = _factory.Caller(2);
            // Posts a committee request, reads its GetDetails and returns the userCode of each
            // signature in the order answered.
            async Task<int[]> Signers(object request)
            {
                var code = (await client.PostJson("api/AcademicCommitteeRequest", request)).GetProperty("masterRequestCode").GetInt32();
                var details = await client.GetJson($"api/AcademicCommitteeRequest/GetDetails/{code}");
                return details.GetProperty("wfMasterRequestSignatures").EnumerateArray().Select(p => p.GetProperty("userCode").GetInt32()).ToArray();
            }

            // With no committee track stored, employee 1 gets the default levels, users 2 and 3.
            // Employee 2 gets only user 3 because the employee's own level is left out.
            Assert.Equal(new[] { 2, 3 }, await Signers(new { employeeCode = 1 }));
            Assert.Equal(new[] { 3 }, await Signers(new { employeeCode = 2 }));

            // Tracks are written straight into WorkflowContext in a scope of the factory's
            // services: track 50 for the committee request type with a single level for user 4,
            // and track 51 for the vehicle type with a single level for user 1. SaveChanges must
            // run before the next post so the stored tracks exist when it is handled.
            using (var scope = _factory.Services.CreateScope())
            {
                var context = scope.ServiceProvider.GetRequiredService<WorkflowContext>();
                context.WfTracks.Add(new WfTrack { TrackCode = 50, RequestTypeCode = (int)RequestTypeCode.AcademicCommittee, WfTrackLevels = { new WfTrackLevel { LevelNo = 1, UserCode = 4 } } });
                context.WfTracks.Add(new WfTrack { TrackCode = 51, RequestTypeCode = (int)RequestTypeCode.Vehicle, WfTrackLevels = { new WfTrackLevel { LevelNo = 1, UserCode = 1 } } });
                context.SaveChanges();
            }
            // Employee 1 now gets only user 4, because a track of the request's own type outranks
            // the default. Naming trackCode 51 picks that track even though it belongs to another
            // request type, so employee 3 gets user 1.
            Assert.Equal(new[] { 4 }, await Signers(new { employeeCode = 1 }));
            Assert.Equal(new[] { 1 }, await Signers(new { employeeCode = 3, trackCode = 51 }));
        }
    }
}
