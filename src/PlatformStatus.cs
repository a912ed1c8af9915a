/// <summary>
/// Platform lifecycle state; NotInitialized, value 0, is the default.
/// </summary>
public enum PlatformStatus
{
    NotInitialized,
    Initalized,
    NotAvailable,
};
