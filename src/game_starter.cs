/*
 * Builds a level scene before play and starts it on request. Awake reads the shared GameManager
 * level number, clamps it, spawns that level's environment and its enemies, and enables one of two
 * player movement scripts. OnEnable freezes time on first enable and puts the in-game GUI into
 * mode -1. Start, which relies on the gui_script found in OnEnable, hides the start objects and
 * shows the level number. start_the_game then resumes time, switches the GUI to mode 0, fires the
 * tutorial and sound hooks, and disables this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class game_starter : MonoBehaviour {

    float native_width = 1280f;
    float native_height = 800f;
    bool is_game_started = false;
    /// <summary>
    /// When true, Awake skips all level and enemy setup.
    /// </summary>
    public bool play_it_is = false;

    int level_no;

    InGameGUI gui_script;
    public GUISkin skin;
    public GameObject[] prefabs_enemy_objs;


    /// <summary>
    /// Makes start_the_game act only once; Start also checks it before showing an ad.
    /// </summary>
    bool once_called = false;


    public GameObject[] env_array;

    public Transform[] env_array_pos;

	public Text level_show_text;

    public GameObject start_panel;     /// for de-activation

     public GameObject tutorial_panel;

    public GameObject tips_panel;

    public GameObject[] start_objs;

   public GameObject player;


    GameObject ads_obj;

    void Awake()
    {
        PlayerPrefs.SetInt("run", 0);
        if (play_it_is)
        {
            Camera.main.GetComponent<GameManager>();
        }
        else
        {
            level_no = GameManager.level_no;
            // A level of 0 is treated as unset and becomes level 1.
            if (level_no == 0)
            {
                level_no = 1;
                GameManager.level_no = level_no;
            }
            // With five environments, level 5 or higher falls back to 1, so levels 1 to Length-1
            // are used; env_array_pos must be at least as long.
            if (level_no >= env_array.Length)
            {
                Debug.Log("level number is greater than what we have made");
                level_no = 1;
                GameManager.level_no = level_no;
            }
            GameManager.level_no = level_no;

            if (env_array[level_no] != null)
            {
                GameObject spawned_env =
                Instantiate(env_array[level_no], env_array_pos[level_no].position, env_array_pos[level_no].rotation) as GameObject;
                array_start_pos start_pos = spawned_env.transform.GetComponent<array_start_pos>();
                // is_static decides which of the two movement scripts is enabled; the other is
                // disabled.
                if (start_pos.is_static)
                {
                    player.GetComponent<bird_movement_1>().enabled = false;
                    player.GetComponent<heli_static_movement>().enabled = true;
                }
                else
                {
                    player.GetComponent<bird_movement_1>().enabled = true;
                    player.GetComponent<heli_static_movement>().enabled = false;

                }


                int spawn_position = 0;
                // Enemies go round-robin over the spawn points from a random start: with 3 points
                // starting at 2, they land at 2, 0, 1, 2.
                spawn_position = Random.Range(0, start_pos.array_enemy_pos.Length);
                foreach (int num in start_pos.level_elements)
                {
                    if (num >= 0 && num < prefabs_enemy_objs.Length)
                    {
                        GameObject enemy = Instantiate(prefabs_enemy_objs[num], start_pos.array_enemy_pos[spawn_position].position, Quaternion.identity) as GameObject;
                        // Only prefab index 0 is told which spawn point it got.
                        if (num == 0)
                        {
                            enemy.SendMessage("my_spawn_id", spawn_position);
                        }

                        // The slot advances only for valid indices; an invalid entry is logged and
                        // uses no slot.
                        spawn_position++;

                        if (spawn_position >= start_pos.array_enemy_pos.Length)
                        {
                            spawn_position = 0;
                        }
                    }
                    else
                    {
                        Debug.Log("see your input regarding generation of the enemies");
                    }
                }// for each end of level elements

            }



        }


	}
    void OnEnable()
    {
        gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
        // Mode -1 holds the GUI in its pre-start state until start_the_game sets 0.
        gui_script.Mode = -1;
        // The freeze happens only on the first enable, so a later re-enable does not pause time
        // again.
        if (!is_game_started)
        {
            is_game_started = true;
            Time.timeScale = 0.0f;


        }



    }



    void Start()
    {
        // If no object has this tag, ads_obj stays null and the ad methods do nothing.
        if (GameObject.FindGameObjectWithTag("ads_obj") != null)
        {
            ads_obj = GameObject.FindGameObjectWithTag("ads_obj");

        }

        gui_script.Mode = -1;
        GameManager.soldier_killed = 0;
        foreach (GameObject go in start_objs)
        {
            if (go != null)
            {
                go.SetActive(false);
            }

        }

		level_show_text.text = level_no.ToString ();

        if (!once_called  && read_date.dev_release)
        {
            show_ads();
        }





    }





    void Update()
    {

    }
    public void start_the_game()
    {
        // The banner is hidden even on repeat calls, before the guard returns.
        Hide_Banner();
        if (once_called)
        {
            return;
        }
        once_called = true;
        Time.timeScale = 1.0f;
        gui_script.Mode = 0;
        if (GameObject.FindGameObjectWithTag("tut_manager"))
        {

            GameObject.FindGameObjectWithTag("tut_manager").SendMessage("custom_start");
            
        }
        else
        {
            print("tut_manager not found");
        }
        StartCoroutine(gui_script.permit_to_fire());
        if (GameObject.FindGameObjectWithTag("interactive_sound") != null)
        {
            // Level 1 always plays the line; other levels play it about half the time, as Range(0,
            // 2) yields 0 or 1.
            if ((Random.Range(0, 2) == 0) || (level_no == 1))
            {

                GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("play_kill_them_all");
            }
        }


        if (GameManager.level_no == 1)
        {
            tips_panel.SetActive(true);
        }
        else
        {
            tips_panel.SetActive(false);
        }

        start_panel.SetActive(false);

        // The tutorial panel is shown unless the "tut" preference equals 3.
        if (PlayerPrefs.GetInt("tut")!=3)
        {
            tutorial_panel.SetActive(true);
        }
      
        this.enabled = false;

        Camera.main.SendMessage("play_click_sound");
    }

    public void show_ads()
    {
        if(ads_obj != null)
        {
            ads_obj.SendMessage("start_ad");
        }
    }
    //----banner ads hide method
    void Hide_Banner()
    {
        if(ads_obj != null)
        {
            ads_obj.SendMessage("dispose_custom_banner");
        }
    }

}
