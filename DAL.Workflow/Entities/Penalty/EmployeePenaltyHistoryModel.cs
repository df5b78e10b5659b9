/*
 * Holds one penalty of an employee's history in the shape of a PenaltyRequest joined with its
 * Penalty's names and status code.
 */
using System;

namespace DAL.Workflow.Models
{
    /// <summary>One penalty of an employee's history.</summary>
    public class EmployeePenaltyHistoryModel
    {
        public int PenaltyRequestCode { get; set; }
        public DateTime PenaltyDate { get; set; }
        public int PenaltyCode { get; set; }
        public string PenaltyName { get; set; }
        public string PenaltyArabicName { get; set; }
        public int? PenaltyRepeatType { get; set; }
        public decimal? DiscountByDay { get; set; }
        public decimal? DiscountByValue { get; set; }
        public int WfRequestStatusCode { get; set; }
    }
}
