/*
 * Header of the display plan, with its name and the date it is valid from.
 */
using System;

namespace ObneVia.Models.Print.CateringPlanDisplay
{
    public class CateringPlan
    {
        public String Name { get; set; }
        public DateTime ValidFrom { get; set; }
    }
}
