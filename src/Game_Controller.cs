using UnityEngine;

/// <summary>
/// The round's score, the saved best and gold, and the offer shown after a game.
/// </summary>
public class Game_Controller : MonoBehaviour {

    public static Game_Controller instance;

    private int score;
    private bool best_anim_played;
    private bool milestone_passed;

    void Awake() {
        instance = this;
    }

    void Start() {
        UI_Controller.instance.Update_Best(Get_Best());
        UI_Controller.instance.Update_Gold(sSettings.instance.Get_Gold());
    }

    public void Start_Game() {
        sSettings.instance.Increment_PlayCount();
        score = 0;
        best_anim_played = false;
        UI_Controller.instance.Update_Score(score);
    }

    public void Reset() {
        score = 0;
        UI_Controller.instance.Update_Score(score);
        Effect_Manager.instance.Reset_Trail();
        Effect_Manager.instance.Reset_Road_Best();
    }

    /// <summary>
    /// Called by the play code when the player scores. Passing the best saves and shows it; the
    /// new-best animation plays once a round.
    /// </summary>
    public void Add_Score(int n) {
        score += n;
        UI_Controller.instance.Update_Score(score);
        if (score > Get_Best()) {
            sSettings.instance.Set_Best(score);
            UI_Controller.instance.Update_Best(score);
            milestone_passed = true;
            if (!best_anim_played) {
                best_anim_played = true;
                UI_Controller.instance.New_Best_Anim();
            }
        }
    }

    public int Get_Best() {
        return sSettings.instance.Get_Best();
    }

    public void Add_Gold(int n) {
        sSettings.instance.Set_Gold(sSettings.instance.Get_Gold() + n);
        UI_Controller.instance.Update_Gold(sSettings.instance.Get_Gold());
    }

    public void Remove_Gold(int n) {
        Add_Gold(-n);
    }

    /// <summary>
    /// True while a new best has been set and not yet celebrated.
    /// </summary>
    public bool Is_MileStonePassed() {
        return milestone_passed;
    }

    public void Set_NewMilestoneState() {
        milestone_passed = false;
    }

    public Offer_Enum Get_Current_Offer() {
        int i = sSettings.instance.Get_PlayCount();
        // The same play counts that PopUP_GIFT rewards.
        if (i == 1 || i == 5 || (i % 15 == 0 && i > 0)) return Offer_Enum.Gift_Crystall;
        // PopUP_UNLOCK takes 100 gold and needs a locked skin that is not social.
        if (sSettings.instance.Get_Gold() >= 100 && Skin_Controller.instance.Has_LockedSkin()) return Offer_Enum.New_Content;
        if (Monetization_System.instance.Is_VideoReady()) return Offer_Enum.Video_Wheel;
        return Offer_Enum.None;
    }
}
