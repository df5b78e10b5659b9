/*
 * Stages reads and writes of vacation requests in a workflow context, where several request rows
 * that share one UnitNumber form a single combined request. Readers load one request or its whole
 * group with different sets of related entities. The writers only change what the context tracks,
 * so a caller must save the context afterwards for any change to reach the database.
 * GetMaxUnitNumber hands out the number for a new group, SetBaseRequestCanceled and Remove set and
 * clear a Canceled flag on a referenced request, and DeleteVacationNotFound prunes a group down to
 * the ids a caller keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities.AttendanceRequests;
using DAL.Workflow.IRepositories.AttendanceRequests;
using DAL.Workflow.Entities;

namespace DAL.Workflow.Repositories.AttendanceRequests
{
    public class CombinedVacationRequestRepo : ICombinedVacationRequestRepo
    {
        protected WorkflowContext _context;

        public CombinedVacationRequestRepo(WorkflowContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Looks up by the primary key VacationRequestId without loading signatures, and returns
        /// null when no row matches.
        /// </summary>
        public VacationRequest GetWithOutSigById(long id)
        {
            return _context.VacationRequests
                .Where(p => p.VacationRequestId == id).FirstOrDefault();
        }
        public List<VacationRequest> GetWithSigByUnitNum(long unitNumber)
        {
            return _context.VacationRequests
                .Include(p => p.VacationRequestSignatures)
                .Where(p => p.UnitNumber == unitNumber).ToList();
        }
        /// <summary>
        /// The unit number arrives as a double and is compared with UnitNumber in the query; every
        /// request of the group comes back with its signatures and vacation type.
        /// </summary>
        public List<VacationRequest> GetVacationListByUnitNum(double unitNumber)
        {
            return _context.VacationRequests
                .Include(p => p.VacationRequestSignatures)
                .Include(p => p.VacationTypeCodeNavigation)
                .Where(p => p.UnitNumber == unitNumber).ToList();
        }
        public List<VacationRequest> GetVacationIncludeNavListByUnitNum(double unitNumber)
        {
            return _context.VacationRequests
                .Include(p => p.VacationRequestSignatures)
                .Include(p => p.VacationTypeCodeNavigation)
                .Include(p => p.WfRequestStatus)
                .Include(p => p.TrackCodeNavigation)
                .Include(p => p.CreatedByNavigation)
                .Include(p => p.ModifiedByNavigation)
                .Include(p => p.EmployeeCodeNavigation)
                .Where(p => p.UnitNumber == unitNumber).ToList();
        }
        /// <summary>
        /// Expects the id to exist: a missing row leaves entity null and the assignment throws.
        /// Marking only Canceled as modified limits the later update to that one column.
        /// </summary>
        public void SetBaseRequestCanceled(long vacationRequestId)
        {
            var entity = _context.VacationRequests.Where(p => p.VacationRequestId == vacationRequestId).FirstOrDefault();
            entity.Canceled = true;
            _context.VacationRequests.Attach(entity);
            _context.Entry(entity).Property(x => x.Canceled).IsModified = true;
        }
        /// <summary>
        /// The id is compared with UnitNumber, so this returns one request of the group, or null
        /// when no request has that unit number.
        /// </summary>
        public VacationRequest GetDetails(double id)
        {
            return _context.VacationRequests
                .Include(p => p.EmployeeCodeNavigation)
                .Include(p => p.CreatedByNavigation)
                .Include(p => p.ModifiedByNavigation)
                .Include(p => p.WfRequestStatus)
                .Include(p => p.VacationRequestSignatures)
                .Include(p => p.TrackCodeNavigation)
                .Where(p => p.UnitNumber == id).FirstOrDefault();
        }

        /// <summary>
        /// Filters by UnitNumber, not VacationRequestId, and loads the HR approval status in
        /// addition to the navigations that GetDetails loads.
        /// </summary>
        public VacationRequest GetById(long unitNumber)
        {
            return _context.VacationRequests
                .Include(p => p.WfRequestStatus)
                .Include(p => p.EmployeeCodeNavigation)
                .Include(p => p.CreatedByNavigation)
                .Include(p => p.ModifiedByNavigation)
                .Include(p => p.VacationRequestSignatures)
                .Include(p => p.TrackCodeNavigation)
                .Include(p => p.WfRequestStatus)
                .Include(p => p.HRApprovalStatusNavigation)
                .Where(p => p.UnitNumber == unitNumber).FirstOrDefault();
        }

        /// <summary>
        /// Projects only the employee name, reading ArabicName when isArabicLang is true; yields
        /// null when no request has the unit number.
        /// </summary>
        public string GetEmployeeName(int unitNumber, bool isArabicLang)
        {
            return _context.VacationRequests
               .Include(p => p.EmployeeCodeNavigation)
                .Where(p => p.UnitNumber == unitNumber).Select(p => isArabicLang ? p.EmployeeCodeNavigation.ArabicName : p.EmployeeCodeNavigation.Name).FirstOrDefault();
        }
        public VacationRequest GetByIdForCancel(long id)
        {
            return _context.VacationRequests
                .Include(p => p.TrackCodeNavigation)
                .Include(p => p.VacationRequestSignatures)
                .Where(p => p.UnitNumber == id).FirstOrDefault();
        }
        public List<VacationRequest> CombinedVacationsRequestDetails(double unitNumber) {
            return _context.VacationRequests.Where(p => p.UnitNumber == unitNumber).ToList();
        }
        /// <summary>
        /// Files are matched by RequestId equal to the group's unit number, not by a single
        /// request's id.
        /// </summary>
        public List<RequestsFile> GetRequestsFiles(double unitNumber) 
        {
            return _context.RequestsFiles.Where(p => p.RequestId == unitNumber).ToList();
        }

        public void Add(VacationRequest entity)
        {
            _context.VacationRequests.Add(entity);
        }
        /// <summary>
        /// Copies the scalar values of the passed entity onto the tracked row with the same
        /// VacationRequestId; navigation collections such as signatures are not copied, so use
        /// SaveRequestSignatures for those. A missing row leaves current null and the Entry call
        /// throws.
        /// </summary>
        public void Edit(VacationRequest entity)
        {
            var current = _context.VacationRequests
                .Where(p => p.VacationRequestId == entity.VacationRequestId).FirstOrDefault();
            _context.Entry(current).CurrentValues.SetValues(entity);
        }

        public void Remove(List<VacationRequest> vacationRequest)
        {
            foreach (var item in vacationRequest)
            {
                // A MainType 1 item points through CancelRequestNumber at another request;
                // clearing that request's Canceled flag reverses what SetBaseRequestCanceled set.
                if (item.MainType == 1)
                {
                    var currentrequest = _context.VacationRequests
                    .SingleOrDefault(p => p.VacationRequestId == item.CancelRequestNumber);
                    if (currentrequest != null)
                    {
                        currentrequest.Canceled = false;
                        _context.Entry(currentrequest).State = EntityState.Modified;
                    }
                }
                // Only signatures already loaded on the item are removed, so pass requests loaded
                // with their signatures, as GetWithSigByUnitNum returns them.
                _context.VacationRequestSignatures.RemoveRange(item.VacationRequestSignatures);
            }
            _context.VacationRequests.RemoveRange(vacationRequest);
        }

        public List<VacationRequest> GetEmployeeVacationRequests(int employeeId)
        {
            return _context.VacationRequests.Where(p => p.EmployeeId == employeeId).ToList();
        }
        public void SaveRequestSignatures(VacationRequest entity)
        {
            // Replaces the stored signature set: rows already saved under this request id are
            // marked for deletion, then the entity's current collection is added.
            var vacationRequestSignatures = _context.VacationRequestSignatures.Where(p => p.VacationRequestId == entity.VacationRequestId);
            _context.VacationRequestSignatures.RemoveRange(vacationRequestSignatures);
            _context.VacationRequestSignatures.AddRange(entity.VacationRequestSignatures);
        }

        public double GetMaxUnitNumber()
        {
            // Returns the next free unit number, not the maximum. The nullable cast makes Max on
            // an empty table give null, so the result is 0 + 1 = 1; with a largest unit of 41 it
            // returns 42.
            return _context.VacationRequests.Max(p => (double?)p.UnitNumber).GetValueOrDefault() + 1;
        }

        public void DeleteVacationNotFound(List<long> vacationRequestId, double unitNumber)
        {

            // vacationRequestId lists the requests to keep. When no signature belongs to any of
            // them, all signatures of the group are moved to the first kept id. Example: unit 42
            // holds requests 10, 11 and 12, the list is [12] and 12 has no signatures, so the
            // signatures of 10 and 11 move to 12.
            if (!_context.VacationRequestSignatures.Any(w => vacationRequestId.Contains(w.VacationRequestId)))
            {
                var relatedSignatures = _context.VacationRequestSignatures.Include(x => x.VacationRequestCodeNavigation).Where(p => p.VacationRequestCodeNavigation.UnitNumber == unitNumber).ToList();
                foreach (var entity in relatedSignatures)
                {
                    // With an empty list FirstOrDefault yields 0.
                    entity.VacationRequestId = vacationRequestId.FirstOrDefault();
                    _context.Entry(entity).Property("VacationRequestId").IsModified = true;
                }
            }
            // Delete the VacationRequests
            var vacationRequests = _context.VacationRequests.Where(p => p.UnitNumber == unitNumber && !vacationRequestId.Contains(p.VacationRequestId));
            // Signatures are moved before this removal so they no longer reference the requests
            // deleted here; in the example requests 10 and 11 are removed.
            _context.VacationRequests.RemoveRange(vacationRequests);

        }
    }
}
