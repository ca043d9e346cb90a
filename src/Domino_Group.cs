using UnityEngine;

/// <summary>
/// A group of dominoes on the road, dressed in the current skin.
/// </summary>
public class Domino_Group : MonoBehaviour {

    [SerializeField] private GameObject[] dominoes;

    /// <summary>
    /// Gives every domino the current skin's mesh and material, with the next colour and texture
    /// of Color_Controller's cycles. The menu's group passes -1.
    /// </summary>
    public void Init(float f) {
        Skin_Controller.Skin skin = Skin_Controller.instance.Get_currentSkin();
        for (int i = 0; i < dominoes.Length; i++) {
            dominoes[i].GetComponent<MeshFilter>().mesh = skin.mesh_domino;
            MeshRenderer rend = dominoes[i].GetComponent<MeshRenderer>();
            rend.material = skin.mat_domino;
            if (skin.is_ColorAffectSkin) {
                rend.material.SetColor("_LightTint", Color_Controller.instance.Get_DominoCurrentColor());
            }
            rend.material.SetTexture("_MainTex", Color_Controller.instance.Get_DominoCurrentTexture());
        }
    }
}
