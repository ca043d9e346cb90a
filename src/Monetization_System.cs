/*
 * Wraps the ad network and store calls behind one instance. The no-ads purchase and its restore
 * share a callback that saves a PlayerPrefs flag and raises OnNoAdsBuy, and that flag then keeps
 * interstitials from showing. Rewarded videos hand their watched result straight back to the
 * caller. The page methods open the address held in a field, and Share_TW adds a tweet text to its
 * address.
 */
using UnityEngine;

/// <summary>
/// Ads, the no-ads purchase, Game Center and the studio's pages. Ads and the store go through
/// their networks' SDKs (AdNetwork, Store).
/// </summary>
public class Monetization_System : MonoBehaviour {

    public static Monetization_System instance;

    /// <summary>
    /// Raised once, when the no-ads purchase completes.
    /// </summary>
    public event System.Action OnNoAdsBuy;

    /// <summary>
    /// One product id serves purchase, restore and price lookup.
    /// </summary>
    [Header("_Store_")]
    [SerializeField] private string id_noads = "noads";

    [Header("_Pages_")]
    [Space(10)]
    [SerializeField] private string url_fb_telbetor = "https://www.facebook.com/telbetor";
    [SerializeField] private string url_tw_telbetor = "https://twitter.com/telbetor";
    [SerializeField] private string url_inst_telbetor = "https://www.instagram.com/telbetor";
    [SerializeField] private string url_web_jalrotra = "https://www.jalrotra.com";
    [SerializeField] private string url_fb_jalrotra = "https://www.facebook.com/jalrotra";
    [SerializeField] private string url_tw_jalrotra = "https://twitter.com/jalrotra";
    [SerializeField] private string url_inst_jalrotra = "https://www.instagram.com/jalrotra";
    [SerializeField] private string url_helix_market = "https://play.google.com/store/apps/developer?id=Jalrotra";
    [SerializeField] private string url_rate = "https://play.google.com/store/apps/details?id=com.jalrotra.dominoes";
    [SerializeField] private string url_tweet = "https://twitter.com/intent/tweet?text=";

    void Awake() {
        instance = this;
    }

    #region NO_ADS

    /// <summary>
    /// Counts as unlocked only when the saved noads value is exactly 1.
    /// </summary>
    public bool NoAds_Unlocked() {
        return PlayerPrefs.GetInt("noads", 0) == 1;
    }

    public void Purchase() {
        Store.Purchase(id_noads, NoAds_Bought);
    }

    public void Restore() {
        Store.Restore(id_noads, NoAds_Bought);
    }

    public string GetPriceNoAds() {
        return Store.Price(id_noads);
    }

    /// <summary>
    /// Unpaid results return early, and once the flag is saved later callbacks do too, so
    /// OnNoAdsBuy is raised only when the flag is first set; the null check covers the case with no
    /// subscribers.
    /// </summary>
    void NoAds_Bought(bool paid) {
        if (!paid || NoAds_Unlocked()) return;
        PlayerPrefs.SetInt("noads", 1);
        if (OnNoAdsBuy != null) OnNoAdsBuy();
    }

    #endregion

    #region ADS

    /// <summary>
    /// Only the interstitial is gated by no-ads; the promo and rewarded video calls go to the
    /// network regardless.
    /// </summary>
    public void Check_Inter() {
        if (!NoAds_Unlocked()) AdNetwork.ShowInterstitial();
    }

    public void Request_Promo() {
        AdNetwork.LoadPromo();
    }

    public void Check_SquarePromo() {
        AdNetwork.ShowPromo();
    }

    public void Remove_SquarePromo() {
        AdNetwork.RemovePromo();
    }

    public void Update_GDPRHeyzap() {
        // Outside GDPR countries no consent is asked; inside, none has been recorded here.
        AdNetwork.SetConsent(!KetchappPromo.IsKetchappCountryGdpr());
    }

    public void Pause_Heyzap() {
        AdNetwork.Pause();
    }

    public bool Is_VideoReady() {
        return AdNetwork.IsVideoReady();
    }

    /// <summary>
    /// The network's watched flag reaches the caller unchanged; giving any reward is the caller's
    /// job, as in Wheel_Controller and the continue button.
    /// </summary>
    public void Show_Video(System.Action<bool> watched) {
        AdNetwork.ShowVideo(watched);
    }

    #endregion

    public void Auth_GameCenter() {
        // The sign-in result is only logged.
        Social.localUser.Authenticate((bool success) => {
            Debug.Log("Game Center sign-in: " + (success ? "done" : "refused"));
        });
    }

    #region PAGES

    public void TO_FB_Telbetor() { Application.OpenURL(url_fb_telbetor); }
    public void TO_TW_Telbetor() { Application.OpenURL(url_tw_telbetor); }
    public void TO_INSTAGRAM_Telbetor() { Application.OpenURL(url_inst_telbetor); }
    public void TO_WEB_Jalrotra() { Application.OpenURL(url_web_jalrotra); }
    public void TO_FB_Jalrotra() { Application.OpenURL(url_fb_jalrotra); }
    public void TO_TW_Jalrotra() { Application.OpenURL(url_tw_jalrotra); }
    public void TO_INSTAGRAM_Jalrotra() { Application.OpenURL(url_inst_jalrotra); }
    public void TO_HelixMarket() { Application.OpenURL(url_helix_market); }
    public void Rate() { Application.OpenURL(url_rate); }

    /// <summary>
    /// The score text is percent-encoded for the tweet address: a best of 42 appends
    /// My%20best%20score%20is%2042%21.
    /// </summary>
    public void Share_TW(int best) {
        Application.OpenURL(url_tweet + System.Uri.EscapeDataString("My best score is " + best + "!"));
    }

    #endregion
}
