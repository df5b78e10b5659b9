using System;
using System.Collections.Generic;

namespace DAL.Workflow.Entities
{
    /// <summary>A request that is signed level by level along a track.</summary>
    public interface IWfRequest
    {
        int EmployeeCode { get; set; }
        DateTime? RequestDate { get; set; }
        int? TrackCode { get; set; }
        int WfRequestStatusCode { get; set; }
    }

    /// <summary>The columns of the requests that employees raise, of every kind.</summary>
    public abstract class WfRequest : AuditEntity, IWfRequest
    {
        public int EmployeeCode { get; set; }
        public DateTime? RequestDate { get; set; }
        public int? TrackCode { get; set; }
        public int WfRequestStatusCode { get; set; }
        public string Notes { get; set; }
        public bool Canceled { get; set; }
    }

    /// <summary>One level's signature on a request.</summary>
    public interface IWfSignature
    {
        int LevelNo { get; set; }
        int UserCode { get; set; }
        int SignatureStatus { get; set; }
        DateTime? SignatureDate { get; set; }
        string Notes { get; set; }
    }

    /// <summary>The columns of a signature of every kind.</summary>
    public abstract class WfSignature : IWfSignature
    {
        public int LevelNo { get; set; }
        public int UserCode { get; set; }
        public int SignatureStatus { get; set; }
        public DateTime? SignatureDate { get; set; }
        public string Notes { get; set; }
    }

    /// <summary>One row per request of every master kind.</summary>
    public class WfMasterRequest : WfRequest
    {
        public int MasterRequestCode { get; set; }
        public int RequestTypeCode { get; set; }
        /// <summary>The kind's own type (award type, committee type, ...).</summary>
        public int? RequestSubTypeCode { get; set; }
        public bool IsFromMobile { get; set; }

        public Employee EmployeeCodeNavigation { get; set; }
        public WfRequestStatus WfRequestStatus { get; set; }
        public WfTrack TrackCodeNavigation { get; set; }
        public List<WfMasterRequestSignature> WfMasterRequestSignatures { get; set; } = new List<WfMasterRequestSignature>();
    }

    /// <summary>A request's detail row, keyed on the code of its master request.</summary>
    public interface IMasterRequestDetail
    {
        int MasterRequestCode { get; set; }
    }

    public class WfMasterRequestSignature : WfSignature
    {
        public int WfMasterRequestSignatureId { get; set; }
        public int MasterRequestCode { get; set; }

        public Employee UserCodeNavigation { get; set; }
    }
}
