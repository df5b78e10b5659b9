using System;
using System.Collections.Generic;

// The change-day-off controllers take their DTOs from this namespace.
namespace Models.Workflow.AdministrativeRequests.Dto
{
    public class ChangeDayoffRequestDto : AuditDto
    {
        public long? ChangeDayoffRequestId { get; set; }
        public int EmployeeCode { get; set; }
        public DateTime? RequestDate { get; set; }
        public DateTime? OldDayOffDate { get; set; }
        public DateTime? NewDayOffDate { get; set; }
        public int? TrackCode { get; set; }
        public int? WfRequestStatusCode { get; set; }
        public string Notes { get; set; }
        public bool? Canceled { get; set; }

        public string EmployeeName { get; set; }
        public string EmployeeArabicName { get; set; }
        public string WfRequestStatusName { get; set; }
        public string WfRequestStatusArabicName { get; set; }
        public List<ChangeDayoffRequestSignatureDto> ChangeDayoffRequestSignatures { get; set; }
    }

    public class ChangeDayoffRequestSignatureDto
    {
        public int ChangeDayoffRequestSignatureId { get; set; }
        public long ChangeDayoffRequestId { get; set; }
        public int LevelNo { get; set; }
        public int UserCode { get; set; }
        public string UserName { get; set; }
        public string UserArabicName { get; set; }
        /// <summary>The signer (the caller) of a signature being saved.</summary>
        public long UserId { get; set; }
        /// <summary>0 waiting, 1 approved, 2 rejected.</summary>
        public int SignatureStatus { get; set; }
        public DateTime? SignatureDate { get; set; }
        public string Notes { get; set; }
    }
}
