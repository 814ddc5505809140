// The host's part, which the engine's scene files and player do in the game: it builds each scene the
// game asks for with the real scripts, runs frames of 1/60 s and delivers typed input, one command a line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Name of the scene last built by Load; State picks its report by it, and the tests read it to
    /// see whether a scene change has happened.
    /// </summary>
    public static string scene;
    // Where the leaderboard scene finds its server: the stand-in on this machine.
    public static string leaderboardAddr = "127.0.0.1:5000";

    /// <summary>
    /// Prints the state of the Title scene once, then one state line after each input line, and
    /// returns when input ends, which is when ReadLine gives null.
    /// </summary>
    public static void Main()
    {
        Load("Title");
        Console.WriteLine(State());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
            Console.WriteLine(State());
        }
    }

    // Drops the scene's objects and builds the one asked for; statics such as Counter.jump_count, which carries
    // the jumps to the leaderboard, stay.
    public static void Load(string name)
    {
        // Clearing first matters: Find, the engine's frame and State all search this list, and
        // every GameObject the builders below make adds itself to it, so no object of the old
        // scene can answer a name.
        Engine.objects.Clear();
        // A request left by the old scene is dropped here, so Run does not load a second time
        // after this load.
        SceneManager.requested = null;
        scene = name;
        if (name == "Title") Title();
        if (name == "Stage01") Stage01();
        if (name == "LeaderBoard_Online") LeaderBoard();
        // Start runs on the new scripts now, before any frame, so whatever they do in Start
        // happens inside Load, ahead of the first state line.
        Engine.Start();
    }

    public static void Run(string line)
    {
        // Words are split on single spaces: a[0] is the command and the rest are its arguments, so
        // two spaces between words give an empty argument.
        string[] a = line.Trim().Split(' ');
        // Looked up before every command; it is null outside Stage01, so down, move, up, land,
        // enter and stay work only there.
        GameObject player = GameObject.Find("Player_cube");
        switch (a[0])
        {
            case "frames":
                // The count is parsed again on each pass, and frames after a scene change run in
                // the new scene: "frames 20" with a change asked for on the 5th frame runs 15
                // frames of the new one.
                for (int i = 0; i < int.Parse(a[1]); i++)
                {
                    Engine.Frame();
                    // The switch waits until the whole frame that asked for it has run, since
                    // requested is read only here.
                    if (SceneManager.requested != null) Load(SceneManager.requested);
                }
                break;
            // Frame clears Input.keys at its end, so key makes GetKeyDown and GetKey true for the
            // next frame only; hold also puts the key in held, which keeps GetKey true until
            // release.
            case "key": Input.keys.Add(a[1]); break;
            case "hold": Input.keys.Add(a[1]); Input.held.Add(a[1]); break;
            case "release": Input.held.Remove(a[1]); break;
            case "down":
            case "move":
                // The point is in screen pixels, and it is set before the message so the handler
                // reads the new point.
                Input.mousePosition = new Vector3(float.Parse(a[1]), float.Parse(a[2]), 0f);
                player.SendMessage(a[0] == "down" ? "OnMouseDown" : "OnMouseDrag");
                break;
            case "up": player.SendMessage("OnMouseUp"); break;
            case "land":
                // Landing zeroes the velocity first, then delivers a collision whose object is the
                // Platform, which Stage01 tags platform.
                player.GetComponent<Rigidbody>().velocity = Vector3.zero;
                player.SendMessage("OnCollisionEnter", new Collision { gameObject = GameObject.Find("Platform") });
                break;
            case "enter":
            case "stay":
                // Both commands hand the player's Collider to the named object's trigger handler.
                GameObject.Find(a[1]).SendMessage(a[0] == "enter" ? "OnTriggerEnter" : "OnTriggerStay", player.GetComponent<Collider>());
                break;
            // Takes everything after the four letters of type, trimmed, so spaces inside a name
            // survive: "type New Player" sets "New Player".
            case "type": GameObject.Find("NameInput").GetComponent<Text>().text = line.Trim().Substring(4).Trim(); break;
            // Calls any method by name on the object's scripts; a fourth word goes in as its one
            // string argument, and Call drops it when the method takes none.
            case "send": GameObject.Find(a[1]).SendMessage(a[2], a.Length > 3 ? a[3] : null); break;
        }
    }

    /// <summary>
    /// Returns one line describing the current scene; any scene other than Title and Stage01 is
    /// read as the leaderboard.
    /// </summary>
    public static string State()
    {
        if (scene == "Title")
            return "title: subtitle " + (GameObject.Find("Subtitle").GetComponent<SpriteRenderer>().enabled ? "shown" : "hidden");
        if (scene == "Stage01")
        {
            GameObject player = GameObject.Find("Player_cube"), cam = GameObject.Find("Main Camera");
            // A flame counts as shown once its Animator has had the jump trigger; the triggers are
            // never cleared, so the list only grows until the scene is rebuilt.
            var flames = new[] { "flame_small", "flame", "flame_mid", "flame_huge" }
                .Where(f => GameObject.Find(f).GetComponent<Animator>().triggers.Contains("jump"));
            return "Stage01: player " + player.transform.position + " velocity " + player.GetComponent<Rigidbody>().velocity
                + " arrows " + Engine.objects.Count(o => o.name == "Arrow(Clone)") + " jumps " + Counter.jump_count
                + " flames [" + string.Join(" ", flames) + "] powerMax " + player.GetComponent<PlayerController>().powerMax
                + " camera " + cam.transform.position + " rotation_record " + cam.GetComponent<camearaChase>().rotation_record
                + " fade " + cam.GetComponent<Fade>().rawImage.color.a.ToString("F2")
                + " flame_huge sprite " + (GameObject.Find("flame_huge").GetComponent<SpriteRenderer>().sprite?.name ?? "none");
        }
        var rows = Engine.objects.Where(o => o.name == "SampleText(Clone)").Select(o => o.GetComponent<Text>().text).ToList();
        // Row i joins clone i with clone i + count/2, so 20 clones give 10 rows, the first joining
        // clones 0 and 10; with an odd count the last clone is left out.
        return "LeaderBoard_Online: " + string.Join(" | ", Enumerable.Range(0, rows.Count / 2).Select(i => rows[i] + " " + rows[i + rows.Count / 2]))
            + "; name " + GameObject.Find("NameInput").GetComponent<Text>().text + "; score " + GameObject.Find("ScoreInput").GetComponent<Text>().text;
    }

    /// <summary>
    /// The constructor registers the object in Engine.objects, so every object made here is part of
    /// the scene at once.
    /// </summary>
    static GameObject Make(string name, float x = 0f, float y = 0f, float z = 0f)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    static void Title()
    {
        Make("Title").AddComponent<StartGame>();
        var subtitle = Make("Subtitle", 0f, -2f);
        subtitle.AddComponent<SpriteRenderer>();
        Make("TitleAnimation").AddComponent<startAnima>().startSubtitle = subtitle;
    }

    static void Stage01()
    {
        GameObject player = Make("Player_cube", 0f, 1f);
        player.AddComponent<Rigidbody>();
        Collider collider = player.AddComponent<Collider>();
        collider.material.bounciness = 0.5f;
        PlayerCube cube = player.AddComponent<PlayerCube>();
        PlayerController controller = player.AddComponent<PlayerController>();
        // The template is itself an object named Arrow at y -100; only its copies, named
        // Arrow(Clone), are counted as arrows.
        controller.arrowTemplate = Make("Arrow", 0f, -100f);
        controller.endPos = new Vector3(20f, 2f, 0f);
        controller.moveSpeed = 5f;
        controller.jump_velocity_limit = 20f;
        // State reads the count through the static Counter.jump_count, which outlives scene loads.
        controller.jumpcounter = Make("Counter").AddComponent<Counter>();
        controller.flame_handle_small = Flame("flame_small");
        controller.flame_handle = Flame("flame");
        controller.flame_handle_mid = Flame("flame_mid");
        controller.flame_handle_huge = Flame("flame_huge");

        GameObject cam = Make("Main Camera", 0f, 4f, -12f);
        cam.AddComponent<Camera>();
        camearaChase chase = cam.AddComponent<camearaChase>();
        chase.player = player;
        Fade fade = cam.AddComponent<Fade>();
        GameObject curtain = Make("FadeImage");
        fade.rawImage = curtain.AddComponent<RawImage>();
        fade.rectTransform = curtain.AddComponent<RectTransform>();

        Make("Platform", 0f, 0f).tag = "platform";
        // Fold and Bed share the gameControl script and are told apart by fold_trigger: Fold sits
        // at x 35, Bed at x 18.
        foreach (var (name, fold) in new[] { ("Fold", true), ("Bed", false) })
        {
            GameObject trigger = Make(name, fold ? 35f : 18f, 1f);
            trigger.AddComponent<Collider>();
            gameControl control = trigger.AddComponent<gameControl>();
            control.fold_trigger = fold;
            control.playerController = controller;
            control.playerCube = cube;
            control.cam = chase;
        }
        GameObject drink = Make("Drink", 10f, 1f);
        drink.AddComponent<Collider>();
        // DrinkMachine is an object of its own at the drink's spot, one unit further along z.
        drink.AddComponent<energy_drink>().drink_machine_init = Make("DrinkMachine", 10f, 1f, 1f);
        GameObject end = Make("End", 65f, 50f, 100f);
        end.AddComponent<Collider>();
        End_game endGame = end.AddComponent<End_game>();
        endGame.playerController = controller;
        endGame.cam = chase;
        Make("GlobalCfg").AddComponent<GlobalCfg>();
    }

    /// <summary>
    /// Every flame gets an Animator, whose triggers State reads, next to its FlameAnimation and
    /// SpriteRenderer.
    /// </summary>
    static GameObject Flame(string name)
    {
        GameObject flame = Make(name, 0f, 0.5f);
        flame.AddComponent<Animator>();
        flame.AddComponent<FlameAnimation>();
        flame.AddComponent<SpriteRenderer>();
        return flame;
    }

    static void LeaderBoard()
    {
        GameObject canvas = Make("Canvas");
        GameObject sample = Make("SampleText", -71f, 71f);
        sample.AddComponent<Text>();
        UpdateLeaderboard board = Make("LeaderboardManager").AddComponent<UpdateLeaderboard>();
        board.sampleText = sample;
        board.myCanva = canvas;
        // The address is copied when the scene is built, so a new leaderboardAddr counts only from
        // the next Load.
        board.addr = leaderboardAddr;
        SubmmitScore submit = Make("Submit").AddComponent<SubmmitScore>();
        submit.lbManager = board.gameObject;
        submit.NameInput = Make("NameInput");
        // The name starts empty, while the score text stays null until a script fills it.
        submit.NameInput.AddComponent<Text>().text = "";
        submit.ScoreInput = Make("ScoreInput");
        submit.ScoreInput.AddComponent<Text>();
    }
}
