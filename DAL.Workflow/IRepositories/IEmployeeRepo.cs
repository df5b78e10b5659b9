/*
 * Declares the employee reads: one employee's basic salary, and EmployeeInfo lists filtered by
 * location, organisation codes and country. The lists are filtered either across given code lists
 * or for a branch, with or without the active filter.
 */
using System.Collections.Generic;
using DAL.Workflow.Models;

namespace DAL.Workflow.IRepositories
{
    public interface IEmployeeRepo<T>
    {
        /// <summary>
        /// EmployeeSalaryItem marks band 1 as the basic salary.
        /// </summary>
        double GetEmployeeBasicSalary(int empCode);
        List<EmployeeInfo> GetEmployeesList(byte locationCode, List<byte?> locationCodeList, List<string> divisionCodeList, List<string> departmentCodeList, List<string> sectionCodeList, List<string> positionCodeList, List<byte?> levelCodeList, string country, bool _isLocationMandatory);
        List<EmployeeInfo> GetEmployeesByBranchId(int branchId, string country, bool isLocationMandatory, EmployeeSearch search);
        List<EmployeeInfo> GetEmployeesIsActiveByBranchId(int branchId, string country, bool isLocationMandatory, EmployeeSearch search);
    }
}
