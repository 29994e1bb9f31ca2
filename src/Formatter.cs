/// <summary>
/// Formats an integer with culture-dependent group separators and no decimals, e.g. 1234567 as
/// "1,234,567" in English cultures.
/// </summary>
public static class Formatter
{
	public static string FormatNumber (int number)
	{
		return string.Format ("{0:N0}", number);
	}
}
