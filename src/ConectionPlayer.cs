/*
 * Connects to Photon with the typed nickname and, once the master server answers, loads the
 * Multiplayer scene.
 */
using UnityEngine;
using TMPro;
using Photon.Pun;
using UnityEngine.SceneManagement;

public class ConectionPlayer : MonoBehaviourPunCallbacks
{
    public TMP_InputField usernameInput;
    public TMP_Text buttonText;

    public void OnClick_Connect(){
        // Names need more than three characters: "abc" is rejected, "abcd" accepted.
        if(usernameInput.text.Length > 3){
            PhotonNetwork.NickName = usernameInput.text;
            // Saved so Launcher can later send it through SetPlayerName.
            PlayerPrefs.SetString("NickName", usernameInput.text);
            buttonText.text = "Connecting...";
            PhotonNetwork.ConnectUsingSettings();
        }
        else{
            Debug.Log("Username must be at least 4 characters long");
        }
    }

    public override void OnConnectedToMaster()
    {
        Debug.Log("Connected to Master");
        SceneManager.LoadScene("Multiplayer");
    }
}
