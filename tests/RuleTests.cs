/*
 * Checks the game's rules one scenario per test, through the scene helpers. Each test starts from
 * cleared saved values and launches the scene. It then drives the scene with taps, named messages,
 * direct calls and waits on the shared clock. It asserts on script fields read by reflection and
 * on the lines printed since the last Printed call. A bare Printed call empties that buffer, so a
 * later check sees only what followed it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules and branches those flows rest on.
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void Offer_follows_play_count_gold_and_the_locked_skins()
    {
        Launch();
        // Writes both saved values before asking for the offer, so each assertion shows which play
        // count and gold pair selects which offer.
        Offer_Enum Offer(int play_count, int gold)
        {
            PlayerPrefs.SetInt("play_count", play_count);
            PlayerPrefs.SetInt("gold", gold);
            return Game_Controller.instance.Get_Current_Offer();
        }
        // Counts 1, 5, 15 and 30 give the crystal gift even with plenty of gold. Count 2 does not:
        // 100 gold gives new content and 99 gives the video wheel, so 100 is the lowest gold here
        // that reaches new content.
        foreach (int count in new[] { 1, 5, 15, 30 }) Assert.Equal(Offer_Enum.Gift_Crystall, Offer(count, 500));
        Assert.Equal(Offer_Enum.New_Content, Offer(2, 100));
        Assert.Equal(Offer_Enum.Video_Wheel, Offer(2, 99));
        Assert.Equal(Offer_Enum.Video_Wheel, Offer(0, 0));
        // With these three skins unlocked, count 2 and 500 gold fall back to the video wheel, so
        // new content also depends on the locked skins.
        foreach (string id in new[] { "neon", "wood", "marble" }) Skin_Controller.instance.Unlock_Skin(id);
        Assert.Equal(Offer_Enum.Video_Wheel, Offer(2, 500));
    }

    [Fact]
    public void Gift_reward_follows_the_play_count()
    {
        Launch();
        PopUP_GIFT gift = Ref<PopUP_GIFT>(UI, "pp_gift");
        // Count 7 is not 1, 5 or 30 and still gets 20 gold, like 30. _Reset runs after play_count
        // is written because add_gold is read after the reset.
        foreach ((int count, int gold) in new[] { (1, 50), (5, 30), (30, 20), (7, 20) })
        {
            PlayerPrefs.SetInt("play_count", count);
            gift._Reset();
            Assert.Equal(gold, Ref<int>(gift, "add_gold"));
        }
    }

    [Fact]
    public void Best_popup_opens_once_per_new_best()
    {
        Launch();
        // The first game over at score 5 is a new best and opens the best popup without the square
        // promo. A second round at the same 5 opens no popup, shows the promo instead, and the
        // best stays 5.
        Play_To_GameOver(5);
        Assert.True(Popup("pp_best"));
        Assert.DoesNotContain("square promo shown", Printed());
        UI.Close_PP_BEST();
        Tap("btn_RePlay");
        Play_To_GameOver(5);
        Assert.False(Popup("pp_best"));
        Assert.Contains("ad: square promo shown", Printed());
        Assert.Equal(5, Game_Controller.instance.Get_Best());
    }

    [Fact]
    public void Saved_sound_and_vibration_choices_apply_at_start()
    {
        // Stored before Launch because these choices are applied at start.
        PlayerPrefs.SetInt("sound", 0);
        PlayerPrefs.SetInt("vibro", 0);
        Launch();
        Assert.Equal(0f, AudioListener.volume);
        Assert.Same(Ref<Sprite>(UI, "audio_dis"), Ref<Image>(UI, "audio_icon").sprite);
        Vibro_Controller.instance.Vibrate_Medium();
        Assert.DoesNotContain("vibration", Printed());
        Tap("btn_Sound_2");
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void Colour_and_texture_cycles_wrap_after_their_last_step()
    {
        Launch();
        Skin_Controller.Skin skin = Skin_Controller.instance.Get_currentSkin();
        // Four reads return textures 0, 1, 2 and then 0 again, so the texture cycle wraps after
        // its third step.
        Texture[] textures = Enumerable.Range(0, 4).Select(_ => Color_Controller.instance.Get_DominoCurrentTexture()).ToArray();
        Assert.Equal(new[] { skin.text_domino[0], skin.text_domino[1], skin.text_domino[2], skin.text_domino[0] }, textures);
        // The fourth colour read equals the gradient at 0.75, and the fifth repeats the first.
        Color[] colors = Enumerable.Range(0, 5).Select(_ => Color_Controller.instance.Get_DominoCurrentColor()).ToArray();
        Assert.Equal(skin.grad_domino.Evaluate(0.75f), colors[3]);
        Assert.Equal(colors[0], colors[4]);
    }

    [Fact]
    public void Locked_skins_are_ignored_and_social_ones_unlock_after_their_page()
    {
        Launch();
        Tap("panel_main_right");
        Wait(0.5f);
        // Entry 2 is a locked skin, so tapping it keeps classic selected and the skins canvas
        // open.
        Tap("arr_skin_ui[2]");
        Wait(0.5f);
        Assert.Equal("classic", Skin_Controller.instance.Get_currentSkinID());
        Assert.True(On("canvas_SKINS"));
        Tap("arr_skin_ui[4]");
        Assert.Contains("url https://www.facebook.com/telbetor", Printed());
        // The social skin is still locked 0.9 s after its page opens and unlocked by 1.1 s. It is
        // selected by 1.4 s and lifts the counter to 2/5.
        Wait(0.9f);
        Assert.True(Skin_Controller.instance.Get_Skin("friends").Is_Locked());
        Wait(0.2f);
        Assert.False(Skin_Controller.instance.Get_Skin("friends").Is_Locked());
        Wait(0.3f);
        Assert.Equal("friends", Skin_Controller.instance.Get_currentSkinID());
        Assert.Equal("2/5", Text("txt_skinCounter"));
    }

    [Fact]
    public void Random_unlocks_take_only_locked_skins_that_are_not_social_and_the_second_asks_a_rating()
    {
        Launch();
        // The first random unlock opens no link. The second opens the store page to ask for a
        // rating. After the third, all three plain skins are unlocked while the social one stays
        // locked.
        UI.Random_Skin_Unlock();
        UI.Close_PP_UnlockSkin();
        Wait(0.2f);
        Assert.DoesNotContain("url", Printed());
        UI.Random_Skin_Unlock();
        UI.Close_PP_UnlockSkin();
        Wait(0.2f);
        Assert.Contains("url https://play.google.com/store/apps/details", Printed());
        UI.Random_Skin_Unlock();
        Assert.All(new[] { "neon", "wood", "marble" }, id => Assert.False(Skin_Controller.instance.Get_Skin(id).Is_Locked()));
        Assert.True(Skin_Controller.instance.Get_Skin("friends").Is_Locked());
    }

    [Fact]
    public void A_paid_no_ads_hides_the_offer_and_stops_interstitials()
    {
        Launch();
        Button left = Ref<Button>(UI, "panel_main_left");
        // Forced active so that hiding it after the purchase can be seen.
        left.gameObject.SetActive(true);
        Store.Answer_Paid(true);
        Monetization_System.instance.Purchase();
        Assert.False(Shown(left));
        Assert.True(Monetization_System.instance.NoAds_Unlocked());
        // Empties the buffer so only output from Check_Inter is checked.
        Printed();
        Monetization_System.instance.Check_Inter();
        Assert.DoesNotContain("interstitial", Printed());
    }

    [Fact]
    public void Second_chance_goes_on_after_a_video_ends_on_skip_and_stops_on_app_pause()
    {
        Launch();
        Tap("btn_Play");
        Send("UI_Controller", "Show_SecondChance");
        Tap("btnPlayContinue");
        // After continuing, four seconds pass with neither the continue panel nor the game-over
        // canvas shown.
        Wait(4f);
        Assert.False(Shown("go_continue") || On("canvas_OVER"));
        Send("UI_Controller", "Show_SecondChance");
        // A pause during second chance keeps the panel up and holds back game over until skip is
        // tapped. Game over then arrives within a second.
        Send("UI_Controller", "OnApplicationPause", "true");
        Wait(4f);
        Assert.True(Shown("go_continue"));
        Assert.False(On("canvas_OVER"));
        Tap("btnSkipContinue");
        Assert.False(Shown("go_continue"));
        Wait(1f);
        Assert.True(On("canvas_OVER"));
    }

    [Fact]
    public void Drop_pool_uses_ready_effects_and_plays_none_when_all_are_busy()
    {
        Launch();
        Drop_Effect[] drops = Ref<Drop_Effect[]>(Effect_Manager.instance, "drop_effect_array");
        Transform domino = new GameObject("domino").transform;
        // Three drops leave every pooled effect busy, so a fourth prints no particles. After a
        // second all are ready again.
        for (int i = 0; i < 3; i++) Effect_Manager.instance.Domino_Drop(domino, Color.red, 0);
        Assert.All(drops, d => Assert.False(d.Is_Ready()));
        Printed();
        Effect_Manager.instance.Domino_Drop(domino, Color.red, 1);
        Assert.DoesNotContain("particles", Printed());
        Wait(1f);
        Assert.All(drops, d => Assert.True(d.Is_Ready()));
        Effect_Manager.instance.Perfect_Drop(2, Vector3.one);
        // The second perfect drop in a row, with 3, prints x3.
        Effect_Manager.instance.Perfect_Drop(3, Vector3.one);
        Assert.Contains("x3", Printed());
    }

    [Fact]
    public void Settings_in_a_GDPR_country_keep_the_consent_window()
    {
        // Set before Launch so the scene sees it at start, and cleared in finally so later tests,
        // which never run in parallel, do not inherit it.
        Environment.SetEnvironmentVariable("GDPR_COUNTRY", "1");
        try
        {
            Launch();
            Send("UI_Controller", "Button_Click", "settings");
            Tap("btn_KetchappGDPR");
            Assert.Contains("GDPR consent window", Printed());
        }
        finally { Environment.SetEnvironmentVariable("GDPR_COUNTRY", null); }
    }

    [Fact]
    public void Messages_fall_back_to_English()
    {
        Launch();
        // A Japanese device gets the English text for this message.
        Assert.Contains("text txt_message: EARLY", Message_In("ja-JP", "Msg_Before"));
    }
}
