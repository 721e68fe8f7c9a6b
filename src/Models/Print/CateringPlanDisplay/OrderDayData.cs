/*
 * One ordered product on one day of a category, with its description.
 */
namespace ObneVia.Models.Print.CateringPlanDisplay
{
    public class OrderDayData
    {
        public string Product { get; set; }
        public string Description { get; set; }
    }
}
