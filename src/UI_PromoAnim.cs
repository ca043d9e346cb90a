/*
 * Rocks the object between 12 and -12 degrees on Z with an endless yoyo tween while enabled.
 */
using UnityEngine;
using DG.Tweening;

public class UI_PromoAnim : MonoBehaviour
{
    Transform trans;
    Vector3 rotVector_1 = new Vector3(0, 0, 12f);
    Vector3 rotVector_2 = new Vector3(0, 0, -12f);

    void OnEnable()
    {
        trans = transform;

        trans.localEulerAngles = rotVector_1;
        trans.DOLocalRotate(rotVector_2, 0.4f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
    }

    void OnDisable()
    {
        trans = transform;

        // Kills the looping tween; OnEnable starts a new one each time.
        trans.DOKill();
    }
}
