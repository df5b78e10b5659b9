using System;
using System.Collections.Generic;

// The change-day-off controllers take their DTOs from this namespace.
namespace Models.Workflow.AdministrativeRequests.Dto
{
    public class ChangeDayoffRequestDto : WfRequestDto
    {
        public long? ChangeDayoffRequestId { get; set; }
        public DateTime? OldDayOffDate { get; set; }
        public DateTime? NewDayOffDate { get; set; }
        public List<ChangeDayoffRequestSignatureDto> ChangeDayoffRequestSignatures { get; set; }
    }

    public class ChangeDayoffRequestSignatureDto : WfSignatureDto
    {
        public int ChangeDayoffRequestSignatureId { get; set; }
        public long ChangeDayoffRequestId { get; set; }
        /// <summary>The signer (the caller) of a signature being saved.</summary>
        public long UserId { get; set; }
    }
}
