using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One short test for each thing a player or the play code does, through the example's scene.
/// </summary>
public class FlowTests : SceneTest
{
    [Fact]
    public void Launch_shows_the_menu_with_the_saved_best()
    {
        PlayerPrefs.SetInt("best", 42);
        Launch(0.7f);
        Assert.False(Shown("btn_Settings"));
        Assert.Equal(1f, Ref<CanvasGroup>(UI, "cgroup_header").alpha);
        Assert.False(On("canvas_OVER") || On("canvas_InGame") || On("canvas_PopUPs") || On("canvas_MAIN"));
        Wait(1.9f);
        Assert.True(On("canvas_MAIN"));
        Assert.Equal("42", Text("best_main"));
        Assert.Contains("ad: square promo loaded", Printed());
        Wait(1.5f);
        Assert.Equal(0f, Ref<SpriteRenderer>(UI, "splash").color.a);
        Assert.Contains("Game Center: sign-in refused", Printed());
        Skin_Controller.Skin skin = Skin_Controller.instance.Get_currentSkin();
        Assert.Same(skin.mesh_domino, Ref<MeshFilter>(Color_Controller.instance, "mFilter_MainMenuSkins").mesh);
        Assert.Same(skin.text_domino[1], GameObject.Find("dominoes[1]").GetComponent<MeshRenderer>().material.GetTexture("_MainTex"));
    }

    [Fact]
    public void Play_starts_a_counted_round_in_the_in_game_UI()
    {
        Launch();
        Tap("btn_Play");
        Wait(0.5f);
        Assert.True(On("canvas_InGame"));
        Assert.False(On("canvas_MAIN"));
        Assert.False(Shown(Ref<GameObject[]>(UI, "gos_inGame")[0]));
        Assert.Equal(1, sSettings.instance.Get_PlayCount());
        Assert.Equal("0", Text("score_inGame"));
        Assert.Contains("ad: paused while a round is played", Printed());
    }

    [Fact]
    public void Score_gold_and_a_new_best_reach_the_labels()
    {
        PlayerPrefs.SetInt("best", 2);
        Launch();
        Tap("btn_Play");
        Send("Game_Controller", "Add_Score", "2");
        Assert.DoesNotContain("anim_inGame_best", Printed());
        Send("Game_Controller", "Add_Score", "1");
        Send("Game_Controller", "Add_Score", "1");
        Assert.Equal("4", Text("score_inGame"));
        Assert.Equal("best 4", Text("best_over"));
        Assert.Equal(4, PlayerPrefs.GetInt("best"));
        Assert.Single(Regex.Matches(Printed(), "animation anim_inGame_best plays"));
        Send("Game_Controller", "Add_Gold", "5");
        Send("Game_Controller", "Remove_Gold", "2");
        Assert.Equal("3", Text("gold_inGame"));
    }

    [Fact]
    public void Pause_counter_shows_counts_and_hides()
    {
        Launch();
        Send("UI_Controller", "Show_PauseCounter");
        Send("UI_Controller", "Update_PauseCounter", "3");
        Assert.True(Shown("go_pause"));
        Assert.Equal("3", Text("txt_pauseCounter"));
        Send("UI_Controller", "Hide_PauseCounter");
        Assert.False(Shown("go_pause"));
    }

    [Fact]
    public void Second_chance_drains_then_ends_the_game()
    {
        Launch();
        Tap("btn_Play");
        Send("UI_Controller", "Show_SecondChance");
        Wait(2.9f);
        Assert.True(Shown("go_continue"));
        Wait(0.2f);
        Assert.False(Shown("go_continue"));
        Wait(1f);
        Assert.True(On("canvas_OVER"));
    }

    [Fact]
    public void Game_over_checks_the_interstitial_then_shows_the_offer()
    {
        Launch();
        Tap("btn_Play");
        Send("UI_Controller", "GameOver_Delayed");
        Wait(0.5f);
        Assert.DoesNotContain("interstitial", Printed());
        Wait(0.2f);
        Assert.Contains("ad: interstitial", Printed());
        Assert.False(On("canvas_OVER"));
        Wait(0.4f);
        Assert.True(On("canvas_OVER"));
        Assert.True(Shown("go_GIFT"));
        Assert.False(Shown("go_VIDEO") || Shown("go_UNLOCK") || Popup("pp_best"));
        Assert.Contains("ad: square promo shown", Printed());
    }

    [Fact]
    public void Replay_returns_to_the_menu_and_resets_the_round()
    {
        Launch();
        Play_To_GameOver(3);
        Tap("btn_RePlay");
        Wait(0.5f);
        Assert.True(On("canvas_MAIN"));
        Assert.False(On("canvas_OVER"));
        Assert.Equal("0", Text("score_inGame"));
    }

    [Fact]
    public void Unlock_offer_unlocks_a_skin_and_takes_100_gold()
    {
        PlayerPrefs.SetInt("gold", 150);
        PlayerPrefs.SetInt("play_count", 1);
        Launch();
        Play_To_GameOver();
        Tap("panel_over_right");
        Assert.True(Popup("pp_unlock"));
        Skin_Controller.Skin skin = Skin_Controller.instance.Get_currentSkin();
        Assert.False(skin.Is_Locked() || skin.is_free || skin.is_social);
        Wait(1.6f);
        Tap("btn_tap");
        Assert.Equal("50", Text("gold_inGame"));
        Wait(2.1f);
        Tap("btn_play");
        Wait(0.2f);
        Assert.False(Popup("pp_unlock"));
        Assert.True(On("canvas_MAIN"));
        Assert.DoesNotContain("url", Printed());
    }

    [Fact]
    public void Gift_offer_adds_its_gold_two_seconds_after_the_tap()
    {
        Launch();
        Play_To_GameOver();
        Tap("panel_over_right");
        Wait(1.6f);
        Tap("btn_tap");
        Assert.Equal("+50", Ref<Text>(Ref<PopUP_GIFT>(UI, "pp_gift"), "txt_addGold").text);
        Wait(1.9f);
        Assert.Equal("0", Text("gold_inGame"));
        Wait(0.2f);
        Assert.Equal("50", Text("gold_inGame"));
    }

    [Fact]
    public void Video_wheel_spins_after_a_video_and_adds_a_sector()
    {
        PlayerPrefs.SetInt("play_count", 1);
        Launch();
        Play_To_GameOver();
        Tap("panel_over_right");
        Assert.True(Popup("pp_wheel"));
        Tap("btn_spin");
        Assert.Contains("ad: rewarded video", Printed());
        Wait(4.1f);
        Assert.Contains(int.Parse(Text("gold_inGame")), Ref<int[]>(Ref<Wheel_Controller>(UI, "pp_wheel"), "sector_gold"));
        Tap("btn_play");
        Wait(0.2f);
        Assert.False(Popup("pp_wheel"));
        Assert.True(On("canvas_MAIN"));
    }

    [Fact]
    public void Best_popup_adds_coins_shares_the_best_and_closes()
    {
        Launch();
        Play_To_GameOver(7);
        Assert.True(Popup("pp_best"));
        Wait(5.3f);
        Assert.Equal("3", Text("gold_inGame"));
        Assert.Equal(3, Regex.Matches(Printed(), "sound clip_COIN_WIN").Count);
        Tap("btn_share");
        Assert.Contains("url https://twitter.com/intent/tweet?text=My%20best%20score%20is%207%21", Printed());
        Tap("btn_home");
        Wait(0.2f);
        Assert.False(Popup("pp_best"));
    }

    [Fact]
    public void Sound_switch_mutes_resumes_and_saves()
    {
        Launch();
        Tap("btn_Sound_2");
        Audio_Manager.instance._Play(Audio_Manager.Sound_Name.COIN_1, 1, 0);
        Wait(0.1f);
        Assert.DoesNotContain("sound", Printed());
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.Same(Ref<Sprite>(UI, "audio_dis"), Ref<Image>(UI, "audio_icon_2").sprite);
        Tap("btn_Sound_2");
        Audio_Manager.instance._Play(Audio_Manager.Sound_Name.COIN_1, 1, 0);
        Wait(0.1f);
        Assert.Contains("sound clip_COIN_1", Printed());
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
    }

    [Fact]
    public void Vibration_switch_stops_and_restarts_vibrations()
    {
        Launch();
        Send("UI_Controller", "Button_Click", "settings");
        Tap("btn_vibro");
        Vibro_Controller.instance.Vibrate_Medium();
        Assert.DoesNotContain("vibration", Printed());
        Assert.Equal(0, PlayerPrefs.GetInt("vibro"));
        Assert.Same(Ref<Sprite>(UI, "vibro_dis"), Ref<Image>(UI, "vibro_icon").sprite);
        Tap("btn_vibro");
        Vibro_Controller.instance.Vibrate_Medium();
        Assert.Contains("vibration", Printed());
    }

    [Fact]
    public void Settings_popup_fades_in_moves_the_switches_and_closes()
    {
        Launch();
        Send("UI_Controller", "Button_Click", "settings");
        PopUP_SETTINGS pp = Ref<PopUP_SETTINGS>(UI, "pp_settings");
        Assert.True(Ref<CanvasGroup>(pp, "cGroup").alpha < 0.5f);
        Wait(0.3f);
        Assert.Equal(1f, Ref<CanvasGroup>(pp, "cGroup").alpha);
        Assert.False(Shown(Ref<Button>(pp, "btn_KetchappGDPR")));
        Assert.Equal(140f, Ref<Button>(pp, "btn_sound").GetComponent<RectTransform>().anchoredPosition.x);
        Tap("btn_ok");
        Wait(0.1f);
        Assert.False(Popup("pp_settings"));
        Assert.False(On("canvas_PopUPs"));
    }

    [Fact]
    public void Info_popup_opens_the_studio_pages_and_closes()
    {
        Launch();
        Send("UI_Controller", "Button_Click", "help");
        foreach (string b in new[] { "btn_web", "btn_tw", "btn_fb", "btn_inst", "btn_helix" }) Tap(b);
        Assert.Equal(5, Regex.Matches(Printed(), "url ").Count);
        Tap("btn_closeAlt");
        Wait(0.1f);
        Assert.False(Popup("pp_info"));
    }

    [Fact]
    public void No_ads_popup_shows_the_price_and_buying_unpaid_changes_nothing()
    {
        Launch();
        Tap("btn_NoADS_2");
        Assert.Equal("$1.99", Ref<Text>(Ref<PopUP_NOADS>(UI, "pp_noads"), "txtPrice").text);
        Tap("btn_buy");
        Assert.False(Monetization_System.instance.NoAds_Unlocked());
        Monetization_System.instance.Check_Inter();
        Assert.Contains("ad: interstitial", Printed());
        Tap("btn_close");
        Wait(0.1f);
        Assert.False(Popup("pp_noads"));
    }

    [Fact]
    public void Skins_screen_selects_an_unlocked_skin()
    {
        PlayerPrefs.SetInt("skin_neon", 1);
        Launch();
        Tap("panel_main_right");
        Wait(0.5f);
        Assert.True(On("canvas_SKINS"));
        Assert.Equal("2/5", Text("txt_skinCounter"));
        Skin_UI[] cells = Ref<Skin_UI[]>(UI, "arr_skin_ui");
        Assert.True(Shown(Ref<GameObject>(cells[0], "go_outline")));
        Assert.True(Shown(Ref<GameObject>(cells[2], "go_lock")));
        Tap("arr_skin_ui[1]");
        Assert.Equal("neon", Skin_Controller.instance.Get_currentSkinID());
        Wait(0.6f);
        Assert.False(On("canvas_SKINS"));
        Assert.True(On("canvas_MAIN"));
    }

    [Fact]
    public void Social_leaderboard_and_rate_buttons_open_their_pages()
    {
        Launch();
        foreach (string b in new[] { "fb", "inst", "tw", "rate", "leader" }) Send("UI_Controller", "Button_Click", b);
        string p = Printed();
        Assert.Equal(4, Regex.Matches(p, "url https://").Count);
        Assert.Contains("Game Center: would show the leaderboard", p);
    }

    [Fact]
    public void Scene_colours_follow_the_skin_and_the_road_blinks_back()
    {
        Launch();
        Skin_Controller.Skin skin = Skin_Controller.instance.Get_currentSkin();
        Material back = Ref<Material>(Color_Controller.instance, "back_grad_mat"), road = Ref<Material>(Color_Controller.instance, "platform_up_mat");
        Send("Color_Controller", "Update_Colors");
        Assert.Equal(skin.grad_back_up.Evaluate(0.25f), back.GetColor("_TopColor"));
        Assert.Equal(skin.grad_back_down.Evaluate(0.25f), back.GetColor("_BottomColor"));
        Color before = road.GetColor("_Color");
        Send("Color_Controller", "HighLight_Road");
        Wait(0.28f);
        Assert.Equal(Color.red, road.GetColor("_Color"));
        Wait(3.3f);
        Assert.Equal(before, road.GetColor("_Color"));
    }

    [Fact]
    public void Effects_flash_the_trail_light_show_messages_and_follow_the_wall()
    {
        Launch();
        Assert.Contains("text txt_message: EN RETARD", Message_In("fr-FR", "Msg_After"));
        Effect_Manager.instance.Light_UP();
        Wait(0.35f);
        Assert.Equal(3f, Ref<Light>(Effect_Manager.instance, "trail_light").intensity);
        var target = new GameObject("target").transform;
        target.position = new Vector3(0, 0, 10);
        Effect_Manager.instance.Update_Trail_Pos(target);
        Assert.Equal(-16.2f * 0.85f + 1.5f, Ref<Transform>(Effect_Manager.instance, "trail_parent").position.z, 3);
        Assert.InRange(Ref<Transform>(Effect_Manager.instance, "trail_trans").localEulerAngles.y, 1f, 30f);
        Effect_Manager.instance.Reset_Trail();
        Assert.Equal(0f, Ref<Transform>(Effect_Manager.instance, "trail_trans").localEulerAngles.y);
        Best_Road road_best = Ref<Best_Road>(Effect_Manager.instance, "road_best");
        Effect_Manager.instance.Show_Road_Best(Vector3.one);
        Assert.False(Shown(road_best));
        PlayerPrefs.SetInt("play_count", 2);
        Effect_Manager.instance.Show_Road_Best(Vector3.one);
        Assert.True(Shown(road_best));
        Assert.Equal(Vector3.one, road_best.transform.position);
    }

    [Fact]
    public void Icons_swing_and_turn()
    {
        Launch(0.38f);
        Transform promo = Ref<GameObject>(UI, "go_PROMO").transform, gift = Ref<GameObject>(UI, "go_GIFT").transform;
        Assert.Equal(348f, promo.localEulerAngles.z, 1);
        Wait(0.4f);
        Assert.Equal(12f, promo.localEulerAngles.z, 1);
        float z = gift.localEulerAngles.z;
        Wait(0.2f);
        Assert.Equal((z + 10f) % 360f, gift.localEulerAngles.z, 1);
    }

    [Fact]
    public void Rate_popup_plays_its_animation()
    {
        Launch();
        Send("PopUP_RATE", "_Reset");
        Assert.Contains("animation anim plays", Printed());
    }
}
