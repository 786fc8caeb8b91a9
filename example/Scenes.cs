/*
 * Does the host's part that the game's scenes and prefabs would: sets up in code the objects of
 * scene 0 (the menu) and scene 1 (the game), with the values the scripts read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Scene 0 and scene 1 are built by Menu and Game, which Start registers with Engine and
/// Engine.LoadScene runs. Every GameObject they create joins the running scene. Click and Show
/// later find those objects again by name, and Show also reads them through Platforms.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set anew each time Game runs, holding platforms 0 to 3 in index order. Nothing clears it
    /// when the menu is loaded again, so it keeps the last game's platforms.
    /// </summary>
    public static GameObject[] Platforms;

    /// <summary>
    /// Starts the game afresh with the named pads connected, in slot order, and loads the menu.
    /// </summary>
    public static void Start(params string[] pads)
    {
        // Reset has to come first because it empties the scene, the kept objects, the coroutines
        // and the input. Pads connected after it are what Input.GetJoystickNames returns.
        Engine.Reset();
        Engine.ConnectPads(pads);
        Engine.RegisterScene(0, Menu);
        Engine.RegisterScene(1, Game);
        // Unlike SceneManager.LoadScene, which waits for the end of a frame, this runs Menu at
        // once.
        Engine.LoadScene(0);
    }

    static void Menu()
    {
        GameObject menu = new GameObject("Menu");
        menu.AddComponent<LoadLevel>();
        menu.AddComponent<ExitGame>();
        GameObject music = new GameObject("Music");
        music.AddComponent<AudioSource>();
        // The menu-to-game test expects this same Music object to still be there after Play loads
        // scene 1.
        music.AddComponent<DontDestroy>();
    }

    static void Game()
    {
        // The camera sits 10 units in front and has orthographic size 12, so with 720 pixels of
        // height one unit is 30 pixels. Platform 0 at x -15 then lands at screen x 640 - 450 =
        // 190. The camera object carries all the game scripts, which is how Show and the tests
        // reach them.
        GameObject cam = Make("Main Camera", null, new Vector3(0, 0, -10));
        cam.AddComponent<Camera>().orthographicSize = 12;
        cam.AddComponent<AudioSource>();
        cam.AddComponent<AudioController>();
        GameController gc = cam.AddComponent<GameController>();
        SelectCharacter sc = cam.AddComponent<SelectCharacter>();
        StoneSpawner spawner = cam.AddComponent<StoneSpawner>();

        Platforms = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The platforms stand at x -15, -5, 5 and 15. Their 8-wide boxes leave a gap of 2
            // between neighbours.
            Vector3 at = new Vector3(i * 10 - 15, 0, 0);
            Platforms[i] = Make("Platform " + i, null, at);
            Platforms[i].AddComponent<PlattformBehaviour>().platformIndex = i;
            Platforms[i].AddComponent<BoxCollider>().size = new Vector3(8, 1, 1);
            // This group must be each platform's first child, because Show and the tests read
            // GetChild(0) as the stone models. It is placed at the platform's own position, so its
            // offset is zero.
            GameObject stones = Make("Stones", Platforms[i].transform, at);
            for (int j = 0; j < 10; j++)
            {
                // Ten hidden models per platform. The number of active ones is what Show prints as
                // "stones shown".
                Make("Stone " + j, stones.transform, at).SetActive(false);
            }
            // Indicator groups are roots, not children of their platforms, and sit 9 above them.
            // Indicator j is offset j - 1.5, which gives -1.5, -0.5, 0.5 and 1.5. Show and the
            // tests treat an indicator at z 0 as shown.
            GameObject indicators = Make("Indicators " + i, null, at + new Vector3(0, 9, 0));
            for (int j = 0; j < 4; j++)
            {
                Make("Indicator " + j, indicators.transform, at + new Vector3(j - 1.5f, 9, 0)).tag = "Indicator " + j;
            }
        }
        // Being inactive, it cannot be found with GameObject.Find, so it is handed to
        // GameController directly.
        GameObject endScreen = new GameObject("End Screen");
        endScreen.SetActive(false);

        GameObject thrown = new GameObject("Thrown Stone");
        thrown.AddComponent<thrownStone>();
        // Engine.Wake is skipped while a scene is being set up, and MakePrefab then takes the
        // object out of the scene. As a result, prefab scripts never get Awake, Start or Update;
        // only their Instantiate copies do.
        Engine.MakePrefab(thrown);

        GameObject stone = new GameObject("Stone") { tag = "Stone" };
        stone.AddComponent<SpriteRenderer>();
        stone.AddComponent<spawnedStoneController>().randSprites = new[] { new Sprite { name = "stone a" }, new Sprite { name = "stone b" }, new Sprite { name = "stone c" } };
        stone.AddComponent<Rigidbody>();
        // With the platform's box, the two overlap while the vertical gap is under (1 + 0.1) / 2 =
        // 0.55.
        stone.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
        Engine.MakePrefab(stone);

        Player[] players = new Player[4];
        for (int i = 0; i < 4; i++)
        {
            // The tag is kept by copies. Prefabs are out of the scene, so
            // FindGameObjectsWithTag("Player") finds only spawned players.
            GameObject player = new GameObject("Player " + i) { tag = "Player" };
            players[i] = player.AddComponent<Player>();
            players[i].playerIndex = i;
            player.AddComponent<Animator>();
            player.AddComponent<StoneThrower>().stoneImage = thrown;
            // Both children sit at the player's position and are copied along with it by
            // Engine.Copy.
            Make("Fire", Make("Jetpack Fire", player.transform, new Vector3()).transform, new Vector3());
            Engine.MakePrefab(player);
        }

        gc.platformsArray = Platforms;
        // It starts empty. The first test expects four entries two frames after Play.
        gc.platforms = new List<GameObject>();
        gc.endScreen = endScreen;
        sc.playerPrefab = players;
        spawner.stoneFromTop = stone;
    }

    /// <summary>
    /// The position is set before the parent, and the parent setter keeps the world position. So
    /// the object ends where asked, with localPosition equal to position minus the parent's
    /// position. For example, Stones placed at its platform's own position gets an offset of 0.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 position)
    {
        GameObject made = new GameObject(name);
        made.transform.position = position;
        made.transform.parent = parent;
        return made;
    }

    static IEnumerable<Transform> Children(Transform parent)
    {
        // Lists each child by its index at the time of enumeration.
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild);
    }

    /// <summary>
    /// Clicks a button of the menu: Play or Exit.
    /// </summary>
    public static void Click(string button)
    {
        // Find sees only active objects still in the scene. Once the game is loaded, Menu is gone
        // and the message is printed.
        GameObject menu = GameObject.Find("Menu");
        if (menu != null && button == "Play")
        {
            menu.GetComponent<LoadLevel>().LoadScene(1);
        }
        else if (menu != null && button == "Exit")
        {
            menu.GetComponent<ExitGame>().exitOnClick();
        }
        else
        {
            Console.WriteLine("No button " + button + " on screen");
        }
    }

    /// <summary>
    /// Stands in for the screen: prints the platforms, players, shown indicators and game state.
    /// </summary>
    public static void Show()
    {
        // In the menu there is no camera, so only the kept objects are printed.
        GameObject cam = GameObject.Find("Main Camera");
        if (cam != null)
        {
            foreach (GameObject platform in Platforms)
            {
                PlattformBehaviour pb = platform.GetComponent<PlattformBehaviour>();
                int shown = Children(pb.transform.GetChild(0)).Count(s => s.gameObject.activeSelf);
                // An inactive platform is printed as gone.
                Console.WriteLine(platform.activeSelf ? $"{platform.name}: height {platform.transform.position.y:F2}, stones shown {shown}, weight {pb.totalWeight}{(pb.isSunk ? ", sunk" : "")}" : platform.name + ": gone");
            }
            foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
            {
                Player p = player.GetComponent<Player>();
                // Each live player's parent is read as a platform.
                Console.WriteLine($"{player.name}: on platform {player.transform.parent.GetComponent<PlattformBehaviour>().platformIndex}, target {p.targetPlattformIndex}, height {player.transform.position.y:F2}");
            }
            for (int i = 0; i < 4; i++)
            {
                // An indicator whose z is not 0 counts as hidden.
                foreach (Transform indicator in Children(GameObject.Find("Indicators " + i).transform).Where(k => k.position.z == 0))
                {
                    Console.WriteLine(indicator.name + " shown over platform " + i);
                }
            }
            GameController gc = cam.GetComponent<GameController>();
            Console.WriteLine($"Players alive: {cam.GetComponent<SelectCharacter>().playersAlive}, paused: {gc.pauseGame}, game over: {gc.gameOver}, end screen: {gc.endScreen.activeSelf}");
        }
        // Printed in every scene.
        Console.WriteLine("Kept across loads: " + string.Join(", ", Engine.Kept.Select(o => o.name)));
    }
}
