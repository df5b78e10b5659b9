/*
 * Reads employee data for one branch. A single basic-salary figure comes from a stored procedure,
 * and filtered employee lists come from either the EF context or raw Dapper SQL. Every list query
 * first limits employees to active ones. When the country is "EG" it uses the Active flag.
 * Otherwise it takes the status codes that HRStatus marks with HRActive = 1 and matches employees
 * against them. The Dapper queries open their own connection from the branch id. The EF query and
 * the salary call use the configured branch connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Dapper;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
using DAL.Workflow.IRepositories;
using DAL.Workflow.Models;
using DALTATO.Dapper;
using DALTATO.ExtensionMethods;

namespace DAL.Workflow.Repositories
{
    public partial class EmployeeRepo : IEmployeeRepo<Employee>, IDisposable
    {
        public double GetEmployeeBasicSalary(int empCode)
        {
             // execute the Stored Procedure
            var query = "exec  Emp_GetEmployeeSalaryDetails @EmpCode =" + empCode.ToString();
            // Each row's Amount is mapped into ItemValue. Only band code 1 counts as basic salary.
            // If no row has band 1, FirstOrDefault yields null and the result falls back to 0.
            return DapperDataLayer.Query<SalaryItem>(ConnectionManager.BranchConnectionString, query, null)
                                .ToList().Select(e => new SalaryItem { BandCode = e.BandCode, ItemValue = e.Amount }).ToList()
                                .Where(p => p.BandCode == 1).Select(p => p.ItemValue).FirstOrDefault() ?? 0;
        }
        public List<EmployeeInfo> GetEmployeesList(byte locationCode, List<byte?> locationCodeList, List<string> divisionCodeList, List<string> departmentCodeList, List<string> sectionCodeList, List<string> positionCodeList, List<byte?> levelCodeList, string country, bool _isLocationMandatory)
        {
            // The active status codes are loaded into memory up front so the EF query can use them
            // in a Contains check.
            var statusQuery = "SELECT HRStatusCode from HRStatus where HRActive=1";
            var statusList = DapperDataLayer.Query<int>(ConnectionManager.BranchConnectionString, statusQuery, null).ToList();

            // A null country takes the status-code branch here, since only an exact "EG" uses the
            // Active flag. When _isLocationMandatory is true, only employees at locationCode
            // match. Otherwise any employee with a location passes. Each WhereIf filter applies
            // only when its list is non-null and non-empty, so a null or empty list means that
            // dimension is not filtered.
            return _context.Employees.Where(p => country == "EG" ? p.Active == 1 : statusList.Contains(p.HrstatusCode.Value))
                .Where(p => _isLocationMandatory ? p.LocationCode == locationCode : p.LocationCode != null)
                .WhereIf(sectionCodeList != null && sectionCodeList.Count > 0, p => sectionCodeList.Contains(p.SectionCode))
                .WhereIf(locationCodeList != null && locationCodeList.Count > 0, p => locationCodeList.Contains(p.LocationCode))
                .WhereIf(divisionCodeList != null && divisionCodeList.Count > 0, p => divisionCodeList.Contains(p.DivisionCode))
                .WhereIf(departmentCodeList != null && departmentCodeList.Count > 0, p => departmentCodeList.Contains(p.DepartmentCode))
                .WhereIf(positionCodeList != null && positionCodeList.Count > 0, p => positionCodeList.Contains(p.PositionCode))
                .WhereIf(levelCodeList != null && levelCodeList.Count > 0, p => levelCodeList.Contains(p.LevelCode))
                .Select(s => new EmployeeInfo
                {
                    EmployeeCode = s.EmployeeCode,
                    DepartmentCode = s.DepartmentCode,
                    SectionCode = s.SectionCode,
                    DivisionCode = s.DivisionCode,
                    Name = s.Name,
                    Arabic_Name = s.ArabicName,
                    GeneralTypeCode = s.GeneralTypeCode
                }).ToList();
        }
        /// <summary>
        /// Unlike GetEmployeesList, this treats a null or empty country the same as "EG".
        /// </summary>
        public List<EmployeeInfo> GetEmployeesByBranchId(int branchId, string country, bool isLocationMandatory, EmployeeSearch search)
        {
            var connectionString = ConnectionManager.GetConnectionStringByBranch(branchId);
            var employees = new List<EmployeeInfo>();
            using (IDbConnection sqlConn = new SqlConnection(connectionString))
            {
                var sql = new StringBuilder();
                sql.AppendLine("SELECT e.EmployeeCode, e.Name, e.Arabic_Name,e.ContractExpireDate ");
                sql.AppendLine("FROM Employees e ");
                // "1=1" lets each later condition be appended uniformly with a leading AND.
                sql.AppendLine("Where 1=1 ");
                if (string.IsNullOrEmpty(country) || country == "EG")
                {
                    sql.AppendLine(" AND e.Active = 1");
                }
                else
                {
                    var statusQuery = "SELECT HRStatusCode FROM HRStatus WHERE HRActive = 1";
                    // The status codes are read over the same connection and inlined as a
                    // comma-separated IN list. For example, codes 1 and 3 produce "AND
                    // e.HRStatusCode IN (1,3)".
                    var statusList = sqlConn.Query<int>(statusQuery).ToList();
                    var statusCodes = string.Join(",", statusList);
                    sql.AppendLine("AND e.HRStatusCode IN (" + statusCodes + ") ");
                }

                var DataList = sqlConn.Query<EmployeeInfo>(sql.ToString()).ToList();
                sqlConn.Close();

                // Copies only the four selected columns into fresh EmployeeInfo objects.
                employees = DataList.Select(p => new EmployeeInfo()
                {
                    EmployeeCode = p.EmployeeCode,
                    Name = p.Name,
                    Arabic_Name = p.Arabic_Name,
                    ContractExpireDate = p.ContractExpireDate
                }).ToList();

            }

            return employees;
        }
        public List<EmployeeInfo> GetEmployeesIsActiveByBranchId(int branchId, string country, bool isLocationMandatory, EmployeeSearch search)
        {
            var month = 0;
            var year = 0;
            var connectionString = ConnectionManager.GetConnectionStringByBranch(branchId);
            var employees = new List<EmployeeInfo>();
            var fromDate = DateTime.Today;
            var toDate = DateTime.Today;

            // Reads a config value through a key-formatted scalar query and converts it to bool.
            // It controls whether resigned employees within the period are shown instead of only
            // active ones.
            var attendDisplayResignationEmployee = Convert.ToBoolean(_context.GetSqlQueryScalar(string.Format(ConfigParametersKeys.QueryGetConfigParameterValueByKey, ConfigParametersKeys.AttendDisplayResignationEmployee)));

            var startPeriodTransaction = Convert.ToInt32(_context.GetSqlQueryScalar(string.Format(ConfigParametersKeys.QueryGetConfigParameterValueByKey, ConfigParametersKeys.WFStartPeriodTransaction)));
            // When the period starts on day 1, it is the calendar month itself. Otherwise it
            // begins in the previous month, and month 1 wraps back to month 12.
            var monthFrom = startPeriodTransaction == 1 ? month : month == 1 ? 12 : month - 1;
            // The year steps back only when the period starts mid-month and the month is 1. For
            // example, a start day of 21 with month 1 of year Y gives a range from day 21 of month
            // 12 in Y-1 to day 20 of month 1 in Y.
            var yearFrom = (startPeriodTransaction != 1) && month == 1 ? year - 1 : year;
            if (month > 0 && year > 0)
            {
                fromDate = new DateTime(yearFrom, monthFrom, startPeriodTransaction);
                // A period starting on day 1 ends on day 1 of the following month.
                toDate = startPeriodTransaction != 1 ? new DateTime(year, month, startPeriodTransaction - 1) : new DateTime(year, month, startPeriodTransaction).AddMonths(1);
            }
            using (IDbConnection sqlConn = new SqlConnection(connectionString))
            {
                var sql = new StringBuilder();
                sql.AppendLine("SELECT e.EmployeeCode, e.Name, e.Arabic_Name,e.ContractExpireDate ");
                sql.AppendLine("FROM Employees e ");
                sql.AppendLine("WHERE 1=1 ");
                // The active-status filter is dropped only when showing resigned employees is
                // enabled and a month and year are both set.
                if (!(attendDisplayResignationEmployee && (month != 0 && year != 0)))
                {
                    if (string.IsNullOrEmpty(country) || country == "EG")
                    {
                        sql.AppendLine(" AND e.Active = 1");
                    }
                    else
                    {
                        var statusQuery = "SELECT HRStatusCode from HRStatus where HRActive=1";
                        var statusList = sqlConn.Query<int>(statusQuery).ToList();
                        var statusCodes = string.Join(",", statusList);
                        sql.AppendLine("AND e.HRStatusCode IN (" + statusCodes + ") ");
                    }
                }
                // Includes employees who resigned on or after the period start.
                if (attendDisplayResignationEmployee && (month > 0 && year > 0))
                {
                    sql.AppendLine("AND e.ResignationDate >= @fromDate");
                }
                // Keeps employees with no resignation or a resignation after the period end.
                if (!(attendDisplayResignationEmployee) && month > 0 && year > 0)
                {
                    sql.AppendLine("AND (e.ResignationDate IS NULL OR e.ResignationDate > @toDate)");
                }

                // Both dates are always passed as parameters, even when the SQL references
                // neither.
                var DataList = sqlConn.Query<EmployeeInfo>(sql.ToString(), new { fromDate, toDate }).ToList();
                sqlConn.Close();

                employees = DataList.Select(p => new EmployeeInfo()
                {
                    EmployeeCode = p.EmployeeCode,
                    Name = p.Name,
                    Arabic_Name = p.Arabic_Name,
                    ContractExpireDate = p.ContractExpireDate
                }).ToList();

            }

            return employees;
        }
    }
}
