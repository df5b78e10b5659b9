/*
 * Describes resignation requests with their signatures, and disclaimer requests with theirs. The
 * resignation request takes the shared fields from WfRequestDto. The disclaimer request declares
 * its employee, date and status fields itself and has neither audit columns nor a signature list.
 */
using System;
using System.Collections.Generic;

namespace Models.Workflow.AdministrativeRequests.Dto
{
    public class ResignationRequestDto : WfRequestDto
    {
        public int? ResignationRequestCode { get; set; }
        public DateTime? LastWorkingDate { get; set; }
        public List<ResignationRequestSignatureDto> ResignationRequestSignatures { get; set; }
        /// <summary>The signature the caller is to give now, if any (details built for a caller).</summary>
        public ResignationRequestSignatureDto UserSignature { get; set; }
    }

    public class ResignationRequestSignatureDto : WfSignatureDto
    {
        public int ResignationRequestSignatureId { get; set; }
        public int ResignationRequestCode { get; set; }
    }

    public class DisclaimerRequestDto
    {
        public int DisclaimerRequestCode { get; set; }
        public int EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeArabicName { get; set; }
        public DateTime? RequestDate { get; set; }
        /// <summary>
        /// Not nullable, so a body that leaves it out binds as 0.
        /// </summary>
        public int WfRequestStatusCode { get; set; }
        /// <summary>
        /// A double, unlike the decimal amounts used elsewhere, so fractional balances are not kept
        /// exactly.
        /// </summary>
        public double? VacationBalance { get; set; }
    }

    public class DisclaimerSignatureDto : WfSignatureDto
    {
        public int DisclaimerRequestSignatureId { get; set; }
        public int DisclaimerRequestCode { get; set; }
    }
}
