// Stand-in for Unity Ads (UnityEngine.Advertisements): there is no ad network here, so Show() logs
// that an ad is shown.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show()
        {
            Debug.Log("Advertisement: an ad is shown");
        }
    }
}
