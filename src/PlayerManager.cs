/*
 * Gives each locally owned player a free colour and counter slot, shares the colour with all
 * clients by buffered RPC, and counts that player's painted houses. The static colorAssigned and
 * counterTexts arrays belong to each running client, so every client fills its own copy as RPCs
 * arrive.
 */
using UnityEngine;
using TMPro;
using Photon.Pun;

public class PlayerManager : MonoBehaviourPunCallbacks
{
    private int counter = 0;
    public static Color[] playerColors = { Color.red, Color.green, Color.yellow, Color.blue };
    public static bool[] colorAssigned = new bool[4];
    public static TextMeshProUGUI[] counterTexts;
    public Color playerColor;
    public int playerIndex;

    private void Start()
    {
        if (photonView.IsMine)
        {
            AssignColor();
            AssignCounter();
            UpdateCounterText();
        }
    }

    private void AssignColor()
    {
        for (int i = 0; i < playerColors.Length; i++)
        {
            if (!colorAssigned[i])
            {
                playerColor = playerColors[i];
                colorAssigned[i] = true;
                // Sent as three floats; each receiver rebuilds the colour and finds its slot in
                // playerColors.
                photonView.RPC("SetPlayerColor", RpcTarget.AllBuffered, playerColor.r, playerColor.g, playerColor.b);
                break;
            }
        }
    }

    [PunRPC]
    private void SetPlayerColor(float r, float g, float b)
    {
        playerColor = new Color(r, g, b);
        // Alpha is not sent, but new Color(r, g, b) uses alpha 1 like the palette, so the lookup
        // finds the original slot.
        playerIndex = System.Array.IndexOf(playerColors, playerColor);
        colorAssigned[playerIndex] = true;
    }

    private void AssignCounter()
    {
        // Searches from the colour's slot upward for the first hidden text and takes that slot as
        // playerIndex.
        for (int i = playerIndex; i < counterTexts.Length; i++)
        {
            if (counterTexts[i] != null && !counterTexts[i].gameObject.activeSelf)
            {
                counterTexts[i].gameObject.SetActive(true);
                playerIndex = i;
                break;
            }
        }
    }

    public void IncrementCounter()
    {
        if (photonView.IsMine)
        {
            counter++;
            UpdateCounterText();
        }
    }

    private void UpdateCounterText()
    {
        if (counterTexts != null && counterTexts.Length > playerIndex)
        {
            counterTexts[playerIndex].text = "Cabañas: " + counter;
        }
    }
}
