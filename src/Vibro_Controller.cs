/*
 * Vibrates the device on request unless switched off; the switch starts on and is kept only in
 * memory here.
 */
using UnityEngine;

public class Vibro_Controller : MonoBehaviour {

    public static Vibro_Controller instance;

    private bool vibro_on = true;

    void Awake() {
        instance = this;
    }

    public void Vibrate_ON() {
        vibro_on = true;
    }

    public void Vibrate_OFF() {
        vibro_on = false;
    }

    public void Vibrate_Medium() {
        if (vibro_on) Handheld.Vibrate();
    }
}
