// Photon stand-in: PhotonView, the network identity of an object (viewID and owner) and its RPCs.
// The Photon cloud is a game server and is not rebuilt: an RPC runs here, on every live copy of
// the view in this process (the views that share its viewID), calling the [PunRPC] methods of that
// name on the copy's components. "All" targets run on the calling copy at once and on the other
// copies a frame later; "ViaServer" targets reach every copy a frame later (in offline mode all at
// once). Buffering is not kept: no client joins later in this process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    private static readonly List<PhotonView> live = new List<PhotonView>();
    private static int nextSceneViewId = 1;

    private int id;
    internal int ownerActorId;

    public int viewID
    {
        get => id;
        set => id = value;
    }

    /// <summary>The actor number of the owner; 0 for an object of the scene, which the master client controls.</summary>
    public int ownerId => ownerActorId;

    public PhotonPlayer owner => ownerActorId == PhotonNetwork.player.ID ? PhotonNetwork.player : PhotonCloud.FindPlayer(ownerActorId);

    public bool isMine => ownerActorId == 0 ? PhotonNetwork.isMasterClient : ownerActorId == PhotonNetwork.player.ID;

    internal static IEnumerable<PhotonView> Live => live.Where(v => v != null).ToList();

    internal static void ClearAll()
    {
        live.Clear();
        nextSceneViewId = 1;
    }

    private void Awake()
    {
        // A view placed in a scene has its id from the editor; here it gets the next free scene id.
        if (id == 0)
        {
            id = nextSceneViewId++;
        }
        live.Add(this);
    }

    private void OnDestroy()
    {
        live.Remove(this);
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        parameters = parameters ?? new object[0];
        var info = new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this);
        bool viaServer = target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer;
        bool here = !viaServer || PhotonNetwork.offlineMode;
        if (here)
        {
            ExecuteRpc(methodName, parameters, info);
        }
        var copies = Live.Where(v => v.id == id && (v != this || !here)).ToList();
        if (copies.Count > 0)
        {
            PhotonNetwork.Deliver(() =>
            {
                foreach (var copy in copies)
                {
                    copy.ExecuteRpc(methodName, parameters, info);
                }
            });
        }
    }

    /// <summary>Calls every [PunRPC] method of that name on this object's components.</summary>
    internal void ExecuteRpc(string methodName, object[] parameters, PhotonMessageInfo info)
    {
        if (this == null)
        {
            return;
        }
        bool found = false;
        foreach (var component in gameObject.GetComponents<MonoBehaviour>())
        {
            var method = FindRpc(component.GetType(), methodName, parameters.Length);
            if (method == null)
            {
                continue;
            }
            found = true;
            var methodParameters = method.GetParameters();
            var args = methodParameters.Length == parameters.Length ? parameters : parameters.Concat(new object[] { info }).ToArray();
            try
            {
                method.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        if (!found)
        {
            Debug.LogError($"PhotonView with ID {id} has no method \"{methodName}\" marked with the [PunRPC] attribute taking {parameters.Length} arguments!");
        }
    }

    private static MethodInfo FindRpc(Type type, string name, int argumentCount)
    {
        for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            var method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == name && m.IsDefined(typeof(PunRPC), true) && Accepts(m, argumentCount));
            if (method != null)
            {
                return method;
            }
        }
        return null;
    }

    private static bool Accepts(MethodInfo method, int argumentCount)
    {
        var parameters = method.GetParameters();
        return parameters.Length == argumentCount ||
               parameters.Length == argumentCount + 1 && parameters[argumentCount].ParameterType == typeof(PhotonMessageInfo);
    }

    public override string ToString() => $"View {id} on {gameObject.name} (owner {ownerActorId})";
}
