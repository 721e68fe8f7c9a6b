namespace RenbeVia.Models.Print
{
    /// <summary>
    /// Print data of the catering system; the layouts read no member of it.
    /// </summary>
    public class SalesPrice
    {
    }
}
