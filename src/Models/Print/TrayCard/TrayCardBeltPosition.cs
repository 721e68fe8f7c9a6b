/*
 * A named belt position with the list of products placed on it.
 */
using System.Collections.Generic;

namespace ObneVia.Models.Print.TrayCard
{
    public class TrayCardBeltPosition
    {
        public string Name { get; set; }
        public List<TrayCardProduct> Products { get; set; }
    }
}
