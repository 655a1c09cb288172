/*
 * Joins any open Photon room or creates one, then spawns the local player from the prefab at
 * spawnPoint and sends the saved nickname to everyone.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class Launcher : MonoBehaviourPunCallbacks
{
    public GameObject playerPrefab;
    public Transform spawnPoint;

    void Start()
    {
        PhotonNetwork.JoinRandomOrCreateRoom();
    }

    public override void OnJoinedRoom()
    {
        if (playerPrefab != null)
        {
            // PhotonNetwork.Instantiate looks the prefab up by its name, so it must be loadable
            // under that name from a Resources folder.
            GameObject player = PhotonNetwork.Instantiate(playerPrefab.name, spawnPoint.position, spawnPoint.rotation);
            PhotonView photonView = player.GetComponent<PhotonView>();
            if (photonView != null)
            {
                // AllBuffered also delivers the name to players who join later.
                photonView.RPC("SetPlayerName", RpcTarget.AllBuffered, PlayerPrefs.GetString("NickName"));
            }
            else
            {
                Debug.LogError("PhotonView is missing on the player prefab.");
            }
            if (player.GetComponent<PlayerManager>() == null)
            {
                player.AddComponent<PlayerManager>();
            }
        }
        else
        {
            Debug.LogError("Player prefab is not assigned.");
        }

    }

    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        Debug.Log("Failed to join a random room, creating a new room.");
        // A null name lets the server generate one; rooms are capped at four players.
        PhotonNetwork.CreateRoom(null, new RoomOptions { MaxPlayers = 4 });
    }
}
