/*
 * Entity mappings and seed rows for HR status, configuration parameters, salary items, vacation
 * types, vacation requests and overtime types. WorkflowContext.OnModelCreating picks these classes
 * up through ApplyConfigurationsFromAssembly and calls each Configure once while the model is
 * built, so no code calls them directly. Rows given to HasData become part of the model, so
 * changing one changes what a newly created database starts with.
 */
using DAL.Workflow.Entities;
using DAL.Workflow.Entities.AttendanceRequests;
using DAL.Workflow.Entities.BasicData;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DAL.Workflow.ApplicationContext
{
    public class HRStatusConfiguration : IEntityTypeConfiguration<HRStatus>
    {
        public void Configure(EntityTypeBuilder<HRStatus> builder)
        {
            // HRStatusCode is the key, and the seeded codes 1 and 2 are the HrstatusCode values
            // that the seeded employees carry.
            builder.ToTable("HRStatus").HasKey(p => p.HRStatusCode);
            builder.HasData(new HRStatus { HRStatusCode = 1, HRActive = true }, new HRStatus { HRStatusCode = 2, HRActive = false });
        }
    }

    public class ConfigParameterConfiguration : IEntityTypeConfiguration<ConfigParameter>
    {
        public void Configure(EntityTypeBuilder<ConfigParameter> builder)
        {
            // ParameterKey is the key, so each key from ConfigParametersKeys can be seeded only
            // once; every value is stored as text, such as "false", "1" and "21".
            builder.ToTable("ConfigParameters").HasKey(p => p.ParameterKey);
            builder.HasData(
                new ConfigParameter { ParameterKey = ConfigParametersKeys.AttendDisplayResignationEmployee, ParameterValue = "false" },
                new ConfigParameter { ParameterKey = ConfigParametersKeys.WFStartPeriodTransaction, ParameterValue = "1" });
            // This second HasData call adds its row to the two above rather than replacing them.
            builder.HasData(new ConfigParameter { ParameterKey = ConfigParametersKeys.WFYearlyVacationDays, ParameterValue = "21" });
        }
    }

    public class EmployeeSalaryItemConfiguration : IEntityTypeConfiguration<EmployeeSalaryItem>
    {
        public void Configure(EntityTypeBuilder<EmployeeSalaryItem> builder)
        {
            // This configuration sets no key; the seeded rows give EmployeeSalaryItemId 1 and 2.
            builder.ToTable("EmployeeSalaryItems");
            // Employee 1 gets two salary bands, 5000 for band 1 and 800 for band 2, and the
            // Emp_GetEmployeeSalaryDetails view returns these as two rows under EmpCode 1.
            builder.HasData(
                new EmployeeSalaryItem { EmployeeSalaryItemId = 1, EmployeeCode = 1, BandCode = 1, Amount = 5000 },
                new EmployeeSalaryItem { EmployeeSalaryItemId = 2, EmployeeCode = 1, BandCode = 2, Amount = 800 });
        }
    }

    public class VacationTypeConfiguration : IEntityTypeConfiguration<VacationType>
    {
        public void Configure(EntityTypeBuilder<VacationType> builder)
        {
            builder.HasData(new VacationType { Code = 1, Name = "Annual", ArabicName = "سنوية" });
        }
    }

    public class VacationRequestConfiguration : IEntityTypeConfiguration<VacationRequest>
    {
        public void Configure(EntityTypeBuilder<VacationRequest> builder)
        {
            // Every WithMany here is empty, so the employee, user, type, status and track sides
            // keep no collection of vacation requests; only the signatures relation has a
            // navigation on both ends.
            builder.HasOne(p => p.EmployeeCodeNavigation).WithMany().HasForeignKey(p => p.EmployeeCode);
            builder.HasOne(p => p.CreatedByNavigation).WithMany().HasForeignKey(p => p.CreatedBy);
            builder.HasOne(p => p.ModifiedByNavigation).WithMany().HasForeignKey(p => p.ModifiedBy);
            builder.HasOne(p => p.VacationTypeCodeNavigation).WithMany().HasForeignKey(p => p.VacationTypeCode);
            builder.HasOne(p => p.WfRequestStatus).WithMany().HasForeignKey(p => p.WfRequestStatusCode);
            builder.HasOne(p => p.HRApprovalStatusNavigation).WithMany().HasForeignKey(p => p.HRApprovalStatus);
            builder.HasOne(p => p.TrackCodeNavigation).WithMany().HasForeignKey(p => p.TrackCode);
            // Each signature points back to its request through VacationRequestCodeNavigation,
            // with VacationRequestId as the foreign key.
            builder.HasMany(p => p.VacationRequestSignatures).WithOne(p => p.VacationRequestCodeNavigation).HasForeignKey(p => p.VacationRequestId);
        }
    }

    /// <summary>Times are stored as ticks, so that SQLite can compare them.</summary>
    public class OvertimeTypeConfiguration : IEntityTypeConfiguration<OvertimeType>
    {
        public void Configure(EntityTypeBuilder<OvertimeType> builder)
        {
            builder.HasKey(p => p.OvertimeTypeCode);
            // FromTime and ToTime get the same conversion, so comparing one with the other, or
            // with another converted time, compares plain numbers.
            builder.Property(p => p.FromTime).HasConversion<long>();
            builder.Property(p => p.ToTime).HasConversion<long>();
        }
    }
}
