/*
 * Checks the change day-off request and its signature controller over HTTP, the signature
 * preparation of finger area requests, and one migration. Day-off requests are posted, searched
 * newest first, read, edited, canceled and deleted, and the mail folder is read to count the
 * notices sent. Another fact follows one request through two signature levels, calling as each
 * approver in turn, and checks that level 2 cannot sign before level 1. Finger area requests are
 * seeded straight into WorkflowContext with their signatures in place, and the migration test
 * inspects the Up and Down operations without a database.
 */
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities.AttendanceRequests;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.Extensions.DependencyInjection;
using Migrations.Workflow.Migrations;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace API.Workflow.Tests
{
    public class AttendanceRequestTests : IClassFixture<WorkflowFactory>
    {
        private const string Url = "api/ChangeDayOffRequest";
        private const string SignatureUrl = "api/ChangeDayOffRequestSignature";
        private readonly WorkflowFactory _factory;

        public AttendanceRequestTests(WorkflowFactory factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task Change_day_off_request_is_posted_found_read_edited_canceled_and_deleted()
        {
            var client = _factory.Caller(1);
            // The first post carries both day-off dates and the second only notes, so the search
            // below finds two rows for employee 1.
            await client.PostJson(Url, new { employeeCode = 1, oldDayOffDate = "2026-12-18", newDayOffDate = "2026-12-20", notes = "first" });
            await client.PostJson(Url, new { employeeCode = 1, notes = "other" });
            var rows = (await client.PostJson($"{Url}/SearchChangeDayOffRequest", new { employeeCode = 1 })).GetProperty("rows").EnumerateArray().ToList();
            // The search answers the newest request first, so the second post is rows[0] and the
            // first is rows[1]; both ids are read as Int64.
            Assert.Equal(new[] { "other", "first" }, rows.Select(p => p.GetProperty("notes").GetString()));
            var (id, otherId) = (rows[1].GetProperty("changeDayoffRequestId").GetInt64(), rows[0].GetProperty("changeDayoffRequestId").GetInt64());

            // The new day-off date comes back as a date-time string at midnight with no offset.
            Assert.Equal("2026-12-20T00:00:00", (await client.GetJson($"{Url}/{id}")).GetProperty("newDayOffDate").GetString());
            var details = await client.GetJson($"{Url}/GetDetails/{id}");
            Assert.Equal("Ahmed Hassan", details.GetProperty("employeeName").GetString());
            Assert.Equal(new[] { "Mona Ali", "Omar Farouk" }, details.GetProperty("changeDayoffRequestSignatures").EnumerateArray().Select(p => p.GetProperty("userName").GetString()));

            // An edit changes the data, not the workflow state.
            await client.PutJson($"{Url}/{id}", new { employeeCode = 1, notes = "second", wfRequestStatusCode = 2 });
            details = await client.GetJson($"{Url}/GetDetails/{id}");
            // The notes change to the sent value, while wfRequestStatusCode stays 1 despite the 2
            // in the body and the two signatures are kept as they were.
            Assert.Equal(("second", 1, 2), (details.GetProperty("notes").GetString(), details.GetProperty("wfRequestStatusCode").GetInt32(), details.GetProperty("changeDayoffRequestSignatures").GetArrayLength()));

            // Cancel is a GET with the id in the query string; it must set status 4 and the
            // canceled flag.
            await client.GetJson($"{Url}/CancelRequest?id={otherId}");
            var canceled = await client.GetJson($"{Url}/{otherId}");
            Assert.Equal((4, true), (canceled.GetProperty("wfRequestStatusCode").GetInt32(), canceled.GetProperty("canceled").GetBoolean()));
            // An edit of a request that no longer waits asks nobody to sign: the only such mail is the one sent when it was posted.
            await client.PutJson($"{Url}/{otherId}", new { employeeCode = 1, notes = "after cancel" });
            // The mail folder belongs to the factory shared by this class, so the filter on this
            // request's own id in the Subject line is what limits Single to this request's
            // notices.
            Assert.Single(Directory.GetFiles(Path.Combine(_factory.Folder, "mail"), "*.eml").Select(File.ReadAllText), p => p.Contains($"Subject: ChangeDayoff request {otherId} waits"));

            // Both requests are removed, so the employee's search counts zero, and deleting an id
            // a second time must answer 500.
            await client.DeleteJson($"{Url}/{id}");
            await client.DeleteJson($"{Url}/{otherId}");
            Assert.Equal(0, (await client.PostJson($"{Url}/SearchChangeDayOffRequest", new { employeeCode = 1 })).GetProperty("totalCount").GetInt32());
            Assert.Equal(HttpStatusCode.InternalServerError, (await client.DeleteAsync($"{Url}/{id}")).StatusCode);
        }

        [Fact]
        public async Task Change_day_off_request_is_signed_in_turn_to_approval()
        {
            // Employee 4 is neither approver, so both levels, users 2 and 3, stay on the request.
            await _factory.Caller(4).PostJson(Url, new { employeeCode = 4, notes = "sign me" });
            var waiting = await _factory.Caller(2).PostJson($"{SignatureUrl}/GetRequestSignaturesByUser", new { srchUserId = 2 });
            // Only the level-1 user sees the request as waiting; user 3 sees nothing until level 1
            // has signed.
            var id = waiting.GetProperty("rows").EnumerateArray().Single().GetProperty("changeDayoffRequestId").GetInt64();
            Assert.Equal(0, (await _factory.Caller(3).PostJson($"{SignatureUrl}/GetRequestSignaturesByUser", new { srchUserId = 3 })).GetProperty("totalCount").GetInt32());

            // The test expects PostJson to throw HttpRequestException when user 3 signs out of
            // turn, and user 2 can still sign afterwards.
            await Assert.ThrowsAsync<HttpRequestException>(() => _factory.Caller(3).PostJson($"{SignatureUrl}/SaveSignature", new { changeDayoffRequestId = id, signatureStatus = 1 }));
            await _factory.Caller(2).PostJson($"{SignatureUrl}/SaveSignature", new { changeDayoffRequestId = id, signatureStatus = 1, notes = "ok" });
            waiting = await _factory.Caller(3).PostJson($"{SignatureUrl}/GetRequestSignaturesByUser", new { srchUserId = 3 });
            // Once level 1 has signed, user 3's waiting row carries both signature rows, named in
            // level order.
            Assert.Equal(new[] { "Mona Ali", "Omar Farouk" }, waiting.GetProperty("rows")[0].GetProperty("changeDayoffRequestSignatures").EnumerateArray().Select(p => p.GetProperty("userName").GetString()));
            await _factory.Caller(3).PostJson($"{SignatureUrl}/SaveSignature", new { changeDayoffRequestId = id, signatureStatus = 1, notes = "fine" });

            var client = _factory.Caller(4);
            // After both approvals the request's status is 2.
            Assert.Equal(2, (await client.GetJson($"{Url}/{id}")).GetProperty("wfRequestStatusCode").GetInt32());
            var signatures = (await client.GetJson($"{SignatureUrl}/GetChangeDayOffRequestSignature/{id}")).EnumerateArray().ToList();
            // Signatures come back in level order with each approver's notes. The first, read
            // again by its own id, must hold its user name and signature status 1.
            Assert.Equal(new[] { "ok", "fine" }, signatures.Select(p => p.GetProperty("notes").GetString()));
            var first = await client.GetJson($"{SignatureUrl}/GetSignatureById/{signatures[0].GetProperty("changeDayoffRequestSignatureId").GetInt32()}");
            Assert.Equal(("Mona Ali", 1), (first.GetProperty("userName").GetString(), first.GetProperty("signatureStatus").GetInt32()));
            // The history for employee 4 lists the same two signatures newest first, the reverse
            // of the order above.
            var history = await client.PostJson($"{SignatureUrl}/GetRequestHistory", new { employeeCode = 4 });
            Assert.Equal(new[] { "fine", "ok" }, history.GetProperty("rows").EnumerateArray().Select(p => p.GetProperty("notes").GetString()));
        }

        [Fact]
        public async Task Finger_area_request_is_prepared_for_its_waiting_signature()
        {
            // Two requests are seeded with fixed ids. Id 1 is pending, with level 1 signed by user
            // 2 and level 2 open for user 3. Id 2 is at status 3, with level 1 at signature status
            // 2.
            using (var scope = _factory.Services.CreateScope())
            {
                var context = scope.ServiceProvider.GetRequiredService<WorkflowContext>();
                context.FingerAreaEmployeeRequests.Add(new FingerAreaEmployeeRequest
                {
                    FingerAreaEmployeeRequestId = 1, EmployeeCode = 1, FingerAreaCode = 5, FingerPrintType = 2, TrackCode = 1, WfRequestStatusCode = 1,
                    FingerAreaEmployeeRequestSignatures =
                    {
                        new FingerAreaEmployeeRequestSignature { LevelNo = 1, UserCode = 2, SignatureStatus = 1, SignatureDate = DateTime.Now },
                        new FingerAreaEmployeeRequestSignature { LevelNo = 2, UserCode = 3 }
                    }
                });
                context.FingerAreaEmployeeRequests.Add(new FingerAreaEmployeeRequest { FingerAreaEmployeeRequestId = 2, EmployeeCode = 1, WfRequestStatusCode = 3,
                    FingerAreaEmployeeRequestSignatures = { new FingerAreaEmployeeRequestSignature { LevelNo = 1, UserCode = 2, SignatureStatus = 2 }, new FingerAreaEmployeeRequestSignature { LevelNo = 2, UserCode = 3 } } });
                context.SaveChanges();
            }
            // A client from CreateClient is used, so this route is expected to answer without a
            // caller.
            var client = _factory.CreateClient();
            var url = "api/FingerAreaEmployeeRequest/GetPrepareForSignatureSave/";

            var prepared = await client.GetJson(url + 1);
            Assert.Equal((2, "Ahmed Hassan"), (prepared.GetProperty("request").GetProperty("fingerPrintType").GetInt32(), prepared.GetProperty("request").GetProperty("employeeName").GetString()));
            // The current level is the first one without a signature, 2 here, and the single
            // waiting signature belongs to that level's user.
            Assert.Equal(2, prepared.GetProperty("currentLevelNo").GetInt32());
            Assert.Equal("Omar Farouk", prepared.GetProperty("waitingSignatures").EnumerateArray().Single().GetProperty("userName").GetString());

            // Nothing waits on a request that is no longer pending; an unknown request is a problem.
            Assert.Equal(0, (await client.GetJson(url + 2)).GetProperty("waitingSignatures").GetArrayLength());
            Assert.Equal(HttpStatusCode.InternalServerError, (await client.GetAsync(url + 9)).StatusCode);
        }

        /// <summary>SQLite cannot alter a column without the migration's target model, which this file lacks: its operations are checked.</summary>
        [Fact]
        public void Migration_turns_FingerPrintType_from_bit_to_int_and_back()
        {
            // Each direction holds exactly one operation, an AlterColumnOperation on the same
            // table and column. Up changes bool/bit to int/int and Down does the reverse, with
            // OldColumn describing the type being replaced.
            var migration = new UpdateFingerPrintType();
            var up = Assert.IsType<AlterColumnOperation>(migration.UpOperations.Single());
            var down = Assert.IsType<AlterColumnOperation>(migration.DownOperations.Single());
            Assert.All(new[] { up, down }, p => Assert.Equal(("FingerAreaEmployeeRequests", "FingerPrintType"), (p.Table, p.Name)));
            Assert.Equal((typeof(int), "int", typeof(bool), "bit"), (up.ClrType, up.ColumnType, up.OldColumn.ClrType, up.OldColumn.ColumnType));
            Assert.Equal((typeof(bool), "bit", typeof(int), "int"), (down.ClrType, down.ColumnType, down.OldColumn.ClrType, down.OldColumn.ColumnType));
        }
    }
}
