using DG.Tweening;
using UnityEngine;

/// <summary>
/// A UI element's in and out transition: it scales in shown and scales out hidden.
/// </summary>
public class UI_Effect_Base : MonoBehaviour {

    [SerializeField] private float time = 0.4f;

    public void Show() {
        gameObject.SetActive(true);
        transform.DOKill();
        transform.DOScale(1f, time).SetEase(Ease.OutQuint);
    }

    public void Hide() {
        transform.DOKill();
        transform.DOScale(0f, time).SetEase(Ease.OutQuint).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }
}
