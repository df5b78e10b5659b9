using DAL.Workflow.Entities;
using DAL.Workflow.Entities.AttendanceRequests;
using DAL.Workflow.Entities.BasicData;
using Microsoft.EntityFrameworkCore;

namespace DAL.Workflow.ApplicationContext
{
    public partial class WorkflowContext
    {
        public DbSet<VacationRequest> VacationRequests { get; set; }
        public DbSet<VacationRequestSignature> VacationRequestSignatures { get; set; }
        public DbSet<RequestsFile> RequestsFiles { get; set; }
        public DbSet<OvertimeType> OvertimeTypes { get; set; }

        /// <summary>Runs the query and returns the first column of its first row (null when none).</summary>
        public object GetSqlQueryScalar(string sql)
        {
            using var command = Database.GetDbConnection().CreateCommand();
            command.CommandText = sql;
            Database.OpenConnection();
            try
            {
                return command.ExecuteScalar();
            }
            finally
            {
                Database.CloseConnection();
            }
        }

        /// <summary>Creates the views that stand in for SQL Server's stored procedures; called after EnsureCreated.</summary>
        public void CreateProcedureViews()
        {
            Database.ExecuteSqlRaw("CREATE VIEW IF NOT EXISTS Emp_GetEmployeeSalaryDetails AS SELECT EmployeeCode AS EmpCode, BandCode, Amount FROM EmployeeSalaryItems");
        }
    }
}
