using System;
using System.Collections.Generic;

namespace Models.Workflow.AdministrativeRequests.Dto
{
    public class PenaltyRequestDto : AuditDto
    {
        public int? PenaltyRequestCode { get; set; }
        public int EmployeeCode { get; set; }
        public int PenaltyCode { get; set; }
        public DateTime PenaltyDate { get; set; }
        /// <summary>1 the first time in the year, 2 the second, ...</summary>
        public int? PenaltyRepeatType { get; set; }
        public decimal? DiscountByDay { get; set; }
        public decimal? DiscountByValue { get; set; }
        public int? TrackCode { get; set; }
        public int? WfRequestStatusCode { get; set; }
        public string Notes { get; set; }
        public bool? Canceled { get; set; }

        public string EmployeeName { get; set; }
        public string EmployeeArabicName { get; set; }
        public string PenaltyName { get; set; }
        public string PenaltyArabicName { get; set; }
        public string StatusName { get; set; }
        public string StatusArabicName { get; set; }
        public List<PenaltyRequestSignatureDto> PenaltyRequestSignatures { get; set; }
    }

    /// <summary>A penalty request and the amount it takes off pay.</summary>
    public class PenaltyRequestWithDiscountCust : PenaltyRequestDto
    {
        /// <summary>DiscountByDay days of the basic salary (a day is a thirtieth) plus DiscountByValue.</summary>
        public decimal DiscountAmount { get; set; }
    }

    public class PenaltyRequestSignatureDto
    {
        public int PenaltyRequestSignatureId { get; set; }
        public int PenaltyRequestCode { get; set; }
        public int LevelNo { get; set; }
        public long? UserCode { get; set; }
        public string UserName { get; set; }
        public string UserArabicName { get; set; }
        /// <summary>0 waiting, 1 approved, 2 rejected.</summary>
        public int SignatureStatus { get; set; }
        public DateTime? SignatureDate { get; set; }
        public string Notes { get; set; }
    }
}
