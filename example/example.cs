/*
 * Builds a scene of plain objects carrying the game's components, each tagged the way the scripts
 * look it up, then runs it through Host and logs the state after each stage. Application.platform
 * and GameManager.level_no are set before build_scene and Host.play because the scripts read them
 * once the scene loads and runs. The tests build this same scene and use wait_for_requests, so
 * their checks depend on this layout.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The program's start, playing Unity's part: it builds the scene as the scene file would, loads it
/// and runs frames: the start button, then a finger dragging on the left half of the screen.
/// </summary>
public static class example
{
    public static game_starter build_scene()
    {
        GameObject camera = new GameObject();
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<GameManager>();
        camera.AddComponent<read_date>();
        GameObject gui = new GameObject();
        gui.tag = "ingamegui";
        gui.AddComponent<InGameGUI>();
        GameObject ads = new GameObject();
        ads.tag = "ads_obj";
        ads.AddComponent<ads_calling>();
        ads.AddComponent<chartboost_implementation>();
        ads.AddComponent<unity_ads_calling>();
        ads.AddComponent<Fb_Rect_banner>();
        ads.AddComponent<Fb_custom_banner>();
        GameObject store = new GameObject();
        store.AddComponent<links>();
        store.AddComponent<remote_more_games>();
        supermode super = new GameObject().AddComponent<supermode>();
        super.input_string_holder = new GameObject().AddComponent<InputField>();
        super.input_string_holder.gameObject.SetActive(false);
        super.submit_btn = new GameObject();
        super.submit_btn.SetActive(false);
        GameObject player = new GameObject();
        player.AddComponent<MouseLook>();
        player.AddComponent<bird_movement_1>();
        player.AddComponent<heli_static_movement>();

        game_starter starter = new GameObject().AddComponent<game_starter>();
        starter.player = player;
        starter.level_show_text = new GameObject().AddComponent<Text>();
        starter.start_panel = new GameObject();
        starter.tutorial_panel = new GameObject();
        starter.tutorial_panel.SetActive(false);
        starter.tips_panel = new GameObject();
        starter.tips_panel.SetActive(false);
        starter.start_objs = new GameObject[] { new GameObject() };
        // Host.prefab keeps both enemy prefabs out of the scene, so they are never woken or
        // updated; the level's entries pick them by index.
        starter.prefabs_enemy_objs = new GameObject[] { Host.prefab(), Host.prefab() };
        // env_array and env_array_pos line up entry for entry, each starting with null; the tests
        // expect level 2 to use the static scenery at index 2, and level 3 to wrap round to the
        // moving one at index 1.
        starter.env_array = new GameObject[] { null, scenery(false, 3), scenery(true, 2) };
        starter.env_array_pos = new Transform[] { null, new GameObject().transform, new GameObject().transform };
        return starter;
    }

    static GameObject scenery(bool is_static, int slots)
    {
        GameObject env = Host.prefab();
        env.tag = "env";
        array_start_pos start_pos = env.AddComponent<array_start_pos>();
        start_pos.is_static = is_static;
        start_pos.level_elements = new int[] { 0, 1, 0 };
        start_pos.array_enemy_pos = new Transform[slots];
        for (int i = 0; i < slots; i++)
        {
            start_pos.array_enemy_pos[i] = Host.prefab().transform;
            // Slot i sits at x = 10·i and z 20, so three slots are at x 0, 10 and 20.
            start_pos.array_enemy_pos[i].position = new Vector3(10f * i, 0f, 20f);
        }
        return env;
    }

    // Runs frames until the pending web requests have been answered, for five seconds at most.
    public static void wait_for_requests()
    {
        // Each pass advances 1/60 s of game time and sleeps 10 ms; Host.coroutines counts every
        // running coroutine, not only those waiting on a WWW, so one that never ends keeps the
        // loop going for all 500 passes.
        for (int i = 0; i < 500 && Host.coroutines > 0; i++)
        {
            Host.frame(1f / 60f);
            System.Threading.Thread.Sleep(10);
        }
    }

    static void Main(string[] args)
    {
        Application.platform = RuntimePlatform.Android;
        // The first argument, if given, is the level number, and int.Parse throws on anything
        // else; the tests expect level 0 to be played as level 1.
        GameManager.level_no = args.Length > 0 ? int.Parse(args[0]) : 0;
        game_starter starter = build_scene();
        Host.play();
        // Host.play has run Awake and OnEnable; this frame runs Start and Update, and afterwards
        // the tests expect time to be stopped with Mode at -1.
        Host.frame(1f / 60f);
        InGameGUI gui = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
        Debug.Log("level " + starter.level_show_text.text + ", static movement " + starter.player.GetComponent<heli_static_movement>().enabled
            + ", time scale " + Time.timeScale + ", Mode " + gui.Mode);

        starter.start_the_game();
        Host.frame(1f / 60f);
        Debug.Log("started: time scale " + Time.timeScale + ", Mode " + gui.Mode + ", may fire " + gui.is_fire_permitted
            + ", start panel " + starter.start_panel.activeSelf + ", tutorial panel " + starter.tutorial_panel.activeSelf);

        Input.touches = new Touch[] { new Touch { fingerId = 1, phase = TouchPhase.Began, position = new Vector2(200f, 300f) } };
        Host.frame(1f / 60f);
        // Input.touches is a plain array, so changing its element keeps the finger down and moving
        // by (8, 2) pixels on every following frame.
        Input.touches[0].phase = TouchPhase.Moved;
        Input.touches[0].deltaPosition = new Vector2(8f, 2f);
        for (int i = 0; i < 30; i++)
            Host.frame(1f / 60f);
        Input.touches = new Touch[0];
        wait_for_requests();
        Debug.Log("after the drag the player looks " + starter.player.transform.localRotation);
        Debug.Log("more games link " + links.more_games_link1);
    }
}
