/*
 * Describes a finger-area request, its signatures and the bundle a signer gets before signing. The
 * request derives straight from AuditDto rather than WfRequestDto, so it declares its own
 * employee, date, track and status fields along with their display names.
 */
using System;
using System.Collections.Generic;

namespace Models.Workflow.AttendanceRequests.Dto
{
    public class FingerAreaEmployeeRequestDto : AuditDto
    {
        public int FingerAreaEmployeeRequestId { get; set; }
        public int EmployeeCode { get; set; }
        public DateTime? RequestDate { get; set; }
        public int FingerAreaCode { get; set; }
        public int FingerPrintType { get; set; }
        public int? TrackCode { get; set; }
        /// <summary>
        /// Unlike WfRequestDto's nullable status, this one is an int, so a body that leaves it out
        /// binds as 0.
        /// </summary>
        public int WfRequestStatusCode { get; set; }

        public string EmployeeName { get; set; }
        public string EmployeeArabicName { get; set; }
        public string StatusName { get; set; }
        public string StatusArabicName { get; set; }
    }

    public class FingerAreaEmployeeRequestSignatureDto : WfSignatureDto
    {
        public int FingerAreaEmployeeRequestSignatureId { get; set; }
        public int FingerAreaEmployeeRequestId { get; set; }
    }

    /// <summary>What a signer needs before signing a finger-area request: the request, its current level and the signatures waiting there.</summary>
    public class FingerAreaEmployeePrepareSignatureDto
    {
        public FingerAreaEmployeeRequestDto Request { get; set; }
        /// <summary>Null when every level is signed.</summary>
        public int? CurrentLevelNo { get; set; }
        public List<FingerAreaEmployeeRequestSignatureDto> WaitingSignatures { get; set; }
    }
}
