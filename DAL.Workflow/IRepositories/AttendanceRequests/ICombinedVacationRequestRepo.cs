/*
 * Declares data access for combined vacation requests, whose entries are found together by their
 * shared UnitNumber. The column is a double, but methods take the unit number as double, long or
 * int depending on the method. Reads return entries with or without signatures and navigations.
 */
using System.Collections.Generic;
using DAL.Workflow.Entities;
using DAL.Workflow.Entities.AttendanceRequests;

namespace DAL.Workflow.IRepositories.AttendanceRequests
{
    public interface ICombinedVacationRequestRepo
    {
        VacationRequest GetWithOutSigById(long id);
        List<VacationRequest> GetWithSigByUnitNum(long unitNumber);
        List<VacationRequest> GetVacationListByUnitNum(double unitNumber);
        List<VacationRequest> GetVacationIncludeNavListByUnitNum(double unitNumber);
        void SetBaseRequestCanceled(long vacationRequestId);
        VacationRequest GetDetails(double id);
        VacationRequest GetById(long unitNumber);
        /// <summary>
        /// This takes the unit number as an int, unlike the other unit-number lookups.
        /// </summary>
        string GetEmployeeName(int unitNumber, bool isArabicLang);
        VacationRequest GetByIdForCancel(long id);
        List<VacationRequest> CombinedVacationsRequestDetails(double unitNumber);
        List<RequestsFile> GetRequestsFiles(double unitNumber);
        void Add(VacationRequest entity);
        void Edit(VacationRequest entity);
        void Remove(List<VacationRequest> vacationRequest);
        List<VacationRequest> GetEmployeeVacationRequests(int employeeId);
        void SaveRequestSignatures(VacationRequest entity);
        double GetMaxUnitNumber();
        void DeleteVacationNotFound(List<long> vacationRequestId, double unitNumber);
    }
}
