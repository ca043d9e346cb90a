/*
 * Central singleton for gameplay feedback: pooled drop and perfect effects, a light pulse,
 * floating late/early messages, a best-road marker and a trail that follows a target. Both effect
 * pools hand each request to the first ready element and drop the request if none is ready. Start
 * resets the drop pool, builds the raycast layer masks, puts the trail at its start pose and hides
 * the marker. Update_Trail_Pos is meant to be called repeatedly, easing the trail a fixed fraction
 * toward the target on each call.
 */
using DG.Tweening;
using UnityEngine;

public class Effect_Manager : MonoBehaviour {

    public static Effect_Manager instance;

    [Header("_Ligth_"), SerializeField, Space(10)]
    private Light main_light;

    [Header("_Drop_"), SerializeField, Space(10)]
    private Drop_Effect[] drop_effect_array;

    [Space(10), Header("_Perfect_"), SerializeField]
    private Perfect_Effect[] perfect_effect_array;

    [Header("_Trail_"), SerializeField, Space(10)]
    private Transform trail_parent;
    [SerializeField]
    private Transform trail_trans;
    [SerializeField]
    private Light trail_light;

    [SerializeField]
    private Transform ray_trans_left;
    [SerializeField]
    private Transform ray_trans_up;

    [Header("_Message_"), SerializeField, Space(10)]
    private TextMesh txt_message;
    [SerializeField]
    private Color msg_fade_color;
    [SerializeField]
    private string str_late;
    [SerializeField]
    private string str_early;

    [Space(10), Header("_Road_Best_"), SerializeField]
    private Best_Road road_best;

    /// <summary>
    /// Bit masks built in Start from layer names.
    /// </summary>
    private LayerMask wall_layer;
    private LayerMask platform_layer;
    private RaycastHit rhit_wall;
    private RaycastHit rhit_platform;
   
    private float trail_y;
    private float timerNoCollider;

    void Awake() {
        instance = this;
    }

    void Start () {
        for (int i = 0; i < drop_effect_array.Length; i++) {
            drop_effect_array[i].Reset();
        }
        // Shifting 1 by the layer index yields a mask that selects only that layer.
        wall_layer = 1 << LayerMask.NameToLayer("wall");
        platform_layer = 1 << LayerMask.NameToLayer("Default");

        Reset_Trail();
        Reset_Road_Best();
	}

    public void Domino_Drop(Transform trans, Color c, int perfect_count) {
        // The break ensures a single pooled effect fires per call.
        for (int i = 0; i < drop_effect_array.Length; i++) {
            if (drop_effect_array[i].Is_Ready()) {
                drop_effect_array[i].Process(trans, c, perfect_count);
                break;
            }
        }
    }

    public void Perfect_Drop(int x, Vector3 v){
        for (int i = 0; i < perfect_effect_array.Length; i++) {
            if (perfect_effect_array[i].Is_Ready()) {
                perfect_effect_array[i].Process(x, v);
                break;
            }
        }
    }

    public void Light_UP() {
        // Kills pending intensity tweens so pulses never stack. Intensity drops to 0 in 0.05 s,
        // then rises to 3 over 0.25 s.
        trail_light.DOKill();
        trail_light.DOIntensity(0, 0.05f).OnComplete(() => {
            trail_light.DOIntensity(3.0f, 0.25f).SetEase(Ease.InCubic);
        });
    }

    public void Msg_After() {
        // The localised text is fetched on every call and overwrites the serialized string.
        str_late = Lang_Manager.instance.Get_Text("late", true);
        // Killing by the text object also catches the colour tweens, because those are tagged with
        // SetTarget(txt_message).
        txt_message.DOKill();
        txt_message.transform.DOKill();
        txt_message.gameObject.SetActive(true);
        txt_message.text = str_late;
        txt_message.color = msg_fade_color;

        // The message starts at local (0,0,1), rises to y = 6 over 2 s and is then deactivated.
        txt_message.transform.localPosition = new Vector3(0, 0, 1.0f);
        txt_message.transform.DOLocalMoveY(6.0f, 2.0f).SetEase(Ease.OutCubic).OnComplete(() => {
            txt_message.gameObject.SetActive(false);
        });

        // Alpha eases to 0.6 over 1 s, then fades to 0 over another 1 s, matching the 2 s rise.
        DOTween.To( ()=> txt_message.color, x=> txt_message.color = x, 
            new Color(msg_fade_color.r, msg_fade_color.g, msg_fade_color.b, 0.6f), 1.0f).SetTarget(txt_message).SetEase(Ease.OutCubic).
            OnComplete(()=> {
                DOTween.To(() => txt_message.color, x => txt_message.color = x,
                      new Color(msg_fade_color.r, msg_fade_color.g, msg_fade_color.b, 0), 1.0f).SetTarget(txt_message);
            });
    }

    public void Msg_Before() {
        // Mirrors Msg_After with the "early" text.
        str_early = Lang_Manager.instance.Get_Text("early", true);
        txt_message.DOKill();
        txt_message.transform.DOKill();
        txt_message.gameObject.SetActive(true);
        txt_message.text = str_early;
        txt_message.color = msg_fade_color;

        txt_message.transform.localPosition = new Vector3(0, 0, 1.0f);
        txt_message.transform.DOLocalMoveY(6.0f, 2.0f).SetEase(Ease.OutCubic).OnComplete(() => {
            txt_message.gameObject.SetActive(false);
        });

        DOTween.To(() => txt_message.color, x => txt_message.color = x,
                 new Color(msg_fade_color.r, msg_fade_color.g, msg_fade_color.b, 0.6f), 1.0f).SetTarget(txt_message).SetEase(Ease.OutCubic).
                 OnComplete(() => {
                     DOTween.To(() => txt_message.color, x => txt_message.color = x,
                           new Color(msg_fade_color.r, msg_fade_color.g, msg_fade_color.b, 0), 1.0f).SetTarget(txt_message);
                 });
    }

    public void Show_Road_Best(Vector3 v){
    
            // The marker appears only from the second play onward. Otherwise it stays hidden from
            // Reset_Road_Best.
            if(sSettings.instance.Get_PlayCount() > 1){
                road_best.gameObject.SetActive(true);
                road_best.transform.position = v;
            }
        
    }

    public void Reset_Road_Best(){
        road_best.gameObject.SetActive(false);
    }

    public void  Update_Trail_Pos(Transform target_trans){
        // A factor of 0.15 closes 15% of the remaining gap on each call. For example, a gap of 10
        // becomes 8.5, then 7.225. The speed therefore depends on how often this is called.
        trail_parent.position = Vector3.Lerp(trail_parent.position, target_trans.position, 0.15f); 
        trail_parent.forward = Vector3.Lerp(trail_parent.forward, target_trans.forward, 0.15f);
        // Drops pitch and roll, keeping only the yaw.
        trail_parent.eulerAngles = new Vector3(0, trail_parent.eulerAngles.y, 0);

        // WALL CHECK
        if (Physics.Raycast(ray_trans_left.position, ray_trans_left.right, out rhit_wall, 12, wall_layer)) {
            // On a wall hit within 12 units along ray_trans_left's right axis, the trail's right
            // axis eases toward the inverted surface normal, turning it to face the wall.
            trail_trans.right = Vector3.Lerp(trail_trans.right, -rhit_wall.normal, 0.15f);
            timerNoCollider = 0;
        }

        // Flattens again after the wall adjustment so that only local yaw remains.
        trail_trans.localEulerAngles = new Vector3(0, trail_trans.localEulerAngles.y, 0);
    }

    public Vector3 Get_Trail_Pos(){
        return trail_trans.position;
    }

    public void Reset_Trail(){
        // Fixed start pose: the parent sits at z = -16.2 and the trail is 8.5 units ahead of it in
        // local space.
        trail_parent.position = new Vector3(0.0f, 0.0f, -16.2f);
        trail_parent.localEulerAngles = Vector3.zero;
        trail_trans.localPosition = new Vector3(0.0f, 0.0f, 8.5f);
        trail_trans.localEulerAngles = Vector3.zero;
    }



}
