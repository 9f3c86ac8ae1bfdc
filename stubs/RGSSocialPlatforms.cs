// Stand-in for the store's game services (achievements) and their namespace Stores: logs what would be sent.
using UnityEngine;

namespace Stores
{
    static class StoreServices { }
}

public static class RGSSocialPlatforms
{
    public static void UnlickAchievments(string id)
    {
        Debug.Log("Achievement unlocked: " + id);
    }
}
