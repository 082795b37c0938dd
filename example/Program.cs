// Plays the engine's part: names the scenes in the build and makes each one's objects in code, as a
// scene file would, runs the fixed steps and takes the one button (space) from standard input.
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public static class Program
{
    public static GameObject player, camera;
    public static UI_SceneSwitch buttons;
    public static string scene;

    public static void AddScenes()
    {
        // Each pass of foreach has its own name variable, so each lambda builds the scene it is
        // stored under.
        foreach (var name in new[] { "Menu", "ZipZap", "Gravity", "JumpDash" })
            SceneManager.scenesInBuild[name] = () => MakeObjects(name);
    }

    static GameObject Box(string name, float x, float y, float width, bool isTrigger)
    {
        var box = new GameObject(name);
        box.transform.position = new Vector3(x, y, 0);
        var collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, 1);
        collider.isTrigger = isTrigger;
        return box;
    }

    /// <summary>
    /// SceneManager.LoadScene calls this after it clears the old objects and coroutines, and each
    /// object made here adds itself to the engine in its constructor, so the new scene holds just
    /// these.
    /// </summary>
    static void MakeObjects(string name)
    {
        scene = name;
        // Every scene, Menu included, gets the button object, so the load commands work from any
        // scene.
        buttons = new GameObject("Buttons").AddComponent<UI_SceneSwitch>();
        // Menu has no player or camera, so both are cleared there and Status and the tests see
        // null.
        player = camera = null;
        if (scene == "Menu") return;
        player = Box("Player", -10, 0, 1, false);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<TrailRenderer>();
        camera = new GameObject("Camera");
        // The camera starts 5 ahead of the player's x of -10 and 10 back on z, matching the
        // xOffset of 5 set below.
        camera.transform.position = new Vector3(-5, 0, -10);
        var follow = camera.AddComponent<CamFollowScript>();
        follow.followTarget = player;
        follow.xOffset = 5;
        if (scene == "ZipZap") player.AddComponent<ZipZapMovement>();
        if (scene == "Gravity") player.AddComponent<GravityMovement>();
        // ZipZap and Gravity have no ground, only one trigger obstacle at x 10.
        if (scene != "JumpDash")
        {
            Box("Obstacle", 10, -3, 1, true).AddComponent<ObstacleScript>();
            return;
        }
        var ground = Box("Ground", 40, -4.5f, 120, false);
        ground.layer = 6;
        // Layer 6 gives the mask 1 << 6 = 64, and the obstacle and enemies stay on layer 0, so a
        // raycast with this mask can meet only the ground.
        player.AddComponent<JumpDashMovement>().groundLayer = 1 << ground.layer;
        Box("Obstacle", 20, -3.5f, 1, true).AddComponent<ObstacleScript>();
        Box("StrictEnemy", 5, -2.3f, 1, true).AddComponent<EnemyBounce>().isStrict = true;
        Box("Enemy", 12, -2.3f, 1, true).AddComponent<EnemyBounce>();
    }

    static string Status()
    {
        var status = $"{scene} t={Time.time:F2}";
        // In Menu only the scene name and time are shown; camera is set whenever player is.
        if (player == null) return status;
        var body = player.GetComponent<Rigidbody2D>();
        Vector3 p = player.transform.position, c = camera.transform.position;
        return status + $" player ({p.x:F2}, {p.y:F2}) velocity ({body.linearVelocityX:F2}, {body.linearVelocityY:F2})"
            + $" camera ({c.x:F2}, {c.y:F2}, {c.z:F2})";
    }

    public static void Main()
    {
        AddScenes();
        SceneManager.LoadScene("Menu");
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A blank line splits into no words and falls to the default case as an empty command.
            switch (words.Length > 0 ? words[0] : "")
            {
                case "press": Keyboard.Press("space"); break;
                case "release": Keyboard.Release("space"); break;
                // A count that is missing or not a number falls to default, and zero or a negative
                // count runs no step.
                case "step" when words.Length > 1 && int.TryParse(words[1], out var steps):
                    for (; steps > 0; steps--) Engine.Step();
                    break;
                case "load" when words.Length > 1: buttons.BtnLoadScene(words[1]); break;
                case "zipzap": buttons.LoadZipZap(); break;
                default:
                    Console.WriteLine($"unknown command: {line}");
                    // continue skips the status line after an unknown command.
                    continue;
            }
            Console.WriteLine(Status());
        }
    }
}
