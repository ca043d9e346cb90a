/*
 * Rating popup whose only behaviour is replaying its default Animation clip whenever _Reset is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS0414
public class PopUP_RATE : MonoBehaviour
{
    [Space(10)]
    public GameObject main_gb;
    [Space(15)]
    [SerializeField] private Animation anim;
    [SerializeField] private Button btn_close;

    private void Start()
    {
    }

    public void _Reset()
    {
        anim.Play();
    }

    private void Close()
    {
    }
}
