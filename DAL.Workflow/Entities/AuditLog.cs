/*
 * Holds the audit log row and the base classes the entities share. AuditEntity adds nullable
 * created and modified columns, and LookupEntity adds a code, name and Arabic name on top of them.
 * AuditLog records one action on one table row, with the caller details that LogData carries.
 */
using System;

namespace DAL.Workflow.Entities
{
    public class AuditLog
    {
        public int AuditLogId { get; set; }
        public string TableName { get; set; }
        public string KeyValue { get; set; }
        public string Action { get; set; }
        /// <summary>
        /// This is a long, like LogData.ActionBy, while employee codes elsewhere are int.
        /// </summary>
        public long UserCode { get; set; }
        public string IPAddress { get; set; }
        public int MenuCode { get; set; }
        public string WinUserName { get; set; }
        public DateTime ActionDate { get; set; }
    }

    /// <summary>The audit columns of a table.</summary>
    public abstract class AuditEntity
    {
        public int? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public int? ModifiedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }

    /// <summary>A lookup table: its code, name and Arabic name.</summary>
    public abstract class LookupEntity : AuditEntity
    {
        public int Code { get; set; }
        public string Name { get; set; }
        public string ArabicName { get; set; }
    }
}
