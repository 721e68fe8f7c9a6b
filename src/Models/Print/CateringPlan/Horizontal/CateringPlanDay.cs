/*
 * Holds one day of the horizontal plan. For each of five categories it keeps a name, a SalesPrice
 * and a list of entries. DisplayName attributes group these flat properties under dotted keys such
 * as "Category_01.Name", so they appear as children of the list that is named "Category_01".
 * Category 1 alone also carries a purchase price, a place of origin and three free info fields.
 */
using System.Collections.Generic;
using System.ComponentModel;
using RenbeVia.Models.Print;

namespace ObneVia.Models.Print.CateringPlan.Horizontal
{
    public class CateringPlanDay
    {
        public string Name { get; set; }

        [DisplayName("Category_01.Name")]
        public string Category1Name { get; set; }
        
        [DisplayName("Category_01.SalesPrice")]
        public SalesPrice Category1SalesPrice { get; set; }

        /// <summary>
        /// The property name has no category prefix, but the display name places it under
        /// "Category_01" with the other category 1 fields.
        /// </summary>
        [DisplayName("Category_01.PurchasePriceSingle")]
        public decimal PurchasePriceSingle { get; set; }

        [DisplayName("Category_01.PlaceOfOrigin")]
        public string PlaceOfOrigin { get; set; }

        [DisplayName("Category_01.AdditionalInfo1")]
        public string AdditionalInfo1 { get; set; }

        [DisplayName("Category_01.AdditionalInfo2")]
        public string AdditionalInfo2 { get; set; }

        [DisplayName("Category_01.AdditionalInfo3")]
        public string AdditionalInfo3 { get; set; }

        /// <summary>
        /// The list uses the bare key "Category_01", the same parent key that the dotted names
        /// above hang from.
        /// </summary>
        [DisplayName("Category_01")]
        public List<CateringPlanDayCategory> Category1 { get; set; }

        [DisplayName("Category_02.Name")]
        public string Category2Name { get; set; }

        [DisplayName("Category_02.SalesPrice")]
        public SalesPrice Category2SalesPrice { get; set; }

        [DisplayName("Category_02")]
        public List<CateringPlanDayCategory> Category2 { get; set; }

        [DisplayName("Category_03.Name")]
        public string Category3Name { get; set; }

        [DisplayName("Category_03.SalesPrice")]
        public SalesPrice Category3SalesPrice { get; set; }

        [DisplayName("Category_03")]
        public List<CateringPlanDayCategory> Category3 { get; set; }

        [DisplayName("Category_04.Name")]
        public string Category4Name { get; set; }

        [DisplayName("Category_04.SalesPrice")]
        public SalesPrice Category4SalesPrice { get; set; }

        [DisplayName("Category_04")]
        public List<CateringPlanDayCategory> Category4 { get; set; }

        [DisplayName("Category_05.Name")]
        public string Category5Name { get; set; }

        [DisplayName("Category_05.SalesPrice")]
        public SalesPrice Category5SalesPrice { get; set; }

        [DisplayName("Category_05")]
        public List<CateringPlanDayCategory> Category5 { get; set; }

        /// <summary>
        /// Creates all five prices and all five lists. A new day therefore has empty but non-null
        /// entries, and callers can add to Category1 through Category5 at once.
        /// </summary>
        public CateringPlanDay()
        {
            Category1SalesPrice = new SalesPrice();
            Category2SalesPrice = new SalesPrice();
            Category3SalesPrice = new SalesPrice();
            Category4SalesPrice = new SalesPrice();
            Category5SalesPrice = new SalesPrice();
            Category1 = new List<CateringPlanDayCategory>();
            Category2 = new List<CateringPlanDayCategory>();
            Category3 = new List<CateringPlanDayCategory>();
            Category4 = new List<CateringPlanDayCategory>();
            Category5 = new List<CateringPlanDayCategory>();
        }
    }
}
