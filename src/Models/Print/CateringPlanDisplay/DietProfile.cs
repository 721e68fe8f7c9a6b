/*
 * A diet profile given as a code with its description text.
 */
namespace ObneVia.Models.Print.CateringPlanDisplay
{
    public class DietProfile
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
