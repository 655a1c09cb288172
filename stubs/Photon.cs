// Stand-in for Photon PUN 2 and its server: one local client, no network; callbacks answer at once. The host
// registers the prefabs that Instantiate builds and lets other players enter and leave the room.
using System;
using System.Collections.Generic;
using System.Reflection;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun;

public enum RpcTarget { AllBuffered }

public class PunRPC : Attribute { }

public class PhotonView : Component
{
    public bool IsMine;

    /// <summary>
    /// The target is ignored: the method runs here at once on this object's behaviours and is
    /// neither sent to other clients nor buffered, unlike PUN.
    /// </summary>
    public void RPC(string methodName, RpcTarget target, params object[] parameters)
    {
        foreach (Component component in gameObject.components.ToArray())
        {
            MethodInfo method = component.GetType().GetMethod(methodName, Engine.Members);
            if (method != null && method.IsDefined(typeof(PunRPC)))
            {
                method.Invoke(component, parameters);
            }
        }
    }
}

public class MonoBehaviourPunCallbacks : MonoBehaviour
{
    public PhotonView photonView => GetComponent<PhotonView>();

    public virtual void OnConnectedToMaster() { }
    public virtual void OnJoinedRoom() { }
    public virtual void OnJoinRandomFailed(short returnCode, string message) { }
    public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
    public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
}

public static class PhotonNetwork
{
    public static string NickName = "";
    public static Room CurrentRoom;
    public static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

    public static Player[] PlayerList => CurrentRoom.Players.ToArray();

    public static void ConnectUsingSettings() => Callbacks(c => c.OnConnectedToMaster());

    /// <summary>
    /// Always creates a new room, where PUN first tries to join an open one.
    /// </summary>
    public static void JoinRandomOrCreateRoom() => CreateRoom(null, new RoomOptions());

    public static void CreateRoom(string roomName, RoomOptions roomOptions)
    {
        CurrentRoom = new Room { MaxPlayers = roomOptions.MaxPlayers };
        CurrentRoom.Players.Add(new Player { NickName = NickName });
        Callbacks(c => c.OnJoinedRoom());
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
    {
        GameObject instance = prefabs[prefabName]();
        instance.transform.position = position;
        instance.transform.rotation = rotation;
        PhotonView view = instance.GetComponent<PhotonView>();
        if (view != null)
        {
            view.IsMine = true;
        }
        return instance;
    }

    public static Player AddPlayer(string nickName)
    {
        Player player = new Player { NickName = nickName };
        CurrentRoom.Players.Add(player);
        Callbacks(c => c.OnPlayerEnteredRoom(player));
        return player;
    }

    public static void RemovePlayer(Player player)
    {
        CurrentRoom.Players.Remove(player);
        Callbacks(c => c.OnPlayerLeftRoom(player));
    }

    static void Callbacks(Action<MonoBehaviourPunCallbacks> callback)
    {
        foreach (MonoBehaviourPunCallbacks target in Engine.Active<MonoBehaviourPunCallbacks>())
        {
            callback(target);
        }
    }
}
