/*
 * Runs the real program in-process for workflow tests, pointing its SQLite connection string and
 * mail pickup directory into a new temp folder per factory, and hands out clients that name the
 * caller in headers. The extensions send JSON, throw with the status code and body on any
 * non-success status, and parse the reply into a JsonElement.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace API.Workflow.Tests
{
    /// <summary>The real program on a fresh SQLite file and mail folder of its own.</summary>
    public class WorkflowFactory : WebApplicationFactory<Program>
    {
        /// <summary>
        /// A new GUID per factory instance keeps each factory's database and mail files apart.
        /// </summary>
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "workflow-tests-" + Guid.NewGuid().ToString("N"));

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            // Only the root folder is created here, not its mail subfolder.
            Directory.CreateDirectory(Folder);
            builder.UseSetting("ConnectionStrings:WorkflowConnection", $"Data Source={Path.Combine(Folder, "workflow.db")}");
            builder.UseSetting("Mail:PickupDirectory", Path.Combine(Folder, "mail"));
        }

        /// <summary>A client whose requests name the caller.</summary>
        public HttpClient Caller(int actionBy)
        {
            var client = CreateClient();
            // These headers ride on every request from this client; MenuCode and IsSendMail are
            // fixed at "1" and "true".
            client.DefaultRequestHeaders.Add("ActionBy", actionBy.ToString());
            client.DefaultRequestHeaders.Add("MenuCode", "1");
            client.DefaultRequestHeaders.Add("IsSendMail", "true");
            return client;
        }
    }

    public static class HttpJson
    {
        public static async Task<JsonElement> Json(this Task<HttpResponseMessage> call)
        {
            var response = await call;
            var text = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"{(int)response.StatusCode}: {text}");
            // An empty body returns default, whose ValueKind is Undefined, instead of failing to
            // parse.
            return text.Length == 0 ? default : JsonDocument.Parse(text).RootElement;
        }

        public static Task<JsonElement> PostJson(this HttpClient client, string url, object body) => client.PostAsJsonAsync(url, body).Json();
        public static Task<JsonElement> PutJson(this HttpClient client, string url, object body) => client.PutAsJsonAsync(url, body).Json();
        public static Task<JsonElement> GetJson(this HttpClient client, string url) => client.GetAsync(url).Json();
        public static Task<JsonElement> DeleteJson(this HttpClient client, string url) => client.DeleteAsync(url).Json();
    }
}
