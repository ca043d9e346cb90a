/*
 * Info popup that replays its default Animation clip on each _Reset. Its link buttons forward to
 * Monetization_System, and two separate buttons both close it through UI_Controller.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS0414
public class PopUP_INFO : MonoBehaviour
{
    [Space(10)]
    public GameObject main_gb;
    [Space(15)]
    [SerializeField] private Animation anim;
    [SerializeField] private Button btn_ok;
    [SerializeField] private Button btn_closeAlt;
    [SerializeField] private Button btn_web;
    [SerializeField] private Button btn_tw;
    [SerializeField] private Button btn_fb;
    [SerializeField] private Button btn_inst;
    [SerializeField] private Button btn_helix;

    private void Start()
    {
        btn_ok.onClick.AddListener(() => Close());
        btn_closeAlt.onClick.AddListener(() => Close());

        // Each link button only forwards to a Monetization_System method; nothing here checks the
        // outcome or closes the popup afterward.
        btn_web.onClick.AddListener(() => Monetization_System.instance.TO_WEB_Jalrotra());
        btn_tw.onClick.AddListener(() => Monetization_System.instance.TO_TW_Jalrotra());
        btn_fb.onClick.AddListener(() => Monetization_System.instance.TO_FB_Jalrotra());
        btn_inst.onClick.AddListener(() => Monetization_System.instance.TO_INSTAGRAM_Jalrotra());
        btn_helix.onClick.AddListener(() => Monetization_System.instance.TO_HelixMarket());
    }

    public void _Reset()
    {
        anim.Play();
    }

    private void Close()
    {
        UI_Controller.instance.Close_PP_INFO();
    }
}
