using UnityEngine;

/// <summary>
/// A panel's resting anchored X, one for ordinary screens and one for tall ones.
/// </summary>
public class Multi_Res_Info : MonoBehaviour {

    [SerializeField] private float value_normal;
    [SerializeField] private float value_tall;

    public float Get_Value() {
        // Screens taller than 2:1 (such as 19.5:9) get their own value.
        return (float)Screen.height / Screen.width > 2f ? value_tall : value_normal;
    }
}
