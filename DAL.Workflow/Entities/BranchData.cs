namespace DAL.Workflow.Entities
{
    public class HRStatus
    {
        public int HRStatusCode { get; set; }
        public bool HRActive { get; set; }
    }

    public class ConfigParameter
    {
        public string ParameterKey { get; set; }
        public string ParameterValue { get; set; }
    }

    /// <summary>A salary item of an employee; band 1 is the basic salary.</summary>
    public class EmployeeSalaryItem
    {
        public int EmployeeSalaryItemId { get; set; }
        public int EmployeeCode { get; set; }
        public int BandCode { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>A file attached to a request.</summary>
    public class RequestsFile
    {
        public long RequestsFileId { get; set; }
        public long RequestId { get; set; }
    }
}
