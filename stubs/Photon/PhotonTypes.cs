// Stand-in for Photon PUN (classic): the small types the network calls pass around.
using System;
using System.Collections.Generic;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonPlayer
{
    public int ID = 1;
    public string NickName = "";
    public bool IsLocal = true;
}

public class Room
{
    public string Name;
    public int MaxPlayers;
    public int PlayerCount => PhotonNetwork.playerList.Length;
}

public class RoomOptions
{
    public byte MaxPlayers;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class PhotonStream
{
    readonly List<object> data;
    int read;
    public PhotonStream(bool write, object[] incomingData)
    {
        isWriting = write;
        data = new List<object>(incomingData ?? new object[0]);
    }
    public bool isWriting { get; }
    public bool isReading => !isWriting;
    public int Count => data.Count;
    public void SendNext(object obj) => data.Add(obj);
    public object ReceiveNext() => data[read++];
    public object[] ToArray() => data.ToArray();
}

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly double timestamp;
    public readonly PhotonView photonView;
    public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
    {
        sender = player;
        this.timestamp = timestamp;
        photonView = view;
    }
}
