using System;
using System.Collections.Generic;

namespace DAL.Workflow.Entities.AttendanceRequests
{
    /// <summary>An employee's request to take another day off instead of his usual one.</summary>
    public class ChangeDayoffRequest : AuditEntity, IWfRequest
    {
        public long ChangeDayoffRequestId { get; set; }
        public int EmployeeCode { get; set; }
        public DateTime? RequestDate { get; set; }
        public DateTime? OldDayOffDate { get; set; }
        public DateTime? NewDayOffDate { get; set; }
        public int? TrackCode { get; set; }
        public int WfRequestStatusCode { get; set; }
        public string Notes { get; set; }
        public bool Canceled { get; set; }

        public Employee Employee { get; set; }
        public WfRequestStatus WfRequestStatus { get; set; }
        public List<ChangeDayoffRequestSignature> ChangeDayoffRequestSignatures { get; set; } = new List<ChangeDayoffRequestSignature>();
    }

    public class ChangeDayoffRequestSignature : IWfSignature
    {
        public int ChangeDayoffRequestSignatureId { get; set; }
        public long ChangeDayoffRequestId { get; set; }
        public int LevelNo { get; set; }
        public int UserCode { get; set; }
        public int SignatureStatus { get; set; }
        public DateTime? SignatureDate { get; set; }
        public string Notes { get; set; }

        public Employee User { get; set; }
    }
}
