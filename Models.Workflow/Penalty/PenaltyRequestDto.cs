using System;
using System.Collections.Generic;

namespace Models.Workflow.AdministrativeRequests.Dto
{
    public class PenaltyRequestDto : WfRequestDto
    {
        public int? PenaltyRequestCode { get; set; }
        public int PenaltyCode { get; set; }
        public DateTime PenaltyDate { get; set; }
        /// <summary>1 the first time in the year, 2 the second, ...</summary>
        public int? PenaltyRepeatType { get; set; }
        public decimal? DiscountByDay { get; set; }
        public decimal? DiscountByValue { get; set; }
        public string PenaltyName { get; set; }
        public string PenaltyArabicName { get; set; }
        public List<PenaltyRequestSignatureDto> PenaltyRequestSignatures { get; set; }
    }

    /// <summary>A penalty request and the amount it takes off pay.</summary>
    public class PenaltyRequestWithDiscountCust : PenaltyRequestDto
    {
        /// <summary>DiscountByDay days of the basic salary (a day is a thirtieth) plus DiscountByValue.</summary>
        public decimal DiscountAmount { get; set; }
    }

    public class PenaltyRequestSignatureDto : WfSignatureDto
    {
        public int PenaltyRequestSignatureId { get; set; }
        public int PenaltyRequestCode { get; set; }
    }
}
