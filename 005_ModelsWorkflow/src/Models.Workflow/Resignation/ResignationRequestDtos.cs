using System;
using System.Collections.Generic;

namespace Models.Workflow.AdministrativeRequests.Dto
{
    public class ResignationRequestDto : AuditDto
    {
        public int? ResignationRequestCode { get; set; }
        public int EmployeeCode { get; set; }
        public DateTime? RequestDate { get; set; }
        public DateTime? LastWorkingDate { get; set; }
        public int? TrackCode { get; set; }
        public int? WfRequestStatusCode { get; set; }
        public string Notes { get; set; }
        public bool? Canceled { get; set; }

        public string EmployeeName { get; set; }
        public string EmployeeArabicName { get; set; }
        public string StatusName { get; set; }
        public string StatusArabicName { get; set; }
        public List<ResignationRequestSignatureDto> ResignationRequestSignatures { get; set; }
        /// <summary>The signature the caller is to give now, if any (details built for a caller).</summary>
        public ResignationRequestSignatureDto UserSignature { get; set; }
    }

    public class ResignationRequestSignatureDto
    {
        public int ResignationRequestSignatureId { get; set; }
        public int ResignationRequestCode { get; set; }
        public int LevelNo { get; set; }
        public long? UserCode { get; set; }
        public string UserName { get; set; }
        public string UserArabicName { get; set; }
        /// <summary>0 waiting, 1 approved, 2 rejected.</summary>
        public int SignatureStatus { get; set; }
        public DateTime? SignatureDate { get; set; }
        public string Notes { get; set; }
    }

    public class DisclaimerRequestDto
    {
        public int DisclaimerRequestCode { get; set; }
        public int EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeArabicName { get; set; }
        public DateTime? RequestDate { get; set; }
        public int WfRequestStatusCode { get; set; }
        public double? VacationBalance { get; set; }
    }

    public class DisclaimerSignatureDto
    {
        public int DisclaimerRequestSignatureId { get; set; }
        public int DisclaimerRequestCode { get; set; }
        public int LevelNo { get; set; }
        public long? UserCode { get; set; }
        public string UserName { get; set; }
        public string UserArabicName { get; set; }
        /// <summary>0 waiting, 1 approved, 2 rejected.</summary>
        public int SignatureStatus { get; set; }
        public DateTime? SignatureDate { get; set; }
        public string Notes { get; set; }
    }
}
