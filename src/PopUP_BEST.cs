/*
 * Shows the new-best-score popup as one timed coroutine. _Reset starts Start_BEST, which plays
 * three Animation clips. Each coin in golds flies out to its matching destination and then to
 * gold_target, and one gold is credited per coin. The sequence ends by enabling and pulsing the
 * share button. Share sends the stored best to Monetization_System and closes the popup one second
 * later.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopUP_BEST : MonoBehaviour
{
    [Space(10)]
    public GameObject main_gb;
    [Space(10)]
    [SerializeField] private Transform share_tr;
    [SerializeField] private Transform circle_tr;
    [SerializeField] private Text score;
    [SerializeField] private Text best_score;
    [Space(10)]
    [SerializeField] private Button btn_share;
    [SerializeField] private Button btn_home;
    [Space(10)]
    [SerializeField] private Transform[] golds;
    /// <summary>
    /// Read by index alongside golds, so it needs at least as many entries as golds.
    /// </summary>
    [SerializeField] private Transform[] destinations;
    [SerializeField] private Transform gold_target;
    [SerializeField] private Animation anim;

    private void Start()
    {
        btn_share.onClick.AddListener(() => Share());
        btn_home.onClick.AddListener(() => Close());
    }

    public void _Reset()
    {
        StartCoroutine(Start_BEST());
    }

    private void Close()
    {
        UI_Controller.instance.Close_PP_BEST();
    }

    public void Update_Best(int s)
    {
        best_score.text = s.ToString();
    }

    IEnumerator Start_BEST()
    {
        anim.Play("best_popup");

        Reset_Golds();
        // Killing tweens here stops the 20-loop scale pulses that an earlier showing may still be
        // running.
        share_tr.DOKill();
        circle_tr.DOKill();

        circle_tr.gameObject.SetActive(true);
        // Sharing stays off for the whole run: 2 + 0.5 + 0.2 + 0.05 per coin + 0.7 + 1.3 seconds,
        // so 10 coins give 5.2 seconds.
        btn_share.enabled = false;

        yield return new WaitForSeconds(2f);

        anim.Play("best_popup_2");

        yield return new WaitForSeconds(.5f);

        for (int i = 0; i < golds.Length; i++)
        {
            golds[i].DOMove(destinations[i].position, 1.5f).SetEase(Ease.OutQuint);
        }

        score.transform.DOBlendableLocalMoveBy(new Vector3(0, -70, 0), .5f).SetEase(Ease.OutQuint);

        yield return new WaitForSeconds(.2f);

        for (int i = 0; i < golds.Length; i++)
        {
            // This cuts short the outward move begun 0.2 seconds earlier, so each coin turns
            // toward gold_target from wherever it has reached.
            golds[i].DOKill();
            golds[i].DOMove(gold_target.position, 1f).SetEase(Ease.OutQuint);
            golds[i].GetComponent<Image>().DOFade(0, .5f).SetEase(Ease.OutCubic).SetDelay(.5f);

            // One gold is credited as each coin launches, so the payout equals golds.Length.
            Game_Controller.instance.Add_Gold(1);
            Audio_Manager.instance._Play(Audio_Manager.Sound_Name.COIN_WIN, 1, 0);

            yield return new WaitForSeconds(.05f);
        }

        score.DOFade(0, .5f).SetEase(Ease.OutQuint);

        yield return new WaitForSeconds(.7f);

        anim.Play("best_popup_3");
        circle_tr.gameObject.SetActive(false);

        yield return new WaitForSeconds(1.3f);

        btn_share.enabled = true;

        // 20 yoyo loops of one second each make the buttons pulse for about 20 seconds.
        share_tr.DOScale(0.8f, 1f).SetEase(Ease.Linear).SetLoops(20, LoopType.Yoyo);
        circle_tr.DOScale(0.8f, 1f).SetEase(Ease.Linear).SetLoops(20, LoopType.Yoyo);
    }

    private void Share()
    {
        Monetization_System.instance.Share_TW(Game_Controller.instance.Get_Best());
        // Invoke looks up Close by its name string, so renaming that method silently stops the
        // delayed close.
        Invoke("Close", 1f);

        share_tr.DOKill();
        share_tr.DOScale(0, .4f).SetEase(Ease.OutQuint);
    }

    /// <summary>
    /// Repeats the Start_BEST payout from the second clip onward, without the opening wait, the
    /// circle toggling or the final pulse.
    /// </summary>
    IEnumerator After_Share()
    {
        anim.Play("best_popup_2");

        Reset_Golds();

        yield return new WaitForSeconds(.5f);

        score.transform.DOBlendableLocalMoveBy(new Vector3(0, -70, 0), .5f).SetEase(Ease.OutQuint);

        for (int i = 0; i < golds.Length; i++)
        {
            golds[i].DOMove(destinations[i].position, 1.5f).SetEase(Ease.OutQuint);
        }

        yield return new WaitForSeconds(.2f);

        for (int i = 0; i < golds.Length; i++)
        {
            golds[i].DOKill();
            golds[i].DOMove(gold_target.position, 1f).SetEase(Ease.OutQuint);
            golds[i].GetComponent<Image>().DOFade(0, .5f).SetEase(Ease.OutCubic).SetDelay(.5f);

            Game_Controller.instance.Add_Gold(1);
            Audio_Manager.instance._Play(Audio_Manager.Sound_Name.COIN_WIN, 1, 0);

            yield return new WaitForSeconds(.05f);
        }

        score.DOFade(0, .5f).SetEase(Ease.OutQuint);
    }

    private void Reset_Golds()
    {
        for (int i = 0; i < golds.Length; i++)
        {
            golds[i].localPosition = Vector3.zero;
            golds[i].GetComponent<Image>().color = Color.white;
        }
    }
}
