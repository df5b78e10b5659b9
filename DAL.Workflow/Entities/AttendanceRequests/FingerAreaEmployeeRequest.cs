/*
 * Holds the placing of an employee on a fingerprint area, with its signatures. Unlike the requests
 * built on WfRequest, it takes AuditEntity and IWfRequest separately. It therefore carries the
 * same employee, date, track and status columns, but no Notes or Canceled flag.
 */
using System;
using System.Collections.Generic;

namespace DAL.Workflow.Entities.AttendanceRequests
{
    /// <summary>An employee put on a fingerprint area; its rows come from outside this program.</summary>
    public class FingerAreaEmployeeRequest : AuditEntity, IWfRequest
    {
        public int FingerAreaEmployeeRequestId { get; set; }
        public int EmployeeCode { get; set; }
        public DateTime? RequestDate { get; set; }
        public int FingerAreaCode { get; set; }
        public int FingerPrintType { get; set; }
        public int? TrackCode { get; set; }
        public int WfRequestStatusCode { get; set; }

        public Employee Employee { get; set; }
        public WfRequestStatus WfRequestStatus { get; set; }
        public List<FingerAreaEmployeeRequestSignature> FingerAreaEmployeeRequestSignatures { get; set; } = new List<FingerAreaEmployeeRequestSignature>();
    }

    public class FingerAreaEmployeeRequestSignature : WfSignature
    {
        public int FingerAreaEmployeeRequestSignatureId { get; set; }
        /// <summary>
        /// This is an int, matching FingerAreaEmployeeRequestId, which links each signature to its
        /// request.
        /// </summary>
        public int FingerAreaEmployeeRequestId { get; set; }

        public Employee User { get; set; }
    }
}
