/*
 * Settings popup that fades in through its CanvasGroup on each _Reset. It forwards sound,
 * vibration and GDPR-window clicks to other classes and closes through UI_Controller.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS0414
public class PopUP_SETTINGS : MonoBehaviour
{
    [Space(10)]
    public GameObject main_gb;
    [Space(15)]
    [SerializeField] private CanvasGroup cGroup;
    [SerializeField] private Button btn_ok;
    [SerializeField] private Button btn_closeAlt;
    [SerializeField] private Button btn_sound;
    [SerializeField] private Button btn_vibro;
    [SerializeField] private Button btn_KetchappGDPR;

    private void Start()
    {
        btn_ok.onClick.AddListener(() => Close());
        btn_closeAlt.onClick.AddListener(() => Close());
        btn_sound.onClick.AddListener(() => UI_Controller.instance.Switch_Sound());
        btn_vibro.onClick.AddListener(() => UI_Controller.instance.Switch_Vibro());
        btn_KetchappGDPR.onClick.AddListener(() => KetchappPromo.OpenKetchappGdprWindow());
    }

    public void _Reset()
    {
        // Alpha is set to 0 first, so the 0.3-second fade starts from invisible on every call.
        cGroup.alpha = 0;
        cGroup.DOFade(1, .3f).SetEase(Ease.OutCubic);

        // Outside GDPR countries, the GDPR button is hidden and the sound and vibration buttons
        // move to x = 140 and x = -140 at y = 65. Nothing here moves them back.
        if (!KetchappPromo.IsKetchappCountryGdpr())
        {
            btn_KetchappGDPR.gameObject.SetActive(false);
            btn_sound.GetComponent<RectTransform>().anchoredPosition = new Vector2(140, 65);
            btn_vibro.GetComponent<RectTransform>().anchoredPosition = new Vector2(-140, 65);
        }
    }

    private void Close()
    {
        UI_Controller.instance.Close_PP_SETTINGS();
    }
}
#pragma warning restore CS0414
