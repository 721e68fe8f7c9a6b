/*
 * Label form of a belt position: a name plus ten fixed product slots, Product1 to Product10, in
 * place of a list. A position with more than ten products cannot be carried whole, and any slot
 * that is not assigned stays null.
 */
namespace ObneVia.Models.Print.TrayCard
{
    public class TrayCardBeltPositionLabel
    {
        public string Name { get; set; }
        
        public TrayCardProduct Product1 { get; set; }
        
        public TrayCardProduct Product2 { get; set; }
        
        public TrayCardProduct Product3 { get; set; }
        
        public TrayCardProduct Product4 { get; set; }
        
        public TrayCardProduct Product5 { get; set; }
        
        public TrayCardProduct Product6 { get; set; }
        
        public TrayCardProduct Product7 { get; set; }
        
        public TrayCardProduct Product8 { get; set; }
        
        public TrayCardProduct Product9 { get; set; }
        
        public TrayCardProduct Product10 { get; set; }
    }
}
