/*
 * Skin-unlock popup that uses the same timed sequence as the gift popup. _Reset applies a randomly
 * unlocked skin to the preview dominoes and starts the opening animation. Tapping charges 100 gold
 * and bursts the box, and two seconds later the play button is revealed to close the popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopUP_UNLOCK : MonoBehaviour
{
    [Space(10)]
    public GameObject main_gb;
    [Space(15)]
    [SerializeField] private Animation anim;
    [SerializeField] private ParticleSystem psys_1;
    [SerializeField] private ParticleSystem psys_2;
    [SerializeField] private Button btn_play;
    [SerializeField] private Button btn_tap;
    [Space(10)]
    [SerializeField] private GameObject[] domino_array;

    private void Start()
    {
        btn_tap.onClick.AddListener(() => Tap());
        btn_play.onClick.AddListener(() => Close());
    }

    public void _Reset()
    {
        btn_tap.gameObject.SetActive(true);
        btn_tap.enabled = false;
        btn_play.enabled = false;

        StartCoroutine(Start_UNLOCK());

        Set_Domino_Data();
    }

    private void Close()
    {
        UI_Controller.instance.Close_PP_UnlockSkin();
    }

    IEnumerator Start_UNLOCK()
    {
        // Zero x and y scale hides the play button until After_Tap calls UI_Effect_Base.Show on
        // it.
        btn_play.transform.localScale = new Vector3(0, 0, 1);

        anim.Play("gift_popup_start");

        yield return new WaitForSeconds(.4f);

        psys_1.Play();

        yield return new WaitForSeconds(1.1f);

        btn_tap.enabled = true;

        anim.Play("gift_popup_idle");
    }

    private void Tap()
    {
        StartCoroutine(After_Tap());
        // The 100 gold is taken at the tap, before the burst animation finishes.
        Game_Controller.instance.Remove_Gold(100);

        btn_tap.enabled = false;
        btn_tap.gameObject.SetActive(false);

        Vibro_Controller.instance.Vibrate_Medium();
    }

    IEnumerator After_Tap()
    {
        yield return new WaitForSeconds(.0f);

        psys_2.Play();

        anim.Play("gift_popup_blow");

        Audio_Manager.instance._Play(Audio_Manager.Sound_Name.COIN_1, 1, 0);

        yield return new WaitForSeconds(2f);

        btn_play.GetComponent<UI_Effect_Base>().Show();
        btn_play.enabled = true;
    }

    private void Set_Domino_Data()
    {
        // The unlock call runs before the current skin is read, so the previews show whichever
        // skin is current after it.
        UI_Controller.instance.Random_Skin_Unlock();

        Skin_Controller.Skin skin = Skin_Controller.instance.Get_currentSkin();

        for (int i = 0; i < domino_array.Length; i++)
        {
            domino_array[i].GetComponent<MeshFilter>().mesh = skin.mesh_domino;
            domino_array[i].GetComponent<MeshRenderer>().material = skin.mat_domino;

            // Reading MeshRenderer.material gives this renderer its own material instance, so the
            // tint and texture below affect only this domino.
            if (skin.is_ColorAffectSkin)
            {
                domino_array[i].GetComponent<MeshRenderer>().material.SetColor("_LightTint", Color_Controller.instance.Get_DominoCurrentColor());
            }

            // The texture override applies only when Color_Controller returns a texture; otherwise
            // the skin material's own texture stays.
            if (Color_Controller.instance.Get_DominoTextureForUI() != null)
            {
                domino_array[i].GetComponent<MeshRenderer>().material.SetTexture("_MainTex", Color_Controller.instance.Get_DominoTextureForUI());
            }
        }
    }
}
