// Stand-in for the analytics service, which is not rebuilt here: a social hit is only logged.
using UnityEngine;

public static class BlackIslandAnalytics
{
    public static void sendSocialHit(string network, string action, string target)
    {
        Debug.Log("Social hit: " + network + " " + action + " " + target);
    }
}
