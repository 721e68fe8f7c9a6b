/*
 * A unit of measure, given by a code and a description text.
 */
namespace ObneVia.Models.Print
{
    public class Unit
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
