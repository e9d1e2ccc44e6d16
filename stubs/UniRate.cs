// Stand-in for the UniRate rating-prompt plugin: it counts the events that the game logs and logs when
// the player would be asked to rate the game; there is no store page to open here.
using UnityEngine;

public class UniRate
{
    static UniRate instance;
    public int eventsUntilPrompt = 3;
    int events;

    public static UniRate Instance
    {
        get { return instance ?? (instance = new UniRate()); }
    }

    public void LogEvent(bool canPrompt)
    {
        events++;
        Debug.Log("UniRate: event " + events + " logged");
        if (canPrompt && events >= eventsUntilPrompt)
        {
            Debug.Log("UniRate: the player would be asked to rate the game");
        }
    }
}
