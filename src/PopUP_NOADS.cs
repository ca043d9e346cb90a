/*
 * Remove-ads offer popup. Buy and restore forward to Monetization_System, both close buttons go
 * through UI_Controller, and _Reset replays the animation.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS0414
public class PopUP_NOADS : MonoBehaviour
{
    [Space(10)]
    public GameObject main_gb;
    [Space(15)]
    [SerializeField] private Animation anim;
    [SerializeField] private Button btn_close;
    [SerializeField] private Button btn_closeAlt;
    [SerializeField] private Button btn_restore;
    [SerializeField] private Button btn_buy;
    [SerializeField] private Text txtPrice;

    private void Start()
    {
        btn_close.onClick.AddListener(() => Close());
        btn_closeAlt.onClick.AddListener(() => Close());
        btn_restore.onClick.AddListener(() => Monetization_System.instance.Restore());
        btn_buy.onClick.AddListener(() => Monetization_System.instance.Purchase());
        // The restore button is hidden once at Start, and nothing in this class shows it again.
        btn_restore.gameObject.SetActive(false);
    }

    public void _Reset()
    {
        anim.Play();
        // The price text is fetched again on every showing.
        txtPrice.text = Monetization_System.instance.GetPriceNoAds();
    }

    private void Close()
    {
        UI_Controller.instance.Close_PP_NOADS();
    }
}
