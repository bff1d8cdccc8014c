// Scene changes by name; preScene is where GoBack returns.
using UnityEngine;

public static class GoTo
{
    /// <summary>
    /// Starts at main menu; a screen sets it before leaving, as Upgrade.GoShop sets update, and
    /// GoBack loads whatever value was set last.
    /// </summary>
    public static string preScene = "main menu";

    /// <summary>
    /// Each name must match a scene that the player registers.
    /// </summary>
    public static void LoadMainMenu() { Application.LoadLevel("main menu"); }
    public static void LoadCars() { Application.LoadLevel("cars"); }
    public static void LoadLvls() { Application.LoadLevel("levels"); }
    public static void LoadShop() { Application.LoadLevel("shop"); }
    public static void LoadSettings() { Application.LoadLevel("settings"); }
    public static void LoadUpdate() { Application.LoadLevel("update"); }
    public static void LoadGame() { Application.LoadLevel("game"); }
    public static void GoBack() { Application.LoadLevel(preScene); }
}
