using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.Workflow.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(WorkflowContext))]
    [Migration("20250428073922_UpdateFingerPrintType")]
    public partial class UpdateFingerPrintType : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Widens the bit column to int so the fingerprint type can hold more than two values,
            // matching the int on FingerAreaEmployeeRequestDto.
            migrationBuilder.AlterColumn<int>(
                name: "FingerPrintType",
                table: "FingerAreaEmployeeRequests",
                type: "int",
                nullable: false,
                oldClrType: typeof(bool),
                oldType: "bit");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // A bit keeps only two values, so any other type code is lost when this runs.
            migrationBuilder.AlterColumn<bool>(
                name: "FingerPrintType",
                table: "FingerAreaEmployeeRequests",
                type: "bit",
                nullable: false,
                oldClrType: typeof(int),
                oldType: "int");
        }
    }
}
