using System;
using UnityEngine;

/// <summary>
/// A container whose items are kept in the save under idObject (the mail is one).
/// </summary>
public class SevedObjectInventory : BaseInventory
{
    public string idObject;
    public DateTime timeLast = DateTime.MinValue;
    bool loaded;

    public override void Start()
    {
        base.Start();
        if (!loaded && PlayerInformationStatic.gameState != null)
            WaitStart();
    }

    public void WaitStart()
    {
        PlayerInformationStatic.gameState.getSevedObjectInventory(this);
        loaded = true;
    }

    /// <summary>
    /// Only the ones that have taken their items from the save write them back, so a save made
    /// while loading keeps what is stored.
    /// </summary>
    public static void SaveObjects()
    {
        foreach (SevedObjectInventory obj in FindObjectsOfType<SevedObjectInventory>())
        {
            if (obj.loaded)
                PlayerInformationStatic.gameState.AddObjectStatic(new ObjectsStatic(obj));
        }
    }
}
