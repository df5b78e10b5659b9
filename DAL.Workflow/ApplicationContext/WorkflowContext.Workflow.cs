/*
 * Maps the master workflow request and its signatures. A master request links to its employee,
 * status and track, and holds signatures keyed by MasterRequestCode; the recruitment and
 * administrative detail tables share its key one-to-one. Each signature links to its user.
 */
using DAL.Workflow.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DAL.Workflow.ApplicationContext
{
    public partial class WorkflowContext
    {
        public DbSet<WfMasterRequest> WfMasterRequests { get; set; }
        public DbSet<WfMasterRequestSignature> WfMasterRequestSignatures { get; set; }
    }

    public class WfMasterRequestConfiguration : IEntityTypeConfiguration<WfMasterRequest>
    {
        public void Configure(EntityTypeBuilder<WfMasterRequest> builder)
        {
            builder.HasKey(p => p.MasterRequestCode);
            builder.HasOne(p => p.EmployeeCodeNavigation).WithMany().HasForeignKey(p => p.EmployeeCode);
            builder.HasOne(p => p.WfRequestStatus).WithMany().HasForeignKey(p => p.WfRequestStatusCode);
            builder.HasOne(p => p.TrackCodeNavigation).WithMany().HasForeignKey(p => p.TrackCode);
            // Signatures have no navigation back; MasterRequestCode on each one holds the key of
            // its request.
            builder.HasMany(p => p.WfMasterRequestSignatures).WithOne().HasForeignKey(p => p.MasterRequestCode);
        }
    }

    public class WfMasterRequestSignatureConfiguration : IEntityTypeConfiguration<WfMasterRequestSignature>
    {
        public void Configure(EntityTypeBuilder<WfMasterRequestSignature> builder)
        {
            builder.HasOne(p => p.UserCodeNavigation).WithMany().HasForeignKey(p => p.UserCode);
        }
    }
}
