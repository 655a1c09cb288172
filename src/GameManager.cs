/*
 * Sets up the shared round. It hands the four on-screen counter texts to PlayerManager through a
 * static array, starts every house blinking, and gives each house a solid collider plus an extra
 * trigger box. When players join or leave the room it finds all PlayerManager objects again and
 * shows each one's counter text only if more than one player is present.
 */
using UnityEngine;
using Photon.Pun;
using TMPro;
using Photon.Realtime;

public class GameManager : MonoBehaviourPunCallbacks
{
    public GameObject[] houses;

    [SerializeField]
    private TextMeshProUGUI counterText1;

    [SerializeField]
    private TextMeshProUGUI counterText2;

    [SerializeField]
    private TextMeshProUGUI counterText3;

    [SerializeField]
    private TextMeshProUGUI counterText4;

    private PlayerManager[] playerManagers;

    void Start()
    {
        // PlayerManager indexes this array by playerIndex, so the slot order matters and it holds
        // exactly four entries.
        PlayerManager.counterTexts = new TextMeshProUGUI[] { counterText1, counterText2, counterText3, counterText4 };

        foreach (GameObject house in houses)
        {
            Debug.Log("Activando parpadeo en " + house.name);
            BlinkEffect blinkEffect = house.GetComponent<BlinkEffect>();
            if (blinkEffect != null)
            {
                blinkEffect.StartBlinking();
            }
            else
            {
                Debug.LogWarning("No se encontró BlinkEffect en " + house.name);
            }

            Collider collider = house.GetComponent<Collider>();
            if (collider != null)
            {
                // The existing collider becomes solid so players bump against the house, while the
                // box added below detects them.
                collider.isTrigger = false;
            }
            else
            {
                Debug.LogWarning("No se encontró Collider en " + house.name);
            }

            Collider detectionCollider = house.AddComponent<BoxCollider>();
            detectionCollider.isTrigger = true;
        }

        playerManagers = FindObjectsOfType<PlayerManager>();
        UpdatePlayerCounters();
    }

    void UpdatePlayerCounters()
    {
        foreach (PlayerManager playerManager in playerManagers)
        {
            // With a single player every counter is hidden; with two players in the room both
            // their texts become visible.
            if (PhotonNetwork.PlayerList.Length > 1)
            {
                PlayerManager.counterTexts[playerManager.playerIndex].gameObject.SetActive(true);
            }
            else
            {
                PlayerManager.counterTexts[playerManager.playerIndex].gameObject.SetActive(false);
            }
        }
    }

    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        base.OnPlayerEnteredRoom(newPlayer);
        playerManagers = FindObjectsOfType<PlayerManager>();
        UpdatePlayerCounters();
    }

    public override void OnPlayerLeftRoom(Player otherPlayer)
    {
        base.OnPlayerLeftRoom(otherPlayer);
        playerManagers = FindObjectsOfType<PlayerManager>();
        UpdatePlayerCounters();
    }
    
    /// <summary>
    /// Leaves the house at its original colour through BlinkEffect.StopBlinking.
    /// </summary>
    public void StopBlinkingOnHouse(GameObject house)
    {
        BlinkEffect blinkEffect = house.GetComponent<BlinkEffect>();
        if (blinkEffect != null)
        {
            blinkEffect.StopBlinking();
        }
    }
}
