using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Video-wheel popup. A rewarded video spins the wheel to a random sector, whose gold is added;
/// then the play button returns to the menu.
/// </summary>
public class Wheel_Controller : MonoBehaviour
{
    [Space(10)]
    public GameObject main_gb;
    [Space(15)]
    [SerializeField] private Transform wheel;
    [SerializeField] private Button btn_spin;
    [SerializeField] private Button btn_play;
    [Space(10)]
    [SerializeField] private int[] sector_gold = { 10, 20, 50, 10, 30, 100, 20, 40 };
    [SerializeField] private float spin_time = 4f;

    private void Start()
    {
        btn_spin.onClick.AddListener(() => Spin());
        btn_play.onClick.AddListener(() => Close());
    }

    public void Init()
    {
        wheel.DOKill();
        wheel.localEulerAngles = Vector3.zero;
        btn_spin.enabled = true;
        btn_play.gameObject.SetActive(false);
    }

    private void Close()
    {
        UI_Controller.instance.Close_PP_Wheel();
    }

    private void Spin()
    {
        btn_spin.enabled = false;
        Monetization_System.instance.Show_Video((bool watched) => {
            if (!watched)
            {
                btn_spin.enabled = true;
                return;
            }
            // Sector i is centred at i sector-widths; five full turns come before it.
            int sector = Random.Range(0, sector_gold.Length);
            float angle = -(5 * 360f + sector * 360f / sector_gold.Length);
            wheel.DOLocalRotate(new Vector3(0, 0, angle), spin_time, RotateMode.FastBeyond360).SetEase(Ease.OutCubic).OnComplete(() => {
                Game_Controller.instance.Add_Gold(sector_gold[sector]);
                Audio_Manager.instance._Play(Audio_Manager.Sound_Name.COIN_WIN, 1, 0);
                btn_play.gameObject.SetActive(true);
            });
        });
    }
}
