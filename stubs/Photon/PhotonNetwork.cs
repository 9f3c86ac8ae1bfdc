// Stand-in for Photon PUN's PhotonNetwork: no server; one local player who is always the master client of its room.
using System;
using UnityEngine;

public static class PhotonNetwork
{
    static bool isConnected;

    public static bool offlineMode;
    public static bool autoJoinLobby = true;
    public static bool automaticallySyncScene;
    public static int sendRate = 20;
    public static int sendRateOnSerialize = 10;

    public static bool connected => offlineMode || isConnected;
    public static bool connectedAndReady => connected;
    public static bool inRoom => room != null;
    public static bool isMasterClient => offlineMode || inRoom;
    public static Room room { get; private set; }
    public static double time => Time.time;

    public static PhotonPlayer player { get; } = new PhotonPlayer();
    public static string playerName { get => player.NickName; set => player.NickName = value; }
    public static PhotonPlayer[] playerList => inRoom ? new[] { player } : new PhotonPlayer[0];
    public static PhotonPlayer[] otherPlayers => new PhotonPlayer[0];

    public static bool ConnectUsingSettings(string gameVersion)
    {
        isConnected = true;
        Send(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
        return true;
    }

    public static void Disconnect()
    {
        offlineMode = false;
        isConnected = false;
        room = null;
        Send("OnDisconnectedFromPhoton");
    }

    public static bool CreateRoom(string roomName) => Enter(roomName, null);
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) => Enter(roomName, roomOptions);
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) => Enter(roomName, roomOptions);
    public static bool JoinRoom(string roomName) => Enter(roomName, null);
    public static bool JoinRandomRoom() => Enter(null, null);

    // No other player hosts a room, so every join makes a new room for the local player.
    static bool Enter(string roomName, RoomOptions options)
    {
        if (!connected || inRoom)
        {
            Debug.LogError("PhotonNetwork: can't join a room now");
            return false;
        }
        room = new Room { Name = roomName ?? Guid.NewGuid().ToString(), MaxPlayers = options?.MaxPlayers ?? 0 };
        Send("OnCreatedRoom");
        Send("OnJoinedRoom");
        return true;
    }

    public static bool LeaveRoom()
    {
        if (!inRoom)
            return false;
        room = null;
        Send("OnLeftRoom");
        return true;
    }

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
        var go = UnityEngine.Object.Instantiate(prefab, position, rotation);
        foreach (var view in go.GetComponentsInChildren<PhotonView>())
            view.instantiationData = data;
        return go;
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
        => Instantiate(prefabName, position, rotation, group, data);

    public static void Destroy(PhotonView targetView) => UnityEngine.Object.Destroy(targetView.gameObject);
    public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);

    // Like PUN's callbacks: sent to every active object.
    static void Send(string method)
    {
        foreach (var go in Engine.Live)
            if (go.activeInHierarchy)
                go.SendMessage(method);
    }
}
