// The game's two scenes and its player prefab, built in code as Unity would load them, and the frames that run
// them. The tests use them too.
using System;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The constructor only makes the connect object and registers BuildMultiplayer and BuildPlayer as
/// hooks; the scene fields stay null until LoadScene and Instantiate call those hooks.
/// </summary>
public class Scenes
{
    /// <summary>
    /// The ground's layer; the circle's mask 1 &lt;&lt; 8 = 256 selects only it, because Raycast
    /// tests mask &amp; (1 &lt;&lt; layer).
    /// </summary>
    public const int GroundLayer = 8;
    public const float Step = 0.1f;
    public string loadedScene;
    public ConectionPlayer connection;
    public GameManager game;
    public GameObject[] houses;
    public TextMeshProUGUI[] counters, fillTexts;
    public Image[] fillImages;
    public DashedCircleOnMesh circle;
    public GameObject player;
    public TMP_Text nameTag;

    public Scenes(string userName)
    {
        // LoadScene first empties Engine.objects, so this connect object gets no more frames once
        // the scene loads.
        SceneManager.buildScene = BuildMultiplayer;
        PhotonNetwork.prefabs["Player"] = BuildPlayer;
        connection = new GameObject("Connect").AddComponent<ConectionPlayer>();
        connection.usernameInput = new GameObject("Username").AddComponent<TMP_InputField>();
        connection.usernameInput.text = userName;
        connection.buttonText = new GameObject("Connect Text").AddComponent<TMP_Text>();
        connection.buttonText.text = "Connect";
    }

    public static void Run(float seconds)
    {
        // The frame count is seconds / Step rounded to a whole number: Run(0.2f) gives 2 frames
        // and Run(5.2f) gives 52, each adding Step to Time.time.
        for (int frame = 0; frame < Math.Round(seconds / Step); frame++)
        {
            Engine.Frame(Step);
        }
    }

    void BuildMultiplayer(string sceneName)
    {
        loadedScene = sceneName;
        // A 100 × 1 × 100 box centred at y -0.5 has its top at y 0.
        GameObject ground = new GameObject("Ground") { tag = "Ground", layer = GroundLayer };
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);

        houses = new GameObject[2];
        fillTexts = new TextMeshProUGUI[2];
        fillImages = new Image[2];
        for (int i = 0; i < houses.Length; i++)
        {
            GameObject house = houses[i] = new GameObject("Cabaña " + (i + 1));
            // House 0 is at x 10 and house 1 at x -10; the 2-unit box centred at y 1 spans y 0 to
            // 2.
            house.transform.position = new Vector3(i == 0 ? 10 : -10, 1, 10);
            house.AddComponent<Renderer>().material = new Material(Shader.Find("Standard")) { color = new Color(0.6f, 0.4f, 0.2f) };
            house.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            house.AddComponent<BlinkEffect>();
            Porcentaje porcentaje = house.AddComponent<Porcentaje>();
            // These fields are set by name through reflection: a misspelt name makes GetField
            // return null and SetValue throw.
            Engine.SetField(porcentaje, "porcentajeText", fillTexts[i] = new GameObject("Porcentaje").AddComponent<TextMeshProUGUI>());
            Engine.SetField(porcentaje, "image", fillImages[i] = new GameObject("Relleno").AddComponent<Image>());
        }

        game = new GameObject("GameManager").AddComponent<GameManager>();
        game.houses = houses;
        counters = new TextMeshProUGUI[4];
        for (int i = 0; i < counters.Length; i++)
        {
            counters[i] = new GameObject("Counter " + (i + 1)).AddComponent<TextMeshProUGUI>();
            // Counters start hidden and fill GameManager's fields counterText1 to counterText4.
            counters[i].gameObject.SetActive(false);
            Engine.SetField(game, "counterText" + (i + 1), counters[i]);
        }

        Launcher launcher = new GameObject("Launcher").AddComponent<Launcher>();
        // The object is named Player, the key that BuildPlayer is registered under, and is
        // inactive, so it gets no frames.
        launcher.playerPrefab = new GameObject("Player");
        launcher.playerPrefab.SetActive(false);
        launcher.spawnPoint = new GameObject("Spawn").transform;
        launcher.spawnPoint.position = new Vector3(0, 1, 0);

        circle = new GameObject("Circle").AddComponent<DashedCircleOnMesh>();
        circle.transform.position = houses[0].transform.position;
        circle.terrainLayer = 1 << GroundLayer;
    }

    /// <summary>
    /// Runs once per spawn and overwrites player and nameTag, so both refer to the last body built.
    /// </summary>
    GameObject BuildPlayer()
    {
        player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        player.AddComponent<PhotonView>();
        nameTag = new GameObject("Name").AddComponent<TextMeshProUGUI>();
        player.AddComponent<PlayerName>().playerName = nameTag;
        GameObject camera = new GameObject("Camera");
        // The camera is a child, so its rotation composes with the player's; its position is kept
        // in world space and does not follow.
        camera.transform.parent = player.transform;
        player.AddComponent<PlayerMovement>().cameraTransform = camera.transform;
        return player;
    }
}
