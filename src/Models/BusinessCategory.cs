namespace ObneVia.Models
{
    /// <summary>
    /// A group of business types, shown with its icon.
    /// </summary>
    public class BusinessCategory
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }
    }
}
