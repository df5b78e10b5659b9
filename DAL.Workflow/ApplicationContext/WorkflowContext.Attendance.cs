/*
 * Maps two attendance request kinds, day-off changes and finger-area requests, each with its own
 * signature table. Both request kinds link to an employee and a workflow status, and each
 * signature links to the user who gives it. The signature relations have no navigation back to the
 * request, so a signature reaches its request only through its foreign key column.
 */
using DAL.Workflow.Entities.AttendanceRequests;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DAL.Workflow.ApplicationContext
{
    public partial class WorkflowContext
    {
        public DbSet<ChangeDayoffRequest> ChangeDayoffRequests { get; set; }
        public DbSet<ChangeDayoffRequestSignature> ChangeDayoffRequestSignatures { get; set; }
        public DbSet<FingerAreaEmployeeRequest> FingerAreaEmployeeRequests { get; set; }
        public DbSet<FingerAreaEmployeeRequestSignature> FingerAreaEmployeeRequestSignatures { get; set; }
    }

    public class ChangeDayoffRequestConfiguration : IEntityTypeConfiguration<ChangeDayoffRequest>
    {
        public void Configure(EntityTypeBuilder<ChangeDayoffRequest> builder)
        {
            // The employee and status sides keep no collection of these requests.
            builder.HasOne(p => p.Employee).WithMany().HasForeignKey(p => p.EmployeeCode);
            builder.HasOne(p => p.WfRequestStatus).WithMany().HasForeignKey(p => p.WfRequestStatusCode);
            // ChangeDayoffRequestId on each signature row holds the key of its request.
            builder.HasMany(p => p.ChangeDayoffRequestSignatures).WithOne().HasForeignKey(p => p.ChangeDayoffRequestId);
        }
    }

    public class ChangeDayoffRequestSignatureConfiguration : IEntityTypeConfiguration<ChangeDayoffRequestSignature>
    {
        public void Configure(EntityTypeBuilder<ChangeDayoffRequestSignature> builder)
        {
            builder.HasOne(p => p.User).WithMany().HasForeignKey(p => p.UserCode);
        }
    }

    public class FingerAreaEmployeeRequestConfiguration : IEntityTypeConfiguration<FingerAreaEmployeeRequest>
    {
        public void Configure(EntityTypeBuilder<FingerAreaEmployeeRequest> builder)
        {
            builder.HasOne(p => p.Employee).WithMany().HasForeignKey(p => p.EmployeeCode);
            builder.HasOne(p => p.WfRequestStatus).WithMany().HasForeignKey(p => p.WfRequestStatusCode);
            // FingerAreaEmployeeRequestId on each signature row holds the key of its request; the
            // employee and status sides again keep no collection.
            builder.HasMany(p => p.FingerAreaEmployeeRequestSignatures).WithOne().HasForeignKey(p => p.FingerAreaEmployeeRequestId);
        }
    }

    public class FingerAreaEmployeeRequestSignatureConfiguration : IEntityTypeConfiguration<FingerAreaEmployeeRequestSignature>
    {
        public void Configure(EntityTypeBuilder<FingerAreaEmployeeRequestSignature> builder)
        {
            builder.HasOne(p => p.User).WithMany().HasForeignKey(p => p.UserCode);
        }
    }
}
