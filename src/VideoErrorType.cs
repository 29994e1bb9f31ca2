/// <summary>
/// Two video error cases; NotAvailable is zero and so the default value.
/// </summary>
public enum VideoErrorType
{
    NotAvailable,
    NotSuccess,
}
