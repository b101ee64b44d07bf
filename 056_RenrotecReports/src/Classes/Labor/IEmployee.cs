/*
 * Contract for a record that names an employee.
 */
namespace Renrotec.Reports.Classes.Labor
{
    public interface IEmployee
    {
        string EmployeeName { get; set; }
    }
}
