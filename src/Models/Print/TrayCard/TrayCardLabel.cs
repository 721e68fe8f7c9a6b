/*
 * Flat label form of a tray card. It has the same delivery, customer, contact, place, note and
 * meal fields as TrayCard, but holds belt positions in nine fixed slots instead of a list. Each
 * slot is a TrayCardBeltPositionLabel with up to ten products, so one label carries at most 9 × 10
 * = 90 product entries. Nothing is initialised here, so any slot that is not filled is null.
 */
using System;
using RenbeVia.Models;
using RenbeVia.Models.Print;

namespace ObneVia.Models.Print.TrayCard
{
    public class TrayCardLabel
    {
        public DateTime DeliveryDate { get; set; }
        public Customer Customer { get; set; }
        public Department Department { get; set; }
        
        public string Contact { get; set; }

        public string ContactDiet { get; set; }

        public string AdditionalNote { get; set; }

        public string Diet { get; set; }

        public string Room { get; set; }

        public string Bed { get; set; }
        
        public string Table { get; set; }
        
        public string Seat { get; set; }
        
        public string BeltPositionGroup { get; set; }
        
        public string Note { get; set; }
        
        public string NoteCustomer { get; set; }
        
        public string NfcKey { get; set; }
        
        public string ContactNumber { get; set; }
        
        /// <summary>
        /// A plain bool, so it defaults to false when it is not set.
        /// </summary>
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
        /// The nine slots bound the card: a tenth belt position and any after it have no slot to go
        /// in.
        /// </summary>
        public TrayCardBeltPositionLabel BeltPosition1 { get; set; }
        
        public TrayCardBeltPositionLabel BeltPosition2 { get; set; }
        
        public TrayCardBeltPositionLabel BeltPosition3 { get; set; }
        
        public TrayCardBeltPositionLabel BeltPosition4 { get; set; }
        
        public TrayCardBeltPositionLabel BeltPosition5 { get; set; }
        
        public TrayCardBeltPositionLabel BeltPosition6 { get; set; }
        
        public TrayCardBeltPositionLabel BeltPosition7 { get; set; }
        
        public TrayCardBeltPositionLabel BeltPosition8 { get; set; }
        
        public TrayCardBeltPositionLabel BeltPosition9 { get; set; }
        
        public CostCenter CostCenter { get; set; }
        
        public int DietWarning { get; set; }
        
        public string ContractDietCompilation { get; set; }
        
        /// <summary>
        /// Nullable as on TrayCard, so "not given" stays distinct from false.
        /// </summary>
        public bool? IsContractPremium { get; set; }
    }
}
