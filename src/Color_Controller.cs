/*
 * Drives the scene's colour scheme from the current skin's gradients, using three independent
 * cursors: the environment step (advanced by Update_Colors), the domino colour step (advanced by
 * Get_DominoCurrentColor) and the domino texture index (advanced by Get_DominoCurrentTexture).
 * Each cursor wraps to its start once it passes the end. Reset rewinds the texture index, repaints
 * the environment and dresses the main-menu preview mesh from the skin, then initialises a
 * Domino_Group found in the scene. Every method reads Skin_Controller.instance, so that instance
 * must exist before any call.
 */
using DG.Tweening;
using UnityEngine;

public class Color_Controller : MonoBehaviour {

    [Space(10), Header("_Colors_"), SerializeField]
    private Material platform_up_mat;
    [SerializeField]
    private Material platform_down_mat;
    [Space(7), SerializeField]
    private Material back_grad_mat;
    [Space(7), SerializeField]
    private SpriteRenderer fog_rend;
    [SerializeField]
    private Material cloud_mat;
    [Space(7), SerializeField]
    private Material ghost_mat;

    [Header("_UI_"), SerializeField, Space(15)]
    private MeshFilter mFilter_MainMenuSkins;
    [SerializeField]
    private MeshRenderer mRend_MainMenuSkins;

    /// <summary>
    /// Position along grad_domino. Each Get_DominoCurrentColor call advances it by step_size.
    /// </summary>
    private float current_step_skin;
    /// <summary>
    /// Position along the environment gradients. Update_Colors advances it after painting, so
    /// Get_GhostCurrentColor returns the ghost colour for the next update.
    /// </summary>
    private float current_step_color;
    /// <summary>
    /// Index into the skin's text_domino array.
    /// </summary>
    private int current_step_texture;

    public static Color_Controller instance;

    void Awake() {
        // Each Awake overwrites the static, so the last instance to wake is the one the other
        // classes reach.
        instance = this;
        current_step_skin = 0.0f;
        current_step_color = 0.0f;
        current_step_texture = 0;
    }

    public void Reset() {
        // Only the texture index is rewound. Both colour cursors keep their positions, so the
        // palette continues from where it stopped.
        current_step_texture = 0;
        Update_Colors();

        Skin_Controller.Skin sskin = Skin_Controller.instance.Get_currentSkin();
        mFilter_MainMenuSkins.mesh = sskin.mesh_domino;
        mRend_MainMenuSkins.material = sskin.mat_domino;
        // This call advances current_step_skin, so the preview uses up one domino colour step.
        if (sskin.is_ColorAffectSkin) {
            string sProp = string.Empty;
            // _LightTint takes priority over _Color when the shader has both.
            if (mRend_MainMenuSkins.material.HasProperty("_LightTint")) {
                sProp = "_LightTint";  
            } else if (mRend_MainMenuSkins.material.HasProperty("_Color")) {
                sProp = "_Color";
            }
            mRend_MainMenuSkins.material.SetColor(sProp, Get_DominoCurrentColor());
        }

        if (Get_DominoTextureForUI() != null) {
            string sProp = string.Empty;
            if (mRend_MainMenuSkins.material.HasProperty("_MainTex")) {
                sProp = "_MainTex";
            }
            mRend_MainMenuSkins.material.SetTexture(sProp, Get_DominoTextureForUI());
        }

        // Requires a "Container" object whose first child's first child carries a Domino_Group.
        GameObject.Find("Container").transform.GetChild(0).GetChild(0).GetComponent<Domino_Group>().Init(-1.0f);
    }

    public void Update_Colors() {

        Skin_Controller.Skin skin = Skin_Controller.instance.Get_currentSkin();
        // Skins without colour change leave the materials untouched and do not advance the cursor.
        if (!skin.is_ColorChange) return;

        Color top_color = skin.grad_back_up.Evaluate(current_step_color);
        Color bot_color = skin.grad_back_down.Evaluate(current_step_color);

        back_grad_mat.SetColor("_TopColor", top_color);
        back_grad_mat.SetColor("_BottomColor", bot_color);

        // Stops any running tween on this material, such as the HighLight_Road flash, so it cannot
        // overwrite the colour set below. The tween is not completed.
        platform_up_mat.DOKill(false);

        Color plat_top_color = skin.grad_platform_road.Evaluate(current_step_color);
        platform_up_mat.SetColor("_Color", plat_top_color);
        Color plat_mid_color = skin.grad_platform_up.Evaluate(current_step_color);
        platform_down_mat.SetColor("_MainColor", plat_mid_color);
        Color plat_bot_color = skin.grad_platform_down.Evaluate(current_step_color);
        platform_down_mat.SetColor("_FogColor", plat_bot_color);

        Color fore_ground_color = skin.grad_foreground.Evaluate(current_step_color);
        fog_rend.color = fore_ground_color;
        cloud_mat.SetColor("_Color", fore_ground_color);

        ghost_mat.SetColor("_LightTint", skin.grad_ghost.Evaluate(current_step_color));
        // Wraps to 0 rather than carrying the remainder. With step 0.3 the sequence is 0, 0.3,
        // 0.6, 0.9, then 1.2 resets to 0. With step 0.25, position 1.0 resets before it is
        // sampled.
        current_step_color += skin.step_size;
        if (current_step_color >= 1.0f) {
            current_step_color = 0.0f;
        }
    }

    public Color Get_DominoCurrentColor() {
        Skin_Controller.Skin skin = Skin_Controller.instance.Get_currentSkin();
        Color dColor = skin.grad_domino.Evaluate(current_step_skin);
        current_step_skin += skin.step_size;
        if (current_step_skin >= 1.0f) {
            current_step_skin = 0.0f;
        }
        return dColor;
    }

    public Color Get_GhostCurrentColor() {
        Skin_Controller.Skin skin = Skin_Controller.instance.Get_currentSkin();
        return skin.grad_ghost.Evaluate(current_step_color);
    }

    public Texture Get_DominoCurrentTexture() {
        Skin_Controller.Skin skin = Skin_Controller.instance.Get_currentSkin();
        // The index is reset against this skin's array length, so an empty array fails here.
        Texture dTexture = skin.text_domino[current_step_texture];
        current_step_texture++;
        if (current_step_texture >= skin.text_domino.Length) {
            current_step_texture = 0;
        }
        return dTexture;
    }
    /// <summary>
    /// Always the first texture. It does not move current_step_texture.
    /// </summary>
    public Texture Get_DominoTextureForUI() {
        Skin_Controller.Skin skin = Skin_Controller.instance.Get_currentSkin();
        return skin.text_domino[0];
    }

    public void HighLight_Road() {
        // The colour is captured before the flash so it can be restored afterwards. Ten yoyo legs
        // of 0.3 s each (3 s in total) alternate toward red and back, and OnComplete then tweens
        // to the saved colour.
        Color temp = platform_up_mat.GetColor("_Color");
        platform_up_mat.DOColor(Color.red, "_Color", 0.3f).
        SetEase(Ease.Linear).
        SetLoops(10, LoopType.Yoyo).OnComplete(() => {
            platform_up_mat.DOColor(temp, "_Color", 0.3f);
        });
    }
}
