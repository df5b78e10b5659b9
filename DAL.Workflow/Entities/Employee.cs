/*
 * Maps an employee row. Its code is supplied by the program, since DatabaseGenerated is None, not
 * generated. Arabic_Name and HRStatusCode are mapped to differently named properties through
 * Column attributes.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Workflow.Entities
{
    /// <summary>An employee; a user code is an employee code.</summary>
    public class Employee
    {
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int EmployeeCode { get; set; }
        public string Name { get; set; }
        [Column("Arabic_Name")]
        public string ArabicName { get; set; }
        public string Email { get; set; }
        public int? Active { get; set; }
        [Column("HRStatusCode")]
        public int? HrstatusCode { get; set; }
        /// <summary>
        /// This is a byte, the same type IEmployeeRepo filters location codes by.
        /// </summary>
        public byte? LocationCode { get; set; }
        public string DivisionCode { get; set; }
        public string DepartmentCode { get; set; }
        public string SectionCode { get; set; }
        public string PositionCode { get; set; }
        public byte? LevelCode { get; set; }
        public int? GeneralTypeCode { get; set; }
        public DateTime? ContractExpireDate { get; set; }
        public DateTime? ResignationDate { get; set; }
    }
}
