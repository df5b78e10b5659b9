/*
 * Holds resignation and clearance (disclaimer) requests with their signatures. A resignation
 * derives from WfRequest, so it has notes, a cancel flag and audit columns. DisclaimerRequest
 * implements only IWfRequest and lacks these, as well as a status navigation, but adds the
 * employee's stored vacation balance. Both signature types link by the request's code and reach
 * the signer through UserCodeNavigation.
 */
using System;
using System.Collections.Generic;

namespace DAL.Workflow.Entities
{
    public class ResignationRequest : WfRequest
    {
        public int ResignationRequestCode { get; set; }
        /// <summary>
        /// This is nullable, so a request can exist before its last working day is set.
        /// </summary>
        public DateTime? LastWorkingDate { get; set; }

        public Employee EmployeeCodeNavigation { get; set; }
        public WfRequestStatus WfRequestStatus { get; set; }
        public List<ResignationRequestSignature> ResignationRequestSignatures { get; set; } = new List<ResignationRequestSignature>();
    }

    public class ResignationRequestSignature : WfSignature
    {
        public int ResignationRequestSignatureId { get; set; }
        public int ResignationRequestCode { get; set; }

        public Employee UserCodeNavigation { get; set; }
    }

    /// <summary>A clearance request; its rows come from outside this program.</summary>
    public class DisclaimerRequest : IWfRequest
    {
        public int DisclaimerRequestCode { get; set; }
        public int EmployeeCode { get; set; }
        public DateTime? RequestDate { get; set; }
        public int? TrackCode { get; set; }
        public int WfRequestStatusCode { get; set; }
        /// <summary>The employee's remaining vacation days, stored by GetVacDataForDisclaimer.</summary>
        public double? VacationBalance { get; set; }

        public Employee EmployeeCodeNavigation { get; set; }
        public List<DisclaimerRequestSignature> DisclaimerRequestSignatures { get; set; } = new List<DisclaimerRequestSignature>();
    }

    public class DisclaimerRequestSignature : WfSignature
    {
        public int DisclaimerRequestSignatureId { get; set; }
        public int DisclaimerRequestCode { get; set; }

        public Employee UserCodeNavigation { get; set; }
    }
}
