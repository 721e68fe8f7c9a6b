/*
 * Holds a horizontal catering plan for printing. It has ten fixed category slots, each with a name
 * and an integer visibility value, and a list of days whose per-category content lives in
 * CateringPlanDay. The constructor fills every slot and creates the day list, so a new plan has no
 * null members.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ObneVia.Models.Print.CateringPlan.Horizontal
{
    public class CateringPlan
    {
        private string Name { get; set; }

        /// <summary>
        /// The DisplayName attribute publishes each slot under a zero-padded key such as
        /// "Category_01", instead of the property name Category1.
        /// </summary>
        [DisplayName("Category_01")]
        public CateringPlanCategory Category1 { get; set; } 
        
        [DisplayName("Category_02")]
        public CateringPlanCategory Category2 { get; set; }  
        
        [DisplayName("Category_03")]
        public CateringPlanCategory Category3 { get; set; } 
        
        [DisplayName("Category_04")]
        public CateringPlanCategory Category4 { get; set; } 
        
        [DisplayName("Category_05")]
        public CateringPlanCategory Category5 { get; set; } 
        
        [DisplayName("Category_06")]
        public CateringPlanCategory Category6 { get; set; }   
        
        [DisplayName("Category_07")]
        public CateringPlanCategory Category7 { get; set; }   
        
        [DisplayName("Category_08")]
        public CateringPlanCategory Category8 { get; set; }   

        [DisplayName("Category_09")]
        public CateringPlanCategory Category9 { get; set; }   
        
        [DisplayName("Category_10")]
        public CateringPlanCategory Category10 { get; set; }   
        
        /// <summary>
        /// The singular display name "CateringPlanDay" labels the whole list of days.
        /// </summary>
        [DisplayName("CateringPlanDay")]
        public List<CateringPlanDay> CateringPlanDays { get; set; }

        /// <summary>
        /// A new plan holds ten blank categories and zero days, so callers can set names or add
        /// days without null checks.
        /// </summary>
        public CateringPlan()
        {
            Category1 = new CateringPlanCategory();
            Category2 = new CateringPlanCategory();
            Category3 = new CateringPlanCategory();
            Category4 = new CateringPlanCategory();
            Category5 = new CateringPlanCategory();
            Category6 = new CateringPlanCategory();
            Category7 = new CateringPlanCategory();
            Category8 = new CateringPlanCategory();
            Category9 = new CateringPlanCategory();
            Category10 = new CateringPlanCategory();
            CateringPlanDays = new List<CateringPlanDay>();
        }
    }
}
