namespace RenbeVia.Models
{
    /// <summary>
    /// Print data of the catering system; the layouts read no member of it.
    /// </summary>
    public class Customer
    {
    }
}
