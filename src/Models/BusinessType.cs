namespace ObneVia.Models
{
    /// <summary>
    /// A business type of the server with its display name and category.
    /// </summary>
    public class BusinessType
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public BusinessCategory BusinessCategory { get; set; }
    }
}
