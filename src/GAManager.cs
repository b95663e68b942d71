/// <summary>
/// Sends design events to the analytics service.
/// </summary>
public class GAManager
{
    public static void LogDesignEvent(string eventName)
    {
        GA.API.Design.NewEvent(eventName);
    }
}
