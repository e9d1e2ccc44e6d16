/*
 * Reports an achievement as fully complete, at 100 percent, through Unity's Social API; both
 * callback branches are empty, so the result is ignored.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class OnlineManager : Singleton<OnlineManager>
{
    public void SubmitAchievementProgress(string MyID)
    {
        Social.ReportProgress(MyID, 100.0f, (bool success) =>
        {
            if (success)
            {
            }
            else
            {
            }
        });
    }
}
