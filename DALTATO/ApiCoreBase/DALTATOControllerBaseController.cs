/*
 * Serves as the base class for the API controllers. It holds the configuration and the integration
 * link it is given, and exposes data about the caller. ActionBy, MenuCode, WinUserName and
 * IsFromMobile are read through Header from the current request's headers, and fall back to 0,
 * false or null when a header is missing or does not parse. GetOk and GetProblem wrap values and
 * exceptions into HTTP answers. Every caller property reads HttpContext, so it works only while a
 * request is being handled.
 */
using DALTATO.Integration;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DALTATO.ApiCoreBase
{
    /// <summary>
    /// Base of every controller: routes under api/[controller], reads the caller's data from the
    /// request headers and shapes the answers.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class DALTATOControllerBaseController : ControllerBase
    {
        #region Fields
        protected readonly IConfiguration _configuration;
        protected readonly IIntegrationManagerForCore _integrationManager;
        #endregion Fields

        #region Constructor
        public DALTATOControllerBaseController(IConfiguration configuration, IIntegrationManagerForCore integrationManager)
        {
            _configuration = configuration;
            _integrationManager = integrationManager;
        }
        #endregion Constructor

        #region Caller data
        /// <summary>The caller's user code (header ActionBy), 0 when not sent.</summary>
        public long ActionBy => long.TryParse(Header("ActionBy"), out var value) ? value : 0;
        public int MenuCode => int.TryParse(Header("MenuCode"), out var value) ? value : 0;
        public string WinUserName => Header("WinUserName");
        /// <summary>
        /// The result is true only when the header parses as a boolean and is true, so "1" or "yes"
        /// give false.
        /// </summary>
        public bool IsFromMobile => bool.TryParse(Header("IsFromMobile"), out var value) && value;
        public string IPAddress => HttpContext.Connection.RemoteIpAddress?.ToString();
        /// <summary>
        /// The server's local clock is read anew on each access, so two reads in one request can
        /// differ.
        /// </summary>
        public DateTime ActionDate => DateTime.Now;
        public bool IsAuditingDataEnabled => _configuration.GetValue<bool>("IsAuditingDataEnabled");

        public DateTime GetClientDateTime(DateTime utc)
        {
            // Converts with the server's time zone. A value of kind Local comes back unchanged,
            // and one of kind Unspecified is treated as UTC.
            return utc.ToLocalTime();
        }

        private string Header(string name)
        {
            // When a header is sent more than once, only its first value is used.
            return HttpContext.Request.Headers.TryGetValue(name, out var value) ? value.FirstOrDefault() : null;
        }
        #endregion Caller data

        #region Answers
        public IActionResult GetOk(object value)
        {
            return Ok(value);
        }

        public Task<IActionResult> GetProblem(Exception ex)
        {
            // Problem answers 500 with a problem-details body whose detail is the exception
            // message. It comes already completed in a task so callers can await it.
            return Task.FromResult<IActionResult>(Problem(detail: ex.Message));
        }
        #endregion Answers
    }
}
