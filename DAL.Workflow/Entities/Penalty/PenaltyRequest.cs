using System;
using System.Collections.Generic;

namespace DAL.Workflow.Entities
{
    /// <summary>A penalty raised against an employee and the discount it takes off pay.</summary>
    public class PenaltyRequest : WfRequest
    {
        public int PenaltyRequestCode { get; set; }
        public int PenaltyCode { get; set; }
        public DateTime PenaltyDate { get; set; }
        /// <summary>1 the first time in the year, 2 the second, ...</summary>
        public int? PenaltyRepeatType { get; set; }
        public decimal? DiscountByDay { get; set; }
        public decimal? DiscountByValue { get; set; }

        public Employee Employee { get; set; }
        public Penalty Penalty { get; set; }
        public WfRequestStatus Status { get; set; }
        public List<PenaltyRequestSignature> PenaltyRequestSignatures { get; set; } = new List<PenaltyRequestSignature>();
    }

    public class PenaltyRequestSignature : WfSignature
    {
        public int PenaltyRequestSignatureId { get; set; }
        public int PenaltyRequestCode { get; set; }

        public Employee User { get; set; }
    }

    /// <summary>The penalty lookup (seeded).</summary>
    public class Penalty : LookupEntity { }

    /// <summary>The discount a penalty allows for one repeat type.</summary>
    public class PenaltyDiscount
    {
        public int PenaltyCode { get; set; }
        public int PenaltyRepeatType { get; set; }
        public decimal? DiscountByDay { get; set; }
        public decimal? DiscountByValue { get; set; }
    }
}
