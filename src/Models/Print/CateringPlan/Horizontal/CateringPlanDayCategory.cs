/*
 * One entry in a day's category list, with a product, a description and an integer row type.
 */
namespace ObneVia.Models.Print.CateringPlan.Horizontal
{
    public class CateringPlanDayCategory
    {
        public string Product { get; set; }
        public string Description { get; set; }
        public int RowType { get; set; }
    }
}
