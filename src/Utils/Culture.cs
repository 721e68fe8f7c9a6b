/*
 * Cultures in which a BusinessTypeAttribute can name a business type.
 */
namespace ObneVia.Utils
{
	public enum Culture
	{
		de,
		en
	}
}
