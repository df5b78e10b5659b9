// Stand-in for the link to outside systems: no mail server is reached; each mail is written as an
// .eml file into the folder of the setting Mail:PickupDirectory.
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;

namespace DALTATO.Integration
{
    /// <summary>The link to outside systems.</summary>
    public interface IIntegrationManagerForCore
    {
        void SendMail(IEnumerable<string> to, string subject, string body);
    }

    /// <summary>
    /// Writes each mail as an .eml file into the folder of the setting Mail:PickupDirectory.
    /// </summary>
    public class IntegrationManager : IIntegrationManagerForCore
    {
        #region Fields
        private readonly IConfiguration _configuration;
        #endregion Fields

        #region Constructor
        public IntegrationManager(IConfiguration configuration)
        {
            _configuration = configuration;
        }
        #endregion Constructor

        public void SendMail(IEnumerable<string> to, string subject, string body)
        {
            var folder = Path.GetFullPath(_configuration["Mail:PickupDirectory"]);
            Directory.CreateDirectory(folder);
            using var message = new MailMessage { From = new MailAddress(_configuration["Mail:From"]), Subject = subject, Body = body };
            foreach (var address in to)
                message.To.Add(address);
            using var client = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = folder };
            client.Send(message);
        }
    }
}
