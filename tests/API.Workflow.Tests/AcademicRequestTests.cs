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

            var posted = await client.PostJson(url, new { employeeCode = 1, requestSubTypeCode = 7, notes = "first" });
            var approvers = posted.ValueKind == JsonValueKind.Array ? posted : posted.GetProperty("lstMailAddresses");
            Assert.Equal(2, approvers.EnumerateArray().Single().GetProperty("employeeCode").GetInt32());

            var found = await client.PostJson($"{url}/Search{route}", new { srchUserId = 1, pageNumber = 1, pageSize = 10 });
            var code = found.GetProperty("rows").EnumerateArray().Single().GetProperty("masterRequestCode").GetInt32();
            if (posted.ValueKind == JsonValueKind.Object && posted.GetProperty("masterRequestCode").GetInt32() != 0)
                Assert.Equal(code, posted.GetProperty("masterRequestCode").GetInt32());

            var byType = await client.PostJson($"{url}/{byTypeRoute}?{typeParameter}=7", new { });
            Assert.Equal(code, byType.GetProperty("rows").EnumerateArray().Single().GetProperty("masterRequestCode").GetInt32());
            Assert.Equal(0, (await client.PostJson($"{url}/{byTypeRoute}?{typeParameter}=8", new { })).GetProperty("totalCount").GetInt32());

            var stored = await client.GetJson($"{url}/{code}");
            Assert.Equal("first", stored.GetProperty("notes").GetString());
            var withoutSignatures = await client.GetJson($"{url}/GetWithOutSigById/{code}");
            Assert.Equal("Ahmed Hassan", withoutSignatures.GetProperty("employeeName").GetString());
            Assert.Equal("Pending", withoutSignatures.GetProperty("statusName").GetString());
            Assert.Empty(withoutSignatures.GetProperty("wfMasterRequestSignatures").EnumerateArray());
            var details = await client.GetJson($"{url}/GetDetails/{code}");
            Assert.Equal(new[] { "Mona Ali", "Omar Farouk" }, details.GetProperty("wfMasterRequestSignatures").EnumerateArray().Select(p => p.GetProperty("userName").GetString()));

            await client.PutJson($"{url}/{code}", new { employeeCode = 1, notes = "second" });
            Assert.Equal("second", (await client.GetJson($"{url}/{code}")).GetProperty("notes").GetString());

            await client.DeleteJson($"{url}/{code}");
            Assert.Equal(0, (await client.PostJson($"{url}/Search{route}", new { srchUserId = 1 })).GetProperty("totalCount").GetInt32());
        }

        [Fact]
        public async Task Authorized_route_answers_401_without_a_caller()
        {
            var response = await _factory.CreateClient().PostAsJsonAsync("api/AcademicAwardRequest/SearchAcademicAwardRequest", new { });
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        }

        [Fact]
        public async Task Track_is_the_named_one_else_the_types_else_the_default_and_skips_the_own_level()
        {
            var client = _factory.Caller(2);
            async Task<int[]> Signers(object request)
            {
                var code = (await client.PostJson("api/AcademicCommitteeRequest", request)).GetProperty("masterRequestCode").GetInt32();
                var details = await client.GetJson($"api/AcademicCommitteeRequest/GetDetails/{code}");
                return details.GetProperty("wfMasterRequestSignatures").EnumerateArray().Select(p => p.GetProperty("userCode").GetInt32()).ToArray();
            }

            Assert.Equal(new[] { 2, 3 }, await Signers(new { employeeCode = 1 }));
            Assert.Equal(new[] { 3 }, await Signers(new { employeeCode = 2 }));

            using (var scope = _factory.Services.CreateScope())
            {
                var context = scope.ServiceProvider.GetRequiredService<WorkflowContext>();
                context.WfTracks.Add(new WfTrack { TrackCode = 50, RequestTypeCode = (int)RequestTypeCode.AcademicCommittee, WfTrackLevels = { new WfTrackLevel { LevelNo = 1, UserCode = 4 } } });
                context.WfTracks.Add(new WfTrack { TrackCode = 51, RequestTypeCode = (int)RequestTypeCode.Vehicle, WfTrackLevels = { new WfTrackLevel { LevelNo = 1, UserCode = 1 } } });
                context.SaveChanges();
            }
            Assert.Equal(new[] { 4 }, await Signers(new { employeeCode = 1 }));
            Assert.Equal(new[] { 1 }, await Signers(new { employeeCode = 3, trackCode = 51 }));
        }
    }
}
