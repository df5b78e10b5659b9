using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Workflow.Entities.BasicData
{
    /// <summary>An overtime window (inclusive at both ends) and the factor its minutes are paid at.</summary>
    public class OvertimeType
    {
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int OvertimeTypeCode { get; set; }
        public TimeSpan? FromTime { get; set; }
        public TimeSpan? ToTime { get; set; }
        public double Factor { get; set; }
    }
}
