using System;
using System.Collections.Generic;

namespace Models.Workflow
{
    /// <summary>The fields of a request of every kind, and the names its reads add.</summary>
    public abstract class WfRequestDto : AuditDto
    {
        public int EmployeeCode { get; set; }
        public DateTime? RequestDate { get; set; }
        public int? TrackCode { get; set; }
        public int? WfRequestStatusCode { get; set; }
        public string Notes { get; set; }
        public bool? Canceled { get; set; }

        public string EmployeeName { get; set; }
        public string EmployeeArabicName { get; set; }
        public string StatusName { get; set; }
        public string StatusArabicName { get; set; }
    }

    /// <summary>A signature of a request of any kind, with the signer's names.</summary>
    public abstract class WfSignatureDto
    {
        public int LevelNo { get; set; }
        public long? UserCode { get; set; }
        public string UserName { get; set; }
        public string UserArabicName { get; set; }
        /// <summary>0 waiting, 1 approved, 2 rejected.</summary>
        public int SignatureStatus { get; set; }
        public DateTime? SignatureDate { get; set; }
        public string Notes { get; set; }
    }

    public partial class WfMasterRequestDto : WfRequestDto
    {
        public int? MasterRequestCode { get; set; }
        public int? RequestTypeCode { get; set; }
        public int? RequestSubTypeCode { get; set; }
        public bool IsFromMobile { get; set; }
        public string RequestTypeName { get; set; }
        public List<WfMasterRequestSignatureDto> WfMasterRequestSignatures { get; set; }
    }

    public class WfMasterRequestSignatureDto : WfSignatureDto
    {
        public int WfMasterRequestSignatureId { get; set; }
        public int MasterRequestCode { get; set; }
    }

    /// <summary>What a post answers: the request's code and the people mailed.</summary>
    public class MasterRequestPostResponseDto
    {
        public int MasterRequestCode { get; set; }
        public List<EmployeeDto> lstMailAddresses { get; set; }
    }

    public class EmployeeDto
    {
        public int EmployeeCode { get; set; }
        public string Name { get; set; }
        public string ArabicName { get; set; }
        public string Email { get; set; }
    }

    /// <summary>The criteria of a request search and the page wanted (PageNumber from 1).</summary>
    public class RequestSearchDto
    {
        /// <summary>Requests of this user or created by this user.</summary>
        public long? SrchUserId { get; set; }
        public int? EmployeeCode { get; set; }
        public int? WfRequestStatusCode { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public int PageNumber { get; set; } = 1;
        public int PageSize { get; set; } = 10;
    }
}
