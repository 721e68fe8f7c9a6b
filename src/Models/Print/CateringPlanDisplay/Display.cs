/*
 * Root of the display print, holding the list of contacts it shows.
 */
using System.Collections.Generic;

namespace ObneVia.Models.Print.CateringPlanDisplay
{
    public class Display
    {
        public List<Contact> Contacts { get; set; }
    }
}
