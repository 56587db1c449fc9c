/*
 * Runs the example scene under xUnit with a fresh scene for each test and checks each game
 * feature: level set-up, the start button, touch look, ad rotation, reward video, store links, the
 * remote more-games link and super mode. The constructor resets every static that the game and the
 * stub share, which is also why tests run one at a time. Debug.Log output is captured through
 * Console and read back with take_log. Web requests go to a local TCP server started by serve, and
 * example.wait_for_requests runs frames until their coroutines finish.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Records the messages that the scene's own objects receive (enemy, tut_manager, sounds, tutorial).
public class receiver : MonoBehaviour
{
    public static List<string> got = new List<string>();
    /// <summary>
    /// Receives the slot number given to a spawned enemy; Host.call passes the message value only
    /// to a method that has a parameter.
    /// </summary>
    void my_spawn_id(int slot) { got.Add("my_spawn_id " + slot); }
    void custom_start() { got.Add("custom_start"); }
    void play_kill_them_all() { got.Add("play_kill_them_all"); }
    void play_click_sound() { got.Add("play_click_sound"); }
    void Zoom_tut() { got.Add("Zoom_tut"); }
}

public class game_tests
{
    StringWriter log = new StringWriter();
    game_starter starter;
    InGameGUI gui;
    ads_calling ads;
    supermode super;

    public game_tests()
    {
        Host.reset();
        PlayerPrefs.DeleteAll();
        GameManager.level_no = 0;
        read_date.dev_release = false;
        ads_calling.ads_removed = false;
        Application.platform = RuntimePlatform.Android;
        Input.touches = new Touch[0];
        receiver.got.Clear();
        // Replaces any proxy that serve set in an earlier test.
        HttpClient.DefaultProxy = new WebProxy();
        System.Console.SetOut(log);
        starter = example.build_scene();
        gui = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
        ads = GameObject.FindGameObjectWithTag("ads_obj").GetComponent<ads_calling>();
        super = (supermode)Object.FindObjectOfType(typeof(supermode));
    }

    void play()
    {
        Host.play();
        // One 0.02 s frame runs Start and the first Update; once set-up has stopped time,
        // Host.frame makes deltaTime 0 whatever the frame length.
        Host.frame(0.02f);
    }

    List<string> take_log()
    {
        // Splits on the platform's newline and drops empty lines, then clears the buffer so the
        // next call sees only newer output.
        List<string> lines = new List<string>(log.ToString().Split(System.Environment.NewLine, System.StringSplitOptions.RemoveEmptyEntries));
        log.GetStringBuilder().Clear();
        return lines;
    }

    // Answers every request, direct or as the proxy of the fixed hosts, with body, or 404 for null.
    static int serve(string body, int delay_ms = 0)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream);
                    // Reads and discards the request line and headers up to the blank line that
                    // ends them; the path is ignored, so every request gets the same answer.
                    while (reader.ReadLine() != "") { }
                    // delay_ms holds back the answer, which lets a test make an earlier request
                    // finish after a later one.
                    Thread.Sleep(delay_ms);
                    string status = body == null ? "404 Not Found" : "200 OK";
                    stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + (body ?? "").Length
                        + "\r\nConnection: close\r\n\r\n" + body));
                }
            }
        }) { IsBackground = true }.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        // Sets the process-wide default proxy, so requests started from here on reach this server.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        return port;
    }

    static void tagged_receiver(string tag)
    {
        // Stands in for a scene object that the game finds by tag, so the messages it receives
        // land in receiver.got.
        GameObject go = new GameObject();
        go.tag = tag;
        go.AddComponent<receiver>();
    }

    static void drag(TouchPhase phase, float x, float dx, float dy, int finger = 1)
    {
        // y stays at 300 and x decides which half of the 1280-pixel screen is touched; one frame
        // runs so the scene reads the touch.
        Input.touches = new Touch[] { new Touch { fingerId = finger, phase = phase, position = new Vector2(x, 300f), deltaPosition = new Vector2(dx, dy) } };
        Host.frame(0.02f);
    }

    // 1. Level set-up

    [Fact]
    public void level_set_up_spawns_level_one_with_enemies_round_robin()
    {
        array_start_pos start_pos = starter.env_array[1].GetComponent<array_start_pos>();
        start_pos.level_elements = new int[] { 0, 7, 0, 1, 0, 0 };
        starter.prefabs_enemy_objs[0].AddComponent<receiver>();
        // Run count and kills saved from an earlier game, which set-up is expected to reset to 0.
        PlayerPrefs.SetInt("run", 3);
        GameManager.soldier_killed = 4;
        play();

        Assert.Equal(1, GameManager.level_no);
        Assert.Equal("1", starter.level_show_text.text);
        Assert.True(starter.player.GetComponent<bird_movement_1>().enabled);
        Assert.False(starter.player.GetComponent<heli_static_movement>().enabled);
        // The first slot is read back rather than fixed; if it is 2, the later prefab-0 enemies
        // get 0, 2 and 0, and the prefab-1 enemy takes slot 1 between them.
        int first = int.Parse(receiver.got[0].Split(' ')[1]);
        // The entry 7 takes no slot; the prefab-1 enemy takes one but is not told.
        Assert.Equal(new List<string> { "my_spawn_id " + first, "my_spawn_id " + (first + 1) % 3,
            "my_spawn_id " + (first + 3) % 3, "my_spawn_id " + (first + 4) % 3 }, receiver.got);
        Assert.Contains("see your input regarding generation of the enemies", take_log());
        Assert.Equal(-1, gui.Mode);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(starter.start_objs[0].activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("run"));
        Assert.Equal(0, GameManager.soldier_killed);
    }

    [Theory]
    [InlineData(2, 2, true)]
    [InlineData(3, 1, false)]
    public void level_number_picks_the_scenery_and_movement(int level, int played, bool is_static)
    {
        // Level 2 is played as 2 on the static scenery; level 3, past the end of env_array, is
        // played as 1 with bird movement.
        GameManager.level_no = level;
        play();
        Assert.Equal(played, GameManager.level_no);
        Assert.Equal(is_static, starter.player.GetComponent<heli_static_movement>().enabled);
        Assert.Equal(!is_static, starter.player.GetComponent<bird_movement_1>().enabled);
    }

    [Fact]
    public void play_it_is_skips_building_the_level()
    {
        starter.play_it_is = true;
        starter.prefabs_enemy_objs[0].AddComponent<receiver>();
        play();
        Assert.Empty(receiver.got);
        Assert.Equal(0, GameManager.level_no);
        Assert.Equal(-1, gui.Mode);
    }

    // 2. Starting play

    [Fact]
    public void start_button_starts_play_once_and_hides_the_banner_each_time()
    {
        // Receivers on the objects tagged tut_manager and interactive_sound and on the main camera
        // catch what start_the_game sends; the expected list fixes the order.
        tagged_receiver("tut_manager");
        tagged_receiver("interactive_sound");
        Camera.main.gameObject.AddComponent<receiver>();
        play();
        take_log();

        starter.start_the_game();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, gui.Mode);
        Assert.Equal(new List<string> { "custom_start", "play_kill_them_all", "play_click_sound" }, receiver.got);
        Assert.True(starter.tips_panel.activeSelf);
        Assert.False(starter.start_panel.activeSelf);
        Assert.True(starter.tutorial_panel.activeSelf);
        Assert.False(starter.enabled);
        // Firing is allowed only from the next frame on, not inside the start call.
        Assert.False(gui.is_fire_permitted);
        Host.frame(0.02f);
        Assert.True(gui.is_fire_permitted);

        starter.start_the_game();
        Assert.Equal(3, receiver.got.Count);
        Assert.Equal(new List<string> { "Facebook: custom banner disposed", "Facebook: custom banner disposed" }, take_log());
    }

    [Fact]
    public void start_past_level_one_shows_no_tips_and_no_tutorial_once_done()
    {
        // With tut at 3 the tutorial panel stays hidden, and without a tut_manager object in the
        // scene the game logs that it is missing.
        GameManager.level_no = 2;
        PlayerPrefs.SetInt("tut", 3);
        play();
        starter.tips_panel.SetActive(true);
        starter.start_the_game();
        Assert.False(starter.tips_panel.activeSelf);
        Assert.False(starter.tutorial_panel.activeSelf);
        Assert.Contains("tut_manager not found", take_log());
    }

    // 3. Touch look

    [Fact]
    public void left_half_drag_turns_the_camera_and_starts_the_zoom_tutorial_once()
    {
        MouseLook look = starter.player.GetComponent<MouseLook>();
        tagged_receiver("tutorial");
        // With tut at 1, the test expects Zoom_tut to be sent once, although there are two drags.
        PlayerPrefs.SetInt("tut", 1);
        play();
        starter.start_the_game();
        drag(TouchPhase.Began, 100f, 0f, 0f);
        drag(TouchPhase.Moved, 100f, 50f, 0f);
        // 60 degrees of field of view turn 0.1 degree a pixel; the sway adds under 0.01.
        Assert.InRange(look.rotationXtemp, 4.99f, 5.01f);
        Assert.True(starter.player.transform.localRotation.y > 0.001f);

        // A 5000-pixel vertical drag would come to 500 degrees, but the pitch is expected to stop
        // at 60.
        drag(TouchPhase.Moved, 100f, 0f, 5000f);
        Assert.Equal(60f, look.rotationYtemp);
        drag(TouchPhase.Ended, 100f, 0f, 0f);
        // After Ended, a new 50-pixel move without Began again gives rotationXtemp about 5, not
        // 10.
        drag(TouchPhase.Moved, 100f, 50f, 0f);
        Assert.InRange(look.rotationXtemp, 4.99f, 5.01f);
        Assert.Equal(new List<string> { "Zoom_tut" }, receiver.got);
    }

    [Fact]
    public void camera_stays_for_the_right_half_the_slider_finger_and_outside_mode_0()
    {
        MouseLook look = starter.player.GetComponent<MouseLook>();
        play();
        drag(TouchPhase.Began, 100f, 0f, 0f);
        drag(TouchPhase.Moved, 100f, 50f, 0f);
        Assert.Equal(0f, look.rotationXtemp);

        starter.start_the_game();
        drag(TouchPhase.Began, 900f, 0f, 0f);
        drag(TouchPhase.Moved, 900f, 50f, 0f);
        Assert.Equal(0f, look.rotationXtemp);

        // Finger 2 is marked for the camera to ignore, and drag gives both touches id 2.
        look.do_not_move(2);
        drag(TouchPhase.Began, 100f, 0f, 0f, 2);
        drag(TouchPhase.Moved, 100f, 50f, 0f, 2);
        Assert.Equal(0f, look.rotationXtemp);
        Assert.Equal(Quaternion.identity, starter.player.transform.localRotation);
    }

    // 4. Interstitial ad rotation

    [Fact]
    public void ads_rotate_through_the_formation_and_wrap()
    {
        play();
        take_log();
        // start_ad shows the first of the five, and the six rotations go on to a sixth and seventh
        // ad, which wrap to the first two.
        ads.start_ad();
        for (int i = 0; i < 6; i++)
            ads.rotate_ads();
        List<string> formation = new List<string> { "Facebook: interstitial", "Unity Ads: interstitial", "Facebook: fill ad",
            "Chartboost: interstitial", "Chartboost: home ad" };
        Assert.Equal(new List<string>(formation) { formation[0], formation[1] }, take_log());

        // Six debug rotations show all five and then the first again, so debug_rotate_ad is
        // expected to start from the head of the formation, not from where rotate_ads stopped.
        for (int i = 0; i < 6; i++)
            ads.debug_rotate_ad();
        Assert.Equal(new List<string>(formation) { formation[0] }, take_log());
    }

    [Fact]
    public void removed_ads_are_not_shown()
    {
        play();
        take_log();
        // Either the static flag or the saved ads_removed preference alone is enough to suppress
        // both start_ad and rotate_ads.
        ads_calling.ads_removed = true;
        ads.start_ad();
        ads.rotate_ads();
        ads_calling.ads_removed = false;
        PlayerPrefs.SetInt("ads_removed", 1);
        ads.start_ad();
        ads.rotate_ads();
        Assert.Empty(take_log());
    }

    // 5. Reward video

    [Fact]
    public void completed_reward_video_doubles_the_level_coins()
    {
        GameObject button = new GameObject();
        button.tag = "double_coins";
        ads.GetComponent<chartboost_implementation>().reward_loaded = true;
        play();
        take_log();
        // The reward adds the 30 level coins once more to the 100 saved, giving 130.
        gui.level_coins = 30;
        PlayerPrefs.SetInt("coins", 100);
        Assert.True(ads.is_reward_avail());
        ads.show_reward(button);
        Assert.Equal(130, PlayerPrefs.GetInt("coins"));
        Assert.Equal(new List<string> { "Chartboost: reward video" }, take_log());
    }

    [Fact]
    public void reward_falls_back_to_unity_ads_and_pays_only_double_coins()
    {
        // A button tagged revive instead of double_coins: the video still plays, but no coins are
        // paid.
        GameObject other = new GameObject();
        other.tag = "revive";
        play();
        take_log();
        gui.level_coins = 30;
        Assert.False(ads.is_reward_avail());
        ads.show_reward(other);
        Assert.Empty(take_log());
        ads.GetComponent<unity_ads_calling>().reward_loaded = true;
        Assert.True(ads.is_reward_avail());
        ads.show_reward(other);
        Assert.Equal(new List<string> { "Unity Ads: reward video" }, take_log());
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
    }

    // 6. Store links

    [Theory]
    [InlineData(RuntimePlatform.Android, links.game_for.android, "https://play.google.com/store/apps/details?id=com.examplestudio.shooter",
        "https://play.google.com/store/apps/developer?id=Example+Studio")]
    [InlineData(RuntimePlatform.Android, links.game_for.amazon, "amzn://apps/android?p=com.examplestudio.gunner",
        "amzn://apps/android?p=com.examplestudio.gunner&showAll=1")]
    [InlineData(RuntimePlatform.IPhonePlayer, links.game_for.android, "itms-apps://itunes.apple.com/app/idIOS_APP_ID",
        "itms-apps://itunes.apple.com/app/idIOS_APP_ID")]
    public void links_point_at_the_store_of_the_platform(RuntimePlatform platform, links.game_for store, string rate_us, string more_games)
    {
        // Both the running platform and plate_form choose the links; on iPhone the same App Store
        // link is expected whatever plate_form says.
        Application.platform = platform;
        ((links)Object.FindObjectOfType(typeof(links))).plate_form = store;
        play();
        Assert.Equal(rate_us, links.rate_us_link);
        Assert.Equal(more_games, links.more_games_link);
    }

    // 7. Remote more-games link

    [Fact]
    public void remote_store_link_replaces_the_more_games_link_at_start_and_level_load()
    {
        // The body has a leading space and a trailing newline, which the test expects to be
        // trimmed away.
        serve(" https://play.google.com/store/apps/developer?id=Remote\n");
        play();
        example.wait_for_requests();
        Assert.Equal("https://play.google.com/store/apps/developer?id=Remote", links.more_games_link1);

        serve("amzn://apps/android?p=remote");
        Host.load_level(1);
        example.wait_for_requests();
        Assert.Equal("amzn://apps/android?p=remote", links.more_games_link1);

        // This answer is held back 300 ms, so it arrives after the next one; the link is expected
        // to end as the later request's answer.
        serve("https://play.google.com/store/apps/developer?id=Stale", 300);
        Host.load_level(2);
        serve("https://play.google.com/store/apps/developer?id=Newer");
        Host.load_level(3);
        example.wait_for_requests();
        Assert.Equal("https://play.google.com/store/apps/developer?id=Newer", links.more_games_link1);
    }

    [Theory]
    [InlineData("<html>not found</html>")]
    [InlineData("http://plain.example/games")]
    [InlineData(null)]
    public void other_answers_and_errors_leave_the_more_games_link(string body)
    {
        // An HTML page, a plain http link and a 404 are each expected to leave the link as it was
        // after play.
        serve(body);
        play();
        string before = links.more_games_link1;
        example.wait_for_requests();
        Assert.Equal(before, links.more_games_link1);
    }

    // 8. Super mode

    [Fact]
    public void super_mode_code_unlocks_the_developer_release()
    {
        // serve returns its port, so serverUrl points straight at the local server, whose body is
        // the code to type.
        super.serverUrl = "http://127.0.0.1:" + serve("letmein") + "/prouser.html";
        PlayerPrefs.SetString("which_country", "Pakistan");
        play();
        // Five clicks show the submit button and fetch the code; the next test shows four are not
        // enough.
        for (int i = 0; i < 5; i++)
            super.clicked();
        Assert.True(super.submit_btn.activeSelf);
        example.wait_for_requests();
        take_log();
        super.input_string_holder.text = "letmein";
        super.submit();

        Assert.True(read_date.dev_release);
        Assert.Equal(1, PlayerPrefs.GetInt("dev_rel"));
        Assert.False(super.submit_btn.activeSelf);
        Assert.False(super.input_string_holder.gameObject.activeSelf);
        Assert.Equal(new List<string> { "Facebook: rect banner", "Facebook: custom banner" }, take_log());
    }

    [Fact]
    public void super_mode_hides_outside_pakistan()
    {
        play();
        Assert.False(super.gameObject.activeSelf);
    }

    [Fact]
    public void super_mode_needs_enough_clicks_and_a_served_code_typed_right()
    {
        PlayerPrefs.SetString("which_country", "Pakistan");
        // A 404 serves no code, so the submit that follows must not unlock.
        serve(null);
        play();
        for (int i = 0; i < 4; i++)
            super.clicked();
        Assert.False(super.submit_btn.activeSelf);
        super.clicked();
        example.wait_for_requests();
        super.submit();
        Assert.False(read_date.dev_release);

        super.serverUrl = "http://127.0.0.1:" + serve("letmein") + "/prouser.html";
        super.clicked();
        example.wait_for_requests();
        // Only part of the code is typed, so nothing is unlocked and the submit button stays
        // shown.
        super.input_string_holder.text = "letme";
        super.submit();
        Assert.False(read_date.dev_release);
        Assert.True(super.submit_btn.activeSelf);
    }

    [Fact]
    public void saved_unlock_holds_on_the_next_launch_and_shows_the_first_ad()
    {
        // A saved dev_rel of 1 is expected to set dev_release at load and show the first
        // interstitial.
        PlayerPrefs.SetInt("dev_rel", 1);
        play();
        Assert.True(read_date.dev_release);
        Assert.Contains("Facebook: interstitial", take_log());
    }
}
