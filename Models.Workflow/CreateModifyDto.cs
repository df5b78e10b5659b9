using System;

namespace Models.Workflow
{
    /// <summary>The audit stamp a controller builds from the caller and the request time.</summary>
    public class CreateModifyDto
    {
        /// <summary>Create-like names fill the creation pair, modify-like names the modification
        /// pair, the *AllAuditColumn names both.</summary>
        public enum FillOptions
        {
            Create, Add, SaveNew, ForCreate, OnCreate, CreatedLocal, CreatedLocalCreatedUtc, CreateUserDate,
            Modify, Edit, SaveEdit, ForUpdate, OnModify, UpdateUserDate,
            CreateAllAuditColumn, ModifyAllAuditColumn
        }

        public long? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? ModifiedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }

        public static CreateModifyDto CreateFactory(long actionBy, DateTime actionDate, FillOptions options = FillOptions.Create)
        {
            var all = options == FillOptions.CreateAllAuditColumn || options == FillOptions.ModifyAllAuditColumn;
            var modify = options >= FillOptions.Modify && options <= FillOptions.UpdateUserDate;
            var audit = new CreateModifyDto();
            if (all || !modify)
            {
                audit.CreatedBy = actionBy;
                audit.CreatedDate = actionDate;
            }
            if (all || modify)
            {
                audit.ModifiedBy = actionBy;
                audit.ModifiedDate = actionDate;
            }
            return audit;
        }
    }

    /// <summary>The audit columns of every request and lookup DTO.</summary>
    public abstract class AuditDto
    {
        private CreateModifyDto _audit;

        public long? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? ModifiedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }

        /// <summary>Setting the stamp copies its filled columns onto the DTO.</summary>
        public CreateModifyDto Audit
        {
            get => _audit;
            set
            {
                _audit = value;
                if (value == null)
                    return;
                CreatedBy = value.CreatedBy ?? CreatedBy;
                CreatedDate = value.CreatedDate ?? CreatedDate;
                ModifiedBy = value.ModifiedBy ?? ModifiedBy;
                ModifiedDate = value.ModifiedDate ?? ModifiedDate;
            }
        }

        /// <summary>Stamps the creation columns; a new record also counts as last modified then.</summary>
        public void SetAuditProperties(CreateModifyDto audit, bool IsNewRecord = true)
        {
            Audit = audit;
            if (IsNewRecord)
            {
                ModifiedBy = CreatedBy;
                ModifiedDate = CreatedDate;
            }
        }

        /// <summary>Stamps the modification columns, from the stamp's creation pair when it fills only that.</summary>
        public void SetEditAuditProperties(CreateModifyDto audit)
        {
            _audit = audit;
            ModifiedBy = audit.ModifiedBy ?? audit.CreatedBy;
            ModifiedDate = audit.ModifiedDate ?? audit.CreatedDate;
        }
    }

    /// <summary>A lookup row: its code, name and Arabic name.</summary>
    public abstract class LookupDto : AuditDto
    {
        public int Code { get; set; }
        public string Name { get; set; }
        public string ArabicName { get; set; }
    }
}
