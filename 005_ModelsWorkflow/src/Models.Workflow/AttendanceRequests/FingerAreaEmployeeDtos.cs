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
        public int WfRequestStatusCode { get; set; }

        public string EmployeeName { get; set; }
        public string EmployeeArabicName { get; set; }
        public string WfRequestStatusName { get; set; }
        public string WfRequestStatusArabicName { get; set; }
    }

    public class FingerAreaEmployeeRequestSignatureDto
    {
        public int FingerAreaEmployeeRequestSignatureId { get; set; }
        public int FingerAreaEmployeeRequestId { get; set; }
        public int LevelNo { get; set; }
        public int UserCode { get; set; }
        public string UserName { get; set; }
        public string UserArabicName { get; set; }
        /// <summary>0 waiting, 1 approved, 2 rejected.</summary>
        public int SignatureStatus { get; set; }
        public DateTime? SignatureDate { get; set; }
        public string Notes { get; set; }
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
