/*
 * Groups categories under a named class with an integer order number.
 */
namespace ObneVia.Models.Print.CateringPlanDisplay
{
    public class CateringPlanCategoryClass
    {
        public int OrderNumber { get; set; }
        public string Name { get; set; }
    }
}
