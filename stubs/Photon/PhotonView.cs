// Stand-in for Photon PUN's PhotonView: every view belongs to the one local player; RPCs run here by reflection.
using System.Linq;
using System.Reflection;

public class PhotonView : Photon.MonoBehaviour
{
    static int lastViewID;
    public int viewID;
    public object[] instantiationData;

    public bool isMine => true;
    public PhotonPlayer owner => PhotonNetwork.player;
    public int ownerId => owner.ID;

    void Awake()
    {
        viewID = ++lastViewID;
    }

    public static PhotonView Get(UnityEngine.Component component) => component.GetComponent<PhotonView>();

    // Nobody else is in the room: Others reach nobody; All and MasterClient (the local player) run here now.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered
            || target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient)
            return;
        var info = new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this);
        foreach (var mb in GetComponents<UnityEngine.MonoBehaviour>())
            foreach (var m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true))
                    continue;
                var ps = m.GetParameters();
                var args = parameters;
                if (ps.Length == args.Length + 1 && ps[^1].ParameterType == typeof(PhotonMessageInfo))
                    args = args.Append(info).ToArray();
                else if (ps.Length != args.Length)
                    continue;
                m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
    }
}
