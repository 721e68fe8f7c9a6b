/*
 * A department identified by a code, with its description text.
 */
namespace ObneVia.Models.Print
{
    public class Department
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
