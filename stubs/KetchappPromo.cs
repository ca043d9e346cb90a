// Stand-in for the publisher's GDPR consent window (KetchappPromo): the window is printed, not
// shown. Whether the player is in a GDPR country comes from the GDPR_COUNTRY setting (an
// environment variable, "1" for yes).
using System;
using UnityEngine;

public static class KetchappPromo
{
    public static void OpenKetchappGdprWindow() => Engine.Print("GDPR consent window");
    public static bool IsKetchappCountryGdpr() => Environment.GetEnvironmentVariable("GDPR_COUNTRY") == "1";
}
