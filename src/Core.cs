/*
 * Besides the shared references, it turns any value into UTF-8 JSON bytes through JsonUtility and
 * back. Only the fields JsonUtility serializes survive that round trip.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// The game's shared entries, set by the objects that own them.
/// </summary>
public static class Core
{
    public static PlayerInformationStatic pis;
    public static SoundManager sound;
    public static GameUI hud;
    public static GameManager gameManager;
    public static Player player;
    public static InventoryScript inventory;
    public static ProceduralGenerate proceduralGenerate;
    public static Tutorial tutorial;
    public static OnlineGame onlineGame;
    public static TORVOROSocialPlatforms social;

    public static byte[] ToByteArray<T>(T obj)
    {
        return Encoding.UTF8.GetBytes(JsonUtility.ToJson(obj));
    }

    public static T FromByteArray<T>(byte[] bytes)
    {
        return JsonUtility.FromJson<T>(Encoding.UTF8.GetString(bytes));
    }
}
