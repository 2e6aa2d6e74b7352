// The start: builds the game's scene on the stand-ins and runs frames for each typed line.
using System.Reflection;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Runs the game headless as a text loop: Load builds the scene once, then Do applies each typed
// line and the resulting state is printed. Load wires a camera, a canvas with the managers and
// menu widgets, and an inactive ship that serves as the network player prefab. Do turns a line
// into a button click, an Escape press, a slider value or an axis value, runs frames, then reports
// server, pause, cursor, menu, ship, camera and crosshair state.
Game.Load();
for (string line; (line = Console.ReadLine()) != null;)
{
    Console.WriteLine(Game.Do(line));
}

public static class Game
{
    public static SpaceshipController Ship => NetworkManager.singleton.localPlayer?.GetComponent<SpaceshipController>();

    public static void Load()
    {
        Engine.Reset();
        NetworkServer.active = false;
        Camera.main = Add<Camera>();
        Camera.main.gameObject.AddComponent<CameraFollow>();

        var canvas = new GameObject();
        var manager = canvas.AddComponent<GameManager>();
        var ui = canvas.AddComponent<UIManager>();
        manager.canvas = canvas.AddComponent<Canvas>();
        // The GameManager field ui is not public, so reflection sets it before any frame runs.
        typeof(GameManager).GetField("ui", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, ui);
        ui.manager = manager;
        ui.hostStart = Add<Button>(canvas.transform);
        ui.clientStart = Add<Button>(canvas.transform);
        Add<TMP_Text>(ui.hostStart.transform);
        Add<TMP_Text>(ui.clientStart.transform);
        ui.sensSlider = Add<Slider>(canvas.transform);
        ui.sensSlider.value = 2;
        ui.sensText = Add<TMP_Text>(ui.sensSlider.transform);

        var ship = Add<SpaceshipController>();
        // The ship is only the player prefab: while inactive, Engine.Frame skips it, and
        // StartClient activates the copy it instantiates.
        ship.gameObject.SetActive(false);
        ship.cam = new GameObject(ship.transform).transform;
        ship.cam.localPosition = ship.camOffset;
        ship.crosshairPoint = new GameObject(ship.transform).transform;
        ship.imageRef = Add<RawImage>();
        Add<NetworkManager>().playerPrefab = ship.gameObject;
        Engine.Frame(1f / 60);
    }

    static T Add<T>(Transform parent = null) where T : Component, new() => new GameObject(parent).AddComponent<T>();

    public static string Do(string line)
    {
        var ui = GameManager.GetUIManager();
        var words = line.Split(' ');
        if (line is "host" or "client")
        {
            (line == "host" ? ui.hostStart : ui.clientStart).onClick.Invoke();
        }
        else if (line == "esc")
        {
            // Engine.Frame clears the key after one frame, so each esc is a single press.
            Input.keyDown = KeyCode.Escape;
        }
        else if (words[0] == "sens")
        {
            ui.sensSlider.value = float.Parse(words[1]);
        }
        else if (words.Length > 1)
        {
            // All words but the last name the axis, e.g. "Mouse Y 1" sets axis "Mouse Y" to 1; the
            // value holds until changed or until Load.
            Input.axes[string.Join(" ", words[..^1])] = float.Parse(words[^1]);
        }
        // A bare number runs that many frames, at least one ("30" gives 30, "0" gives 1); any
        // other line runs one frame.
        for (var i = int.TryParse(line, out var frames) ? Math.Max(frames, 1) : 1; i > 0; i--)
        {
            Engine.Frame(1f / 60);
        }
        string Shown(Component c) => c.gameObject.activeSelf ? "shown" : "hidden";
        string Labelled(Button b) => Shown(b) + " " + b.gameObject.GetComponentInChildren<TMP_Text>().text;
        string Pose(Transform t) => t == null ? "none" : $"{t.position:0.##} forward {t.forward:0.##}";
        var crosshair = Ship?.crosshairImage?.transform.position.ToString("0");
        return $"server {NetworkServer.active}, paused {GameManager.getInstance().paused}, cursor {Cursor.lockState}, "
            + $"host {Labelled(ui.hostStart)}, client {Labelled(ui.clientStart)}, "
            + $"slider {Shown(ui.sensSlider)} {ui.sensText.text}, ship {Pose(Ship?.transform)}, camera {Pose(Camera.main.transform)}, crosshair {crosshair ?? "none"}";
    }
}
