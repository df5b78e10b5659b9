namespace DAL.Workflow
{
    /// <summary>The caller's details that a service writes into the audit log.</summary>
    public class LogData
    {
        public string IPAddress { get; set; }
        public long ActionBy { get; set; }
        public int MenuCode { get; set; }
        public string WinUserName { get; set; }
        public bool IsAuditingDataEnabled { get; set; }
    }

    /// <summary>Whether a service mails the people an operation yields.</summary>
    public class SendMailData
    {
        public bool IsSendMail { get; set; }
        public bool IsGeneralPassword { get; set; }
    }

    public static class HeaderData
    {
        /// <summary>The Windows user name logged for requests made from the mobile app.</summary>
        public const string MobileUserName = "Mobile";

        public static LogData CreateLogData(string IPAddress, long ActionBy, int MenuCode, string WinUserName, bool IsEnableAudit)
        {
            return new LogData { IPAddress = IPAddress, ActionBy = ActionBy, MenuCode = MenuCode, WinUserName = WinUserName, IsAuditingDataEnabled = IsEnableAudit };
        }

        public static SendMailData SendMailData(bool isSendMail, bool isGeneralPassword)
        {
            return new SendMailData { IsSendMail = isSendMail, IsGeneralPassword = isGeneralPassword };
        }
    }
}
