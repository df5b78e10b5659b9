/*
 * Maps resignation and disclaimer requests with their signature tables. A resignation request
 * links to its employee and workflow status, and holds signatures keyed by ResignationRequestCode.
 * A disclaimer request links here only to its employee and its signatures. Each signature links to
 * its user through UserCode, and no signature has a navigation back to its request.
 */
using DAL.Workflow.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DAL.Workflow.ApplicationContext
{
    public partial class WorkflowContext
    {
        public DbSet<ResignationRequest> ResignationRequests { get; set; }
        public DbSet<ResignationRequestSignature> ResignationRequestSignatures { get; set; }
        public DbSet<DisclaimerRequest> DisclaimerRequests { get; set; }
        public DbSet<DisclaimerRequestSignature> DisclaimerRequestSignatures { get; set; }
    }

    public class ResignationRequestConfiguration : IEntityTypeConfiguration<ResignationRequest>
    {
        public void Configure(EntityTypeBuilder<ResignationRequest> builder)
        {
            builder.HasKey(p => p.ResignationRequestCode);
            // The employee side keeps no collection of resignation requests.
            builder.HasOne(p => p.EmployeeCodeNavigation).WithMany().HasForeignKey(p => p.EmployeeCode);
            builder.HasOne(p => p.WfRequestStatus).WithMany().HasForeignKey(p => p.WfRequestStatusCode);
            // ResignationRequestCode on each signature holds the key of its request.
            builder.HasMany(p => p.ResignationRequestSignatures).WithOne().HasForeignKey(p => p.ResignationRequestCode);
        }
    }

    public class ResignationRequestSignatureConfiguration : IEntityTypeConfiguration<ResignationRequestSignature>
    {
        public void Configure(EntityTypeBuilder<ResignationRequestSignature> builder)
        {
            builder.HasOne(p => p.UserCodeNavigation).WithMany().HasForeignKey(p => p.UserCode);
        }
    }

    public class DisclaimerRequestConfiguration : IEntityTypeConfiguration<DisclaimerRequest>
    {
        public void Configure(EntityTypeBuilder<DisclaimerRequest> builder)
        {
            builder.HasKey(p => p.DisclaimerRequestCode);
            builder.HasOne(p => p.EmployeeCodeNavigation).WithMany().HasForeignKey(p => p.EmployeeCode);
            // DisclaimerRequestCode on each signature holds the key of its request.
            builder.HasMany(p => p.DisclaimerRequestSignatures).WithOne().HasForeignKey(p => p.DisclaimerRequestCode);
        }
    }

    public class DisclaimerRequestSignatureConfiguration : IEntityTypeConfiguration<DisclaimerRequestSignature>
    {
        public void Configure(EntityTypeBuilder<DisclaimerRequestSignature> builder)
        {
            builder.HasOne(p => p.UserCodeNavigation).WithMany().HasForeignKey(p => p.UserCode);
        }
    }
}
