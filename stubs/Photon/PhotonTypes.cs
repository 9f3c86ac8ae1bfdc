// Stand-in for Photon PUN (classic): the small types the network calls pass around.
using System;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonPlayer
{
    public string NickName = "";
}

public class Room
{
    public int PlayerCount => PhotonNetwork.playerList.Length;
}

public class RoomOptions { }

public class TypedLobby { }

// Nothing sends a view's state here, so no stream is ever made.
public class PhotonStream
{
    public bool isWriting;
    public void SendNext(object obj) { }
    public object ReceiveNext() => null;
}

public struct PhotonMessageInfo { }
