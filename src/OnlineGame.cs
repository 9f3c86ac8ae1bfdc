using UnityEngine;

/// <summary>
/// Present while a scene runs in a room: knows the players in it.
/// </summary>
public class OnlineGame : MonoBehaviour
{
    public PlayerInfo[] playersInfo = new PlayerInfo[0];

    void Awake()
    {
        Core.onlineGame = this;
    }

    void Update()
    {
        Player[] players = FindObjectsOfType<Player>();
        playersInfo = new PlayerInfo[players.Length];
        for (int i = 0; i < players.Length; i++)
            playersInfo[i] = new PlayerInfo { player = players[i] };
    }

    /// <summary>
    /// Stops waiting for the others and goes on to the scene that was waited for, if any.
    /// </summary>
    public void RemoveWaitingPlayer(string scene)
    {
        if (scene != string.Empty)
            Core.gameManager.GoToScene(scene);
    }

    void OnDestroy()
    {
        if (Core.onlineGame == this)
            Core.onlineGame = null;
    }
}

[System.Serializable]
public class PlayerInfo
{
    public Player player;
}
