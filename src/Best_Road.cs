using UnityEngine;

/// <summary>
/// The best-score marker on the road; Effect_Manager shows, places and hides it.
/// </summary>
public class Best_Road : MonoBehaviour {
}
