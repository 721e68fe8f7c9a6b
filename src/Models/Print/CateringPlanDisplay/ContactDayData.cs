/*
 * One product of a contact on one day, flattened together with the data of its category so a
 * report reads it as a single row. The dotted display names nest the four category fields under
 * "CateringPlanCategory", and the class member is given as a whole object rather than flattened.
 */
using System.ComponentModel;
using combit.Reporting;
using combit.Reporting.DataProviders;

namespace ObneVia.Models.Print.CateringPlanDisplay
{
    public class ContactDayData
    {
        public int OrderNumber { get; set; }
        public string Product { get; set; }
        public string Description { get; set; }
        public int Day { get; set; }
        
        [DisplayName("CateringPlanCategory.Name")]
        public string CateringPlanCategoryName { get; set; }
        
        /// <summary>
        /// The string is handed to the reporting engine as a drawing field, like Icon on
        /// CateringPlanCategory.
        /// </summary>
        [FieldType(LlFieldType.Drawing)]
        [DisplayName("CateringPlanCategory.Icon")]
        public string CateringPlanCategoryIcon { get; set; }
        
        [DisplayName("CateringPlanCategory.OrderNumber")]
        public int CateringPlanCategoryOrderNumber { get; set; }
        
        [DisplayName("CateringPlanCategory.CateringPlanCategoryClass")]
        public CateringPlanCategoryClass CateringPlanCategoryCateringPlanCategoryClass { get; set; }
    }
}
