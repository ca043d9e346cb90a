using DG.Tweening;
using UnityEngine;

/// <summary>
/// One pooled perfect-drop label: busy from Process until it has faded, then ready again.
/// </summary>
public class Perfect_Effect : MonoBehaviour {

    [SerializeField] private TextMesh txt;
    [SerializeField] private float time = 1f;

    private bool busy;

    public bool Is_Ready() {
        return !busy;
    }

    public void Process(int x, Vector3 v) {
        busy = true;
        transform.position = v;
        txt.text = "x" + x;
        txt.color = Color.white;
        DOTween.To(() => txt.color, c => txt.color = c, new Color(1f, 1f, 1f, 0f), time).SetEase(Ease.InCubic).OnComplete(() => {
            busy = false;
        });
    }
}
