/*
 * For each academic lookup route, creates, lists, reads, updates and deletes one row as caller 7
 * and checks the JSON answers. The xUnit class fixture shares one WorkflowFactory across all
 * cases, so rows from earlier cases remain. Each case therefore checks only the code it created
 * itself.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace API.Workflow.Tests
{
    public class AcademicLookupTests : IClassFixture<WorkflowFactory>
    {
        private readonly WorkflowFactory _factory;

        public AcademicLookupTests(WorkflowFactory factory)
        {
            _factory = factory;
        }

        [Theory]
        [InlineData("AcademicAwardType")]
        [InlineData("AcademicBeneficiaryType")]
        [InlineData("AcademicCoExtraCurricularLocation")]
        [InlineData("AcademicCommitteeAuthorization")]
        [InlineData("AcademicCommitteeCategory")]
        [InlineData("AcademicCommitteeLevel")]
        [InlineData("AcademicCommitteeRole")]
        [InlineData("AcademicCommitteeType")]
        [InlineData("AcademicNURole")]
        [InlineData("AcademicOnCampusLocation")]
        [InlineData("AcademicOutcomeType")]
        [InlineData("AcademicPGSupervisionStatus")]
        [InlineData("AcademicPartener")]
        [InlineData("AcademicProfDevCommunityServiceStatus")]
        [InlineData("AcademicProfDevCommunityServiceType")]
        [InlineData("AcademicProgramTitleType")]
        [InlineData("AcademicProjectType")]
        [InlineData("AcademicResearchProfileType")]
        [InlineData("AcademicSchoolTitleType")]
        [InlineData("AcademicScientificActivityType")]
        [InlineData("AcademicScopusCategory")]
        [InlineData("AcademicSemester")]
        [InlineData("AcademicSponserRole")]
        public async Task Lookup_is_created_listed_read_updated_and_deleted(string route)
        {
            var client = _factory.Caller(7);
            var url = "api/" + route;

            var created = await client.PostJson(url, new { name = "First", arabicName = "أول" });
            var code = created.GetProperty("code").GetInt32();
            // A positive code shows the server assigned one rather than leaving 0.
            Assert.True(code > 0);
            // Checks the audit stamp: createdBy must equal the 7 passed to Caller.
            Assert.Equal(7, created.GetProperty("createdBy").GetInt32());

            var all = await client.GetJson(url);
            Assert.Contains(all.EnumerateArray(), row => row.GetProperty("code").GetInt32() == code);

            // Only name is sent. The read that follows checks that arabicName still holds "أول",
            // so an update must not clear fields it was not given.
            await client.PutJson($"{url}/{code}", new { name = "Second" });
            var read = await client.GetJson($"{url}/{code}");
            Assert.Equal("Second", read.GetProperty("name").GetString());
            Assert.Equal("أول", read.GetProperty("arabicName").GetString());

            await client.DeleteJson($"{url}/{code}");
            all = await client.GetJson(url);
            Assert.DoesNotContain(all.EnumerateArray(), row => row.GetProperty("code").GetInt32() == code);
            // Deleting a code that is already gone is expected to answer 500, not 404.
            Assert.Equal(HttpStatusCode.InternalServerError, (await client.DeleteAsync($"{url}/{code}")).StatusCode);
        }
    }
}
