// Stand-in for List & Label (combit.Reporting): the enums that ObneVia names or casts to.
namespace combit.Reporting
{
    public enum LlProject
    {
        List = 1,
        Label = 2
    }

    /// <summary>
    /// The server's data types are cast to it; only Drawing is named.
    /// </summary>
    public enum LlFieldType
    {
        Drawing = 5
    }

    public enum LlIdentifierType
    {
        Variables = 1
    }
}
