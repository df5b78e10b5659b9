/*
 * The Entity Framework context builds its model from the lookup rule and from every configuration
 * class in its assembly, and it can save changes with an optional audit row. SaveChanges with
 * LogData saves the entity first and only then logs it, so the key values it records are the ones
 * just stored.
 */
using DAL.Workflow.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;

namespace DAL.Workflow.ApplicationContext
{
    public partial class WorkflowContext : DbContext
    {
        public WorkflowContext(DbContextOptions<WorkflowContext> options) : base(options)
        {
        }

        public DbSet<AuditLog> AuditLogs { get; set; }
        public DbSet<Employee> Employees { get; set; }
        public DbSet<WfRequestStatus> WfRequestStatuses { get; set; }
        public DbSet<WfTrack> WfTracks { get; set; }
        public DbSet<WfTrackLevel> WfTrackLevels { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Every lookup table is keyed on its code.
            foreach (var type in typeof(LookupEntity).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(LookupEntity)) && !t.IsAbstract))
                modelBuilder.Entity(type).ToTable(type.Name).HasKey(nameof(LookupEntity.Code));
            // This runs after the lookup loop, so a configuration class can add to or change what
            // the loop set up, such as seeding rows for a lookup.
            modelBuilder.ApplyConfigurationsFromAssembly(typeof(WorkflowContext).Assembly);
        }

        /// <summary>
        /// Saves the changes, then, when auditing is on, writes one AuditLogs row for the entity
        /// (its table and key) with the caller's details.
        /// </summary>
        public int SaveChanges(LogData logData, string action, object entity)
        {
            // Saving first lets store-generated keys be set before KeyOf reads them; if this save
            // throws, no audit row is written.
            var result = SaveChanges();
            if (logData == null || !logData.IsAuditingDataEnabled)
                return result;
            AuditLogs.Add(new AuditLog
            {
                TableName = Model.FindEntityType(entity.GetType()).GetTableName(),
                KeyValue = KeyOf(entity),
                Action = action,
                UserCode = logData.ActionBy,
                IPAddress = logData.IPAddress,
                MenuCode = logData.MenuCode,
                WinUserName = logData.WinUserName,
                ActionDate = DateTime.Now
            });
            // The result counts both saves: one saved request plus its audit row returns 2.
            return SaveChanges() + result;
        }

        /// <summary>The entity's key values, comma-separated.</summary>
        public string KeyOf(object entity)
        {
            // Key parts are read in key order, so a composite key such as the one on
            // PenaltyDiscount gives a value like "1,3"; the entity must be of a type in this
            // model.
            return string.Join(",", Entry(entity).Metadata.FindPrimaryKey().Properties.Select(p => Entry(entity).Property(p.Name).CurrentValue));
        }
    }
}
