// The host's part, and no more: builds the scene the scripts expect (there is no scene file),
// runs the engine's lifecycle and clock, and reads typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    // The scene components; the objects their fields need are made for them, named after the field.
    static readonly Type[] roots = { typeof(sSettings), typeof(Audio_Manager), typeof(Vibro_Controller), typeof(Lang_Manager),
        typeof(Monetization_System), typeof(Skin_Controller), typeof(Color_Controller), typeof(Effect_Manager),
        typeof(Game_Controller), typeof(UI_Controller), typeof(PopUP_RATE) };

    // Components the scripts ask of an object with GetComponent, and the icon motions, by the field
    // that holds the object.
    static readonly Dictionary<string, Type[]> parts = new Dictionary<string, Type[]>
    {
        ["panel_main_left"] = new[] { typeof(Multi_Res_Info) },
        ["panel_main_right"] = new[] { typeof(Multi_Res_Info) },
        ["panel_over_left"] = new[] { typeof(Multi_Res_Info) },
        ["panel_over_right"] = new[] { typeof(Multi_Res_Info) },
        ["golds"] = new[] { typeof(Image) },
        ["btn_play"] = new[] { typeof(UI_Effect_Base) },
        ["arr_skin_ui"] = new[] { typeof(Button) },
        ["domino_array"] = new[] { typeof(MeshFilter), typeof(MeshRenderer) },
        ["dominoes"] = new[] { typeof(MeshFilter), typeof(MeshRenderer) },
        ["go_PROMO"] = new[] { typeof(UI_PromoAnim) },
        ["go_GIFT"] = new[] { typeof(UI_Rotate) },
    };

    // Objects hidden, canvases off and groups transparent until the scripts show them; popups (a
    // main_gb of their own) are hidden too.
    static readonly string[] hidden = { "go_continue", "go_pause", "go_skin_popup", "txt_message", "canvas_MAIN", "canvas_SKINS", "cgroup_header" };

    // Where one field's object sits under another's, or under a named child.
    static readonly (string child, string parent)[] layout = { ("trail_trans", "trail_parent"), ("ray_trans_left", "trail_trans"), ("ray_trans_up", "trail_trans") };
    static readonly Dictionary<string, string> children = new Dictionary<string, string> { ["go_skin_popup"] = "content" };

    /// <summary>
    /// Set first in Build; Fill reads it for Skin_Controller's skins, for the length of arr_skin_ui
    /// and for each Skin_UI's id.
    /// </summary>
    static Skin_Controller.Skin[] roster;

    /// <summary>
    /// Build makes each root; Make creates an object, and Fill walks that component's empty
    /// reference fields and calls Make for each one, so the scene grows depth first down the fields
    /// of the game's own scripts.
    /// </summary>
    public static void Build() => Engine.Load(() =>
    {
        // Classic comes first and is the only free skin, so Skin_Controller's default current skin
        // is unlocked; friends is the social one.
        roster = new[] { Skin("classic", true), Skin("neon", false), Skin("wood", false), Skin("marble", false), Skin("friends", false, true) };
        var row = new GameObject("Row");
        row.transform.parent = new GameObject("Container").transform;
        // Domino_Group is filled like any script: its dominoes array gets three objects, each with
        // the MeshFilter and MeshRenderer from parts that Init reads.
        Make(typeof(Domino_Group), "Domino_Group", "Domino_Group", row.transform, false);
        var wall = new GameObject("wall") { layer = LayerMask.NameToLayer("wall") };
        wall.AddComponent<BoxCollider>().size = new Vector3(1, 10, 100);
        wall.transform.position = new Vector3(6, 0, 0);
        wall.transform.eulerAngles = new Vector3(0, 30, 0);
        foreach (Type t in roots) Make(t, t.Name, t.Name, null, false);
    });

    /// <summary>
    /// Key picks the entries in parts, children and hidden, name names the object, and forField
    /// marks one made for a field; the result is the GameObject or the component, whichever the
    /// field holds.
    /// </summary>
    static object Make(Type type, string key, string name, Transform parent, bool forField)
    {
        if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
        {
            // A type that is neither a component nor a GameObject, like the AudioClip in
            // clip_COIN_WIN, is built with its parameterless constructor and named, with no
            // GameObject.
            var asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        var go = new GameObject(name);
        go.transform.parent = parent;
        if (children.TryGetValue(key, out string child)) new GameObject(child).transform.parent = go.transform;
        // A GameObject or Transform field adds no component; the object's own Transform stands in.
        Component c = type == typeof(GameObject) || typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
        // Parts are added before the main component is filled; each arr_skin_ui cell, for example,
        // gets the Button that Skin_UI.Start looks up.
        foreach (Type t in parts.GetValueOrDefault(key, Type.EmptyTypes)) Fill(go.AddComponent(t));
        Fill(c);
        // A hidden Canvas is disabled and a hidden CanvasGroup made transparent without
        // deactivating the object here; the object of any other hidden field is deactivated.
        if (hidden.Contains(key) && c is Canvas canvas) canvas.enabled = false;
        else if (hidden.Contains(key) && c is CanvasGroup group) group.alpha = 0f;
        else if (hidden.Contains(key)) go.SetActive(false);
        // A component that declares main_gb, such as Wheel_Controller, is a popup when made for a
        // field and is hidden; Fill has already run, so its subtree was built while it was active.
        if (forField && Field(type, "main_gb") != null) go.SetActive(false);
        return type == typeof(GameObject) ? go : c;
    }

    static void Fill(Component c)
    {
        Type type = c.GetType();
        if (c is Skin_Controller) Field(type, "skins").SetValue(c, roster);
        if (c is Effect_Manager) Field(type, "msg_fade_color").SetValue(c, Color.white);
        if (type.Assembly != typeof(UI_Controller).Assembly) return;
        foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // Only public or [SerializeField] fields that are still null and whose type or element
            // type derives from UnityEngine.Object are made, so strings, values and int arrays
            // such as sector_gold keep their values.
            if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null || !typeof(UnityEngine.Object).IsAssignableFrom(e)) continue;
            if (f.Name == "main_gb") { f.SetValue(c, c.gameObject); continue; }
            if (!f.FieldType.IsArray) { f.SetValue(c, Make(e, f.Name, f.Name, c.transform, true)); continue; }
            // Arrays get three elements, but arr_skin_ui gets one per roster skin, five here.
            var array = Array.CreateInstance(e, f.Name == "arr_skin_ui" ? roster.Length : 3);
            // Elements are named field[i] but keep the field name as key, so parts and hidden
            // apply to each of them.
            for (int i = 0; i < array.Length; i++) array.SetValue(Make(e, f.Name, $"{f.Name}[{i}]", c.transform, true), i);
            f.SetValue(c, array);
        }
        // The index comes back from the name: arr_skin_ui[2] splits on the brackets into
        // arr_skin_ui, 2 and an empty string, so the cell gets roster[2].id, wood.
        if (c is Skin_UI) Field(type, "id").SetValue(c, roster[int.Parse(c.name.Split('[', ']')[1])].id);
        // This runs after all fields are filled, and only where the component has both fields
        // holding Transforms.
        foreach (var (child, parent) in layout)
            if (Field(type, child)?.GetValue(c) is Transform ct && Field(type, parent)?.GetValue(c) is Transform pt) ct.parent = pt;
    }

    static FieldInfo Field(Type type, string name) => type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    // A skin with blank art: a free one, locked ones and a social one.
    static Skin_Controller.Skin Skin(string id, bool free, bool social = false)
    {
        Gradient Grad(Color from, Color to) => new Gradient { colorKeys = new[] { new GradientColorKey(from, 0), new GradientColorKey(to, 1) } };
        var mat = new Material { name = id };
        mat.SetColor("_LightTint", Color.white);
        mat.SetTexture("_MainTex", null);
        Color red = Color.red, blue = new Color(0, 0, 1), green = new Color(0, 1, 0), grey = new Color(.5f, .5f, .5f);
        return new Skin_Controller.Skin
        {
            id = id, is_free = free, is_social = social, social_type = SocialType.fb,
            mesh_domino = new Mesh { name = id }, mat_domino = mat,
            text_domino = Enumerable.Range(0, 3).Select(i => new Texture { name = $"{id}_{i}" }).ToArray(),
            is_ColorAffectSkin = true, is_ColorChange = true, step_size = 0.25f,
            grad_back_up = Grad(red, blue), grad_back_down = Grad(green, grey), grad_platform_road = Grad(grey, Color.white),
            grad_platform_up = Grad(blue, green), grad_platform_down = Grad(grey, blue), grad_foreground = Grad(Color.white, grey),
            grad_ghost = Grad(green, red), grad_domino = Grad(red, green),
            sprite_normal = new Sprite { name = id }, color_normal = Color.white, sprite_locked = new Sprite { name = id + "_locked" }, color_locked = grey,
        };
    }

    // A finger's tap: nothing happens while the Button is disabled or its object hidden.
    public static void Tap(string name)
    {
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button != null && button.enabled) button.onClick.Invoke();
        Engine.Step();
    }

    // What the game's play code calls, as the engine's SendMessage does.
    public static void Send(string name, string method, string arg = null)
    {
        // The argument is tried as an int first, then as a float read with a dot, and otherwise
        // stays a string: 3 gives an int, 0.5 a float, on the string, and no argument gives null.
        object value = int.TryParse(arg, out int i) ? i : float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : arg;
        GameObject go = GameObject.Find(name);
        // A missing name prints a line and sends nothing, but the engine still steps.
        if (go == null) Console.WriteLine("no object named " + name);
        go?.SendMessage(method, value);
        Engine.Step();
    }

    public static void Main()
    {
        Build();
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A blank line splits into nothing; FirstOrDefault then gives null, and that case does
            // nothing.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Any error, such as a missing argument at w[1], is printed and the loop goes on; a
            // wrapped exception shows its inner message.
            try
            {
                switch (w.FirstOrDefault())
                {
                    case null: break;
                    case "tap": Tap(w[1]); break;
                    case "wait": Engine.Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                    case "send": Send(w[1], w[2], w.ElementAtOrDefault(3)); break;
                    case "quit": return;
                    default: Console.WriteLine("commands: tap NAME, wait SECONDS, send NAME METHOD [ARG], quit"); break;
                }
            }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
    }
}
