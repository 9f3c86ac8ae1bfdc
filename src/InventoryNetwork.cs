/*
 * Sends inventory changes for the BaseInventory on the same object either through Photon RPCs or
 * straight to local handlers. When NetworkObject is set and the client is in a room, SetBusy,
 * AddItem and RemoveItem send an RPC to all clients, the caller included, and each client's
 * underscore handler applies the change. Otherwise the handler is called directly. On both paths,
 * items are turned into byte arrays by Core.ToByteArray and read back by Core.FromByteArray.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryNetwork : Photon.MonoBehaviour {
    public bool NetworkObject = false;

    public byte typeNetwork = 0;

    public BaseInventory inventory;

    public void Start() {
        inventory = GetComponent<BaseInventory>();

        // typeNetwork is 0 on the master client and 1 on other clients, and it is set only while
        // networked and in a room. Update repeats the check every frame because the master role
        // can pass to another client.
        if (NetworkObject && PhotonNetwork.inRoom) {
            if (PhotonNetwork.isMasterClient)
                typeNetwork = 0;
            else typeNetwork = 1;
        }
    }

    public void Update() {
        if (NetworkObject && PhotonNetwork.inRoom) {
            if (PhotonNetwork.isMasterClient)
                typeNetwork = 0;
            else typeNetwork = 1;
        }
    }


    //network
    public void SetBusy(bool value) {
        if (NetworkObject && PhotonNetwork.inRoom)
            photonView.RPC("_SetBusy", PhotonTargets.All, value);
        else _SetBusy(value);
    }

    [PunRPC]
    public void _SetBusy(bool value) {
        (inventory as ObjectInventory).visible = !value;
    }


    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
    }

    public void AddItem(FastItem item, bool combine = true) {
        if (NetworkObject && PhotonNetwork.inRoom)
            photonView.RPC("_AddItem", PhotonTargets.All, Core.ToByteArray(item), combine);
        else _AddItem(Core.ToByteArray(item), combine);
    }

    [PunRPC]
    public void _AddItem(byte[] bytes, bool combine) {
        FastItem item = Core.FromByteArray<FastItem>(bytes);
        inventory.AddItem(item, combine);
    }

    public void RemoveItem(FastItem item) {
        if (NetworkObject && PhotonNetwork.inRoom)
            photonView.RPC("_RemoveItem", PhotonTargets.All, Core.ToByteArray(item));
        else _RemoveItem(Core.ToByteArray(item));
    }

    [PunRPC]
    public void _RemoveItem(byte[] bytes) {
        FastItem item = Core.FromByteArray<FastItem>(bytes);
        inventory.DeleteItem(item);
    }

    [System.Serializable]
    public class ListItmes {
        public List<FastItem> items;

        public ListItmes(List<FastItem> items) {
            this.items = items;
        }
    }
}
