// Stand-in for Photon PUN's PhotonNetwork: no server; one local player who is always the master client of its room.
using UnityEngine;

public static class PhotonNetwork
{
    static bool isConnected;

    public static bool offlineMode;
    public static int sendRateOnSerialize = 10;

    public static bool connected => offlineMode || isConnected;
    public static bool inRoom => room != null;
    public static bool isMasterClient => offlineMode || inRoom;
    public static Room room { get; private set; }

    public static PhotonPlayer player { get; } = new PhotonPlayer();
    public static PhotonPlayer[] playerList => inRoom ? new[] { player } : new PhotonPlayer[0];

    /// <summary>
    /// Connects at once and ignores gameVersion, whereas PUN connects to a server asynchronously.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        isConnected = true;
        return true;
    }

    public static void Disconnect()
    {
        offlineMode = false;
        isConnected = false;
        room = null;
    }

    // No other player hosts a room, so every join makes a new room for the local player.
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!connected || inRoom)
        {
            Debug.LogError("PhotonNetwork: can't join a room now");
            return false;
        }
        room = new Room();
        return true;
    }

    public static bool LeaveRoom()
    {
        if (!inRoom)
            return false;
        room = null;
        return true;
    }

    /// <summary>
    /// Ignores group and data, whereas PUN passes data to the new PhotonView as its instantiation
    /// data.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null)
    {
        if (!inRoom)
        {
            Debug.LogError("PhotonNetwork.Instantiate needs a room: " + prefabName);
            return null;
        }
        var prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate: no prefab in Resources: " + prefabName);
            return null;
        }
        return UnityEngine.Object.Instantiate(prefab, position, rotation);
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
        => Instantiate(prefabName, position, rotation, group, data);

    public static void Destroy(PhotonView targetView) => UnityEngine.Object.Destroy(targetView.gameObject);
    public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);
}
