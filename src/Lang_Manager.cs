/*
 * Looks up a short text by key in one table per language, picks the table by the device's system
 * language and upper-cases the text on request. Only late and early exist, in seven languages.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts in the device's language, English where a language or a key has none.
/// </summary>
public class Lang_Manager : MonoBehaviour {

    public static Lang_Manager instance;

    static readonly Dictionary<SystemLanguage, Dictionary<string, string>> texts = new Dictionary<SystemLanguage, Dictionary<string, string>> {
        { SystemLanguage.English, new Dictionary<string, string> { { "late", "late" }, { "early", "early" } } },
        { SystemLanguage.French, new Dictionary<string, string> { { "late", "en retard" }, { "early", "trop tôt" } } },
        { SystemLanguage.German, new Dictionary<string, string> { { "late", "zu spät" }, { "early", "zu früh" } } },
        { SystemLanguage.Spanish, new Dictionary<string, string> { { "late", "tarde" }, { "early", "pronto" } } },
        { SystemLanguage.Italian, new Dictionary<string, string> { { "late", "tardi" }, { "early", "presto" } } },
        { SystemLanguage.Portuguese, new Dictionary<string, string> { { "late", "atrasado" }, { "early", "cedo" } } },
        { SystemLanguage.Russian, new Dictionary<string, string> { { "late", "поздно" }, { "early", "рано" } } },
    };

    void Awake() {
        instance = this;
    }

    public string Get_Text(string key, bool upper) {
        Dictionary<string, string> lang;
        string text;
        // A missing language and a missing key both fall back to English; a key that English also
        // lacks throws KeyNotFoundException from the indexer.
        if (!texts.TryGetValue(Application.systemLanguage, out lang) || !lang.TryGetValue(key, out text)) {
            text = texts[SystemLanguage.English][key];
        }
        // With upper true, French early gives TROP TÔT.
        return upper ? text.ToUpper() : text;
    }
}
