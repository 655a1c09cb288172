/*
 * Shows a player's nickname when the SetPlayerName RPC arrives.
 */
using TMPro;
using Photon.Pun;

public class PlayerName : MonoBehaviourPunCallbacks
{
    public TMP_Text playerName;

    [PunRPC]
    public void SetPlayerName(string name)
    {
        playerName.text = name;
    }
}
