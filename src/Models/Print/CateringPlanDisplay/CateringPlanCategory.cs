/*
 * A category of the display plan, with a name, an icon, its class and seven per-day lists of
 * ordered products that are published as "Day_1" to "Day_7". None of the lists is created here, so
 * each stays null until a caller assigns it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using combit.Reporting;
using combit.Reporting.DataProviders;

namespace ObneVia.Models.Print.CateringPlanDisplay
{
    public class CateringPlanCategory
    {
        public string Name { get; set; }

        /// <summary>
        /// Marks the Icon string for the reporting engine as a drawing field rather than plain
        /// text.
        /// </summary>
        [FieldType(LlFieldType.Drawing)]
        public string Icon { get; set; }

        public CateringPlanCategoryClass CateringPlanCategoryClass { get; set; }

        [DisplayName("Day_1")]
        public List<OrderDayData> Day1 { get; set; }

        [DisplayName("Day_2")]
        public List<OrderDayData> Day2 { get; set; }

        [DisplayName("Day_3")]
        public List<OrderDayData> Day3 { get; set; }

        [DisplayName("Day_4")]
        public List<OrderDayData> Day4 { get; set; }

        [DisplayName("Day_5")]
        public List<OrderDayData> Day5 { get; set; }

        [DisplayName("Day_6")]
        public List<OrderDayData> Day6 { get; set; }

        [DisplayName("Day_7")]
        public List<OrderDayData> Day7 { get; set; }
    }
}
