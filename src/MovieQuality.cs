/// <summary>
/// Low or High movie quality, as returned by IPlatform.MovieQuality.
/// </summary>
public enum MovieQuality
{
    Low,
    High
};
