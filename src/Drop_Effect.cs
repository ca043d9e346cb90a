using UnityEngine;

/// <summary>
/// One pooled drop effect: busy from Process until its particles have played, then ready again.
/// </summary>
public class Drop_Effect : MonoBehaviour {

    [SerializeField] private ParticleSystem psys;
    [SerializeField] private ParticleSystem psys_perfect;
    [SerializeField] private SpriteRenderer rend;
    [SerializeField] private float duration = 1f;

    private bool ready;

    public void Reset() {
        ready = true;
        gameObject.SetActive(false);
    }

    public bool Is_Ready() {
        return ready;
    }

    public void Process(Transform trans, Color c, int perfect_count) {
        ready = false;
        gameObject.SetActive(true);
        transform.position = trans.position;
        rend.color = c;
        psys.Play();
        // A perfect drop adds its own burst.
        if (perfect_count > 0) psys_perfect.Play();
        Invoke("Reset", duration);
    }
}
