using System;

namespace DAL.Workflow.Models
{
    public class EmployeeInfo
    {
        public int EmployeeCode { get; set; }
        public string Name { get; set; }
        public string Arabic_Name { get; set; }
        public string DivisionCode { get; set; }
        public string DepartmentCode { get; set; }
        public string SectionCode { get; set; }
        public int? GeneralTypeCode { get; set; }
        public DateTime? ContractExpireDate { get; set; }
    }

    /// <summary>The search of the branch employee lists; the repository does not read it.</summary>
    public class EmployeeSearch
    {
    }

    /// <summary>A row of the salary-details procedure.</summary>
    public class SalaryItem
    {
        public int BandCode { get; set; }
        public double? Amount { get; set; }
        public double? ItemValue { get; set; }
    }
}
