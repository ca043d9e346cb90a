using UnityEngine;

/// <summary>
/// Saved settings and counters, all kept in PlayerPrefs.
/// </summary>
public class sSettings : MonoBehaviour {

    public static sSettings instance;

    void Awake() {
        instance = this;
    }

    void Start() {
        // The saved choices are applied at start; both are on unless saved as 0.
        if (PlayerPrefs.GetInt("sound", 1) == 0) UI_Controller.instance.Sound_OFF();
        if (PlayerPrefs.GetInt("vibro", 1) == 0) UI_Controller.instance.Vibro_OFF();
    }

    public int Get_PlayCount() {
        return PlayerPrefs.GetInt("play_count", 0);
    }

    public void Increment_PlayCount() {
        PlayerPrefs.SetInt("play_count", Get_PlayCount() + 1);
    }

    public void Set_Sound(int i) {
        PlayerPrefs.SetInt("sound", i);
    }

    public void Set_Vibro(int i) {
        PlayerPrefs.SetInt("vibro", i);
    }

    /// <summary>
    /// Counts from 1, the skin every player has.
    /// </summary>
    public int Get_UnlockedSkinsCount() {
        return PlayerPrefs.GetInt("unlocked_skins", 1);
    }

    public void Increment_SkinUnlock() {
        PlayerPrefs.SetInt("unlocked_skins", Get_UnlockedSkinsCount() + 1);
    }

    public int Get_Gold() {
        return PlayerPrefs.GetInt("gold", 0);
    }

    public void Set_Gold(int gold) {
        PlayerPrefs.SetInt("gold", gold);
    }

    public int Get_Best() {
        return PlayerPrefs.GetInt("best", 0);
    }

    public void Set_Best(int best) {
        PlayerPrefs.SetInt("best", best);
    }
}
