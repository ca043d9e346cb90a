/*
 * Runs the gift popup. _Reset picks the gold reward from the play count and starts an opening
 * sequence that enables the tap button after 1.5 seconds. Tapping bursts the gift, and two seconds
 * later the reward is credited and the play button is revealed to close the popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopUP_GIFT : MonoBehaviour
{
    [Space(10)]
    public GameObject main_gb;
    [Space(15)]
    [SerializeField] private Animation anim;
    [SerializeField] private ParticleSystem psys_1;
    [SerializeField] private ParticleSystem psys_2;
    [SerializeField] private Button btn_play;
    [SerializeField] private Button btn_tap;
    [SerializeField] private Text txt_addGold;
    [Space(10)]
    [SerializeField] private GameObject[] domino_array;

    /// <summary>
    /// Kept between showings, so a play count that matches no rule reuses the previous reward.
    /// </summary>
    private int add_gold;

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

        StartCoroutine(Start_GIFT());

        int i = sSettings.instance.Get_PlayCount();
        // Play 1 gives 50, play 5 gives 30, and any positive multiple of 15 gives 20; for example,
        // play 30 gives 20.
        if (i == 1) add_gold = 50;
        else if (i == 5) add_gold = 30;
        else if (i % 15 == 0 && i > 0) add_gold = 20;
    }

    private void Close()
    {
        UI_Controller.instance.Close_PP_Gift();
    }

    IEnumerator Start_GIFT()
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

        txt_addGold.text = "+" + add_gold.ToString();

        btn_tap.enabled = false;
        btn_tap.gameObject.SetActive(false);

        Vibro_Controller.instance.Vibrate_Medium();
    }

    IEnumerator After_Tap()
    {
        // WaitForSeconds(0) still suspends the coroutine, so the burst starts on a later frame
        // than the click.
        yield return new WaitForSeconds(.0f);

        psys_2.Play();

        anim.Play("gift_popup_blow");

        Audio_Manager.instance._Play(Audio_Manager.Sound_Name.COIN_1, 1, 0);

        yield return new WaitForSeconds(2f);

        Game_Controller.instance.Add_Gold(add_gold);
        Audio_Manager.instance._Play(Audio_Manager.Sound_Name.COIN_WIN, 1, 0);

        btn_play.GetComponent<UI_Effect_Base>().Show();
        btn_play.enabled = true;
    }
}
