/*
 * Spins the object one degree around Z each physics step while enabled.
 */
using UnityEngine;

public class UI_Rotate : MonoBehaviour
{
    Transform trans;

	// Use this for initialization
	void OnEnable ()
    {
        trans = transform;
	}

    void FixedUpdate()
    {
        if (trans != null)
            trans.Rotate(0, 0, 1);
    }
}
