// Stand-in for Photon PUN's PhotonView: every view belongs to the one local player; RPCs run here by reflection.
using System.Reflection;

public class PhotonView : Photon.MonoBehaviour
{
    public bool isMine => true;
    public PhotonPlayer owner => PhotonNetwork.player;

    // Nobody else is in the room: Others reach nobody; All and MasterClient (the local player) run here now.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered
            || target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient)
            return;
        foreach (var mb in GetComponents<UnityEngine.MonoBehaviour>())
            foreach (var m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true) || m.GetParameters().Length != parameters.Length)
                    continue;
                m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, parameters, null);
            }
    }
}
