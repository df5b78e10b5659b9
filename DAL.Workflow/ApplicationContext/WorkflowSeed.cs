/*
 * Seeds the employees, the workflow statuses, the default track and its two levels. The track and
 * level rows fit together: track 1 has level 1 given by user code 2 and level 2 given by user code
 * 3, and both are seeded employee codes. Status codes run from 1 to 4, pending to canceled.
 */
using DAL.Workflow.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DAL.Workflow.ApplicationContext
{
    /// <summary>The rows that no route creates and that the jobs need.</summary>
    public class EmployeeConfiguration : IEntityTypeConfiguration<Employee>
    {
        public void Configure(EntityTypeBuilder<Employee> builder)
        {
            // EmployeeCode is the key, and the seeded codes 1 to 5 are the ones that other seed
            // rows refer to, such as salary items for code 1 and track levels for codes 2 and 3.
            builder.HasKey(p => p.EmployeeCode);
            // Active and HrstatusCode are set independently: code 5 is inactive under HR status 1,
            // while code 4 is inactive under HR status 2; codes 4 and 5 are the only inactive
            // rows.
            builder.HasData(
                new Employee { EmployeeCode = 1, Name = "Ahmed Hassan", ArabicName = "أحمد حسن", Email = "ahmed@localhost", Active = 1, HrstatusCode = 1, LocationCode = 1, DivisionCode = "D1", DepartmentCode = "DP1", SectionCode = "S1", PositionCode = "P1", LevelCode = 1, GeneralTypeCode = 1 },
                new Employee { EmployeeCode = 2, Name = "Mona Ali", ArabicName = "منى علي", Email = "mona@localhost", Active = 1, HrstatusCode = 1, LocationCode = 1, DivisionCode = "D1", DepartmentCode = "DP1", SectionCode = "S1", PositionCode = "P2", LevelCode = 2, GeneralTypeCode = 1 },
                new Employee { EmployeeCode = 3, Name = "Omar Farouk", ArabicName = "عمر فاروق", Email = "omar@localhost", Active = 1, HrstatusCode = 1, LocationCode = 1, DivisionCode = "D1", DepartmentCode = "DP2", SectionCode = "S2", PositionCode = "P3", LevelCode = 3, GeneralTypeCode = 1 },
                new Employee { EmployeeCode = 4, Name = "Sara Nabil", ArabicName = "سارة نبيل", Email = "sara@localhost", Active = 0, HrstatusCode = 2, LocationCode = 2, DivisionCode = "D2", DepartmentCode = "DP3", SectionCode = "S3", PositionCode = "P1", LevelCode = 1, GeneralTypeCode = 2 },
                new Employee { EmployeeCode = 5, Name = "Khaled Samir", ArabicName = "خالد سمير", Email = "khaled@localhost", Active = 0, HrstatusCode = 1, LocationCode = 1, DivisionCode = "D1", DepartmentCode = "DP2", SectionCode = "S2", PositionCode = "P2", LevelCode = 2, GeneralTypeCode = 1 });
        }
    }

    public class WfRequestStatusConfiguration : IEntityTypeConfiguration<WfRequestStatus>
    {
        public void Configure(EntityTypeBuilder<WfRequestStatus> builder)
        {
            builder.HasKey(p => p.WfRequestStatusCode);
            // These are the codes that WfRequestStatusCode on each request kind points to.
            builder.HasData(
                new WfRequestStatus { WfRequestStatusCode = 1, Name = "Pending", ArabicName = "قيد الانتظار" },
                new WfRequestStatus { WfRequestStatusCode = 2, Name = "Approved", ArabicName = "موافق عليه" },
                new WfRequestStatus { WfRequestStatusCode = 3, Name = "Rejected", ArabicName = "مرفوض" },
                new WfRequestStatus { WfRequestStatusCode = 4, Name = "Canceled", ArabicName = "ملغى" });
        }
    }

    public class WfTrackConfiguration : IEntityTypeConfiguration<WfTrack>
    {
        public void Configure(EntityTypeBuilder<WfTrack> builder)
        {
            builder.HasKey(p => p.TrackCode);
            // Levels have no navigation back to the track; TrackCode on each level holds the key
            // of its track.
            builder.HasMany(p => p.WfTrackLevels).WithOne().HasForeignKey(p => p.TrackCode);
            builder.HasData(new WfTrack { TrackCode = 1, Name = "Default track" });
        }
    }

    public class WfTrackLevelConfiguration : IEntityTypeConfiguration<WfTrackLevel>
    {
        public void Configure(EntityTypeBuilder<WfTrackLevel> builder)
        {
            builder.HasData(
                new WfTrackLevel { WfTrackLevelId = 1, TrackCode = 1, LevelNo = 1, UserCode = 2 },
                new WfTrackLevel { WfTrackLevelId = 2, TrackCode = 1, LevelNo = 2, UserCode = 3 });
        }
    }
}
