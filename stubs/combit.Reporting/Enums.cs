// Stand-in for List & Label (combit.Reporting): the enums that ObneVia names or casts to.
namespace combit.Reporting
{
    public enum LlProject
    {
        List = 1,
        Label = 2,
        Card = 3
    }

    public enum LlFieldType
    {
        Text = 1,
        Numeric = 2,
        Date = 3,
        Boolean = 4,
        Drawing = 5
    }

    public enum LlIdentifierType
    {
        Variables = 1
    }
}
