/*
 * Holds a change-day-off request and its signatures. The request inherits the employee, date,
 * track, status, notes and cancel flag from WfRequest and adds the old and new day-off dates. Each
 * signature row points back to its request through ChangeDayoffRequestId.
 */
using System;
using System.Collections.Generic;

namespace DAL.Workflow.Entities.AttendanceRequests
{
    /// <summary>An employee's request to take another day off instead of his usual one.</summary>
    public class ChangeDayoffRequest : WfRequest
    {
        public long ChangeDayoffRequestId { get; set; }
        public DateTime? OldDayOffDate { get; set; }
        public DateTime? NewDayOffDate { get; set; }

        public Employee Employee { get; set; }
        public WfRequestStatus WfRequestStatus { get; set; }
        public List<ChangeDayoffRequestSignature> ChangeDayoffRequestSignatures { get; set; } = new List<ChangeDayoffRequestSignature>();
    }

    public class ChangeDayoffRequestSignature : WfSignature
    {
        public int ChangeDayoffRequestSignatureId { get; set; }
        public long ChangeDayoffRequestId { get; set; }

        public Employee User { get; set; }
    }
}
