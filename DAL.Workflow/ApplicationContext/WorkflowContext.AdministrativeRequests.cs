/*
 * Maps the administrative request kinds that hang off a master workflow request, maps delegations,
 * and seeds the administrative lookups. Business card, target and introduction letter rows each
 * share their master request's key in a one-to-one link, so a detail row needs an existing
 * WfMasterRequest with the same code. Delegations have their own key and point many-to-one at a
 * master request. Through the cascade rules, deleting a master request deletes its detail rows and
 * its delegation rows.
 */
using DAL.Workflow.Entities;
using DAL.Workflow.Entities.AdministrativeRequests;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DAL.Workflow.ApplicationContext
{
    public partial class WorkflowContext
    {
        public DbSet<WfPrintBusinessCardRequest> WfPrintBusinessCardRequests { get; set; }
        public DbSet<WfTargetRequest> WfTargetRequests { get; set; }
        public DbSet<WfIntroductionletterRequest> WfIntroductionletterRequests { get; set; }
        public DbSet<EmployeeDelegation> EmployeeDelegations { get; set; }
    }

    public class WfPrintBusinessCardRequestConfiguration : IEntityTypeConfiguration<WfPrintBusinessCardRequest>
    {
        public void Configure(EntityTypeBuilder<WfPrintBusinessCardRequest> builder)
        {
            // MasterRequestCode is both the key and the foreign key, so a master request has at
            // most one business card row.
            builder.HasKey(p => p.MasterRequestCode);
            // HasOne and WithOne name no navigation, so neither entity reaches the other through a
            // property; queries have to join on MasterRequestCode.
            builder.HasOne<WfMasterRequest>().WithOne().HasForeignKey<WfPrintBusinessCardRequest>(p => p.MasterRequestCode).OnDelete(DeleteBehavior.Cascade);
        }
    }

    public class WfTargetRequestConfiguration : IEntityTypeConfiguration<WfTargetRequest>
    {
        public void Configure(EntityTypeBuilder<WfTargetRequest> builder)
        {
            builder.HasKey(p => p.MasterRequestCode);
            // This follows the business card pattern: at most one target row per master request,
            // and it is deleted with its master.
            builder.HasOne<WfMasterRequest>().WithOne().HasForeignKey<WfTargetRequest>(p => p.MasterRequestCode).OnDelete(DeleteBehavior.Cascade);
        }
    }

    public class WfIntroductionletterRequestConfiguration : IEntityTypeConfiguration<WfIntroductionletterRequest>
    {
        public void Configure(EntityTypeBuilder<WfIntroductionletterRequest> builder)
        {
            builder.HasKey(p => p.MasterRequestCode);
            // This is the same one-to-one, cascade-deleted link for introduction letters.
            builder.HasOne<WfMasterRequest>().WithOne().HasForeignKey<WfIntroductionletterRequest>(p => p.MasterRequestCode).OnDelete(DeleteBehavior.Cascade);
        }
    }

    public class EmployeeDelegationConfiguration : IEntityTypeConfiguration<EmployeeDelegation>
    {
        public void Configure(EntityTypeBuilder<EmployeeDelegation> builder)
        {
            // DelegationId is the key, so a master request can have any number of delegations,
            // each deleted with its master through the cascade below.
            builder.HasKey(p => p.DelegationId);
            builder.HasOne<WfMasterRequest>().WithMany().HasForeignKey(p => p.MasterRequestCode).OnDelete(DeleteBehavior.Cascade);
        }
    }

    /// <summary>The administrative lookups that no route fills.</summary>
    public class AdministrativeLookupsSeed : IEntityTypeConfiguration<TaskForceDirection>, IEntityTypeConfiguration<AchievementStatus>,
        IEntityTypeConfiguration<MedicalInsuranceRequestStatus>, IEntityTypeConfiguration<LetterType>, IEntityTypeConfiguration<LetterAuthority>,
        IEntityTypeConfiguration<LetterAuthentication>
    {
        /// <summary>
        /// ApplyConfigurationsFromAssembly applies each IEntityTypeConfiguration interface that
        /// this class implements, so each Configure overload runs once, for its own lookup.
        /// </summary>
        public void Configure(EntityTypeBuilder<TaskForceDirection> builder)
        {
            // Every seed row gives its Code, because HasData rows must carry their key values.
            builder.HasData(
                new TaskForceDirection { Code = 1, Name = "Inside the country", ArabicName = "داخل الدولة" },
                new TaskForceDirection { Code = 2, Name = "Outside the country", ArabicName = "خارج الدولة" });
        }

        public void Configure(EntityTypeBuilder<AchievementStatus> builder)
        {
            builder.HasData(
                new AchievementStatus { Code = 1, Name = "Not achieved", ArabicName = "لم يتحقق" },
                new AchievementStatus { Code = 2, Name = "Partly achieved", ArabicName = "تحقق جزئيا" },
                new AchievementStatus { Code = 3, Name = "Achieved", ArabicName = "تحقق" });
        }

        public void Configure(EntityTypeBuilder<MedicalInsuranceRequestStatus> builder)
        {
            builder.HasData(
                new MedicalInsuranceRequestStatus { Code = 1, Name = "Under review", ArabicName = "قيد المراجعة" },
                new MedicalInsuranceRequestStatus { Code = 2, Name = "Card issued", ArabicName = "صدرت البطاقة" },
                new MedicalInsuranceRequestStatus { Code = 3, Name = "Card delivered", ArabicName = "سلمت البطاقة" });
        }

        public void Configure(EntityTypeBuilder<LetterType> builder)
        {
            builder.HasData(
                new LetterType { Code = 1, Name = "Salary certificate", ArabicName = "شهادة راتب" },
                new LetterType { Code = 2, Name = "Experience certificate", ArabicName = "شهادة خبرة" });
        }

        public void Configure(EntityTypeBuilder<LetterAuthority> builder)
        {
            builder.HasData(
                new LetterAuthority { Code = 1, Name = "To whom it may concern", ArabicName = "إلى من يهمه الأمر" },
                new LetterAuthority { Code = 2, Name = "Embassy", ArabicName = "سفارة" },
                new LetterAuthority { Code = 3, Name = "Bank", ArabicName = "بنك" });
        }

        public void Configure(EntityTypeBuilder<LetterAuthentication> builder)
        {
            builder.HasData(
                new LetterAuthentication { Code = 1, Name = "Not authenticated", ArabicName = "بدون تصديق" },
                new LetterAuthentication { Code = 2, Name = "Chamber of commerce", ArabicName = "الغرفة التجارية" });
        }
    }
}
