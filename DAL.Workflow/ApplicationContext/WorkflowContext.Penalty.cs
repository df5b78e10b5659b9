/*
 * Maps penalty requests, their signatures and the penalty discount table, and seeds the penalties
 * and their discounts. A penalty request links to an employee, a penalty, a status and a track,
 * and holds signatures keyed by PenaltyRequestCode. PenaltyDiscount holds one row per penalty and
 * repeat, found by that pair of codes.
 */
using DAL.Workflow.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DAL.Workflow.ApplicationContext
{
    public partial class WorkflowContext
    {
        public DbSet<PenaltyRequest> PenaltyRequests { get; set; }
        public DbSet<PenaltyRequestSignature> PenaltyRequestSignatures { get; set; }
        public DbSet<PenaltyDiscount> PenaltyDiscounts { get; set; }
    }

    public class PenaltyRequestConfiguration : IEntityTypeConfiguration<PenaltyRequest>
    {
        public void Configure(EntityTypeBuilder<PenaltyRequest> builder)
        {
            builder.HasKey(p => p.PenaltyRequestCode);
            builder.HasOne(p => p.Employee).WithMany().HasForeignKey(p => p.EmployeeCode);
            builder.HasOne(p => p.Penalty).WithMany().HasForeignKey(p => p.PenaltyCode);
            builder.HasOne(p => p.Status).WithMany().HasForeignKey(p => p.WfRequestStatusCode);
            // The track relation has no navigation on either side; only TrackCode ties a penalty
            // request to a WfTrack.
            builder.HasOne<WfTrack>().WithMany().HasForeignKey(p => p.TrackCode);
            // Signatures have no navigation back; PenaltyRequestCode on each signature holds the
            // key of its request.
            builder.HasMany(p => p.PenaltyRequestSignatures).WithOne().HasForeignKey(p => p.PenaltyRequestCode);
        }
    }

    public class PenaltyRequestSignatureConfiguration : IEntityTypeConfiguration<PenaltyRequestSignature>
    {
        public void Configure(EntityTypeBuilder<PenaltyRequestSignature> builder)
        {
            builder.HasOne(p => p.User).WithMany().HasForeignKey(p => p.UserCode);
        }
    }

    /// <summary>The penalty lookup, seeded.</summary>
    public class PenaltyConfiguration : IEntityTypeConfiguration<Penalty>
    {
        public void Configure(EntityTypeBuilder<Penalty> builder)
        {
            builder.HasData(
                new Penalty { Code = 1, Name = "Late arrival", ArabicName = "التأخير عن موعد العمل" },
                new Penalty { Code = 2, Name = "Absence without leave", ArabicName = "الغياب بدون إذن" },
                new Penalty { Code = 3, Name = "Damage to work tools", ArabicName = "إتلاف أدوات العمل" });
        }
    }

    /// <summary>What each penalty allows for its first, second and third time in a year, seeded.</summary>
    public class PenaltyDiscountConfiguration : IEntityTypeConfiguration<PenaltyDiscount>
    {
        public void Configure(EntityTypeBuilder<PenaltyDiscount> builder)
        {
            // The composite key allows one discount row per penalty and repeat, so seeding the
            // same pair twice makes model building throw.
            builder.HasKey(p => new { p.PenaltyCode, p.PenaltyRepeatType });
            // Each discount must name the code of an existing Penalty row.
            builder.HasOne<Penalty>().WithMany().HasForeignKey(p => p.PenaltyCode);
            // Penalties 1 and 2 are discounted in days and penalty 3 by an amount; for example,
            // late arrival a second time gives 0.5 day. Penalty 3 has rows only for repeats 1 and
            // 2, so a lookup of (3, 3) finds no row.
            builder.HasData(
                new PenaltyDiscount { PenaltyCode = 1, PenaltyRepeatType = 1, DiscountByDay = 0.25m },
                new PenaltyDiscount { PenaltyCode = 1, PenaltyRepeatType = 2, DiscountByDay = 0.5m },
                new PenaltyDiscount { PenaltyCode = 1, PenaltyRepeatType = 3, DiscountByDay = 1 },
                new PenaltyDiscount { PenaltyCode = 2, PenaltyRepeatType = 1, DiscountByDay = 1 },
                new PenaltyDiscount { PenaltyCode = 2, PenaltyRepeatType = 2, DiscountByDay = 2 },
                new PenaltyDiscount { PenaltyCode = 2, PenaltyRepeatType = 3, DiscountByDay = 3 },
                new PenaltyDiscount { PenaltyCode = 3, PenaltyRepeatType = 1, DiscountByValue = 100 },
                new PenaltyDiscount { PenaltyCode = 3, PenaltyRepeatType = 2, DiscountByValue = 200 });
        }
    }
}
