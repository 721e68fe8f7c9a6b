/*
 * A person on the display print, with identity fields, a diet profile, allergies, the plan they
 * follow, that plan's categories and their products per day. Nothing is initialised here, so both
 * lists stay null until they are assigned.
 */
using System.Collections.Generic;
using RenbeVia.Models.Print;

namespace ObneVia.Models.Print.CateringPlanDisplay
{
    public class Contact
    {
        public string Title { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Code { get; set; }
        public string Gender { get; set; }
        public string Role { get; set; }
        public string Number { get; set; }
        public string Note { get; set; }
        public DietProfile DietProfile { get; set; }
        public Allergies Allergies { get; set; }
        public CateringPlan CateringPlan { get; set; }
        public List<CateringPlanCategory> CateringPlanCategories { get; set; }
        public List<ContactDayData> Products { get; set; }
    }
}
