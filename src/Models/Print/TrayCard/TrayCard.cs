/*
 * Data for one tray card. It holds the delivery date, the customer, the department, the contact
 * with their diet, where they are placed (room, bed, table, seat), notes, free texts and the meal.
 * The products on the tray come grouped by belt position in a list of any length. TrayCardLabel
 * carries the same fields but uses fixed slots for the belt positions. No member has a default, so
 * BeltPositions is null until it is assigned.
 */
using System;
using System.Collections.Generic;
using RenbeVia.Models;
using RenbeVia.Models.Print;

namespace ObneVia.Models.Print.TrayCard
{
    public class TrayCard
    {
        public DateTime DeliveryDate { get; set; }
        public Customer Customer { get; set; }
        public Department Department { get; set; }
        
        public string Contact { get; set; }

        public string AdditionalNote { get; set; }

        public string Diet { get; set; }
        
        public string ContactDiet { get; set; }

        public string Room { get; set; }

        public string Bed { get; set; }
        
        public string Table { get; set; }
        
        public string Seat { get; set; }
        
        public string BeltPositionGroup { get; set; }
        
        public string Note { get; set; }
        
        public string NoteCustomer { get; set; }
        
        public string NfcKey { get; set; }
        
        public string ContactNumber { get; set; }
        
        public bool ContactIsPremium { get; set; }
        
        public int ContactType { get; set; }
        
        public string ContactFreeText1 { get; set; }
        
        public string ContactFreeText2 { get; set; }
        
        public string ContactFreeText3 { get; set; }
        
        public string ContactFreeText4 { get; set; }
        
        public string ExternalKey { get; set; }
        
        public string Meal { get; set; }
        
        public bool IsSummary { get; set; }
        
        public string BatchNumber { get; set; }
        
        public string OrderRequirementSummary { get; set; }
        
        /// <summary>
        /// Each entry names a belt position and lists its TrayCardProduct items.
        /// </summary>
        public List<TrayCardBeltPosition> BeltPositions { get; set; }
        
        public CostCenter CostCenter { get; set; }
        
        public int DietWarning { get; set; }
        
        public string ContractDietCompilation { get; set; }
        
        /// <summary>
        /// Nullable, unlike ContactIsPremium, so a card can hold no value at all, which is distinct
        /// from false.
        /// </summary>
        public bool? IsContractPremium { get; set; }
    }
}
