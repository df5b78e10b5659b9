/*
 * Holds one entry of a combined vacation request: its type, start date and day count, grouped with
 * sibling entries by UnitNumber. It keeps its own request columns rather than deriving from
 * WfRequest, and adds an HR approval status beside the workflow status. A cancellation is an entry
 * with MainType 1 that names the cancelled request in CancelRequestNumber.
 */
using System;
using System.Collections.Generic;

namespace DAL.Workflow.Entities.AttendanceRequests
{
    /// <summary>One entry of a combined vacation request; the entries of one request share UnitNumber.</summary>
    public class VacationRequest : AuditEntity
    {
        public long VacationRequestId { get; set; }
        /// <summary>
        /// This is a double, while the repository interface looks entries up by it as double, long
        /// or int depending on the method.
        /// </summary>
        public double UnitNumber { get; set; }
        public int EmployeeCode { get; set; }
        public int EmployeeId { get; set; }
        public int VacationTypeCode { get; set; }
        public int WfRequestStatusCode { get; set; }
        /// <summary>
        /// It is typed like a status code and is resolved to a WfRequestStatus through
        /// HRApprovalStatusNavigation.
        /// </summary>
        public int? HRApprovalStatus { get; set; }
        public int? TrackCode { get; set; }
        /// <summary>1 marks the cancellation of the request CancelRequestNumber.</summary>
        public int? MainType { get; set; }
        public long? CancelRequestNumber { get; set; }
        public bool Canceled { get; set; }
        public DateTime? FromDate { get; set; }
        public double NumberOfDays { get; set; }

        public Employee EmployeeCodeNavigation { get; set; }
        public Employee CreatedByNavigation { get; set; }
        public Employee ModifiedByNavigation { get; set; }
        public VacationType VacationTypeCodeNavigation { get; set; }
        public WfRequestStatus WfRequestStatus { get; set; }
        public WfRequestStatus HRApprovalStatusNavigation { get; set; }
        public WfTrack TrackCodeNavigation { get; set; }
        public List<VacationRequestSignature> VacationRequestSignatures { get; set; } = new List<VacationRequestSignature>();
    }

    /// <summary>
    /// It does not derive from WfSignature, so it holds only its own key and the entry it belongs
    /// to.
    /// </summary>
    public class VacationRequestSignature
    {
        public long VacationRequestSignatureId { get; set; }
        public long VacationRequestId { get; set; }
        public VacationRequest VacationRequestCodeNavigation { get; set; }
    }

    public class VacationType : LookupEntity { }
}
