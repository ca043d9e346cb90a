/*
 * One skin cell: its id, set from outside, keys every lookup in Skin_Controller, Set_Data draws
 * its sprite, colour and lock, and a click hands the cell to UI_Controller, by the social route
 * when the roster marks the skin social.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the skins screen. Its Button selects the skin, through its social page when the
/// skin is social.
/// </summary>
public class Skin_UI : MonoBehaviour {

    [SerializeField] private string id;
    [Space(7)]
    [SerializeField] private Image img_skin;
    [SerializeField] private GameObject go_lock;
    [SerializeField] private GameObject go_outline;

    void Start() {
        GetComponent<Button>().onClick.AddListener(() => {
            if (Is_Social()) {
                UI_Controller.instance.Select_SkinSocial(this, Skin_Controller.instance.Get_Skin(id).social_type);
            } else {
                UI_Controller.instance.Select_Skin(this);
            }
        });
    }

    public string Get_ID() {
        return id;
    }

    public void Set_Data(Sprite sprite, Color color, bool is_unlocked) {
        img_skin.sprite = sprite;
        img_skin.color = color;
        go_lock.SetActive(!is_unlocked);
    }

    public void Set_Outline(bool b) {
        go_outline.SetActive(b);
    }

    public bool Is_Social() {
        // An id missing from the roster makes Get_Skin return null, so this and the click handler
        // throw.
        return Skin_Controller.instance.Get_Skin(id).is_social;
    }

    public void Unlock_Skin() {
        Skin_Controller.instance.Unlock_Skin(id);
    }
}
