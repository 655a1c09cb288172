/*
 * xUnit tests that build the game through Scenes, advance it with Run, drive it through Input,
 * PhotonNetwork and SendMessage, and check texts, colours, velocities and logged lines. The
 * constructor resets the statics that outlive a test (Engine's objects and coroutines, axes,
 * PlayerPrefs, the Photon room and nickname, PlayerManager.colorAssigned) and sends Console to a
 * fresh StringWriter, so log checks see only their own output. Time.time is never reset, so
 * time-based colours are computed from it rather than fixed. Play connects as Pedro and runs two
 * frames.
 */
using System;
using System.IO;
using System.Linq;
using Photon.Pun;
using TMPro;
using UnityEngine;
using Xunit;
using static Scenes;

public class GameTests
{
    /// <summary>
    /// The brown that BuildMultiplayer gives each house.
    /// </summary>
    static readonly Color HouseColour = new Color(0.6f, 0.4f, 0.2f);
    readonly StringWriter log = new StringWriter();
    Scenes scenes;

    public GameTests()
    {
        Engine.Clear();
        Input.axes.Clear();
        PlayerPrefs.DeleteAll();
        PhotonNetwork.CurrentRoom = null;
        PhotonNetwork.NickName = "";
        PlayerManager.colorAssigned = new bool[4];
        Console.SetOut(log);
    }

    void Play(bool solidHouse = true)
    {
        scenes = new Scenes("Pedro");
        scenes.connection.OnClick_Connect();
        // With solidHouse false, the first house's scene BoxCollider becomes a trigger before any
        // behaviour starts.
        scenes.houses[0].GetComponent<Collider>().isTrigger = !solidHouse;
        // Engine.Frame only starts behaviours that existed when the frame began, so objects
        // spawned in the first frame start in the second.
        Run(2 * Step);
    }

    Color ColourOf(int house) => scenes.houses[house].GetComponent<Renderer>().material.color;
    Rigidbody Body => scenes.player.GetComponent<Rigidbody>();
    Transform Camera => scenes.player.GetComponent<PlayerMovement>().cameraTransform;

    [Theory]
    [InlineData("abc", false)]
    [InlineData("abcd", true)]
    public void ConnectTakesANameOfFourCharactersAndLoadsMultiplayer(string userName, bool taken)
    {
        scenes = new Scenes(userName);
        scenes.connection.OnClick_Connect();
        Assert.Equal(taken ? userName : "", PhotonNetwork.NickName);
        Assert.Equal(taken ? userName : "", PlayerPrefs.GetString("NickName"));
        Assert.Equal(taken ? "Connecting..." : "Connect", scenes.connection.buttonText.text);
        Assert.Equal(taken ? "Multiplayer" : null, scenes.loadedScene);
        Assert.Equal(!taken, log.ToString().Contains("Username must be at least 4 characters long"));
    }

    [Fact]
    public void JoiningSpawnsThePlayerWithItsName()
    {
        Play();
        Assert.Single(PhotonNetwork.PlayerList);
        Assert.Equal("Pedro", scenes.nameTag.text);
        Assert.NotNull(scenes.player.GetComponent<PlayerManager>());
    }

    [Fact]
    public void AFailedRandomJoinCreatesARoomOfFourAndAMissingPrefabIsLogged()
    {
        // The callback is called directly; no playerPrefab was set, which gives the logged error,
        // yet the room is still created.
        Launcher launcher = new GameObject("Launcher").AddComponent<Launcher>();
        launcher.OnJoinRandomFailed(32760, "No match found");
        Assert.Equal(4, PhotonNetwork.CurrentRoom.MaxPlayers);
        Assert.Contains("Error: Player prefab is not assigned.", log.ToString());
    }

    [Fact]
    public void PlayersTakeTheFirstFreeColourAndCounter()
    {
        Play();
        Assert.Equal(Color.red, scenes.player.GetComponent<PlayerManager>().playerColor);
        Assert.Equal("Cabañas: 0", scenes.counters[0].text);
        Assert.Equal(new[] { true, false, false, false }, scenes.counters.Select(c => c.gameObject.activeSelf));
        // A second body is built straight from the prefab hook, so its PhotonView.IsMine stays
        // false; the RPC runs SetPlayerColor on it at once with green's components.
        PhotonNetwork.prefabs["Player"]().AddComponent<PlayerManager>().photonView.RPC("SetPlayerColor", RpcTarget.AllBuffered, 0f, 1f, 0f);
        // A third body comes through Instantiate, which sets IsMine; scenes.player now points at
        // it.
        PhotonNetwork.Instantiate("Player", Vector3.up, Quaternion.identity).AddComponent<PlayerManager>();
        Run(Step);
        Assert.Equal(Color.yellow, scenes.player.GetComponent<PlayerManager>().playerColor);
        Assert.Equal("Cabañas: 0", scenes.counters[2].text);
    }

    [Fact]
    public void HousesBlinkWithASolidColliderAndATrigger()
    {
        Play(solidHouse: false);
        // FindObjectsOfType keeps the order in which components were added, so the scene's own
        // BoxCollider comes first.
        Collider[] colliders = MonoBehaviour.FindObjectsOfType<Collider>().Where(c => c.gameObject == scenes.houses[0]).ToArray();
        Assert.Equal(new[] { false, true, true }, colliders.Select(c => c.isTrigger));
        Assert.Equal(Color.Lerp(HouseColour, Color.white * 1.5f, Mathf.PingPong(Time.time * 3, 1)), ColourOf(0));
    }

    [Fact]
    public void AHouseWithoutBlinkEffectOrColliderIsWarned()
    {
        new GameObject("GameManager").AddComponent<GameManager>().houses = new[] { new GameObject("Vacía") };
        Run(Step);
        Assert.Contains("Warning: No se encontró BlinkEffect en Vacía", log.ToString());
        Assert.Contains("Warning: No se encontró Collider en Vacía", log.ToString());
    }

    [Fact]
    public void StayingInAHousePaintsItAndCounts()
    {
        Play();
        Collider other = new GameObject("Otro") { tag = "Player" }.AddComponent<BoxCollider>();
        scenes.houses[0].SendMessage("OnTriggerEnter", other);
        scenes.houses[0].SendMessage("OnTriggerEnter", scenes.player.GetComponent<Collider>());
        Run(5);
        scenes.houses[0].SendMessage("OnTriggerExit", other);
        // 5 s gives 50%, half of the 10 s fill.
        Assert.Equal("50%", scenes.fillTexts[0].text);
        Assert.Equal(0.5f, scenes.fillImages[0].fillAmount, 2);
        // 101 frames in all, 10.1 s, just past the end of the fill.
        Run(5.1f);
        Assert.Equal(Color.red, ColourOf(0));
        Assert.Equal("Cabañas: 1", scenes.counters[0].text);
        Assert.Equal("Done!", scenes.fillTexts[0].text);
        Assert.True(scenes.fillTexts[0].gameObject.activeSelf);
        Run(1.1f);
        Assert.False(scenes.fillImages[0].gameObject.activeSelf);
    }

    [Fact]
    public void LeavingAHouseEarlyStopsTheFillAndLeavesItUnpainted()
    {
        Play();
        Collider player = scenes.player.GetComponent<Collider>();
        scenes.houses[0].SendMessage("OnTriggerEnter", player);
        Run(5);
        // Leaving at 50% hides the text at once; six more seconds change neither the text nor the
        // count.
        scenes.houses[0].SendMessage("OnTriggerExit", player);
        Assert.False(scenes.fillTexts[0].gameObject.activeSelf);
        Run(6);
        Assert.Equal("50%", scenes.fillTexts[0].text);
        Assert.Equal("Cabañas: 0", scenes.counters[0].text);
    }

    [Fact]
    public void CountersAreShownOnlyWithMoreThanOnePlayer()
    {
        Play();
        // Adding and then removing leaves one player, so the first counter is hidden; a second
        // player shows it again.
        PhotonNetwork.RemovePlayer(PhotonNetwork.AddPlayer("Invitado"));
        Assert.False(scenes.counters[0].gameObject.activeSelf);
        PhotonNetwork.AddPlayer("Invitado");
        Assert.True(scenes.counters[0].gameObject.activeSelf);
    }

    [Fact]
    public void StopBlinkingOnHouseRestoresItsColour()
    {
        Play();
        Run(0.3f);
        scenes.game.StopBlinkingOnHouse(scenes.houses[1]);
        Run(0.3f);
        Assert.Equal(HouseColour, ColourOf(1));
        Assert.NotEqual(HouseColour, ColourOf(0));
    }

    [Fact]
    public void ThePlayerWalksJumpsOnlyFromTheGroundTurnsAndFreesTheCursor()
    {
        Play();
        // A centre at 2.2 puts the 2-unit body's base 1.2 above the ground's top, so Space must
        // not give an upward velocity.
        scenes.player.transform.position = new Vector3(0, 2.2f, 0);
        Input.keysDown.Add(KeyCode.Space);
        Run(Step);
        Assert.Equal(0, Body.linearVelocity.y);
        scenes.player.transform.position = Vector3.up;
        Input.axes["Vertical"] = 1;
        Run(2 * Step);
        // Vertical 1 along the unturned forward (0, 0, 1) gives (0, 0, 10).
        Assert.Equal(new Vector3(0, 0, 10), Body.linearVelocity);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Input.keysDown.UnionWith(new[] { KeyCode.Space, KeyCode.Escape });
        // Mouse X 9 for one frame makes a quarter turn: forward becomes (1, 0, 0) and the camera,
        // 5 units behind, sits at x -5.
        Input.axes["Mouse X"] = 9;
        Run(Step);
        Assert.Equal(10, Body.linearVelocity.y);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(1, scenes.player.transform.forward.x, 3);
        Assert.Equal(-5, Camera.position.x, 3);
    }

    [Fact]
    public void TheCameraTiltIsHeldAtTheLimitAndOffForAnotherPlayer()
    {
        Play();
        Input.axes["Mouse Y"] = -5;
        Run(1);
        // Held at -5, the tilt stops at 80° down, so the camera's forward has y -sin 80° ≈ -0.985.
        Assert.Equal(-Math.Sin(80 * Math.PI / 180), Camera.forward.y, 3);
        GameObject other = PhotonNetwork.prefabs["Player"]();
        Run(Step);
        Assert.False(other.GetComponent<PlayerMovement>().cameraTransform.gameObject.activeSelf);
    }

    [Fact]
    public void TheDashedCircleLiesOnTheTerrainAndPulses()
    {
        Play();
        LineRenderer line = scenes.circle.GetComponent<LineRenderer>();
        // Point 0 is the centre (10, 1, 10) moved 5 along x, sitting on the ground's top at y 0;
        // point 50 of 200 is a quarter turn, at z 10 + 5 = 15.
        Assert.Equal(200, line.positionCount);
        Assert.Equal(new Vector3(15, 0, 10), line.GetPosition(0));
        Assert.Equal(15, line.GetPosition(50).z, 3);
        Assert.Equal(Color.yellow * Mathf.LinearToGammaSpace(Mathf.PingPong(Time.time * 2, 1)), line.material.color);
    }

    [Fact]
    public void CirclePointsBesideTheTerrainStayAtTheObjectsHeight()
    {
        // The strip is only 4 wide in x, so a point 5 out along x misses it and keeps the object's
        // height of 3.
        GameObject ground = new GameObject("Ground") { layer = GroundLayer };
        ground.AddComponent<BoxCollider>().size = new Vector3(4, 1, 40);
        DashedCircleOnMesh circle = new GameObject("Circle").AddComponent<DashedCircleOnMesh>();
        circle.transform.position = new Vector3(0, 3, 0);
        circle.terrainLayer = 1 << GroundLayer;
        Run(Step);
        LineRenderer line = circle.GetComponent<LineRenderer>();
        Assert.Equal(3, line.GetPosition(0).y);
    }

    [Fact]
    public void CounterManagerCountsFromZero()
    {
        CounterManager counter = new GameObject("Counter").AddComponent<CounterManager>();
        TextMeshProUGUI text = new GameObject("Text").AddComponent<TextMeshProUGUI>();
        // counterText is set by reflection; one frame later the count shows 0, and each
        // IncrementCounter adds 1.
        Engine.SetField(counter, "counterText", text);
        Run(Step);
        Assert.Equal("Cabañas: 0", text.text);
        counter.IncrementCounter();
        Assert.Equal("Cabañas: 1", text.text);
    }
}
