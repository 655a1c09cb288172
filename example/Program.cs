// The engine's part for one run of the game: builds the scenes, runs frames, feeds the player's input and sends
// the physics messages, and prints what the screen shows. Usage: dotnet run --project example -- NAME
using System;
using System.Linq;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using static Scenes;

// The first argument is the username typed into the connect box; with none, the box stays empty.
Scenes scenes = new Scenes(args.Length > 0 ? args[0] : "");
// One frame runs Start on the connect object before the click.
Engine.Frame(Step);
scenes.connection.OnClick_Connect();
Console.WriteLine("Button: " + scenes.connection.buttonText.text);
// game is set only when the click loads the Multiplayer scene and BuildMultiplayer runs, so a
// refused name ends the run here.
if (scenes.game == null)
{
    return;
}
Console.WriteLine("Scene: " + scenes.loadedScene);
// Two frames of Step, because behaviours spawned during the first frame only start in the second.
Run(0.2f);
GameObject player = scenes.player, house = scenes.houses[0];
Transform camera = player.GetComponent<PlayerMovement>().cameraTransform;
Show($"Players {PhotonNetwork.PlayerList.Length}, name tag {scenes.nameTag.text}, colour {player.GetComponent<PlayerManager>().playerColor}");

// Axes stay set frame after frame until they are cleared.
Input.axes["Vertical"] = 1;
Input.axes["Mouse X"] = 1;
Run(1);
Input.axes["Mouse Y"] = -1;
Run(1);
Console.WriteLine($"Forward, mouse right, down: velocity {player.GetComponent<Rigidbody>().linearVelocity}, facing {player.transform.forward}, camera facing {camera.forward}, at {camera.position}");
Input.axes.Clear();
// These keys count for the next frame only, since Engine.Frame empties keysDown at its end.
Input.keysDown.UnionWith(new[] { KeyCode.Space, KeyCode.Escape });
Run(Step);
Console.WriteLine($"Space and Escape: velocity {player.GetComponent<Rigidbody>().linearVelocity}, cursor {Cursor.lockState}, visible {Cursor.visible}");

Console.WriteLine($"{house.name} blinking: {house.GetComponent<Renderer>().material.color}");
// Nothing detects overlaps, so the trigger is sent by hand to every behaviour on the house.
house.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
Run(5);
Console.WriteLine($"5 s in {house.name}: fill {scenes.fillTexts[0].text}, image {scenes.fillImages[0].fillAmount:0.00}");
// The 50 and 52 frames make 10.2 s in the house, past the 10 s that the fill takes.
Run(5.2f);
Show($"10 s in {house.name}: fill {scenes.fillTexts[0].text}, colour {house.GetComponent<Renderer>().material.color}");
Run(1.2f);
Console.WriteLine($"1 s later: fill shown {scenes.fillTexts[0].gameObject.activeSelf}");
house.SendMessage("OnTriggerExit", player.GetComponent<Collider>());

Player other = PhotonNetwork.AddPlayer("Invitado");
Show("Second player entered");
PhotonNetwork.RemovePlayer(other);
Show("Second player left");

scenes.game.StopBlinkingOnHouse(scenes.houses[1]);
Run(0.5f);
Console.WriteLine($"{scenes.houses[1].name} stopped blinking: {scenes.houses[1].GetComponent<Renderer>().material.color}");
LineRenderer line = scenes.circle.GetComponent<LineRenderer>();
Console.WriteLine($"Circle: {line.positionCount} points, {line.GetPosition(0)} {line.GetPosition(1)}..., colour {line.material.color}");

// Prints each counter's text and whether its object is active.
void Show(string what)
{
    Console.WriteLine(what + "; counters: " + string.Join(", ", scenes.counters.Select(c => $"'{c.text}' {(c.gameObject.activeSelf ? "shown" : "hidden")}")));
}
