/*
 * Plain data holder for print output: nine free text lines and three logo paths, all settable
 * strings with no defaults or checks, so unset values stay null.
 */
namespace RenbeVia.Models.Print
{
    public class CostCenter
    {
        public string PrintText1 { get; set; }

        public string PrintText2 { get; set; }

        public string PrintText3 { get; set; }

        public string PrintText4 { get; set; }

        public string PrintText5 { get; set; }

        public string PrintText6 { get; set; }

        public string PrintText7 { get; set; }

        public string PrintText8 { get; set; }

        public string PrintText9 { get; set; }

        public string LogoPath1 { get; set; }

        public string LogoPath2 { get; set; }

        public string LogoPath3 { get; set; }
    }
}
