/// <summary>
/// Wall-clock time in whole seconds since 1970 (UTC).
/// </summary>
public class TimeManager
{
    public static int GetUnixTime()
    {
        return (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
    }
}
