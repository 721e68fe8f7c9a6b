/*
 * One product on a tray. It holds an Amount and a separate ProductAmount with its Unit, the names,
 * the order requirements, and the category class, category and meal as plain strings, plus an
 * integer diet warning.
 */
namespace ObneVia.Models.Print.TrayCard
{
    public class TrayCardProduct
    {
        public double Amount { get; set; }
        public string Name { get; set; }
        public string ConsumerDescription { get; set; }
        public double ProductAmount { get; set; }
        public Unit ProductUnit { get; set; }
        public string OrderRequirements { get; set; }
        public string CateringPlanCategoryClass { get; set; }
        public string CateringPlanCategory { get; set; }
        public string Meal { get; set; }
        public int DietWarning { get; set; }
    }
}
