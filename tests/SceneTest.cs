using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in has one scene and one clock.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from no saved values, builds the example's scene and reads what was printed.
/// </summary>
public abstract class SceneTest
{
    readonly StringWriter printed = new StringWriter();

    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        Store.Answer_Paid(false);
        Engine.Out = printed;
    }

    protected static void Launch(float seconds = 3f)
    {
        Host.Build();
        Engine.Step();
        Engine.Wait(seconds);
    }

    protected static void Wait(float seconds) => Engine.Wait(seconds);
    protected static void Tap(string name) => Host.Tap(name);
    protected static void Send(string name, string method, string arg = null) => Host.Send(name, method, arg);
    protected static UI_Controller UI => UI_Controller.instance;

    // What a script's field holds.
    protected static T Ref<T>(object owner, string field) =>
        (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);

    protected static string Text(string field) => Ref<Text>(UI, field).text;
    protected static bool On(string canvas) => Ref<Canvas>(UI, canvas).enabled;
    protected static bool Shown(object o) => (o as GameObject ?? ((Component)o).gameObject).activeSelf;
    protected static bool Shown(string field) => Shown(Ref<object>(UI, field));
    protected static bool Popup(string field) => Ref<GameObject>(Ref<object>(UI, field), "main_gb").activeSelf;

    // The lines printed since the last call.
    protected string Printed()
    {
        string lines = printed.ToString();
        printed.GetStringBuilder().Clear();
        return lines;
    }

    // A timing message on a device in that language.
    protected string Message_In(string language, string method)
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(language);
        try { Send("Effect_Manager", method); }
        finally { CultureInfo.CurrentUICulture = culture; }
        return Printed();
    }

    // Plays a round from the menu to the game-over screen.
    protected static void Play_To_GameOver(int score = 0)
    {
        Tap("btn_Play");
        if (score > 0) Send("Game_Controller", "Add_Score", score.ToString());
        Send("UI_Controller", "GameOver_Delayed");
        Wait(1.1f);
    }
}
