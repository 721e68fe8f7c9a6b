/*
 * Names one category column of the horizontal plan and carries an integer visibility value.
 */
namespace ObneVia.Models.Print.CateringPlan.Horizontal
{
    public class CateringPlanCategory
    {
        public string Name { get; set; }
        public int Visible { get; set; }
    }
}
