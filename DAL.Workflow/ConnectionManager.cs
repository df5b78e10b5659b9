// Stand-in for the branch databases, which can't be had here: every branch answers the configured
// WorkflowConnection, the same SQLite file.
namespace DAL.Workflow
{
    /// <summary>The branch databases; here every branch is the configured WorkflowConnection.</summary>
    public static class ConnectionManager
    {
        public static string BranchConnectionString { get; private set; }

        /// <summary>Called once at start with the configured connection string.</summary>
        public static void Setup(string connectionString)
        {
            BranchConnectionString = connectionString;
        }

        public static string GetConnectionStringByBranch(int branchId)
        {
            return BranchConnectionString;
        }
    }

    /// <summary>The config parameters the repositories read, and the query that reads one by key.</summary>
    public static class ConfigParametersKeys
    {
        public const string QueryGetConfigParameterValueByKey = "SELECT ParameterValue FROM ConfigParameters WHERE ParameterKey = '{0}'";
        public const string AttendDisplayResignationEmployee = "AttendDisplayResignationEmployee";
        public const string WFStartPeriodTransaction = "WFStartPeriodTransaction";
        public const string WFYearlyVacationDays = "WFYearlyVacationDays";
    }
}
