/*
 * Holds the roster of skins and resolves the current one by id, saved under current_skin, falling
 * back to the first skin in the array. Each skin that is not free stays locked until its own skin_
 * key is 1; lookups scan the array and give null for an unknown id.
 */
using UnityEngine;

/// <summary>
/// The skin roster and the current skin. Unlocks and the current skin are saved in PlayerPrefs.
/// </summary>
public class Skin_Controller : MonoBehaviour {

    [System.Serializable]
    public class Skin {
        public string id;
        public bool is_free;
        public bool is_social;
        public SocialType social_type;
        [Space(7)]
        public Mesh mesh_domino;
        public Material mat_domino;
        public Texture[] text_domino;
        [Space(7)]
        public bool is_ColorAffectSkin;
        public bool is_ColorChange;
        public float step_size;
        public Gradient grad_back_up;
        public Gradient grad_back_down;
        public Gradient grad_platform_road;
        public Gradient grad_platform_up;
        public Gradient grad_platform_down;
        public Gradient grad_foreground;
        public Gradient grad_ghost;
        public Gradient grad_domino;
        [Header("_UI_")]
        public Sprite sprite_normal;
        public Color color_normal;
        public Sprite sprite_locked;
        public Color color_locked;

        /// <summary>
        /// For the id neon the key is skin_neon; free skins ignore it.
        /// </summary>
        public bool Is_Locked() {
            return !is_free && PlayerPrefs.GetInt("skin_" + id, 0) == 0;
        }
    }

    [SerializeField] private Skin[] skins;

    public static Skin_Controller instance;

    void Awake() {
        instance = this;
    }

    public Skin Get_Skin(string id) {
        for (int i = 0; i < skins.Length; i++) {
            if (skins[i].id == id) return skins[i];
        }
        return null;
    }

    public Skin Get_currentSkin() {
        return Get_Skin(Get_currentSkinID());
    }

    public string Get_currentSkinID() {
        // An empty roster throws here, since skins[0] is read for the default.
        return PlayerPrefs.GetString("current_skin", skins[0].id);
    }

    /// <summary>
    /// The id is saved as given, unchecked against the roster or its lock.
    /// </summary>
    public void Set_currentSkin(string id) {
        PlayerPrefs.SetString("current_skin", id);
    }

    public void Unlock_Skin(string id) {
        PlayerPrefs.SetInt("skin_" + id, 1);
    }

    /// <summary>
    /// Social skins are skipped, so Game_Controller offers the gold unlock only for a locked skin
    /// that is not social.
    /// </summary>
    public bool Has_LockedSkin() {
        for (int i = 0; i < skins.Length; i++) {
            if (skins[i].Is_Locked() && !skins[i].is_social) return true;
        }
        return false;
    }
}
