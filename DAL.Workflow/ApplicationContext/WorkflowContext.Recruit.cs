/*
 * Maps the recruitment request kinds and casual requests, seeds the recruitment lookups, and reads
 * budget lines for a section. Manpower budget, new job, contract renewal, job offer and hire
 * candidate rows are all detail rows of a master workflow request, and one generic helper
 * configures them all alike. The manpower budget request keeps its lines inside its own row as
 * JSON, and BudgetLines unpacks them. Casual requests stand on their own, with employee, status,
 * track and signature links.
 */
using DAL.Workflow.Entities;
using DAL.Workflow.Entities.RecruitRequests;
using DAL.Workflow.WorkflowGlobal;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.Collections.Generic;
using System.Linq;

namespace DAL.Workflow.ApplicationContext
{
    public partial class WorkflowContext
    {
        public DbSet<WfManpowerBudgetRequest> WfManpowerBudgetRequests { get; set; }
        public DbSet<WfNewJobRequest> WfNewJobRequests { get; set; }
        public DbSet<WfRenewContractRequest> WfRenewContractRequests { get; set; }
        public DbSet<WfJobOfferRequest> WfJobOfferRequests { get; set; }
        public DbSet<WfHireCandidateRequest> WfHireCandidateRequests { get; set; }
        public DbSet<CasualRequest> CasualRequests { get; set; }
        public DbSet<CasualRequestSignature> CasualRequestSignatures { get; set; }

        /// <summary>The section's budget lines of that manpower budget request, or of its approved ones when no code is given.</summary>
        public List<ManpowerBudgetLine> BudgetLines(string sectionCode, int? masterRequestCode)
        {
            // The filter runs in the database. With a code, only that request counts, and it must
            // still belong to the section or the result is empty. Without a code, a request counts
            // only if its master row has the Approved status. ToList loads each request together
            // with its JSON lines, and SelectMany then joins the lines in memory in master-code
            // order. For example, approved requests 7 and 9 in the section with 2 and 3 lines give
            // 5 lines, the two from request 7 first; when nothing matches, the list is empty.
            return WfManpowerBudgetRequests.Where(p => p.SectionCode == sectionCode)
                .Where(p => masterRequestCode.HasValue ? p.MasterRequestCode == masterRequestCode
                    : WfMasterRequests.Any(m => m.MasterRequestCode == p.MasterRequestCode && m.WfRequestStatusCode == (int)WfRequestStatusCode.Approved))
                .OrderBy(p => p.MasterRequestCode).ToList().SelectMany(p => p.ManpowerBudgetLines).ToList();
        }
    }

    /// <summary>Each kind's detail row is keyed on its master request's code and goes with it.</summary>
    public class RecruitDetailConfiguration : IEntityTypeConfiguration<WfManpowerBudgetRequest>, IEntityTypeConfiguration<WfNewJobRequest>,
        IEntityTypeConfiguration<WfRenewContractRequest>, IEntityTypeConfiguration<WfJobOfferRequest>, IEntityTypeConfiguration<WfHireCandidateRequest>
    {
        public void Configure(EntityTypeBuilder<WfManpowerBudgetRequest> builder)
        {
            // The shared key and master link are set first, then the lines.
            Detail(builder);
            // ToJson stores all lines of a request in one JSON column of its row, so the lines
            // have no table or key of their own and load with the request.
            builder.OwnsMany(p => p.ManpowerBudgetLines, b => b.ToJson());
        }

        public void Configure(EntityTypeBuilder<WfNewJobRequest> builder) => Detail(builder);
        public void Configure(EntityTypeBuilder<WfRenewContractRequest> builder) => Detail(builder);
        public void Configure(EntityTypeBuilder<WfJobOfferRequest> builder) => Detail(builder);
        public void Configure(EntityTypeBuilder<WfHireCandidateRequest> builder) => Detail(builder);

        /// <summary>
        /// The key is named by a string because T is open here, so every type passed in needs a
        /// MasterRequestCode property or model building fails. That property is also the foreign
        /// key to WfMasterRequest, which allows at most one detail of each kind per master request
        /// and deletes it along with its master.
        /// </summary>
        private static void Detail<T>(EntityTypeBuilder<T> builder) where T : class
        {
            builder.HasKey("MasterRequestCode");
            builder.HasOne<WfMasterRequest>().WithOne().HasForeignKey<T>("MasterRequestCode").OnDelete(DeleteBehavior.Cascade);
        }
    }

    public class CasualRequestConfiguration : IEntityTypeConfiguration<CasualRequest>
    {
        public void Configure(EntityTypeBuilder<CasualRequest> builder)
        {
            // CasualRequestCode is the key; unlike the recruitment details, casual requests do not
            // hang off a master request.
            builder.HasKey(p => p.CasualRequestCode);
            builder.HasOne(p => p.Employee).WithMany().HasForeignKey(p => p.EmployeeCode);
            builder.HasOne(p => p.WfRequestStatus).WithMany().HasForeignKey(p => p.WfRequestStatusCode);
            // The track link has no navigation; TrackCode alone ties the request to a WfTrack.
            builder.HasOne<WfTrack>().WithMany().HasForeignKey(p => p.TrackCode);
            builder.HasMany(p => p.CasualRequestSignatures).WithOne().HasForeignKey(p => p.CasualRequestCode);
        }
    }

    public class CasualRequestSignatureConfiguration : IEntityTypeConfiguration<CasualRequestSignature>
    {
        public void Configure(EntityTypeBuilder<CasualRequestSignature> builder)
        {
            builder.HasOne(p => p.User).WithMany().HasForeignKey(p => p.UserCode);
        }
    }

    /// <summary>The recruitment lookups that no route fills.</summary>
    public class RecruitLookupSeed : IEntityTypeConfiguration<Contract>, IEntityTypeConfiguration<RecommendationType>, IEntityTypeConfiguration<JobCondition>
    {
        /// <summary>
        /// Every lookup here is seeded with its Code set, because HasData rows need their key
        /// values.
        /// </summary>
        public void Configure(EntityTypeBuilder<Contract> builder)
        {
            builder.HasData(
                new Contract { Code = 1, Name = "Full time", ArabicName = "دوام كامل" },
                new Contract { Code = 2, Name = "Part time", ArabicName = "دوام جزئي" });
        }

        public void Configure(EntityTypeBuilder<RecommendationType> builder)
        {
            builder.HasData(
                new RecommendationType { Code = 1, Name = "Renew", ArabicName = "تجديد" },
                new RecommendationType { Code = 2, Name = "Do not renew", ArabicName = "عدم التجديد" });
        }

        public void Configure(EntityTypeBuilder<JobCondition> builder)
        {
            builder.HasData(
                new JobCondition { Code = 1, Name = "The position is in the approved budget", ArabicName = "الوظيفة ضمن الميزانية المعتمدة" },
                new JobCondition { Code = 2, Name = "No current employee can fill the position", ArabicName = "لا يوجد موظف حالي يشغل الوظيفة" },
                new JobCondition { Code = 3, Name = "The job description is attached", ArabicName = "الوصف الوظيفي مرفق" });
        }
    }
}
